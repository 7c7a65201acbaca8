/*
 * Hosts a page-flipping book control and serves it the page list through IDataProvider, so
 * `book.SetData(this)` makes the book read pages back through GetCount and GetItem. A SetData
 * overload stores the project and builds `pages`, either as null placeholders or as images copied
 * from each slice's left and right content. The constructor wires the book's turn, drag, drop and
 * margin events to handlers that reset or forward state held in the shared PlayFunction statics.
 * Before each turn, beforePageTurn clears selection, drawing mode and full-screen video; after a
 * turn, the completion handlers raise a previous- or next-page action and reset dragging. Any
 * member that reads `pages` or `project` needs a SetData call first.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using eBook.Model;
using SLMitsuControls;
using eBook.Utility;



namespace eBook.Control
{

    public partial class FlipContent : UserControl, IDataProvider
    {
        #region 委派覆寫
        /// <summary>
        /// Raised with this control as sender and empty args each time the control's size changes,
        /// so listeners can re-layout whatever depends on the book.
        /// </summary>
        public EventHandler FlipContentRefreshed = null;
        #endregion
        #region 私有類別變數宣告

        /// <summary>
        /// Set only by the SetData overloads; LastSliceIndex and book_OnPageTurned read it, so
        /// using them before SetData dereferences null.
        /// </summary>
        private PresentationProject project = null;

        private int leftPageIndex = 0;
        private int rightPageIndex = 0;
        /// <summary>
        /// Set from the constructor argument and exposed unchanged through IsFirstRun; nothing else
        /// in this class reads it.
        /// </summary>
        private bool _IsFirstRun = false;

        #endregion
        #region 私有方法
        public FlipContent(bool IsFirst)
        {
            InitializeComponent();
            int temp = book.CurrentSheetIndex;      //保證翻轉書初始化是第0頁。
            _IsFirstRun = IsFirst;

            // Both halves of the book raise the same events, so each event gets one shared handler
            // on LPage and RPage.
            book.OnSheetIndexChanged += NotifyBookSheetIndexChanged;
            book.LPage.OnPageTurnStart += NotifyBookPagesTurnStart;
            book.RPage.OnPageTurnStart += NotifyBookPagesTurnStart;
            book.LPage.OnPageTurnEnd += NotifyBookPagesTurnEnd;
            book.RPage.OnPageTurnEnd += NotifyBookPagesTurnEnd;

            book.LPage.OnBookWalking += BookWalkingHandler;
            book.RPage.OnBookWalking += BookWalkingHandler;
            book.LPage.OnBookStand += BookStandHandler;
            book.RPage.OnBookStand += BookStandHandler;

            book.LPage.EventOnNewSide += OnMarginSide;
            book.RPage.EventOnNewSide += OnMarginSide;
            this.SizeChanged += FlipContent_SizeChanged;
        
            // Removing before adding keeps exactly one subscription of these handlers on the book
            // from this instance, even if they were already attached.
            book.turnLeftCompleted -= turnLeftCompleted;
            book.turnLeftCompleted += turnLeftCompleted;
            book.turnRightCompleted -= turnRightCompleted;
            book.turnRightCompleted += turnRightCompleted;
            // The turn speed is taken from the shared PlayFunction setting when the control is
            // created, so later changes to that setting do not reach this book.
            book.SetPageTurnSpeed(PlayFunction.flipPageInterval);

            book.LPage.beforePageTurn += beforePageTurn;
            book.RPage.beforePageTurn += beforePageTurn;
            
        }

        public void beforePageTurn(object sender,EventArgs e)
        {

            // Resets on-page objects, selection and full-screen video before the turn, so the
            // state of the page being left does not carry over to the new page.
            PlayFunction.CalvaVo.restoreAllObject();
            PlayFunction.CalvaVo.resumeScreenShot();
            PlayFunction.SelectedItemList.Clear();
            if (PlayFunction.CalvaVo.fullScreenVideoControl.Visibility == Visibility.Visible)
                PlayFunction.CalvaVo.fullScreenVideoControl.close();
            //停止所有事件
            PlayFunction.PlayController.beforePageTurn();
            // Leaves drawing mode and refreshes the button image so the toolbar matches the
            // cleared mode.
            PlayFunction.DrawingType = Utility.DrawingType.None;
            CalvaVo.buttonImageControl.ChangeImage();            
        }

        public void turnLeftCompleted(object sender, EventArgs e)
        {
            // The current slice index is passed as a string argument together with the PrviousPage
            // action; turnRightCompleted is the same except that it sends NextPage.
            PlayFunction.PlayController.ArisePageActionEvent((int)PageActionV2.PrviousPage, PlayFunction.CalvaVo.CurrentProjectSliceIndex.ToString());
            PlayFunction.PlayController.afterChangePage();
            PlayFunction.DrawingType = Utility.DrawingType.None;
            CalvaVo.buttonImageControl.ChangeImage();            
            // Drag tracking is reset last, after the page action and afterChangePage have run.
            PlayFunction.resetDragingValue();
            

        }
        public void turnRightCompleted(object sender, EventArgs e)
        {
            PlayFunction.PlayController.ArisePageActionEvent((int)PageActionV2.NextPage, PlayFunction.CalvaVo.CurrentProjectSliceIndex.ToString());
            PlayFunction.PlayController.afterChangePage();
            PlayFunction.DrawingType = Utility.DrawingType.None;
            CalvaVo.buttonImageControl.ChangeImage();
            PlayFunction.resetDragingValue();
            

        }

        private void NotifyBookSheetIndexChanged(object sender, EventArgs s)
        {
            // Forwards the book event to the shared PlayFunction handler with this control as
            // sender, dropping the original sender and args; the two methods below do the same for
            // turn start and turn end.
            if (PlayFunction.OnBookSheetIndexChanged != null)
            {
                PlayFunction.OnBookSheetIndexChanged.Invoke(this, EventArgs.Empty);
            }
        }

        private void NotifyBookPagesTurnStart(object sender, EventArgs s)
        {
            if (PlayFunction.OnBookPagesTurnStart != null)
            {
                PlayFunction.OnBookPagesTurnStart.Invoke(this, EventArgs.Empty);
            }
        }

        private void NotifyBookPagesTurnEnd(object sender, EventArgs s)
        {
            if (PlayFunction.OnBookPagesTurnEnd != null)
            {
                PlayFunction.OnBookPagesTurnEnd.Invoke(this, EventArgs.Empty);
            }
        }


        #endregion

        #region outSide  BookSnapShotCreator使用
        private void OnMarginSide(object sender, SideCorssingEventArgs slideArgs)
        {
            // Copies the side that was crossed into shared state, where other code can read it
            // after the event has finished.
            PlayFunction.MarginSide = slideArgs.MarginSide;
        }
        #endregion

        private void FlipContent_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (this.FlipContentRefreshed != null) this.FlipContentRefreshed(this, EventArgs.Empty);
        }

        public void BookRefresh()
        {
            // Asks the book to redraw its sheets from the current `pages` through GetCount and
            // GetItem, without rebuilding the list.
            book.RefreshSheetsContent();
        }

        #region IDataProvider 成員
        public int GetCount()
        {
            // Throws if no SetData overload has run yet, because `pages` is created only in
            // PresentProject.
            return pages.Count;
        }

        public object GetItem(int index)
        {
            // May return null, since the placeholder builders fill the list with nulls; an index
            // outside 0..Count-1 throws ArgumentOutOfRangeException.
            return pages[index];
        }


        #endregion
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }
     
        public void SetData(PresentationProject project) //預設由第一頁開始
        {
            this.project = project;
            // Builds `pages` from the first slice onward and then hands this provider to the book.
            PresentProject(this.project);
        }
        public void SetData(PresentationProject project, int index)//可定義由第N頁開始
        {
            this.project = project;
            PresentProject(this.project, index);
            
        }
        public void SetData(PresentationProject project, string index)
        {
            this.project = project;
            // The string overload builds placeholder pages in the order set by PageTurnMode; the
            // value of `index` itself is not used in building them.
            PresentProject(this.project, index);
        }
        #region handle book stand or walking event
        public void BookWalkingHandler(object sender, EventArgs e)
        {
            // While a page is being dragged, flash content is hidden and stopped.
            FlashSolution.TempHideAndStopAllFlash();

        }
        public void BookStandHandler(object sender, EventArgs e)
        {
            // When a page is dropped without turning, listeners are told first and flash playback
            // then resumes.
            if (PlayFunction.OnBookDropNoPageTurn != null) PlayFunction.OnBookDropNoPageTurn(null, EventArgs.Empty);
            FlashSolution.TempStoppedFlashGo(1);
        }
        #endregion
        #region book size   拖曳書籍大小時設定尺寸使用
        public void SetSize(double width, double height)
        {
            // A zero or negative width or height is ignored, so the book keeps its previous size
            // and position.
            if (width > 0 && height > 0)
            {
                book.Width = width;
                book.Height = height;
                // The position comes from the shared play-control coordinates, not from the
                // arguments.
                book.SetValue(Canvas.LeftProperty, PlayFunction.PlayControlProperty.PlayControlX);
                book.SetValue(Canvas.TopProperty, PlayFunction.PlayControlProperty.PlayControlY);
                if (project != null)
                {
                }
            }
        }
        
        #endregion
        //翻頁結束後
        private void book_OnPageTurned(int leftPageIndex, int rightPageIndex)
        {
            // Stores the new indices in the fields that LeftPageIndex and RightPageIndex expose.
            this.leftPageIndex = leftPageIndex;
            this.rightPageIndex = rightPageIndex;

            double left = 0;
            double width = 0;
            // Both shadows are cleared first, so no shadow shows after any turn, whichever side is
            // missing.
            book.LShadow.Opacity = 0;
            book.RShadow.Opacity = 0;

            System.Diagnostics.Debug.WriteLine("翻頁完成: 頁碼變更為 " + book.CurrentSheetIndex);
            // A negative index means that side of the spread has no page, as at the first or last
            // sheet.
            if (leftPageIndex < 0 || rightPageIndex < 0)
            {
                if (leftPageIndex < 0)
                {

                    left = (double)book.GetValue(Canvas.LeftProperty);
                    width = book.Width / 4;
                    book.LShadow.Opacity = 0;
                    
                }
                if (rightPageIndex < 0)
                {
                    left = (double)book.GetValue(Canvas.LeftProperty);
                    width = book.Width / 4;
                    if ((project.CurrentSliceIndex % 2) == 1)
                        book.RShadow.Opacity = 0;
                    
                }

            }
            else
            {
                if (project.CurrentSliceIndex == (leftPageIndex - 1))
                {
                    
                }
            }
            if (CurrentSliceIndexChanged != null)
            {
                // The sender is the book's sheet index as a boxed int, not this control, so
                // handlers must cast it to int.
                CurrentSliceIndexChanged.Invoke(book.CurrentSheetIndex, EventArgs.Empty);
            }
        }

        private int _CurrentSliceIndex;

        public EventHandler CurrentSliceIndexChanged;

        public int CurrentSliceIndex
        {
            get { return this._CurrentSliceIndex; }
            set
            {
                
                    // Storing the value raises no event; CurrentSliceIndexChanged is raised only
                    // from book_OnPageTurned.
                    this._CurrentSliceIndex = value;
                
            }
        }

        public bool IsFirstRun
        {
            get { return _IsFirstRun; }
            set { _IsFirstRun = value; }
        }


        private void Initialize(object sender, EventArgs e)
        {
            
        }
        
        

        public void JumpTo_SelectedPage(int index)
        {
            if (index >= 0)
            {
                // Pages map to sheets by integer division: index 0 gives sheet 0, indexes 1 and 2
                // give sheet 1, and 3 and 4 give sheet 2; a negative index is ignored.
                book.CurrentSheetIndex = (index + 1) / 2;
            }
        }


        public int LeftPageIndex
        {
            get { return leftPageIndex; }
            set { leftPageIndex = value; }
        }
        public int RightPageIndex
        {
            get { return rightPageIndex; }
            set { rightPageIndex = value; }
        }

        public int LastSliceIndex
        {
            // Reads through to the project, so it throws before SetData has run.
            get { return this.project.LastSliceIndex; }
        }
        private bool prevpage = true;
        public bool PrevpageEnable
        {
            get { return prevpage; }
            set
            {
                prevpage = value;
                // The stored flag and the left page's IsCloseMouseEnent are always opposite;
                // NextpageEnable does the same for the right page.
                if (prevpage)
                {
                    book.LPage.IsCloseMouseEnent = false;
                }
                else
                {
                    book.LPage.IsCloseMouseEnent = true;
                }
            }
        }
        private bool nextpage = true;
        public bool NextpageEnable
        {
            get { return nextpage; }
            set
            {
                nextpage = value;
                if (nextpage)
                {
                    book.RPage.IsCloseMouseEnent = false;
                }
                else
                {
                    book.RPage.IsCloseMouseEnent = true;
                }
            }
        }

        #region 展現各式集合簿件

        /// <summary>
        /// Filled by PresentProject and read by the book through GetItem; the list may contain null
        /// entries.
        /// </summary>
        public List<UIElement> pages;

        private void PresentProject(PresentationProject project) //預設由第一頁開始
        {
            // The same list instance is reused and cleared, so an item returned earlier by GetItem
            // is not kept in the list after a rebuild.
            if (pages == null)
            {
                pages = new List<UIElement>();
            }
            else
            {
                pages.Clear();
            }

            foreach (IProcedureSlice procedureSlice in project.ProcedureList.ProcedureSlice)
            {

                // Each slice adds one null for "left" or "right"; for any other mode the list
                // stays empty, but the book still gets SetData.
                switch (project.PageTurnMode)
                {
                    case "left":
                        pages.Add(null);
                        break;
                    case "right":
                        pages.Add(null);
                        break;
                }
            }


            book.SetData(this);
        }

        private void PresentProject(PresentationProject project, int index) //可定義由第N頁開始
        {
            if (pages == null)
            {
                pages = new List<UIElement>();
            }
            pages.Clear();

            // The window covers the slices before and after `index`; the end is clamped to
            // LastSliceIndex and the start is clamped inside the loop.
            int startpage = index - 1;
            int endpage = index + 1;
            String path;

            path = "/eBook;component/Images/BG.png";
            Image image_start = new Image();
            System.Windows.Media.Imaging.BitmapImage bi1 = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(path, System.UriKind.Relative));
            image_start.Source = bi1;
            // A background image goes first and another goes last, so the slice images sit between
            // two fixed covers.
            pages.Add(image_start);

            if (endpage > project.LastSliceIndex)
            {
                endpage = project.LastSliceIndex;
            }

            int SlotsNo = 0;

            for (int start_id = startpage; start_id <= endpage; start_id++)
            {
                int index_id = start_id;

                // With index 0, start_id is -1 and is clamped to 0, so slice 0 is added twice: for
                // LastSliceIndex 5 the loop reads slices 0, 0, 1 and the list holds 1 + 6 + 1 = 8
                // items.
                if ((index_id) < 0) index_id = 0;
                if ((index_id) > project.LastSliceIndex) index_id = project.LastSliceIndex;
                //第index頁
                IProcedureSlice procedureSlice = project.ProcedureList.ProcedureSlice[index_id];
                // Each slice gives two images, copied from its "left" and then its "right"
                // content, so slice k fills list positions 2k+1 and 2k+2 counted from the start of
                // the window.
                WriteableBitmap leftPageBitmap = ((GeneralProcedureSlice)procedureSlice).CopyMotherboard("left");
                Image image1 = new Image();
                image1.Source = leftPageBitmap;
                image1.Stretch = System.Windows.Media.Stretch.Fill;

                pages.Add(image1);

                //第index+1頁
                WriteableBitmap rightPageBitmap = ((GeneralProcedureSlice)procedureSlice).CopyMotherboard("right");
                Image image2 = new Image();
                image2.Source = rightPageBitmap;
                image2.Stretch = System.Windows.Media.Stretch.Fill;

                pages.Add(image2);

                SlotsNo++;
            }

            path = "/eBook;component/Images/BG.png";
            Image image_end = new Image();
            System.Windows.Media.Imaging.BitmapImage bi2 = new System.Windows.Media.Imaging.BitmapImage(new System.Uri(path, System.UriKind.Relative));
            image_end.Source = bi2;
            pages.Add(image_end);
            book.SetData(this);
            
        }
        private void PresentProject(PresentationProject project, string index) //可定義由第N頁開始
        {
            if (pages == null)
            {
                pages = new List<UIElement>();
            }
            pages.Clear();

            int first_id, last_id;

            TransformGroup tg = new TransformGroup();

            int SlotsNo = 0, in_no, out_no;

            switch (project.PageTurnMode)
            {
                case "left":
                    // The first and last slices are left out of the loop: with FirstSliceIndex 0
                    // and LastSliceIndex 5, ids 1 to 4 run, giving 1 + 8 + 1 = 10 null pages.
                    first_id = project.FirstSliceIndex + 1;
                    last_id = project.LastSliceIndex - 1; ;
                    pages.Add(null);
                    for (in_no = 0, out_no = first_id; out_no <= last_id; in_no++, out_no++)
                    {
                        int index_id = out_no;

                        if ((index_id) < 0) index_id = 0;
                        if ((index_id) > project.LastSliceIndex) index_id = project.LastSliceIndex;


                        pages.Add(null);
                        pages.Add(null);

                        SlotsNo++;
                    }
                    pages.Add(null);
                    
                    // SetData is called inside each case, so for a PageTurnMode other than "left"
                    // or "right" the list stays empty and the book is not updated.
                    book.SetData(this);
                                                
                    break;
                case "right":
                    first_id = project.FirstSliceIndex + 1;
                    last_id = project.LastSliceIndex - 1; ;
                    pages.Add(null);
                    // Runs the same id range in descending order; since only nulls are added, the
                    // count matches the "left" case.
                    for (in_no = 0, out_no = last_id; out_no >= first_id; in_no++, out_no--)
                    {
                        int index_id = out_no;

                        if ((index_id) < 0) index_id = 0;
                        if ((index_id) > project.LastSliceIndex) index_id = project.LastSliceIndex;

                        pages.Add(null);
                        pages.Add(null);
                        SlotsNo++;
                   }
                    pages.Add(null);
                    book.SetData(this);
                    break;
            }

        }
        public void ToNextPage(int interval)
        {
            // The interval is passed straight to the book's animation; the page count is not
            // checked here.
            book.AnimateToNextPage(interval);
        }

        public void ToPrevPage(int interval)
        {
            book.AnimateToPreviousPage(interval);
        }

        public void DistroyBookContent()
        {
            // Empties the list without telling the book, so the book keeps what it shows until it
            // next reads from this provider; before any SetData, `pages` is null and this throws.
            pages.Clear();


        }

        #endregion
    }
}
