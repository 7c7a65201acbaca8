/*
 * Gives the e-book player shared helpers that read and change global state in PlayFunction,
 * CalvaVo, Config and the current motherboard. InitBookInfo prepares the index document: it keeps
 * a random subset of quiz slices, then stores the slice list, an AffectTable and the document in
 * PlayFunction. InitBookContent then clears the buttons, loads the content, and may start an exam
 * timer and ask the host page for notes. The hide and remove methods work on the current
 * motherboard's children from NoteStartIdx onward, so that index must mark where note objects
 * begin.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using eBook.Model;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;
using eBook;
using System.Windows.Browser;

namespace eBook.Utility
{
    public class BookUtility
    {
        // 跟接口搭配
        public static List<string> VideoList = new List<string>();
        public static List<string> VoiceList = new List<string>();
        public static List<string> ImageList = new List<string>();

        /// <summary>
        /// Null when the parameterless constructor is used; GetCurrentBookSize then falls back to
        /// PlayFunction.CalvaVo.
        /// </summary>
        private CalvaVo Page;

        /// <summary>
        /// Set only by InitBookContent, and only when the exam has a positive test time.
        /// </summary>
        public static eBook.Control.ExamTimer examTimer;

        // 思考題開始出現的位置
        public static int StartHideNoteIdx = 0;
        // 測驗開始出現的位置
        public static int StartRemoveQuizIdx = 0;
        // 測驗模式階段測驗完成時用來顯示結果的多媒體
        public static eBook.Model.ExamFinishRectangleObject ExamFinishObject = null;
        // 測驗模式開始時間(用來記錄
        public static DateTime StartExamTime;
        // 測驗模式結束時間(用來記錄
        public static DateTime EndExamTime;
        
        public BookUtility()
        {
            // No page is kept here: the shared instance is made before the screen exists, so it
            // reads PlayFunction.CalvaVo when asked.
        }
        public BookUtility(CalvaVo Page)
        {
            this.Page = Page;
        }

        private static BookUtility _instance;
        /// <summary>
        /// The first read builds the instance with the parameterless constructor, and later reads
        /// return that same object, so it never holds a Page of its own.
        /// </summary>
        public static BookUtility Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new BookUtility();                    
                }
                return _instance;
            }
        }


        /// <summary>
        /// Practice mode returns the practice project; every other mode returns the presentation
        /// project.
        /// </summary>
        public IProject GetCurrentProject()
        {  
            OperationMode mode = PlayFunction.OpMode;
            switch (mode)
            {
                case OperationMode.Practice:
                    return CalvaVo.practiceProject;
                default:
                    return CalvaVo.presentationProject;
            }

        }


        /// <summary>
        /// 取得目前顯示的電子書大小
        /// X = 包含空白球的長度  Y 為書本本身的高(不包含空白球)
        /// </summary>
        /// <returns></returns>
        public Size GetCurrentBookSize() 
        {
            // An instance built with a page measures that page; otherwise the page PlayFunction
            // currently holds is used.
            CalvaVo Page = this.Page ?? PlayFunction.CalvaVo;
            Size BookSize = new Size(0,0);
            eBook.Control.FlipContent Flip = null;
            double ballHeight = 0;
           //正常情況
                double width = Page.BorderBook.ActualWidth;
                double height = Page.BorderBook.ActualHeight;
            
            switch (PlayFunction.OpMode)
            {
                case OperationMode.Presentation2:
                    // If the controller is not a double-page control or has no Flip, the result
                    // stays (0,0).
                    if (PlayFunction.PlayController is eBook.Control.DoublePagePlayControl)
                    {
                        eBook.Control.DoublePagePlayControl DoublePageControl = PlayFunction.PlayController as eBook.Control.DoublePagePlayControl;
                        if (DoublePageControl.Flip != null)
                        {
                            Flip = DoublePageControl.Flip;
                            ballHeight = Page.PageBall.ActualHeight;
                            width = Flip.ActualWidth;
                            height = Flip.ActualHeight;
                            // The size comes from the flip control's render size, and the ball
                            // height is added to the height only.
                            width = Flip.RenderSize.Width;
                            height = Flip.RenderSize.Height;
                            BookSize = new Size(width, height + ballHeight);
                        }
                    }
                    break;
                case OperationMode.Presentation:

                    if (PlayFunction.PlayController is eBook.Control.SinglePagePlayControlBase)
                    {
                        eBook.Control.SinglePagePlayControlBase ControlBase = PlayFunction.PlayController as eBook.Control.SinglePagePlayControlBase;
                        width = ControlBase.canvasLeft.ActualWidth;
                        height = ControlBase.canvasLeft.ActualHeight;
                        ballHeight = 0;
                        // On the first page the single canvas is doubled to span the spread.
                        if (Page.CurrentIndex == 0)
                            width = width * 2;
                        // Example, not iPad style, canvas 400x600 at index 3: 400<600 gives 800,
                        // then 400>600 fails, so the result is 800x600.
                        if (!Config.IsUsingiPadStyle)
                            if (width < height)
                                width = width * 2;
                        BookSize = new Size(width, height);
                    }

                    // iPad style always halves the width. Otherwise the width is halved only when
                    // half of it still exceeds the height, e.g. 1000x300 becomes 500x300.
                    if (Config.IsUsingiPadStyle)
                    {
                        BookSize = new Size(BookSize.Width * 0.5, BookSize.Height);
                    }
                    else
                    {
                        if (BookSize.Width * 0.5 > BookSize.Height)
                            BookSize = new Size(BookSize.Width * 0.5, BookSize.Height);
                        else
                            BookSize = new Size(BookSize.Width , BookSize.Height);
                    }

                    break;
                // Practice, SinglePageTurn and any other mode return (0,0).
                case OperationMode.Practice:
                    break;
                case OperationMode.SinglePageTurn:
                    break;
                default:
                    break;
            }
            return BookSize;
        }

        // 演練模式，讓後面的思考題隱藏
        public void HideNoteObject()
        {
            eBook.Model.DefaultMotherboard Body = ViewUtility.CurrentMotherboard;
            // A NoteStartIdx of 0 is taken as "no notes", so nothing is collapsed. Elements are
            // only hidden, and RemoveQuizObject makes them visible again.
            if (Body.NoteStartIdx > 0)
            {
                for (int i = Body.NoteStartIdx; i < Body.Children.Count; i++)
                {
                    Body.Children[i].Visibility = Visibility.Collapsed;
                }
            }
        }
  
        // 測驗模式 當測驗階段到預期隱藏的測驗物件消失
        public void RemoveQuizObject()
        {
            eBook.Model.DefaultMotherboard Body = ViewUtility.CurrentMotherboard;
            if (Body == null)
            {
                return;
            }
            // 移除"本頁作答完畢"的文字物件
            int startRemoveIdx = StartRemoveQuizIdx;
            // Only the first image named quizWhiteBoard is removed. Its former index becomes the
            // point from which everything after it is cut.
            for (int i = 0; i < Body.Children.Count;i++)
            {
                UIElement item = Body.Children[i];
                if (item is Image)
                {
                    Image img = item as Image;
                    if (img.Name == "quizWhiteBoard")
                    {
                        Body.Children.Remove(item);
                        startRemoveIdx = i;
                        break;
                    }
                }
            }
            //移除一開始的空白圖示跟結果物件
            while (startRemoveIdx > 0 && startRemoveIdx < Body.Children.Count)
            {
                Body.Children.RemoveAt(startRemoveIdx);               
            }

            // 讓思考題顯示
            for (int i = Body.NoteStartIdx; i < Body.Children.Count;i++)
            {
                Body.Children[i].Visibility = Visibility.Visible;
            }

        }
        // 把測驗學習檔與索引檔整合成一筆
        public void InitBookInfo(XDocument indexmlss)
        {
            // The slice list is taken before any pruning, so the numbers in RandomQuizRange act as
            // indexes into this original order.
            List<XElement> xelist = indexmlss.Root.Element("Project").Element("ProcedureSliceList").Elements("ProcedureSlice").ToList();
            XElement BookInfo_xe = indexmlss.Root.Element("Project").Element("BookInfoList");
            if (BookInfo_xe != null)
            {
                // 產生測驗出題資訊
                BookInfoList.BookInfo.ExamInfo = new ExamInfo(BookInfo_xe.Element("ExamInfo"));

                if (BookInfoList.BookInfo.ExamInfo.RandomQuizRange.Count > 0)
                {
                    // randomList is the list returned by RandomQuizRange. Chosen entries are
                    // removed from it, so afterwards it holds only the indexes that were not
                    // picked.
                    List<int> randomList = BookInfoList.BookInfo.ExamInfo.RandomQuizRange;
                    List<int> chooseList = new List<int>();
                    // 取出題範圍出要的數目
                    while (chooseList.Count < BookInfoList.BookInfo.ExamInfo.RandomQuizCount)
                    {
                        // 確認出題範圍內的亂數
                        Random r = new Random();
                        // Each pick draws from the indexes still left, so no question is chosen
                        // twice.
                        int choose = r.Next(randomList.Count);
                        chooseList.Add(randomList[choose]);
                        randomList.Remove(randomList[choose]);
                    }

                    // 把出題範圍外的題目剔除
                    List<XElement> removeList = new List<XElement>();
                    // All elements are looked up before any are removed, so the indexes still
                    // match the original order. Example: range [0,1,2,3] with 0 and 2 picked
                    // leaves [1,3], so slices 3 and 1 are dropped.
                    for (int i = randomList.Count - 1; i >= 0; i--)
                    {
                        removeList.Add(xelist[randomList[i]]);
                    }

                    // 不包含的題目剔除
                    foreach (XElement removeData in removeList)
                    {
                        xelist.Remove(removeData);
                        // The slice is taken out of both the local list and the XML tree, so
                        // AffectTable and DocIndex see the pruned document.
                        removeData.Remove();
                    }
                }
            }
            
            // 產生資料互相影響用的 table
            PlayFunction.affectTable = new AffectTable(indexmlss);
            PlayFunction.BookXMLList = xelist;
            // The projects load their pages from DocIndex, without the questions left out above.
            PlayFunction.DocIndex = indexmlss;
        }

        public void EnterExamMode()
        {
            // The state goes back to Initial before the record click runs.
            eBook.Model.PlayFunction.OperactionState = eBook.Model.PlayFunction.OperactionStates.Initial;
            eBook.Buttons.ClickFunction.OperactionRecord record = new eBook.Buttons.ClickFunction.OperactionRecord();
            record.click();
        }
        public void InitBookContent()
        {
            // The button controller is cleared before LoadContent, so loading starts with no
            // buttons left from earlier content.
            eBook.Buttons.ButtonController.Controller.Clear();
            PlayFunction.CalvaVo.LoadContent();
            // A timer is only shown for an exam that has a finish object with a positive test
            // time.
            if (ExamFinishObject != null && ExamFinishObject.TestTime.Ticks > 0)
            {
                examTimer = new eBook.Control.ExamTimer();
                examTimer.Show();
            }
            if (Config.LoadExternalNoteAfterLoadBookContent)
            {
                GetNoteFromExternal();
            }
        }


        public void RemoveNoteObject()
        {
            eBook.Model.DefaultMotherboard Body = ViewUtility.CurrentMotherboard;
            if (Body.NoteStartIdx > 0)
            {
                // RemoveAt followed by i-- keeps i at NoteStartIdx, so the loop removes the
                // element shifted into that slot until only children before NoteStartIdx remain.
                for (int i = Body.NoteStartIdx; i < Body.Children.Count; i++)
                {
                    Body.Children.RemoveAt(i);
                    i--;
                }
            }
        }

        public void GetNoteFromExternal()
        {
            // Calls the script function of that name on the hosting web page through the
            // Silverlight HTML bridge, with no arguments.
            HtmlPage.Window.Invoke("GetNoteFromExternal");
        }
    }
}
