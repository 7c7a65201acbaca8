/*
 * Displays a presentation project as a page-turning book: the SetData overloads store the project,
 * fill the pages list and call book.SetData(this), after which the book reads pages back through
 * GetCount and GetItem. Its page-turn, drag, drop and margin-crossing events are forwarded to
 * static PlayFunction handlers and FlashSolution calls, while turn completion raises
 * CurrentSliceIndexChanged for outside listeners. The pages list, shared by every overload and the
 * IDataProvider members, must be filled by a SetData call before the book or any caller asks for
 * items.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Diagnostics;
using System.IO.IsolatedStorage;
using eBook.Model;
using SLMitsuControls;
using eBook.Utility;

namespace eBook.Control
{
    public partial class FlipContent : UserControl, IDataProvider
    {
        /// <summary>
        /// Held from the last SetData call; LastSliceIndex reads through it, so that property
        /// throws until SetData has run.
        /// </summary>
        private PresentationProject project = null;

        /// <summary>
        /// Raised by book_OnPageTurned with the boxed CurrentSheetIndex as sender rather than this
        /// control.
        /// </summary>
        public EventHandler CurrentSliceIndexChanged;
        /// <summary>
        /// Raised on every size change of the control.
        /// </summary>
        public EventHandler FlipContentRefreshed = null;

        /// <summary>
        /// Updated by book_OnPageTurned; the public setters can also overwrite these values from
        /// outside.
        /// </summary>
        private int leftPageIndex = 0;
        private int rightPageIndex = 0;
        public int LeftPageIndex { get { return leftPageIndex; } set { leftPageIndex = value; } }
        public int RightPageIndex { get { return rightPageIndex; } set { rightPageIndex = value; } }

        //是否為播放過程中的第一頁（是否有播放片頭）
        private Boolean _IsFirstRun = false;
        /// <summary>
        /// Set from the constructor argument.
        /// </summary>
        public Boolean IsFirstRun
        {
            get { return this._IsFirstRun; }
            set { this._IsFirstRun = value; }
        }

        //用來記錄當時的教案總長度
        public Int32 LastSliceIndex { get { return this.project.LastSliceIndex; } }

        //用來記錄當時的頁碼
        private Int32 _CurrentSliceIndex;
        /// <summary>
        /// Only the public setter changes this value; page turns inside this class do not update
        /// it.
        /// </summary>
        public Int32 CurrentSliceIndex
        {
            get { return this._CurrentSliceIndex; }
            set { this._CurrentSliceIndex = value; }
        }

        /// <summary>
        /// Backing list the book reads through GetCount/GetItem; the placeholder modes fill it with
        /// null entries, so items may be null.
        /// </summary>
        public List<UIElement> pages;
        /// <summary>
        /// public constructor 
        /// </summary>
        public FlipContent(Boolean IsFirst)
        {
            InitializeComponent();
            // Subscriptions are made once here; nothing in this class removes them.
            int currentPageIndex = book.CurrentSheetIndex;
            this._IsFirstRun = IsFirst;
            //事件建立
            #region 開書檔事件
            this.book.OnSheetIndexChanged += new EventHandler(NotifyBookSheetIndexChanged);
            this.book.LPage.OnPageTurnStart += new EventHandler(NotifyBookPagesTurnStart);
            this.book.RPage.OnPageTurnStart += new EventHandler(NotifyBookPagesTurnStart);
            this.book.LPage.OnPageTurnEnd += new EventHandler(NotifyBookPagesTurnEnd);
            this.book.RPage.OnPageTurnEnd += new EventHandler(NotifyBookPagesTurnEnd);
            this.book.LPage.OnBookWalking += new EventHandler(BookWalkingHandler);
            this.book.RPage.OnBookWalking += new EventHandler(BookWalkingHandler);
            this.book.LPage.OnBookStand += new EventHandler(BookStandHandler);
            this.book.RPage.OnBookStand += new EventHandler(BookStandHandler);
            //邊界事件
            this.book.LPage.EventOnNewSide += new EventHandler<SideCorssingEventArgs>(OnMarginSide);
            this.book.RPage.EventOnNewSide += new EventHandler<SideCorssingEventArgs>(OnMarginSide);
            this.SizeChanged += new SizeChangedEventHandler(FlipContent_SizeChanged);
            #endregion
        }
        /// <summary>
        /// Relays the book's sheet change to the static PlayFunction handler with this control as
        /// sender.
        /// </summary>
        void NotifyBookSheetIndexChanged(object sender, EventArgs s)
        {
            if (PlayFunction.OnBookSheetIndexChanged != null)
            {
                PlayFunction.OnBookSheetIndexChanged(this, EventArgs.Empty);
            }
        }
        void NotifyBookPagesTurnStart(object sender, EventArgs s)
        {
            if (PlayFunction.OnBookPagesTurnStart != null)
            {
                PlayFunction.OnBookPagesTurnStart(this, EventArgs.Empty);
            }
        }
        void NotifyBookPagesTurnEnd(object sender, EventArgs s)
        {
            if (PlayFunction.OnBookPagesTurnEnd != null)
            {
                PlayFunction.OnBookPagesTurnEnd(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Stores which margin the drag crossed in shared PlayFunction state for other code to
        /// read.
        /// </summary>
        private void OnMarginSide(object sender, SideCorssingEventArgs slideArgs)
        {
            PlayFunction.MarginSide = slideArgs.MarginSide;
        }
        void FlipContent_SizeChanged(object sender,SizeChangedEventArgs e)
        {
            if (FlipContentRefreshed != null) FlipContentRefreshed(this, EventArgs.Empty);
        }

        #region IDateProvider members
        /// <summary>
        /// Requires pages to exist, i.e. a SetData call first.
        /// </summary>
        public int GetCount()
        {
            return pages.Count;
        }

        /// <summary>
        /// Index must lie in 0..Count-1; the value may be null in the placeholder layouts.
        /// </summary>
        public object GetItem(int index)
        {
            return pages[index];
        }
        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Placeholder layout: one null page per slice.
        /// </summary>
        public void SetData(PresentationProject project)
        {
            this.project = project;
            this.PresentProject(this.project);
        }

        /// <summary>
        /// Rendered layout around a given slice index.
        /// </summary>
        public void SetData(PresentationProject project, int index)
        {
            this.project = project;
            this.PresentProject(this.project, index);
        }


        //Relative to the editable functions 增加兩個副程式將其糾正
        public void SetData(PresentationProject project, string index)
        {
            this.project = project;
            this.PresentProject(this.project, index);
        }

        /// <summary>
        /// Flash content is hidden and stopped while a page is being dragged.
        /// </summary>
        public void BookWalkingHandler(object sender, EventArgs e)
        {
            FlashSolution.TempHideAndStopAllFlash();
        }

        /// <summary>
        /// When a dragged page is released without turning, listeners are told with a null sender
        /// and stopped Flash content is restarted with argument 1.
        /// </summary>
        public void BookStandHandler(object sender, EventArgs e)
        {
            if (PlayFunction.OnBookDropNoPageTurn != null) PlayFunction.OnBookDropNoPageTurn(null, EventArgs.Empty);
            FlashSolution.TempStoppedFlashGo(1);
        }

        //修改成為可從外部帶入圖片大小
        public void SetSize(Double width, Double height)
        {
            // Non-positive width or height leaves size and position unchanged.
            if (width > 0 && height > 0)
            {
                this.book.Width = width;
                this.book.Height = height;
                this.book.SetValue(Canvas.LeftProperty, PlayFunction.PlayControlProperty.PlayControlX);
                this.book.SetValue(Canvas.TopProperty, PlayFunction.PlayControlProperty.PlayControlY);
            }
        }

        /// <summary>
        /// Records the new visible page indices and clears both shadows.
        /// </summary>
        private void book_OnPageTurned(Int32 leftPageIndex, Int32 rightPageIndex)
        {
            this.leftPageIndex = leftPageIndex;
            this.rightPageIndex = rightPageIndex;
            double x = 0;
            double offset = 0;
            //翻頁時開始移動陰影部分
            this.book.LShadow.Opacity = 0d;
            this.book.RShadow.Opacity = 0d;
            System.Diagnostics.Debug.WriteLine("翻頁完成: 頁碼變更為 " + this.book.CurrentSheetIndex);

            // A negative index means that side has no page; only opacity changes here, and both
            // branches can run together.
            if (leftPageIndex < 0 || rightPageIndex < 0)
            {
                if (leftPageIndex < 0)
                {
                    x = (Double)this.book.GetValue(Canvas.LeftProperty);
                    offset = this.book.Width / 4;
                    this.book.LShadow.Opacity = 0d;
                }
                if (rightPageIndex < 0)
                {
                    x = (Double)this.book.GetValue(Canvas.LeftProperty);
                    offset = this.book.Width / 4;
                    // The right shadow is cleared again only when the project's current slice is
                    // odd.
                    if (project.CurrentSliceIndex % 2 == 1) this.book.RShadow.Opacity = 0d;
                }
            }
            if (CurrentSliceIndexChanged != null)
            {
                //通知外部，頁碼已經改變
                CurrentSliceIndexChanged(this.book.CurrentSheetIndex, EventArgs.Empty);
            }

        }

        private void Initialize(object sender, EventArgs e)
        {
        }
        //jump function
        public void JumpTo_SelectedPage(Int32 index)
        {
            // Integer division maps a slice index to a sheet: 0 gives 0, 1 and 2 give 1, 3 gives
            // 2; negative indices are ignored.
            if (index >= 0) this.book.CurrentSheetIndex = (index + 1) / 2;
        }
        //原來用
        private void PresentProject(PresentationProject project)
        {
            // Reuses the existing list when present so the book keeps the same reference.
            if (pages == null)
            {
                pages = new List<UIElement>();
            }
            else
            {
                pages.Clear();
            }

            IProcedureSlice slice;
            // Only "left" and "right" add entries; any other mode leaves pages empty but still
            // passes it to the book.
            switch (project.PageTurnMode)
            {
                case "left":
                    foreach (IProcedureSlice s in project.ProcedureList.ProcedureSlice)
                    {
                        slice = (IProcedureSlice)s;
                        pages.Add(null);
                    }
                    break;
                case "right":
                    foreach (IProcedureSlice s in project.ProcedureList.ProcedureSlice)
                    {
                        slice = (IProcedureSlice)s;
                        pages.Add(null);
                    }
                    break;
                default:
                    break;
            }
            this.book.SetData(this);
        }
        /// <summary>
        /// Builds a rendered window: background, a left and right image for each slice from index-1
        /// to index+1, then another background.
        /// </summary>
        private void PresentProject(PresentationProject project, int index)
        {
            if (pages == null)
            {
                pages = new List<UIElement>();
            }
            pages.Clear();
            IProcedureSlice slice;
            string c;
            //加入背景圖片
            int logicStart = index - 1;
            int logicEnd = index + 1;
            c = "/eBook;component/Images/BG.png";
            var imgBackground = new Image();
            BitmapImage b = new BitmapImage(new Uri(c, UriKind.RelativeOrAbsolute));
            imgBackground.Source = b;
            pages.Add(imgBackground);

            // The end is capped at the last slice; the start is not raised, the loop clamps it
            // instead.
            if (logicEnd > project.LastSliceIndex)
            {
                logicEnd = project.LastSliceIndex;
            }
            int rightStartIndex = 0;

            for (int i = logicStart; i <= logicEnd; i++)
            {
                var pageIndex = i;
                // Clamping makes out-of-range indices repeat an edge slice: with index 0 and
                // LastSliceIndex 5, i runs -1..1, slice 0 is used twice and pages ends with 8
                // entries (BG, 0L, 0R, 0L, 0R, 1L, 1R, BG).
                if (pageIndex < 0) pageIndex = 0;
                if (pageIndex > project.LastSliceIndex) pageIndex = project.LastSliceIndex;
                slice = (IProcedureSlice)project.ProcedureList.ProcedureSlice[pageIndex];
                // Each slice supplies separate bitmaps for its left and right halves; both are
                // stretched to fill their page.
                var writeableBitmap = ((GeneralProcedureSlice)slice).CopyMotherboard("left");
                var leftPageLayout = new System.Windows.Controls.Image();
                leftPageLayout.Source = writeableBitmap;
                leftPageLayout.Stretch = Stretch.Fill;
                pages.Add(leftPageLayout);
                var s_wb = ((GeneralProcedureSlice)slice).CopyMotherboard("right");
                var rightPageLayout = new System.Windows.Controls.Image();
                rightPageLayout.Source = s_wb;
                rightPageLayout.Stretch = Stretch.Fill;
                pages.Add(rightPageLayout);
                rightStartIndex++;
            }
            //加入背景圖片
            c = "/eBook;component/Images/BG.png";
            var imgBackground2 = new Image();
            BitmapImage b2 = new BitmapImage(new Uri(c, UriKind.RelativeOrAbsolute));
            imgBackground2.Source = b2;
            pages.Add(imgBackground2);
            this.book.SetData(this);
        }
        /// <summary>
        /// Placeholder layout that skips the first and last slice: one null, two nulls per inner
        /// slice, one null.
        /// </summary>
        private void PresentProject(PresentationProject project, string index)
        {
            if (pages == null)
            {
                pages = new List<UIElement>();
            }
            pages.Clear();

            Int32 activeSlice, lastSlice;
            TransformGroup transformGroup = new TransformGroup();
            switch (project.PageTurnMode)
            {
                case "left":
                    activeSlice = project.FirstSliceIndex + 1;
                    lastSlice = project.LastSliceIndex - 1;
                    pages.Add(null);
                    // With FirstSliceIndex 0 and LastSliceIndex 5, j runs 1..4, giving 1 + 8 + 1 =
                    // 10 entries.
                    for (int i = 0, j = activeSlice; j <= lastSlice; i++, j++)
                    {
                        var pageIndex = j;
                        if (pageIndex < 0) pageIndex = 0;
                        if (pageIndex > project.LastSliceIndex) pageIndex = project.LastSliceIndex;
                        pages.Add(null);
                        pages.Add(null);
                    }
                    pages.Add(null);
                    this.book.SetData(this);
                    break;
                case "right":
                    activeSlice = project.FirstSliceIndex + 1;
                    lastSlice = project.LastSliceIndex - 1;
                    pages.Add(null);
                    // Walks the same inner slices in reverse order; the entry count matches the
                    // "left" case.
                    for (int i = 0, j = lastSlice; j >= activeSlice; i++, j--)
                    {
                        var pageIndex = j;
                        if (pageIndex < 0) pageIndex = 0;
                        if (pageIndex > project.LastSliceIndex) pageIndex = project.LastSliceIndex;
                        pages.Add(null);
                        pages.Add(null);
                    }
                    pages.Add(null);
                    this.book.SetData(this);
                    break;
                // Other modes leave pages cleared and do not call book.SetData, so the book keeps
                // what it was last given.
                default:
                    break;
            }
        }
        public void ToNextPage(Int32 interval)
        {
            this.book.AnimateToNextPage(interval);
        }
        public void ToPrevPage(Int32 interval)
        {
            this.book.AnimateToPreviousPage(interval);
        }
        /// <summary>
        /// Empties the list in place without calling book.SetData again.
        /// </summary>
        public void DistroyBookContent()
        {
            this.pages.Clear();
        }
    }


}
