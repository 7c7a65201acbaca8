/*
 * Implements a page note that is shown either as a bordered text box or as a sticky note that
 * holds ink strokes. It is a canvas whose children are a RichTextBox, a background border, a cover
 * canvas with an inner stroke canvas, a title bar with close and minimize buttons, and a 50 by 50
 * icon that is shown while minimized. Size and position live in _BoundaryPoint and the base Width
 * and Height, and SetSize, Resizing and ReScaling all rebuild the child layout from them with the
 * same proportions, below a title bar of DragingBarHeight pixels. Loading runs LoadXML first,
 * which picks PressentMode, and then DrawObject, which builds the view; SaveObject writes the same
 * attributes back. The ISminimize setter swaps between the icon and the full view, and it keeps
 * the full size in preW and preH so that a minimize can be undone and saved.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using eBook.Utility;
using System.Xml.Linq;
using eBook.Resources;
using eBook.Buttons.ClickFunction;
#endregion

namespace eBook.Model.ObjectV2
{
    /// <summary>
    /// A whiteboard object that can also be saved: SaveObject produces the XElement that the
    /// XElement constructor reads back through LoadXML and DrawObject.
    /// </summary>
    public class TextObjectV3 : WhiteboardObjectBaseV2, ISaveable
    {
        #region private constants

        private const double stickyWidth = 400;
        private const double stickyHeight = 326;

        #endregion

        #region private variables

        protected string _Description;
        protected string _BackgroundImage;
        protected string _Comment;
        /// <summary>
        /// Holds the XAML string read from the Rtf attribute, which DrawObject loads into the box;
        /// edits do not write back to it, and SaveObject reads rtf.Xaml directly instead.
        /// </summary>
        protected string _rtf;

        private Grid DragingBar;
        /// <summary>
        /// True only between the title bar mouse down and mouse up handlers; DargingBar_MouseMove
        /// moves the note only while it is set.
        /// </summary>
        private bool isMouseCaptured = false;
        /// <summary>
        /// Last pointer position relative to the root, from GetPosition(null); each move adds the
        /// change since this point and then stores the new position.
        /// </summary>
        private double mouseVerticalPosition;
        private double mouseHorizontalPosition;

        /// <summary>
        /// Height of the title bar; the body area sits this many pixels below the note's top, and
        /// Top-edge resizing uses it as the smallest height.
        /// </summary>
        private double DragingBarHeight = 30;

        /// <summary>
        /// Either TextBlock or Sticky as handled by the Type setter; LoadXML sets it from the Type
        /// attribute and SaveObject writes it back. It is still TextBlock while the constructor
        /// runs, so the TextBlock styling is applied first.
        /// </summary>
        private string type = "TextBlock"; //or Sticky

        /// <summary>
        /// The editable text; its ContentChanged handler, attached in the constructor, keeps
        /// Content in step with it.
        /// </summary>
        public RichTextBox rtf = null;
        /// <summary>
        /// Border behind the body area; in text mode it carries the lower sticky image, and in draw
        /// mode it is made transparent.
        /// </summary>
        public Border xEmptySpace = new Border();

        /// <summary>
        /// False while the note is minimized; it is saved as StickyViewVisibility, and DrawObject
        /// reads it to choose between the icon and the full view.
        /// </summary>
        private bool stickyViewVisibility = true;

        /// <summary>
        /// Border button kept in ButtonGrid; it is removed from the bar when the note becomes
        /// Sticky or is drawn in Draw mode.
        /// </summary>
        private eBook.Buttons.ButtonBase TextBoxBorder;
        /// <summary>
        /// Right-aligned three-column grid inside the title bar, created by InitialDragingBar.
        /// </summary>
        private Grid ButtonGrid;
        private eBook.Utility.DrawingType previousType;
        /// <summary>
        /// Toolbox button that is collapsed on entering draw mode, but only when it has been set.
        /// </summary>
        private eBook.Buttons.ButtonBase TextToolBoxWindow = null;
        public Canvas CoverContainer = new Canvas();
        private bool canminimize = false;
        private Point clickpoint = new Point(0, 0);

        #endregion

        #region public properties

        /// <summary>
        /// Exposes the title bar height so that other code can offset positions by the same amount
        /// used here.
        /// </summary>
        public double BarHeight
        {
            get
            {
                return DragingBarHeight;
            }
        }

        /// <summary>
        /// Switches the chrome between a plain bordered text box (TextBlock) and a sticky note
        /// (Sticky); any other value is only stored. DragingBar and rtf must already exist, which
        /// the constructor ensures before LoadXML can assign this.
        /// </summary>
        public string Type
        {
            get
            {
                return this.type;
            }
            set
            {
                this.type = value;
                // TextBlock: the title bar is collapsed and shown only on hover, and the text box
                // gets a transparent background with a black border.
                if (this.type == "TextBlock")
                {
                    DragingBar.Visibility = Visibility.Collapsed;
                    rtf.Background = new SolidColorBrush(Colors.Transparent);
                    rtf.BorderBrush = new SolidColorBrush(Colors.Black);
                    ImageBrush ib = new ImageBrush();
                    ib.ImageSource = (new ImageSourceConverter()).ConvertFromString("/eBook;component/Images/Standard/DragBarBg.png") as ImageSource;
                    ib.Stretch = Stretch.Fill;
                    DragingBar.Background = ib;

                    // Hovering shows the bar through _canvasBase_MouseEnter, and leaving hides it
                    // through _canvasBase_MouseLeave.
                    this.MouseEnter += new MouseEventHandler(_canvasBase_MouseEnter);
                    this.MouseLeave += new MouseEventHandler(_canvasBase_MouseLeave);

                    if (TextBoxBorder != null)
                    {
                        TextBoxBorder = new Buttons.TextBoxBorderButton();
                        (TextBoxBorder as Buttons.TextBoxBorderButton).setTarget(this);
                        TextBoxBorder.addTo(this.ButtonGrid, new Point(1, 0));
                    }
                }
                else if (this.type == "Sticky")
                {
                    // Sticky: the bar is always shown. Removing with new delegate instances still
                    // detaches the handlers, because delegate removal matches on target and
                    // method.
                    DragingBar.Visibility = Visibility.Visible;
                    this.MouseEnter -= new MouseEventHandler(_canvasBase_MouseEnter);
                    this.MouseLeave -= new MouseEventHandler(_canvasBase_MouseLeave);
                    if (TextBoxBorder != null)
                    {
                        ButtonGrid.Children.Remove(TextBoxBorder.Button);
                    }
                }
            }
        }

        public string Description
        {
            get
            {
                return this._Description;
            }
            set
            {
                this._Description = value;
            }
        }

        /// <summary>
        /// Setting this only stores the XAML; the box changes when DrawObject next runs.
        /// </summary>
        public string Rtf
        {
            get
            {
                return this._rtf;
            }
            set
            {
                this._rtf = value;
            }
        }

        /// <summary>
        /// Passes straight through to the base Clicked_X field; ClickedY does the same with
        /// Clicked_Y.
        /// </summary>
        public override double ClickedX
        {
            get
            {
                return Clicked_X;
            }
            set
            {
                Clicked_X = value;
            }
        }

        public override double ClickedY
        {
            get
            {
                return Clicked_Y;
            }
            set
            {
                Clicked_Y = value;
            }
        }

        /// <summary>
        /// Read-only; it changes through ISminimize or LoadXML.
        /// </summary>
        public bool StickyViewVisibility
        {
            get
            {
                return stickyViewVisibility;
            }
        }

        /// <summary>
        /// DrawingModes sets the live styling (images, z-order) and decides what HasContent and the
        /// Contents attribute look at.
        /// </summary>
        public enum DrawingModes { text, draw };

        /// <summary>
        /// PressentModes records what LoadXML found, and it picks the branch in DrawObject and in
        /// SaveObject's Rtf versus stroke-list output.
        /// </summary>
        public enum PressentModes
        {
            Text,
            Draw
        }

        /// <summary>
        /// Starts as Text; LoadXML may change it.
        /// </summary>
        public PressentModes PressentMode = PressentModes.Text;

        private DrawingModes drawmode = DrawingModes.text;
        /// <summary>
        /// Canvas over the body area; in draw mode it is shown with the drawing background and
        /// holds coverInnerSense.
        /// </summary>
        public Canvas cover = new Canvas();
        /// <summary>
        /// Holds the BrushObjectV2 strokes; its fully transparent but non-null background makes it
        /// hit-testable, so its mouse handlers fire over empty areas.
        /// </summary>
        public Canvas coverInnerSense = new Canvas();
        private Canvas transparentGrid = new Canvas();

        /// <summary>
        /// Restyles the note for typing or drawing, and swaps the minimized icon image to match.
        /// </summary>
        public DrawingModes DrawingMode
        {
            get
            {
                return drawmode;
            }
            set
            {
                drawmode = value;
                switch (drawmode)
                {
                    // Text: the text box is on top (z 1000), the background border sits at 900 and
                    // the cover at 800, and the cover is collapsed.
                    case DrawingModes.text:
                        ImageBrush buttonBorder = new ImageBrush();
                        buttonBorder.ImageSource = (new ImageSourceConverter()).ConvertFromString("/eBook;component/Images/Standard/ctrls/Sticky-Textup.png") as ImageSource;
                        buttonBorder.Stretch = Stretch.Fill;
                        DragingBar.Background = buttonBorder;
                        ImageBrush ib = new ImageBrush();
                        ib.ImageSource = (new ImageSourceConverter()).ConvertFromString("/eBook;component/Images/Standard/ctrls/Sticky-Textdown.png") as ImageSource;
                        ib.Stretch = Stretch.Fill;
                        rtf.Background = new SolidColorBrush(Colors.Transparent);
                        rtf.BorderBrush = new SolidColorBrush(Colors.Transparent);
                        xEmptySpace.Background = ib;
                        xEmptySpace.BorderBrush = new SolidColorBrush(Colors.Transparent);
                        Canvas.SetZIndex(this.cover, 800);
                        Canvas.SetZIndex(this.xEmptySpace, 900);
                        Canvas.SetZIndex(this.rtf, 1000);
                        this.cover.Visibility = Visibility.Collapsed;
                        ImageBrush containerbg = new ImageBrush();
                        // The ey button group uses its own icon variant; every other value gets
                        // the default icon.
                        if (Utility.Config.ButtonGroup == "ey") containerbg.ImageSource = (new ImageSourceConverter()).ConvertFromString("/eBook;component/Images/Standard/eybtnTextbox1.png") as ImageSource;
                        else containerbg.ImageSource = (new ImageSourceConverter()).ConvertFromString("/eBook;component/Images/Standard/btnTextbox1.png") as ImageSource;
                        containerbg.Opacity = 0.7;
                        containerbg.Stretch = Stretch.Uniform;
                        miniicon.Background = containerbg;
                        break;
                    // Draw: the three layers drop below zero in the order background, text, cover,
                    // so the cover with the drawing image is front-most of the three.
                    case DrawingModes.draw:
                        if (TextToolBoxWindow != null) TextToolBoxWindow.Button.Visibility = Visibility.Collapsed;
                        ImageBrush ibb1 = new ImageBrush();
                        ibb1.ImageSource = (new ImageSourceConverter()).ConvertFromString("/eBook;component/Images/Standard/ctrls/Sticky-DrawUP.png") as ImageSource;
                        ibb1.Stretch = Stretch.Fill;
                        DragingBar.Background = ibb1;

                        ImageBrush ib2 = new ImageBrush();
                        ib2.ImageSource = (new ImageSourceConverter()).ConvertFromString("/eBook;component/Images/Standard/ctrls/Sticky-DrawDown.png") as ImageSource;
                        ib2.Stretch = Stretch.Fill;
                        cover.Background = ib2;
                        this.cover.Visibility = Visibility.Visible;
                        xEmptySpace.Background = new SolidColorBrush(Colors.Transparent);
                        xEmptySpace.BorderBrush = new SolidColorBrush(Colors.Transparent);
                        rtf.Background = new SolidColorBrush(Colors.Transparent);
                        rtf.BorderBrush = new SolidColorBrush(Colors.Transparent);
                        Canvas.SetZIndex(this.xEmptySpace, -3);
                        Canvas.SetZIndex(this.rtf, -2);
                        Canvas.SetZIndex(this.cover, -1);
                        ImageBrush containerbg2 = new ImageBrush();
                        containerbg2.ImageSource = (new ImageSourceConverter()).ConvertFromString("/eBook;component/Images/Standard/paste2.png") as ImageSource;
                        containerbg2.Opacity = 0.7;
                        containerbg2.Stretch = Stretch.Uniform;
                        miniicon.Background = containerbg2;
                        break;
                }
                // Reapplies the current minimized state so that the icon, bar, cover and body
                // follow it; when the note is not minimized, this makes the cover visible again
                // and resets the size from preW and preH.
                ISminimize = isminimize;
            }
        }

        private bool isminimize = false;
        /// <summary>
        /// Full size to restore from the minimized state; LoadXML sets them from OBJ_W and OBJ_H,
        /// and SaveObject writes them while the note is minimized.
        /// </summary>
        public double preW = 400, preH = 286;
        public Canvas miniicon;
        /// <summary>
        /// Position kept across a SetSize call, because SetSize places the note at the origin.
        /// </summary>
        double preX;
        double preY;

        #endregion

        #region private methods

        /// <summary>
        /// Builds the child tree. Children added earlier are drawn below later ones at equal
        /// z-index: text box, background border, cover, title bar, then icon.
        /// </summary>
        public TextObjectV3()
        {
            this.coverInnerSense.MouseEnter += new MouseEventHandler(cover_MouseEnter);
            this.coverInnerSense.MouseLeave += new MouseEventHandler(cover_MouseLeave);
            this.coverInnerSense.MouseLeftButtonDown += new MouseButtonEventHandler(cover_MouseLeftButtonDown);
            this.coverInnerSense.MouseLeftButtonUp += new MouseButtonEventHandler(cover_MouseLeftButtonUp);
            // Content starts empty rather than null, so the change comparison and SaveObject's
            // Contents attribute always have a string.
            this.Content = string.Empty;
            rtf = new RichTextBox();
            // Right-to-left layouts align the text to the right.
            if (Config.LayoutDirection == "RightToLeft")
                rtf.TextAlignment = TextAlignment.Right;
            rtf.GotFocus += new RoutedEventHandler(rtf_GotFocus);
            rtf.LostFocus += new RoutedEventHandler(rtf_LostFocus);
            this.MouseEnter += new MouseEventHandler(TextObjectV3_MouseEnter);
            this.MouseLeave += new MouseEventHandler(TextObjectV3_MouseLeave);
            
            rtf.LayoutUpdated += new EventHandler(rtf_LayoutUpdated);
            rtf.SelectionChanged += new RoutedEventHandler(rtf_SelectionChanged);
            // Rebuilds Content as plain text from the first inline of each paragraph, joined with
            // \n, and marks the project dirty. For example, paragraphs "ab" and "cd" give
            // "ab\ncd"; text in later runs of a paragraph is not included.
            rtf.ContentChanged += (Ss, ee) =>
                {
                    //被修改了
                    ((PlayFunction.PlayController.Project as DefaultProject)).IsDirty = true;
                    string c = string.Empty;
                    if (rtf.Blocks.Count > 0)
                    {
                        for (int i = 0; i < rtf.Blocks.Count; i++)
                        {
                            Paragraph p = rtf.Blocks[i] as Paragraph;
                            if (p != null)
                            {
                                if (p.Inlines.Count > 0)
                                    c += (p.Inlines[0] as Run).Text;
                            }
                            // The separator goes between blocks, not after the last one, and a
                            // block that is not a paragraph still adds one.
                            if (i < rtf.Blocks.Count - 1)
                                c += "\n";
                        }

                    }
                    // An empty result also overwrites a non-empty Content, so deleted text is not
                    // kept. The page note list is refreshed only on a real change.
                    if (!string.IsNullOrEmpty(c) || !string.IsNullOrEmpty(Content))
                    {
                        if (Content != c)
                        {
                            Content = c;
                            PlayFunction.PlayController.PageNoteObjectsUpdate();
                        }
                    }
                };
            IsMoveable = true;
            IsSizeable = true;
            rtf.BorderThickness = new Thickness(1, 1, 1, 1);

            // type is still TextBlock here, so the new box starts transparent with a black border.
            if (type == "TextBlock")
            {
                rtf.Background = new SolidColorBrush(Colors.Transparent);
                rtf.BorderBrush = new SolidColorBrush(Colors.Black);
            }
            this.Children.Add(rtf);
            this.Children.Add(xEmptySpace);
            // Formatter name for the base serialization; LoadXML replaces it with TextObject only
            // if loading left it empty.
            _FormatterType = "TextObjectV2";

            // A new GUID, hashed, gives each new note its own identifier.
            this._Identifier = MD5Core.GetHashString("TextObject" + Guid.NewGuid().ToString());
            this._BackColor = DrawingTool.ToArgb(Colors.Transparent).ToString();
            this._ForeColor = DrawingTool.ToArgb(Colors.Black).ToString();
            this._PixelSize = 1;
            this._IsSelected = "0";
            this._LayerIndex = 1;
            this._OrderIndex = 1;
            this._Visible = "true";

            // rtf has no explicit size yet, so its Width and Height are NaN here; SetSize and
            // Resizing later give the cover its real size.
            cover.Width = rtf.Width;
            cover.Height = rtf.Height;
            Canvas.SetLeft(cover, Canvas.GetLeft(rtf));
            Canvas.SetTop(cover, Canvas.GetTop(rtf));

            coverInnerSense.Width = rtf.Width * .9;
            coverInnerSense.Height = rtf.Height * .9;
            coverInnerSense.Margin = new Thickness(0, 0, 10, 10);
            coverInnerSense.HorizontalAlignment = HorizontalAlignment.Stretch;
            coverInnerSense.VerticalAlignment = VerticalAlignment.Stretch;
            coverInnerSense.Background = new SolidColorBrush(DrawingTool.ToColor("#00ffffff"));
            // The stroke canvas sits inside the cover, so hiding the cover also hides the strokes.
            cover.Children.Add(coverInnerSense);
            this.Children.Add(cover);

            // The cover stays hidden until draw mode or a restore makes it visible.
            this.cover.Visibility = Visibility.Collapsed;
            // Must run before anything touches DragingBar, which the Type and DrawingMode setters
            // and ISminimize all do.
            InitialDragingBar();
            miniicon = new Canvas();
            miniicon.Height = 50;
            miniicon.Width = 50;
            SolidColorBrush sb = new SolidColorBrush();
            ImageBrush containerbg = new ImageBrush();
            // drawmode is always text at this point, so the else branch is not reached from the
            // constructor.
            if (drawmode == DrawingModes.text)
            {
                if (Config.ButtonGroup == "ey") containerbg.ImageSource = (new ImageSourceConverter()).ConvertFromString("/eBook;component/Images/Standard/eybtnTextbox1.png") as ImageSource;
                else containerbg.ImageSource = (new ImageSourceConverter()).ConvertFromString("/eBook;component/Images/Standard/btnTextbox1.png") as ImageSource;
            }
            else
            {
                containerbg.ImageSource = (new ImageSourceConverter()).ConvertFromString("/eBook;component/Images/Standard/paste2.png") as ImageSource;
            }
            containerbg.Opacity = 0.7;
            containerbg.Stretch = Stretch.Uniform;
            miniicon.Background = containerbg;
            Canvas.SetLeft(miniicon, 0);
            Canvas.SetTop(miniicon, 0);
            this.Children.Add(miniicon);
            // Applies the not-minimized state, which calls SetSize(preW, preH) and so gives a new
            // note its 400 by 286 default layout before putting the position back.
            ISminimize = isminimize;
            miniicon.MouseLeftButtonDown += new MouseButtonEventHandler(miniicon_MouseLeftButtonDown);
            miniicon.MouseLeftButtonUp += new MouseButtonEventHandler(miniicon_MouseLeftButtonUp);
        }

        void transparentGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Debug.WriteLine("TextObjctV3 transparentGrid_MouseLeftButtonDown");
            e.Handled = false;
        }

        void transparentGrid_MouseLeave(object sender, MouseEventArgs e)
        {
            Debug.WriteLine("TextObjctV3 transparentGrid_MouseLeave");
        }

        void transparentGrid_MouseEnter(object sender, MouseEventArgs e)
        {
            Debug.WriteLine("TextObjctV3 transparentGrid_MouseEnter");
        }

        void rtf_LostFocus(object sender, RoutedEventArgs e)
        {
            Debug.WriteLine("TextObjctV3 rtf_LostFocus");
        }

        /// <summary>
        /// Leaving the note hands drag handling back through PlayFunction.resetDragingValue.
        /// </summary>
        void TextObjectV3_MouseLeave(object sender, MouseEventArgs e)
        {
            Debug.WriteLine("TextObjctV3 TextObjectV3_MouseLeave");
            PlayFunction.resetDragingValue();
        }

        /// <summary>
        /// When CalvaVo.ToolBar.Slider.Value is above 1, entering the note sets the screen state to
        /// Normal and clears GlobalSetting.IsDraging; Delete sets the opposite pair under the same
        /// condition.
        /// </summary>
        void TextObjectV3_MouseEnter(object sender, MouseEventArgs e)
        {
            Debug.WriteLine("TextObjctV3 TextObjectV3_MouseEnter");
            if (CalvaVo.ToolBar.Slider.Value > 1)
            {
                PlayFunction.ScreenOpState = ScreenOpState.Normal;
                GlobalSetting.IsDraging = false;
            }
        }

        /// <summary>
        /// LayoutUpdated fires often, so the flag limits the hook to the first layout in which the
        /// template has produced the ScrollViewer; removing before adding keeps at most one
        /// handler.
        /// </summary>
        void rtf_LayoutUpdated(object sender, EventArgs e)
        {
            if (!_hookedIntoScrollEvent)
            {
                ScrollViewer scrollViewer = VisualTreeWalker.FindChild<ScrollViewer>(rtf);

                if (scrollViewer != null)
                {
                    ScrollBar _verticalScrollBar = VisualTreeWalker.FindChildByName(scrollViewer, "VerticalScrollBar") as ScrollBar;
                    _verticalScrollBar.Scroll -= new ScrollEventHandler(scrollBar_Scroll);
                    _verticalScrollBar.Scroll += new ScrollEventHandler(scrollBar_Scroll);

                    _hookedIntoScrollEvent = true;
                }
            }

        }

        bool _hookedIntoScrollEvent = false;

        DispatcherTimer reSetDragingTimer = null;

        /// <summary>
        /// Scrolling the text keeps the page in Normal state, then runs resetDragingValue 800 ms
        /// after the last scroll event. Each scroll stops and replaces the pending timer, so a
        /// burst of scrolls gives one reset.
        /// </summary>
        void scrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            Debug.WriteLine("【【【【【 TextObjctV3 scrollBar_Scroll");
            if (CalvaVo.ToolBar.Slider.Value > 1)
            {
                PlayFunction.ScreenOpState = ScreenOpState.Normal;
                GlobalSetting.IsDraging = false;

                if (reSetDragingTimer != null)
                {
                    reSetDragingTimer.Stop();
                    reSetDragingTimer = null;
                }
                reSetDragingTimer = new DispatcherTimer();
                reSetDragingTimer.Interval = new TimeSpan(0, 0, 0, 0, 800);
                // The timer stops itself after its first tick, so each timer resets only once.
                reSetDragingTimer.Tick += (sender2, ee) =>
                    {
                        PlayFunction.resetDragingValue();
                        reSetDragingTimer.Stop();
                    };
                reSetDragingTimer.Start();

            }
        }

        /// <summary>
        /// Marks the release as handled so that parent handlers do not also act on a click on the
        /// icon.
        /// </summary>
        void miniicon_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Only in Presentation2 mode: finds the RedBrush toolbar button once and caches it. If its
        /// BrushFunction allows cancelling, leaving the cover calls ChangeImage on the canvas
        /// button image control. The pointer position is only logged.
        /// </summary>
        void cover_MouseLeave(object sender, MouseEventArgs e)
        {
            Debug.WriteLine("TextObjctV3 cover_MouseLeave");
            if (PlayFunction.OpMode == OperationMode.Presentation2)
            {
                var ee = this;
                if (ee != null)
                {
                    if (redbrbtn == null) redbrbtn = GetPen();
                    var bf = redbrbtn.buttonClick as BrushFunction;
                    if (bf.CanCancelBrush)
                    {
                        var ps = e.GetSafePosition(this);
                        Debug.WriteLine(ps.ToString());
                        CalvaVo.buttonImageControl.ChangeImage();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first toolbar button whose state is RedBrush, cast to BrushButton, or null
        /// when no button matches or the match is another type.
        /// </summary>
        private eBook.Buttons.BrushButton GetPen()
        {
            eBook.Buttons.BrushButton pen = null;
            var btn = PlayFunction.toolBarSetting.Buttons.Where(i => i.state == "RedBrush");
            if (btn != null)
            {
                if (btn.Count() > 0)
                {
                    pen = btn.ToList()[0] as eBook.Buttons.BrushButton;
                }
            }
            return pen;
        }
        /// <summary>
        /// Cached by cover_MouseLeave; while no match is found it stays null and the lookup runs
        /// again on the next leave.
        /// </summary>
        private eBook.Buttons.BrushButton redbrbtn = null;
        void cover_MouseEnter(object sender, MouseEventArgs e)
        {
            Debug.WriteLine("TextObjctV3 cover_MouseEnter");
        }

        void cover_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        void cover_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Set when the minimized icon is pressed; nothing in this class clears them.
        /// </summary>
        public bool IsRestoreMinimizeButtonClicked = false;
        public bool Canrestoreminize = false;
        DateTime dtclick = DateTime.Now;

        /// <summary>
        /// Records the press and its position relative to the note in the base's point field;
        /// restoring happens through RestoreMinize, not here.
        /// </summary>
        void miniicon_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            IsRestoreMinimizeButtonClicked = true;
            Canrestoreminize = true;
            point = e.GetPosition(this);
        }
        /// <summary>
        /// 从最小化恢复
        /// </summary>
        public void RestoreMinize()
        {
            // Switching back to full size and refreshing lets the page note list show the new
            // state.
            this.ISminimize = false;
            PlayFunction.PlayController.PageNoteObjectsUpdate();
        }
        /// <summary>
        /// 当初始载入时是否最小化
        /// </summary>
        public bool ISminimize
        {
            get
            {
                return isminimize;
            }
            set
            {
                isminimize = value;
                if (isminimize)
                {
                    preW = OBJ_W;//保存前一次状态的Note大小
                    preH = OBJ_H;
                    preX = OBJ_X;
                    preY = OBJ_Y;
                    SetSize(50, 50);//最小化时对应的大小
                    // SetSize(50, 50) moves the note to the origin, so the saved position is
                    // written back. For example, a 400 by 316 note is stored in preW and preH and
                    // becomes 50 by 50 at the same X and Y.
                    OBJ_X = preX;
                    OBJ_Y = preY;
                    this.UpdateLayout();
                    miniicon.Visibility = Visibility.Visible;
                    this.coverInnerSense.Visibility = Visibility.Collapsed;
                    this.xEmptySpace.Visibility = Visibility.Collapsed;
                    this.rtf.Visibility = Visibility.Collapsed;
                    this.cover.Visibility = Visibility.Collapsed;
                    this.DragingBar.Visibility = Visibility.Collapsed;
                    // The base Visible flag is a string; a minimized note saves as Visible false
                    // with StickyViewVisibility false.
                    this.Visible = "false";
                    stickyViewVisibility = false;
                }
                else
                {
                    miniicon.Visibility = Visibility.Collapsed;
                    this.coverInnerSense.Visibility = Visibility.Visible;
                    this.xEmptySpace.Visibility = Visibility.Visible;
                    this.rtf.Visibility = Visibility.Visible;
                    this.cover.Visibility = Visibility.Visible;
                    this.DragingBar.Visibility = Visibility.Visible;
                    this.Visible = "true";
                    stickyViewVisibility = true;
                    // OBJ_W and OBJ_H are set before SetSize so the restored size is also the
                    // recorded one, and the position is kept across the resize as in the minimize
                    // branch.
                    preX = OBJ_X;
                    preY = OBJ_Y;
                    OBJ_W = preW;
                    OBJ_H = preH;
                    SetSize(preW, preH);
                    OBJ_X = preX;
                    OBJ_Y = preY;
                    this.UpdateLayout();
                }
            }
        }

        /// <summary>
        /// Copies the selection's font size, color and family into PlayFunction so the text toolbox
        /// can show them. If a cast fails, for example on a selection whose properties differ and
        /// so have no single value, the error is logged and the remaining properties and the
        /// toolbox refresh are skipped.
        /// </summary>
        private void rtf_SelectionChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                PlayFunction.FontSize = (double)rtf.Selection.GetPropertyValue(Run.FontSizeProperty);
                PlayFunction.FontColor = (SolidColorBrush)rtf.Selection.GetPropertyValue(Run.ForegroundProperty);
                PlayFunction.FontFamily = (FontFamily)rtf.Selection.GetPropertyValue(Run.FontFamilyProperty);
                if (PlayFunction.textToolBox != null) PlayFunction.textToolBox.upDateProperty();
            }
            catch (Exception ex)
            {
                Utilities.Log(ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// 标题栏
        /// </summary>
        private void InitialDragingBar()
        {
            // Builds the title bar at the note's top-left corner: a right-aligned ButtonGrid, a
            // close button 20 px from the right edge and a minimize button 50 px from it, each 28
            // px square (bar height minus 2).
            DragingBar = new Grid();
            DragingBar.Height = DragingBarHeight;
            DragingBar.SetValue(Canvas.TopProperty, -0.0);
            DragingBar.SetValue(Canvas.LeftProperty, 0.0);

            // type is always TextBlock when the constructor calls this, so the bar starts
            // collapsed with its own background and appears on hover.
            if (type == "TextBlock")
            {
                DragingBar.Visibility = Visibility.Collapsed;
                ImageBrush ib = new ImageBrush();
                ib.ImageSource = (new ImageSourceConverter()).ConvertFromString("/eBook;component/Images/Standard/DragBarBg.png") as ImageSource;
                ib.Stretch = Stretch.Fill;
                DragingBar.Background = ib;
            }
            this.ButtonGrid = new Grid();
            ButtonGrid.ColumnDefinitions.Add(new ColumnDefinition());
            ButtonGrid.ColumnDefinitions.Add(new ColumnDefinition());
            ButtonGrid.ColumnDefinitions.Add(new ColumnDefinition());
            ButtonGrid.HorizontalAlignment = HorizontalAlignment.Right;
            DragingBar.Children.Add(ButtonGrid);
            this.Children.Add(DragingBar);
            if (type == "TextBlock")
            {
                this.MouseEnter += new MouseEventHandler(_canvasBase_MouseEnter);
                this.MouseLeave += new MouseEventHandler(_canvasBase_MouseLeave);
            }
            var closebutton = new Grid();
            closebutton.Height = DragingBarHeight - 2;
            closebutton.Width = DragingBarHeight - 2;
            closebutton.HorizontalAlignment = HorizontalAlignment.Right;
            closebutton.VerticalAlignment = VerticalAlignment.Center;
            closebutton.Margin = new Thickness(0, 0, 20, 0);

            ImageBrush ib6 = new ImageBrush();
            ib6.ImageSource = (new ImageSourceConverter()).ConvertFromString("/eBook;component/Images/Standard/ctrls/closenote.png") as ImageSource;
            ib6.Stretch = Stretch.Uniform;
            closebutton.Background = ib6;
            // Close acts on the press, while minimize acts on the release.
            closebutton.MouseLeftButtonDown += new MouseButtonEventHandler(closebutton_MouseLeftButtonDown);
            DragingBar.Children.Add(closebutton);

            var minimizebutton = new Grid();
            minimizebutton.Height = DragingBarHeight-2;
            minimizebutton.Width = DragingBarHeight-2;
            minimizebutton.HorizontalAlignment = HorizontalAlignment.Right;
            minimizebutton.VerticalAlignment = VerticalAlignment.Center;
            minimizebutton.Margin = new Thickness(0, 0, 50, 0);
            ImageBrush ib7 = new ImageBrush();
            ib7.ImageSource = (new ImageSourceConverter()).ConvertFromString("/eBook;component/Images/Standard/ctrls/minimizenote.png") as ImageSource;
            ib7.Stretch = Stretch.Uniform;
            minimizebutton.Background = ib7;
            minimizebutton.MouseLeftButtonUp += new MouseButtonEventHandler(minimizebutton_MouseLeftButtonUp);
            // The press is only marked handled so that parent handlers do not start another
            // action; minimizing happens on release.
            minimizebutton.MouseLeftButtonDown += new MouseButtonEventHandler(minimizebutton_MouseLeftButtonDown);
            DragingBar.Children.Add(minimizebutton);
        }

        void minimizebutton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        public void Minimize()
        {
        }

        /// <summary>
        /// Minimizes the note, refreshes the page note list, and marks the event handled so the
        /// click goes no further.
        /// </summary>
        void minimizebutton_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.ISminimize = true;
            PlayFunction.PlayController.PageNoteObjectsUpdate();
            e.Handled = true;
        }

        /// <summary>
        /// Deletes at once when HasContent is false, and otherwise only after OK in the
        /// confirmation box. Either way the page note list is refreshed and focus goes to
        /// CalvaVo.FocusItemRTB.
        /// </summary>
        void closebutton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            bool deleted = false;
            if (!HasContent()) deleted = Delete();
            else
            {
                MessageBoxResult mbr = MessageBox.Show(Localization.ConfirmToDeleteSelectedObjs, "", MessageBoxButton.OKCancel);
                if (mbr == MessageBoxResult.OK) deleted = Delete();
            }
            PlayFunction.PlayController.PageNoteObjectsUpdate();
            PlayFunction.CalvaVo.FocusItemRTB.Focus();
            e.Handled = true;
            // With external recording on, a successful delete is reported with the note kind taken
            // from DrawingMode and the 1-based page number (CurrentProjectSliceIndex + 1).
            if (Config.IsRecordByExternal && deleted)
            {
                var t = SilverlightLearningRecord.Utility.Enums.NoteType.Undefine;
                switch (DrawingMode)
                {
                    case DrawingModes.draw:
                        t = SilverlightLearningRecord.Utility.Enums.NoteType.Brush;
                        break;
                    case DrawingModes.text:
                        t = SilverlightLearningRecord.Utility.Enums.NoteType.Text;
                        break;
                }
                SilverlightLearningRecord.LearningRecoder.Instance.NoteDelete(t, PlayFunction.CalvaVo.CurrentProjectSliceIndex + 1);
            }
        }

        /// <summary>
        /// 应用字体属性
        /// </summary>
        public void applyFontProperty()
        {
            // Pushes the shared toolbox font settings onto the current selection, then returns
            // focus to the box.
            rtf.Selection.ApplyPropertyValue(Run.FontSizeProperty, PlayFunction.FontSize);
            rtf.Selection.ApplyPropertyValue(Run.ForegroundProperty, PlayFunction.FontColor);
            rtf.Selection.ApplyPropertyValue(Run.FontFamilyProperty, PlayFunction.FontFamily);
            rtf.Focus();
        }

        /// <summary>
        /// Focusing the box makes this note the selected object and applies the shared toolbox font
        /// to the selection.
        /// </summary>
        void rtf_GotFocus(object sender, RoutedEventArgs e)
        {
            Debug.WriteLine("TextObjctV3 rtf_GotFocus");
            PlayFunction.SelectedObject = this;
            rtf.ContentChanged += (aa, args) =>
            {
                //被修改了
                (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
            };
            applyFontProperty();
        }

        /// <summary>
        /// Leaving hides the bar and moves focus to FocusItemRTB when it exists, so this box loses
        /// focus.
        /// </summary>
        void _canvasBase_MouseLeave(object sender, MouseEventArgs e)
        {
            Debug.WriteLine("TextObjctV3 _canvasBase_MouseLeave");
            if (PlayFunction.CalvaVo.FocusItemRTB != null) PlayFunction.CalvaVo.FocusItemRTB.Focus();
            DragingBar.Visibility = Visibility.Collapsed;
        }

        void _canvasBase_MouseEnter(object sender, MouseEventArgs e)
        {
            Debug.WriteLine("TextObjctV3 _canvasBase_MouseEnter");
            DragingBar.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// 从XML读取文本批注数据
        /// </summary>
        /// <param name="el">XML文档</param>
        public TextObjectV3(XElement el)
            : this()
        {
            // The base loads the shared attributes first, then this class reads its own;
            // DrawObject must come last because it reads PressentMode, _rtf, Content and the
            // stroke list that loading sets.
            base.LoadXML(el);
            LoadXML(el);
            DrawObject();
        }

        public override void Initial()
        {
            base.Initial();
        }

        /// <summary>
        /// Removes the note from a Canvas parent and marks the project dirty. It returns false and
        /// changes nothing when the parent is not a Canvas, for example before the note has been
        /// added anywhere.
        /// </summary>
        public bool Delete()
        {
            if (Parent is Canvas)
            {
                (Parent as Canvas).Children.Remove(this);
                (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
                // Under the same slider condition as mouse enter, puts the screen back into drag
                // state.
                if (CalvaVo.ToolBar.Slider.Value > 1)
                {
                    GlobalSetting.IsDraging = true;
                    PlayFunction.ScreenOpState = ScreenOpState.Drag;
                }

                return true;
            }
            else
                return false;
        }


        /// <summary>
        /// 拖动标题栏
        /// </summary>
        /// <param name="sender">目标对象</param>
        /// <param name="args">事件</param>
        public void DargingBar_MouseLeftButtonDown(object sender, MouseEventArgs args)
        {
            // Expects the sender to be a Grid; capturing the mouse keeps move events arriving even
            // when the pointer leaves the bar.
            Grid clickedRect = sender as Grid;
            this.mouseVerticalPosition = args.GetPosition(null).Y;
            this.mouseHorizontalPosition = args.GetPosition(null).X;
            this.isMouseCaptured = true;
            clickedRect.CaptureMouse();
        }

        public void DargingBar_MouseMove(object sender, MouseEventArgs args)
        {
            Grid clickedRect = sender as Grid;
            if (this.isMouseCaptured)
            {
                // Adds the pointer change since the last event to Canvas.Top and Left. For
                // example, a move from (100, 50) to (110, 45) moves the note 10 right and 5 up.
                double dy = args.GetPosition(null).Y - this.mouseVerticalPosition;
                double dx = args.GetPosition(null).X - this.mouseHorizontalPosition;
                double newvalue1 = dy + (double)this.GetValue(Canvas.TopProperty);
                double newvalue2 = dx + (double)this.GetValue(Canvas.LeftProperty);
                this.SetValue(Canvas.TopProperty, newvalue1);
                this.SetValue(Canvas.LeftProperty, newvalue2);
                this.mouseVerticalPosition = args.GetPosition(null).Y;
                this.mouseHorizontalPosition = args.GetPosition(null).X;
            }
        }

        public void DargingBar_MouseLeftButtonUp(object sender, MouseEventArgs args)
        {
            Grid clickedRect = sender as Grid;
            this.isMouseCaptured = false;
            // Releasing capture ends the drag, and the page note list is refreshed with the new
            // position.
            clickedRect.ReleaseMouseCapture();
            PlayFunction.PlayController.PageNoteObjectsUpdate();
        }

        /// <summary>
        /// Sizes the note with its top-left corner at the origin; callers such as ISminimize put
        /// the position back afterwards.
        /// </summary>
        public void SetSize(double width, double height)
        {
            this.SetSize(new Point(0, 0), new Point(width, height));
        }

        /// <summary>
        /// Lays out the note from two corners of its body rectangle given in either order. The
        /// note's top is placed DragingBarHeight above the upper point so the bar sits over the
        /// body. For example, p1 (0, 0) and p2 (400, 286) give Left 0, Top -30 and Height 286.
        /// </summary>
        public override void SetSize(Point p1, Point p2)
        {
            double diffW = p2.X - p1.X;
            double diffH = p2.Y - p1.Y;

            if (diffW < 0)
            {
                this.SetValue(Canvas.LeftProperty, p2.X);
                _BoundaryPoint.X = p2.X;
                base.Width = Math.Abs(p2.X - p1.X);
                _BoundaryPoint.Width = Math.Abs(p2.X - p1.X);
            }
            else
            {
                this.SetValue(Canvas.LeftProperty, p1.X);
                _BoundaryPoint.X = p1.X;
                base.Width = Math.Abs(p2.X - p1.X);
                _BoundaryPoint.Width = Math.Abs(p2.X - p1.X);
            }
            if (diffH < 0)
            {
                this.SetValue(Canvas.TopProperty, p2.Y - DragingBarHeight);
                _BoundaryPoint.Y = p2.Y - DragingBarHeight;
                base.Height = Math.Abs(p2.Y - p1.Y) + DragingBarHeight;
                _BoundaryPoint.Height = Math.Abs(p2.Y - p1.Y) + DragingBarHeight;
            }
            else
            {
                this.SetValue(Canvas.TopProperty, p1.Y - DragingBarHeight);
                _BoundaryPoint.Y = p1.Y - DragingBarHeight;
                base.Height = Math.Abs(p2.Y - p1.Y);
                _BoundaryPoint.Height = base.Height;
            }

            // Text box size: 91.5% of the width, inset 4.25% from the left, and 88.3% of the body
            // height, placed 3.4% of the full height below the bar. For example, 400 by 316 gives
            // a 366 by about 252.5 box at (17, about 40.7).
            rtf.Width = _BoundaryPoint.Width * 0.915;
            rtf.Height = ((_BoundaryPoint.Height - DragingBarHeight) * 0.883);
            rtf.SetValue(Canvas.LeftProperty, _BoundaryPoint.Width * 0.0425);
            rtf.SetValue(Canvas.TopProperty, DragingBarHeight + _BoundaryPoint.Height * 0.034);

            // The cover and background fill the body below the bar, and the stroke canvas is 90%
            // of it.
            coverInnerSense.Width = _BoundaryPoint.Width * .9;
            coverInnerSense.Height = (_BoundaryPoint.Height - DragingBarHeight) * .9;
            cover.Width = _BoundaryPoint.Width;
            cover.Height = _BoundaryPoint.Height - DragingBarHeight;
            cover.SetValue(Canvas.LeftProperty, 0.0);
            cover.SetValue(Canvas.TopProperty, DragingBarHeight);

            DragingBar.Width = _BoundaryPoint.Width;

            xEmptySpace.Width = _BoundaryPoint.Width;
            xEmptySpace.Height = _BoundaryPoint.Height - DragingBarHeight;
            xEmptySpace.SetValue(Canvas.LeftProperty, 0.0);
            xEmptySpace.SetValue(Canvas.TopProperty, DragingBarHeight);

            var c = this;
            if (c != null)
            {
                // Clipping the stroke canvas to the cover's size keeps strokes from being drawn
                // outside the body.
                RectangleGeometry rg = new RectangleGeometry();
                rg.Rect = new Rect(0, 0, cover.Width, cover.Height);
                c.coverInnerSense.Clip = rg;
            }
        }

        /// <summary>
        /// Scales the note from the parent size it was last laid out for (_InitialTargetSize) to
        /// the new parent size, keeping position and size as fractions of the parent. For example,
        /// a note 400 wide at X 100 under a 1000-wide parent becomes 800 wide at X 200 under a
        /// 2000-wide parent.
        /// </summary>
        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {
            _ParentWidth = parentW;
            _ParentHeight = parentH;
            try
            {
                double diffw = _BoundaryPoint.Width / _InitialTargetSize.Width;
                double diffh = _BoundaryPoint.Height / _InitialTargetSize.Height;
                double diffx = _BoundaryPoint.X / _InitialTargetSize.Width;
                double diffy = _BoundaryPoint.Y / _InitialTargetSize.Height;
                double nw = _ParentWidth * diffw;
                double nh = _ParentHeight * diffh;
                double nx = _ParentWidth * diffx;
                double ny = _ParentHeight * diffy;
                // These interim sizes are overwritten by the SetSize call at the end.
                rtf.Width = nw;
                rtf.Height = ((nh - DragingBarHeight) * 0.883);
                rtf.SetValue(Canvas.LeftProperty, 0.0);
                rtf.SetValue(Canvas.TopProperty, DragingBarHeight);

                coverInnerSense.Width = rtf.Width * .9;
                coverInnerSense.Height = rtf.Height * .9;
                cover.Width = rtf.Width;
                cover.Height = rtf.Height;
                Canvas.SetLeft(cover, Canvas.GetLeft(rtf));
                Canvas.SetTop(cover, Canvas.GetTop(rtf));

                base.Width = nw;
                base.Height = nh;
                base.SetValue(Canvas.LeftProperty, nx);
                base.SetValue(Canvas.TopProperty, ny);
                // The new parent size becomes the reference, so the next call scales from here.
                _InitialTargetSize.Width = parentW;
                _InitialTargetSize.Height = parentH;

                _BoundaryPoint.X = nx;
                _BoundaryPoint.Y = ny;
                _BoundaryPoint.Width = nw;
                _BoundaryPoint.Height = nh;
                DragingBar.Width = nw;
                // Passing a body that starts DragingBarHeight below ny puts the top back at ny,
                // with height nh, and rebuilds all child layout.
                this.SetSize(new Point(nx, ny + DragingBarHeight), new Point(nx + nw, ny + DragingBarHeight + nh));
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// Applies a drag of one edge or corner: originW and originH are the size when the drag
        /// started, and p2 minus p1 is the pointer offset. Left and top sides move the position to
        /// p2 and grow as the pointer moves outward; every other case has a minimum of 200 wide and
        /// 163 high.
        /// </summary>
        public override void Resizing(Point p1, Point p2, PositionCorner corner, double originW, double originH)
        {
            double diffW = p2.X - p1.X;
            double diffH = p2.Y - p1.Y;
            // Only the Top edge uses this limit, the title bar height. When it is hit, the
            // current height is kept.
            double minObjectH = DragingBarHeight;

            switch (corner)
            {
                case PositionCorner.Top:
                    double neww7 = originH - diffH;
                    if (neww7 <= minObjectH)
                    {
                        _BoundaryPoint.Height = base.Height;
                    }
                    else
                    {
                        _BoundaryPoint.Height = neww7;
                        base.Height = _BoundaryPoint.Height;
                        this.SetValue(Canvas.TopProperty, p2.Y);
                        _BoundaryPoint.Y = p2.Y;
                    }
                    break;
                // When a limit is hit on a left or top side, the position stays where it was, so
                // the note keeps its corner and only its size is clamped.
                case PositionCorner.LeftTop:
                    double neww = originW - diffW;
                    double newh = originH - diffH;
                    if (neww < 200) _BoundaryPoint.Width = 200;
                    else
                    {
                        _BoundaryPoint.Width = neww;
                        this.SetValue(Canvas.LeftProperty, p2.X);
                        _BoundaryPoint.X = p2.X;
                    }
                    if (newh < 163) _BoundaryPoint.Height = 163;
                    else
                    {
                        _BoundaryPoint.Height = newh;
                        this.SetValue(Canvas.TopProperty, p2.Y);
                        _BoundaryPoint.Y = p2.Y;
                    }
                    base.Width = _BoundaryPoint.Width;
                    base.Height = _BoundaryPoint.Height;
                    break;
                case PositionCorner.Left:
                    double neww1 = originW - diffW;
                    if (neww1 < 200) _BoundaryPoint.Width = 200;
                    else
                    {
                        _BoundaryPoint.Width = neww1;
                        _BoundaryPoint.X = p2.X;
                        this.SetValue(Canvas.LeftProperty, p2.X);
                    }
                    base.Width = _BoundaryPoint.Width;
                    break;
                case PositionCorner.LeftDown:
                    double neww2 = originW - diffW;
                    double newh2 = originH + diffH;
                    if (neww2 < 200) _BoundaryPoint.Width = 200;
                    else
                    {
                        _BoundaryPoint.Width = neww2;
                        _BoundaryPoint.X = p2.X;
                        this.SetValue(Canvas.LeftProperty, p2.X);
                    }
                    if (newh2 < 163) _BoundaryPoint.Height = 163;
                    else
                        _BoundaryPoint.Height = newh2;
                    base.Height = _BoundaryPoint.Height;
                    base.Width = _BoundaryPoint.Width;
                    break;
                case PositionCorner.RightTop:
                    double neww3 = originW + diffW;
                    double newh3 = originH - diffH;
                    if (neww3 < 200) _BoundaryPoint.Width = 200;
                    else
                    {
                        _BoundaryPoint.Width = neww3;
                    }
                    if (newh3 < 163) _BoundaryPoint.Height = 163;
                    else
                    {
                        _BoundaryPoint.Height = newh3;
                        _BoundaryPoint.Y = p2.Y;
                        this.SetValue(Canvas.TopProperty, p2.Y);
                    }
                    base.Width = _BoundaryPoint.Width;
                    base.Height = _BoundaryPoint.Height;
                    break;
                // For example, originW 400 with a pointer offset of -250 gives 150, which is
                // raised to 200.
                case PositionCorner.Right:
                    double neww4 = originW + diffW;
                    if (neww4 < 200) _BoundaryPoint.Width = 200;
                    else
                        _BoundaryPoint.Width = neww4;
                    base.Width = _BoundaryPoint.Width;
                    break;
                case PositionCorner.RightDown:
                    double neww5 = originW + diffW;
                    double newh5 = originH + diffH;
                    if (neww5 < 200) _BoundaryPoint.Width = 200;
                    else
                        _BoundaryPoint.Width = neww5;
                    if (newh5 < 163) _BoundaryPoint.Height = 163;
                    else
                    {
                        _BoundaryPoint.Height = newh5;
                    }
                    base.Width = _BoundaryPoint.Width;
                    base.Height = _BoundaryPoint.Height;
                    break;
                case PositionCorner.Bottom:
                    double newh1 = originH + diffH;
                    if (newh1 < 163) _BoundaryPoint.Height = 163;
                    else
                        _BoundaryPoint.Height = newh1;
                    base.Height = _BoundaryPoint.Height;
                    break;
            }
            // Recording the new size lets a later minimize save it and restore it.
            OBJ_W = base.Width;
            OBJ_H = base.Height;

            // Same child proportions as in SetSize.
            rtf.Width = _BoundaryPoint.Width * 0.915;
            rtf.Height = ((_BoundaryPoint.Height - DragingBarHeight) * 0.883);
            rtf.SetValue(Canvas.LeftProperty, _BoundaryPoint.Width * 0.0425);
            rtf.SetValue(Canvas.TopProperty, DragingBarHeight + _BoundaryPoint.Height * 0.034);

            try
            {
                Debug.WriteLine("==>" + _BoundaryPoint.ToString());
                coverInnerSense.Width = _BoundaryPoint.Width * .9;
                coverInnerSense.Height = (_BoundaryPoint.Height - DragingBarHeight) * .9;
                cover.Width = _BoundaryPoint.Width;
                cover.Height = _BoundaryPoint.Height - DragingBarHeight;
                cover.SetValue(Canvas.LeftProperty, 0.0);
                cover.SetValue(Canvas.TopProperty, DragingBarHeight);
                DragingBar.Width = _BoundaryPoint.Width;


                xEmptySpace.Width = _BoundaryPoint.Width;
                xEmptySpace.Height = _BoundaryPoint.Height - DragingBarHeight;
                xEmptySpace.SetValue(Canvas.LeftProperty, 0.0);
                xEmptySpace.SetValue(Canvas.TopProperty, DragingBarHeight);

                var c = this;
                if (c != null)
                {
                    RectangleGeometry rg = new RectangleGeometry();
                    rg.Rect = new Rect(0, 0, cover.Width, cover.Height);
                    c.coverInnerSense.Clip = rg;
                }
            }
            catch (Exception ex)
            {
                Utilities.Log(ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Plain-text copy of the box, rebuilt on every content change and saved as Contents;
        /// DrawObject uses it only when there is no XAML.
        /// </summary>
        public string Content { get; set; }

        public override void LoadXML(XElement el)
        {
            // The Type attribute must exist, since its Value is read directly, and assigning it
            // runs the Type setter's chrome changes. Later checks override earlier ones: a stroke
            // list sets Draw, but a Contents or Rtf attribute after it sets Text again, so text
            // wins when both exist.
            baseLoadXML(el);
            //对批注类型赋值
            Type = el.Attribute("Type").Value;
            //显示内容
            _Description = el.Attribute("Description") == null ? "" : el.Attribute("Description").Value;
            if (el.Element("StickyViewType") != null)
            {
                string StickyViewType = el.Element("StickyViewType").Value;
                if (StickyViewType == "stickyText")
                    this.PressentMode = PressentModes.Text;
                if (StickyViewType == "stickyDraw")
                    this.PressentMode = PressentModes.Draw;
            }
            if (el.Element("StickyDraw.IntegerPathList") != null)
            {
                PressentMode = PressentModes.Draw;
                // Keeps a copy of the stroke list for DrawObject to turn into brush objects.
                pointsXML = XElement.Parse(el.Element("StickyDraw.IntegerPathList").ToString());
            }
            //显示内容
            if (el.Attribute("Contents") != null)
            {
                this.PressentMode = PressentModes.Text;
                Content = el.Attribute("Contents").Value;
            }
            //显示内容
            if (el.Attribute("Rtf") != null)
            {
                this.PressentMode = PressentModes.Text;
                _rtf = el.Attribute("Rtf") == null ? "" : el.Attribute("Rtf").Value;
            }
            if (string.IsNullOrEmpty(_FormatterType))
            {
                _FormatterType = "TextObject";
            }
            stickyViewVisibility = true;
            if (el.Attribute("StickyViewVisibility") != null)
            {
                // A missing attribute leaves the note visible; a value that cannot be parsed makes
                // TryParse set false, so the note loads minimized.
                bool.TryParse(el.Attribute("StickyViewVisibility").Value, out stickyViewVisibility);
            }
            // Without a Visible attribute, the note defaults to True.
            this.Visible = el.Attribute("Visible") != null ? el.Attribute("Visible").Value : "True";

            // The loaded size becomes the restore size for a later minimize.
            preH = OBJ_H;
            preW = OBJ_W;
        }


        /// <summary>
        /// 根据数据显示文本框
        /// </summary>
        
        public override void DrawObject()
        {
            // Builds the view for the PressentMode that LoadXML settled on. In both modes,
            // stickyViewVisibility then picks the icon or the full view, setting isminimize
            // directly so that no resize happens.
            if (PressentMode == PressentModes.Text)
            {
                #region 显示文字
                // The XAML takes precedence over Content. Content is used only when _rtf is empty,
                // and then reloads as one unformatted paragraph at PlayFunction.FontSize, with
                // "\n" separating the former paragraphs.
                if (!string.IsNullOrEmpty(_rtf))
                {
                    //修复Content为空串后读档的问题
                    string tempRtf = _rtf;
                    if (string.IsNullOrEmpty(tempRtf)) tempRtf = "";
                    // Doubled backslashes in the stored XAML are collapsed before loading, and
                    // MarginFilter is applied here and again on save.
                    tempRtf = tempRtf.Replace(@"\\", @"\");
                    rtf.Xaml = tempRtf.MarginFilter();
                }
                else
                {
                    if (string.IsNullOrEmpty(_rtf) && string.IsNullOrEmpty(Content)) Content = "";
                    Run r = new Run();
                    r.Text = Content;
                    r.FontSize = PlayFunction.FontSize;
                    Paragraph p = new Paragraph();
                    p.Inlines.Add(r);
                    // The paragraph is appended to whatever the box already holds.
                    rtf.Blocks.Add(p);
                }
                rtf.BorderThickness = new Thickness(this._PixelSize, this._PixelSize, this._PixelSize, this._PixelSize);
                // Only the TextObject type takes its border color from _ForeColor.
                if (Type == "TextObject")
                {
                    rtf.BorderBrush = DrawingTool.ColorParser(this._ForeColor);
                    rtf.Background = new SolidColorBrush(Colors.Transparent);
                }

                rtf.Width = OBJ_W;
                rtf.Height = OBJ_H - DragingBarHeight;
                // The second height, 88.3% of the body height, is the one that stays.
                rtf.Height = ((OBJ_H - DragingBarHeight) * 0.883);
                rtf.SetValue(Canvas.LeftProperty, 0.0);
                rtf.SetValue(Canvas.TopProperty, DragingBarHeight);
                DragingBar.Width = OBJ_W;
            #endregion
                if (!this.stickyViewVisibility)
                {
                    miniicon.Visibility = Visibility.Visible;
                    this.xEmptySpace.Visibility = Visibility.Collapsed;
                    this.rtf.Visibility = Visibility.Collapsed;
                    this.cover.Visibility = Visibility.Collapsed;
                    this.DragingBar.Visibility = Visibility.Collapsed;
                    this.Visible = "false";
                    this.isminimize = true;
                }
                else
                {
                    miniicon.Visibility = Visibility.Collapsed;
                    this.xEmptySpace.Visibility = Visibility.Visible;
                    this.rtf.Visibility = Visibility.Visible;
                    this.cover.Visibility = Visibility.Visible;
                    this.DragingBar.Visibility = Visibility.Visible;
                    this.Visible = "true";
                    this.isminimize = false;
                }
            }
            else if (PressentMode == PressentModes.Draw)
            {

                #region 显示画
                // Draw mode keeps the bar visible and drops the hover handlers and border button,
                // as the Sticky type does.
                DragingBar.Visibility = Visibility.Visible;
                xEmptySpace.Background = new SolidColorBrush(Colors.Transparent);
                xEmptySpace.BorderBrush = new SolidColorBrush(Colors.Transparent);
                this.MouseEnter -= new MouseEventHandler(_canvasBase_MouseEnter);
                this.MouseLeave -= new MouseEventHandler(_canvasBase_MouseLeave);
                if (TextBoxBorder != null)
                {
                    ButtonGrid.Children.Remove(TextBoxBorder.Button);
                }
                xEmptySpace.Width = OBJ_W;
                xEmptySpace.Height = OBJ_H;
                xEmptySpace.BorderThickness = new Thickness(_PixelSize, _PixelSize, _PixelSize, _PixelSize);
                base.Width = OBJ_W;
                base.Height = OBJ_H;
                DragingBar.Width = OBJ_W;
                #region 增加hand drawwing Shapes

                // Each saved IntegerPath becomes a BrushObjectV2 loaded from a built
                // WhiteboardObject element. Its bounds match this note's boundary, with X offset
                // by 5.7% of its width, black ink and the note's pixel size.
                if (this.pointsXML != null)
                {
                    Color c = Colors.Purple;
                    foreach (XElement item in pointsXML.Elements("IntegerPath"))
                    {
                        XElement one = new XElement("WhiteboardObject");
                        eBook.Utility.Data.AddAttribute(one, "FormatterType", "BrushObject", true);
                        eBook.Utility.Data.AddAttribute(one, "Identifier", Guid.NewGuid().ToString(), true);
                        eBook.Utility.Data.AddAttribute(one, "BackColor", "16777215", true);

                        eBook.Utility.Data.AddAttribute(one, "BoundaryPoint.Bounds.Location.X", (this.BoundaryPoint.Width * 0.057).ToString(), true);
                        eBook.Utility.Data.AddAttribute(one, "BoundaryPoint.Bounds.Location.Y", "0", true);
                        eBook.Utility.Data.AddAttribute(one, "BoundaryPoint.Bounds.Size.Width", BoundaryPoint.Width.ToString(), true);
                        eBook.Utility.Data.AddAttribute(one, "BoundaryPoint.Bounds.Size.Height", this.BoundaryPoint.Height.ToString(), true);

                        eBook.Utility.Data.AddAttribute(one, "ForeColor", ("" + DrawingTool.ToArgb(Colors.Black)), true);
                        eBook.Utility.Data.AddAttribute(one, "InitialTargetSize.Width", this.BoundaryPoint.Width.ToString(), true);
                        eBook.Utility.Data.AddAttribute(one, "InitialTargetSize.Height", this.BoundaryPoint.Height.ToString(), true);

                        eBook.Utility.Data.AddAttribute(one, "PixelSize", this.PixelSize.ToString(), true);
                        eBook.Utility.Data.AddAttribute(one, "Scale.X", "0", true);
                        eBook.Utility.Data.AddAttribute(one, "Scale.Y", "0", true);
                        eBook.Utility.Data.AddAttribute(one, "IsSelected", "0", true);
                        eBook.Utility.Data.AddAttribute(one, "LayerIndex", "1", true);
                        eBook.Utility.Data.AddAttribute(one, "OrderIndex", "1", true);
                        eBook.Utility.Data.AddAttribute(one, "Visible", Visible, true);
                        eBook.Utility.Data.AddAttribute(one, "Opacity", base.Opacity.ToString(), true);
                        eBook.Utility.Data.AddAttribute(one, "SheetOwner", "0", true);
                        eBook.Utility.Data.AddAttribute(one, "isOverPage", isOverPage.ToString(), true);
                        eBook.Utility.Data.AddAttribute(one, "ShapeStyle", "Brush", true);
                        eBook.Utility.Data.AddAttribute(one, "DashStyle", "Solid", true);


                        XElement points = null;
                        // A Points child is used unless a nested IntegerPath is also present;
                        // without a Points child the whole item is used. The result is renamed
                        // Points for the brush loader.
                        if (item.Element("Points") != null) points = XElement.Parse(item.Element("Points").ToString());
                        if (item.Element("IntegerPath") != null) points = XElement.Parse(item.Element("IntegerPath").ToString());
                        if (item.Name == "IntegerPath" && item.Elements("Point") != null && item.Element("Points") == null) points = XElement.Parse((item.ToString()));
                        points.Name = "Points";
                        one.Add(points);

                        BrushObjectV2 newBrush = new BrushObjectV2();

                        newBrush = new BrushObjectV2();
                        // Tags each brush created here so other code can tell it apart.
                        newBrush.Tag = "NewInsertedBrushInsideNoteSticky";
                        newBrush.Initial();
                        newBrush.LoadXML(one);
                        newBrush.DrawObject();
                        // Every brush built here is kept in brushobjList, and SaveObject reads
                        // strokes from the children instead.
                        brushobjList.Add(newBrush);

                        if (c == Colors.Purple) c = Colors.Orange;
                        else c = Colors.Purple;
                        newBrush.VerticalAlignment = VerticalAlignment.Stretch;
                        newBrush.HorizontalAlignment = HorizontalAlignment.Stretch;
                        newBrush.Margin = new Thickness(0, 0, 0, 0);
                        // Strokes are fixed inside the note: they cannot be moved or sized on
                        // their own, and they sit at z 999 within the stroke canvas.
                        newBrush.IsMoveable = false;
                        newBrush.IsSizeable = false;
                        coverInnerSense.Children.Add(newBrush);
                        Canvas.SetZIndex(newBrush, 999);
                        Debug.WriteLine(ActualWidth + ":" + ActualHeight + ", " + newBrush.ActualWidth + ":" + newBrush.ActualHeight);
                    }
                }

                #endregion
                if (!this.stickyViewVisibility)
                {
                    miniicon.Visibility = Visibility.Visible;
                    this.xEmptySpace.Visibility = Visibility.Collapsed;
                    this.rtf.Visibility = Visibility.Collapsed;
                    this.cover.Visibility = Visibility.Collapsed;
                    this.DragingBar.Visibility = Visibility.Collapsed;
                    this.Visible = "false";
                    this.isminimize = true;
                }
                else
                {
                    miniicon.Visibility = Visibility.Collapsed;
                    this.xEmptySpace.Visibility = Visibility.Visible;
                    this.rtf.Visibility = Visibility.Visible;
                    this.cover.Visibility = Visibility.Visible;
                    this.DragingBar.Visibility = Visibility.Visible;
                    this.Visible = "true";
                    this.isminimize = false;
                }
                #endregion
            }
        }
        private XElement pointsXML = null;
        public List<BrushObjectV2> brushobjList = new List<BrushObjectV2>();

        /// <summary>
        /// Only stores the width; DrawObject turns _PixelSize into the border thickness.
        /// </summary>
        public override void SetBorderWidth(double w)
        {
            _PixelSize = w;
        }

        public override void SetBorderStyle(string borderStyle)
        {
            ;
        }

        /// <summary>
        /// Stored as an ARGB string, which DrawObject uses for the TextObject type and DrawObject1
        /// uses always.
        /// </summary>
        public override void SetBorderColor(SolidColorBrush borderColor)
        {
            _ForeColor = DrawingTool.ToArgb(borderColor.Color).ToString();
        }

        /// <summary>
        /// Applies the color to the selection, then returns focus to the box; the font size and
        /// family setters below do the same.
        /// </summary>
        public void SetTextColor(SolidColorBrush textColor)
        {
            rtf.Selection.ApplyPropertyValue(Run.ForegroundProperty, textColor);
            rtf.Focus();
        }

        public void SetFontSize(double fontsize)
        {
            rtf.Selection.ApplyPropertyValue(Run.FontSizeProperty, fontsize);
            rtf.Focus();
        }

        public void SetFontFamily(FontFamily fontFamily)
        {
            rtf.Selection.ApplyPropertyValue(Run.FontFamilyProperty, fontFamily);
            rtf.Focus();
        }

        private void Rtf_GotFocus(object sender, EventArgs e)
        {
        }

        private void Rtf_LostFocus(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Writes the base fields, then replaces the size with the pre-minimize size when the note
        /// is minimized. A minimized note therefore reloads at full size with StickyViewVisibility
        /// false, and DrawObject shows it minimized.
        /// </summary>
        public XElement SaveObject()
        {
            XElement p = new XElement("WhiteboardObject");
            _Name = null;
            SaveObjectBaseInfo(p);
            if (this.ISminimize)//使对象回到最小化之前的大小
            {
                p.SetAttributeValue("BoundaryPoint.Bounds.Size.Width", preW);//preW存储的是最小化之前width
                p.SetAttributeValue("BoundaryPoint.Bounds.Size.Height", preH);
            }
            // The current parent size is written as InitialTargetSize, which ReScaling uses as its
            // reference after loading.
            GetParentSize();
            eBook.Utility.Data.AddAttribute(p, "InitialTargetSize.Width", _ParentWidth.ToString(), true);
            eBook.Utility.Data.AddAttribute(p, "InitialTargetSize.Height", _ParentHeight.ToString(), true);
            eBook.Utility.Data.AddAttribute(p, "StickyViewVisibility", StickyViewVisibility.ToString().ToLower(), true);
            if (string.IsNullOrEmpty(_Description))
            {
                _Description = "";
            }

            p.Add(new XAttribute("ShapeStyle", "Rectangle"));
            p.Add(new XAttribute("Type", type));
            // Text notes save the live XAML of the box, not _rtf.
            if (PressentMode == PressentModes.Text)
            {
                string rtfTemp = rtf.Xaml.ToString().MarginFilter();
                p.Add(new XAttribute("Rtf", rtfTemp));
            }
            else if (PressentMode == PressentModes.Draw)
            {
                // Strokes are gathered from direct children and from the stroke canvas; a stroke
                // whose SaveAbsluteLinePath returns null is skipped.
                XElement data = new XElement("StickyDraw.IntegerPathList");
                if (p.Element("StickyDraw.IntegerPathList") != null)
                    data = p.Element("StickyDraw.IntegerPathList");
                data.RemoveNodes();
                foreach (UIElement item in base.Children)
                {
                    if (item is BrushObjectV2)
                    {
                        BrushObjectV2 bobj = item as BrushObjectV2;
                        XElement c = bobj.SaveAbsluteLinePath();
                        if (c != null)
                        {
                            data.Add(c);
                        }
                        bobj = null;
                    }
                }

                foreach (UIElement item in this.coverInnerSense.Children)
                {
                    if (item is BrushObjectV2)
                    {
                        BrushObjectV2 bobj = item as BrushObjectV2;
                        XElement c = bobj.SaveAbsluteLinePath();
                        if (c != null)
                        {
                            data.Add(c);
                        }
                        bobj = null;
                    }
                }
                p.Add(data);
            }
            p.Add(new XAttribute("Description", _Description));
            // Contents follows DrawingMode, not PressentMode: text mode writes Content, and draw
            // mode drops the attribute.
            if (drawmode == DrawingModes.text)
            {
                if (p.Attribute("Contents") != null) p.Attribute("Contents").Value = Content;
                else p.Add(new XAttribute("Contents", Content));
            }
            else
            {
                if (p.Attribute("Contents") != null) p.Attribute("Contents").Remove();
            }
            return p;
        }

        /// <summary>
        /// 显示内容
        /// </summary>
        public void DrawObject1()
        {

            // Loads _rtf into the box and sets its border from _PixelSize and _ForeColor, then
            // collapses the box to zero size; _rtf must not be null, since Replace is called on
            // it.
            string tempRtf = _rtf;
            tempRtf = tempRtf.Replace(@"\\", @"\");
            // An empty string leaves the box's existing content unchanged.
            if (tempRtf != "")
            {
                rtf.Xaml = tempRtf.MarginFilter();
            }
            rtf.BorderThickness = new Thickness(this._PixelSize, this._PixelSize, this._PixelSize, this._PixelSize);
            rtf.BorderBrush = DrawingTool.ColorParser(this._ForeColor);
            rtf.Width = 0;
            rtf.Height = 0;
        }

        /// <summary>
        /// Only updates OBJ_X and OBJ_Y.
        /// </summary>
        public override void MoveTo(double x, double y)
        {
            OBJ_X = x;
            OBJ_Y = y;
        }

        public void SwitchSelectedStyle(bool isSelected)
        {

        }

        /// <summary>
        /// Used by the close button to decide whether to ask for confirmation.
        /// </summary>
        internal bool HasContent()
        {
            bool result = false;
            switch (drawmode)
            {
                case DrawingModes.text:
                    // Text mode: true only when Content is non-empty.
                    if (!string.IsNullOrEmpty(Content)) result = true;
                    break;
                // Draw mode: true when any BrushObjectV2 is a direct child or sits in the stroke
                // canvas.
                case DrawingModes.draw:
                    foreach (var item in base.Children)
                    {
                        if (item is BrushObjectV2)
                        {
                            result = true;
                        }
                    }
                    foreach (var item in coverInnerSense.Children)
                    {
                        if (item is BrushObjectV2)
                        {
                            result = true;
                        }
                    }
                    break;
            }
            return result;
        }
        #endregion


    }
}
