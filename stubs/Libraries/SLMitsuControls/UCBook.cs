// Replacement for SLMitsuControls, the page-flip book control of the double-page view. Kept plain
// (nothing is drawn or animated): UCBook holds the pages that its IDataProvider gives, shows the
// current sheet's two pages side by side, LPage in the left half of the book's area and RPage in
// the right (the sheet a grid of two equal columns), each held in a ContentControl, and turns sheets
// with the same events, in the same order, that a finished page-turn animation raises.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace SLMitsuControls
{
    /// <summary>The book's pages: GetCount of them, GetItem(i) for page i (a UIElement or null).</summary>
    public interface IDataProvider
    {
        int GetCount();

        object GetItem(int index);
    }

    /// <summary>The page edge that a drag is near.</summary>
    public enum MarginOrigin
    {
        None,
        Left,
        Right
    }

    public class SideCorssingEventArgs : EventArgs
    {
        public SideCorssingEventArgs(MarginOrigin marginSide)
        {
            MarginSide = marginSide;
        }

        public MarginOrigin MarginSide { get; private set; }
    }

    public delegate void PageTurnedEventHandler(int leftPageIndex, int rightPageIndex);

    /// <summary>One side of the open book.</summary>
    public class BookPage : Canvas
    {
        /// <summary>True while the reader may not drag this page over (a turn asked for in code still runs).</summary>
        public bool IsCloseMouseEnent { get; set; }

        public event EventHandler beforePageTurn;
        public event EventHandler OnPageTurnStart;
        public event EventHandler OnPageTurnEnd;
        /// <summary>Raised while the reader drags the page, and when it is let go without a turn.</summary>
        public event EventHandler OnBookWalking;
        public event EventHandler OnBookStand;
        public event EventHandler<SideCorssingEventArgs> EventOnNewSide;

        internal void RaiseBeforeTurn()
        {
            if (beforePageTurn != null)
                beforePageTurn(this, EventArgs.Empty);
            if (OnPageTurnStart != null)
                OnPageTurnStart(this, EventArgs.Empty);
        }

        internal void RaiseTurnEnd()
        {
            if (OnPageTurnEnd != null)
                OnPageTurnEnd(this, EventArgs.Empty);
        }

        /// <summary>Shows the page held in a ContentControl of its own, its only child.</summary>
        internal void Show(object page)
        {
            foreach (ContentControl holder in Children.OfType<ContentControl>())
                holder.Content = null;
            Children.Clear();
            if (page is UIElement)
                Children.Add(new ContentControl { Content = page });
        }
    }

    public class UCBook : UserControl
    {
        IDataProvider _dataProvider;
        int _currentSheetIndex;

        public UCBook()
        {
            LPage = new BookPage();
            RPage = new BookPage();
            LShadow = new Rectangle();
            RShadow = new Rectangle();
            // Two equal columns: LPage and LShadow in the left one, RPage and RShadow in the right.
            Grid sheet = new Grid();
            sheet.ColumnDefinitions.Add(new ColumnDefinition());
            sheet.ColumnDefinitions.Add(new ColumnDefinition());
            Grid.SetColumn(RPage, 1);
            Grid.SetColumn(RShadow, 1);
            sheet.Children.Add(LPage);
            sheet.Children.Add(RPage);
            sheet.Children.Add(LShadow);
            sheet.Children.Add(RShadow);
            Content = sheet;
        }

        public BookPage LPage { get; private set; }

        public BookPage RPage { get; private set; }

        public Rectangle LShadow { get; private set; }

        public Rectangle RShadow { get; private set; }

        /// <summary>Sheet n shows page 2n - 1 on the left and page 2n on the right; sheet 0 has no left page.</summary>
        public int CurrentSheetIndex
        {
            get { return _currentSheetIndex; }
            set
            {
                if (value < 0 || value > LastSheetIndex || value == _currentSheetIndex)
                    return;
                _currentSheetIndex = value;
                RefreshSheetsContent();
                if (OnSheetIndexChanged != null)
                    OnSheetIndexChanged(this, EventArgs.Empty);
                if (OnPageTurned != null)
                    OnPageTurned(LeftPageIndex, RightPageIndex);
            }
        }

        public event EventHandler OnSheetIndexChanged;
        public event PageTurnedEventHandler OnPageTurned;
        public event EventHandler turnLeftCompleted;
        public event EventHandler turnRightCompleted;
        public event EventHandler OnBookPagesAnimationCompleted;

        int PageCount
        {
            get { return _dataProvider == null ? 0 : _dataProvider.GetCount(); }
        }

        int LastSheetIndex
        {
            get { return PageCount / 2; }
        }

        /// <summary>-1 where the sheet has no page on that side.</summary>
        int LeftPageIndex
        {
            get { return _currentSheetIndex * 2 - 1; }
        }

        int RightPageIndex
        {
            get { return _currentSheetIndex * 2 < PageCount ? _currentSheetIndex * 2 : -1; }
        }

        public void SetData(IDataProvider dataProvider)
        {
            _dataProvider = dataProvider;
            if (_currentSheetIndex > LastSheetIndex)
                _currentSheetIndex = LastSheetIndex;
            RefreshSheetsContent();
        }

        /// <summary>Puts the current sheet's pages, as the data provider gives them now, into LPage and RPage.</summary>
        public void RefreshSheetsContent()
        {
            LPage.Show(LeftPageIndex >= 0 ? _dataProvider.GetItem(LeftPageIndex) : null);
            RPage.Show(RightPageIndex >= 0 ? _dataProvider.GetItem(RightPageIndex) : null);
        }

        /// <summary>Nothing is animated here: a turn is over as soon as it starts, whatever its speed.</summary>
        public void SetPageTurnSpeed(int milliseconds)
        {
        }

        /// <summary>Turns the right page over to the next sheet.</summary>
        public void AnimateToNextPage(int interval)
        {
            if (_currentSheetIndex >= LastSheetIndex)
                return;
            Turn(RPage, _currentSheetIndex + 1, turnRightCompleted);
        }

        /// <summary>Turns the left page back to the previous sheet.</summary>
        public void AnimateToPreviousPage(int interval)
        {
            if (_currentSheetIndex <= 0)
                return;
            Turn(LPage, _currentSheetIndex - 1, turnLeftCompleted);
        }

        void Turn(BookPage page, int sheetIndex, EventHandler completed)
        {
            page.RaiseBeforeTurn();
            CurrentSheetIndex = sheetIndex;
            page.RaiseTurnEnd();
            if (completed != null)
                completed(this, EventArgs.Empty);
            if (OnBookPagesAnimationCompleted != null)
                OnBookPagesAnimationCompleted(this, EventArgs.Empty);
        }
    }
}
