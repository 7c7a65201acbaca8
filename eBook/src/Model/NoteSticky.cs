/*
 * Implements a whiteboard note that shows either a block of text or a set of recorded pen strokes
 * inside a header grid, and can be minimized to a small tray button. The constructor builds the
 * rich text box, the tray button, the header grid and then the two animations, in that order,
 * because each later step uses the earlier controls. LoadXML then fills the note from XML, and
 * DrawObject lays it out, choosing the header image, the content and the minimized state from the
 * loaded type and flags. SetSize, Resizing and ReScaling keep _BoundaryPoint, the element's own
 * size and its Canvas position in step. SaveObject writes the attributes that LoadXML reads back,
 * and the rich text box's selection formatting is kept in sync both ways with the shared
 * PlayFunction font settings.
 */
using System;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Collections.Generic;
using eBook;
using eBook.Utility;
using System.Windows.Media.Animation;

namespace eBook.Model
{
    /// <summary>
    /// A whiteboard element whose visible body is DragingBar; loading goes through the XML
    /// constructor and saving through SaveObject.
    /// </summary>
    public class NoteSticky : WhiteboardObjectBaseV2, ISaveable
    {
        /// <summary>
        /// Selects the content kind: TextObject shows contentText in a TextBlock, and Sticky shows
        /// strokes rebuilt from pointsXML.
        /// </summary>
        public enum NoteStickyType
        {
            TextObject,
            Sticky
        }
        /// <summary>
        /// Written as the Description attribute by SaveObject, which first turns null into an empty
        /// string.
        /// </summary>
        protected string _Description;//敘述文字
        /// <summary>
        /// Rich text editor whose selection formatting is mirrored to and from PlayFunction's font
        /// settings; its Xaml is saved as the Rtf attribute and is set again only by DrawObject1.
        /// </summary>
        public System.Windows.Controls.RichTextBox rtf = null;
        /// <summary>
        /// Created anew by each DrawObject call for a TextObject and placed in row 1 of DragingBar.
        /// </summary>
        public TextBlock textcontent = null;
        /// <summary>
        /// Space reserved above the text area: SetSize and ReScaling shift the top edge and the
        /// editor by this amount, while DrawObject later sets the bar's own height to OBJ_H.
        /// </summary>
        private double DragingBarHeight = 30;
        /// <summary>
        /// Main visual container: a two-row grid with a 50-pixel header and an auto-sized content
        /// row, using the type's header image as background. The animations scale and fade it, and
        /// the content, strokes and minimize button are its children.
        /// </summary>
        private Grid DragingBar;
        /// <summary>
        /// True between a left-button press and release on the bar; DargingBar_MouseMove moves the
        /// note only while it is set.
        /// </summary>
        private bool isMouseCaptured = false;
        private bool showDragingBar = false;
        private bool mouseInCanvas = false;
        private bool mouseInDragingBar = false;
        private Point originPoint = new Point();
        private Point newPoint = new Point();
        private Size originSize = new Size();
        /// <summary>
        /// Root-relative pointer position at the previous drag event; each move adds only the
        /// change since this value.
        /// </summary>
        private double mouseVerticalPosition;
        private double mouseHorizontalPosition;
        private PositionCorner MousePosition = PositionCorner.LeftTop;
        protected string _BackgroundImage;//背景圖片
        protected string _Comment;
        private bool canvasMouseCapture;
        /// <summary>
        /// Defaults to TextObject, so the constructor and InitialDragingBar always take the text
        /// branch; LoadXML and the Type setter change it later.
        /// </summary>
        private NoteStickyType type = NoteStickyType.TextObject;
        /// <summary>
        /// Plain text for TextObject notes, loaded from the Contents attribute and saved back
        /// there.
        /// </summary>
        protected string contentText;

        /// <summary>
        /// True while the note is open and false while only the tray button shows; set by the
        /// animation handlers and LoadXML, and saved as StickyViewVisibility.
        /// </summary>
        private bool stickyViewVisibility = true;
        private Grid ButtonGrid = null;
        private Grid trayButton = null;

        protected List<Point> linePath = new List<Point>();//上面放的是整個圖案繪畫路徑
        /// <summary>
        /// Copy of the StickyDraw.IntegerPathList element read by LoadXML; DrawObject turns each
        /// IntegerPath child into a stroke, and SaveObject writes the element back unchanged.
        /// </summary>
        private XElement pointsXML = null;
        /// <summary>
        /// Stroke objects built by DrawObject, one per IntegerPath.
        /// </summary>
        public List<BrushObjectV2> brushobjList = new List<BrushObjectV2>();//下方為一筆一畫的物件
        /// <summary>
        /// Shrinks and fades DragingBar before the note collapses to the tray; openSticky runs the
        /// reverse.
        /// </summary>
        private Storyboard minimizeSticky = null;
        private Storyboard openSticky = null;
        private Grid minimizeNoteButton = null;
        /// <summary>
        /// Read-only outside the class; it changes through the minimize button, the tray button or
        /// loading.
        /// </summary>
        public bool StickyViewVisibility
        {
            get { return stickyViewVisibility; }
        }
        /// <summary>
        /// Exposes the enum as its name; the setter also restyles the editor and the header.
        /// </summary>
        public string Type
        {
            get { return type.ToString(); }
            set
            {
                // Only the exact text "TextObject" selects the text kind; any other value,
                // including null or different casing, selects Sticky.
                if(value == NoteStickyType.TextObject.ToString())
                    type = NoteStickyType.TextObject;
                else
                    type = NoteStickyType.Sticky;                         


                // The two branches differ only in the header image. The setter needs DragingBar
                // and rtf to exist, which the constructor guarantees, and every assignment
                // subscribes the two mouse handlers once more.
                if (type == NoteStickyType.TextObject)
                {
                    rtf.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);
                    rtf.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
                    ImageBrush img = new ImageBrush();
                    img.ImageSource = new ImageSourceConverter().ConvertFromString("/eBook;component/Images/Standard/ctrls/Sticky-Text.png") as ImageSource;
                    img.Stretch = Stretch.Fill;
                    DragingBar.Background = img;

                    this.MouseEnter += new MouseEventHandler(_canvasBase_MouseEnter);
                    this.MouseLeave += new MouseEventHandler(_canvasBase_MouseLeave);
                }
                else if (type == NoteStickyType.Sticky)
                {
                    rtf.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);
                    rtf.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);

                    ImageBrush img = new ImageBrush();
                    img.ImageSource = new ImageSourceConverter().ConvertFromString("/eBook;component/Images/Standard/ctrls/Sticky-Draw.png") as ImageSource;
                    img.Stretch = Stretch.Fill;
                    DragingBar.Background = img;

                    this.MouseEnter += new MouseEventHandler(_canvasBase_MouseEnter);
                    this.MouseLeave += new MouseEventHandler(_canvasBase_MouseLeave);
                }
            }
        }

        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        public string ContentText
        {
            get { return contentText; }
            set { contentText = value; }
        }

        /// <summary>
        /// Maps the base class's click coordinates straight onto its Clicked_X and Clicked_Y
        /// fields, as ClickedY does below.
        /// </summary>
        public override double ClickedX
        {
            get { return Clicked_X; }
            set { Clicked_X = value; }
        }

        public override double ClickedY
        {
            get { return Clicked_Y; }
            set { Clicked_Y = value; }
        }

        /// <summary>
        /// Builds every control before any data is loaded; XML-driven state is applied afterwards
        /// by LoadXML and DrawObject.
        /// </summary>
        public NoteSticky()
        {
            rtf = new System.Windows.Controls.RichTextBox();
            // Right-aligns typed text when the configured layout runs right to left.
            if (Config.LayoutDirection == "RightToLeft")
                rtf.TextAlignment = TextAlignment.Right;
            rtf.SelectionChanged += new RoutedEventHandler(rtf_SelectionChanged);
            IsMoveable = true;
            IsSizeable = true;

            rtf.BorderThickness = new Thickness(1, 1, 1, 1);



            // type still holds its default TextObject here, so this branch always runs.
            if (type == NoteStickyType.TextObject)
            {
                rtf.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Transparent);
                rtf.BorderBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
            }

            _FormatterType = "NoteSticky";
            // The identifier depends on a new Guid, the name only on the current time in its text form.
            _Identifier = MD5Core.GetHashString("TextObject" + Guid.NewGuid().ToString());
            _BackColor = DrawingTool.ToArgb(System.Windows.Media.Colors.Transparent).ToString();//transparent
            _ForeColor = DrawingTool.ToArgb(System.Windows.Media.Colors.Black).ToString();
            _PixelSize = 1;
            _Name = "NoteSticky-" + DateTime.Now.ToString();
            _IsSelected = "0";
            _LayerIndex = 1;
            _OrderIndex = 1;
            _Visible = "true";

            // Added before DragingBar, so the bar comes later in Children and draws over the tray
            // button where they overlap.
            trayButton = new Grid();
            trayButton.Width = 50;
            trayButton.Height = 50;
            trayButton.Margin = new Thickness(0, 0, 0, 0);
            trayButton.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            trayButton.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            trayButton.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
            trayButton.MouseLeftButtonDown += new MouseButtonEventHandler(trayButton_MouseLeftButtonDown);
            trayButton.MouseLeftButtonUp += new MouseButtonEventHandler(trayButton_MouseLeftButtonUp);
            this.Children.Add(trayButton);
            // Order matters: both movie initialisers target DragingBar, and InitialOpenMovie also
            // collapses trayButton, so both controls must exist first.
            InitialDragingBar();
            InitialMinmizeMovie();
            InitialOpenMovie();
        }

        void trayButton_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Reopens a minimized note. The bar is made visible before openSticky starts so its
        /// grow-and-fade-in can be seen, and openSticky_Completed then records the open state.
        /// </summary>
        void trayButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            trayButton.Visibility = System.Windows.Visibility.Collapsed;
            DragingBar.Visibility = System.Windows.Visibility.Visible;
            openSticky.Begin();
        }
        /// <summary>
        /// Builds the 0.1-second minimize animation: X and Y scale go from 1 to 0.2 and opacity
        /// from 1 to 0, all anchored at the bar's top-left corner.
        /// </summary>
        private void InitialMinmizeMovie()
        {
            minimizeSticky = new Storyboard();
            ScaleTransform s = new ScaleTransform();
            s.CenterX = 0;
            s.CenterY = 0;
            // InitialOpenMovie replaces this transform with its own right afterwards; both
            // storyboards address the scale only through the RenderTransform property path, not
            // through a transform object.
            DragingBar.RenderTransformOrigin = new Point(0, 0);
            DragingBar.RenderTransform = s;

            Duration duration = new Duration(TimeSpan.FromSeconds(.1));
            DoubleAnimation animationWidth = new DoubleAnimation() { From = 1, To = .2 };
            DoubleAnimation animationHeight = new DoubleAnimation() { From = 1, To = .2 };
            DoubleAnimation animationOpacity = new DoubleAnimation() { From = 1, To = 0 };

            animationWidth.Duration = duration;
            animationHeight.Duration = duration;
            animationOpacity.Duration = duration;
            minimizeSticky.Duration = duration;
            minimizeSticky.Children.Add(animationWidth);
            minimizeSticky.Children.Add(animationHeight);
            minimizeSticky.Children.Add(animationOpacity);

            Storyboard.SetTarget(animationWidth, DragingBar);
            Storyboard.SetTarget(animationHeight, DragingBar);
            Storyboard.SetTarget(animationOpacity, DragingBar);

            Storyboard.SetTargetProperty(animationWidth, new PropertyPath("UIElement.RenderTransform.ScaleX"));
            Storyboard.SetTargetProperty(animationHeight, new PropertyPath("UIElement.RenderTransform.ScaleY"));
            Storyboard.SetTargetProperty(animationOpacity, new PropertyPath(UIElement.OpacityProperty)); 

            // The switch to the tray happens only on completion, so the bar stays visible while it
            // shrinks.
            minimizeSticky.Completed += new EventHandler(minimizeSticky_Completed);
        }
        /// <summary>
        /// Builds the reverse animation (scale 0.2 to 1, opacity 0 to 1) and leaves the note in its
        /// open layout, with the bar visible and the tray collapsed; DrawObject later resets these
        /// from stickyViewVisibility.
        /// </summary>
        private void InitialOpenMovie()
        {
            DragingBar.Visibility = System.Windows.Visibility.Visible;
            trayButton.Visibility = System.Windows.Visibility.Collapsed;
            openSticky = new Storyboard();
            ScaleTransform s = new ScaleTransform();
            s.CenterX = 0;
            s.CenterY = 0;
            DragingBar.RenderTransformOrigin = new Point(0, 0);
            DragingBar.RenderTransform = s;

            Duration duration = new Duration(TimeSpan.FromSeconds(.1));
            DoubleAnimation animationWidth = new DoubleAnimation() { From = .2, To = 1 };
            DoubleAnimation animationHeight = new DoubleAnimation() { From = .2, To = 1 };
            DoubleAnimation animationOpacity = new DoubleAnimation() { From = 0, To = 1 };

            animationWidth.Duration = duration;
            animationHeight.Duration = duration;
            animationOpacity.Duration = duration;
            openSticky.Duration = duration;
            openSticky.Children.Add(animationWidth);
            openSticky.Children.Add(animationHeight);
            openSticky.Children.Add(animationOpacity);

            Storyboard.SetTarget(animationWidth, DragingBar);
            Storyboard.SetTarget(animationHeight, DragingBar);
            Storyboard.SetTarget(animationOpacity, DragingBar);

            Storyboard.SetTargetProperty(animationWidth, new PropertyPath("UIElement.RenderTransform.ScaleX"));
            Storyboard.SetTargetProperty(animationHeight, new PropertyPath("UIElement.RenderTransform.ScaleY"));
            Storyboard.SetTargetProperty(animationOpacity, new PropertyPath(UIElement.OpacityProperty));
            openSticky.Completed += new EventHandler(openSticky_Completed);
        }
        /// <summary>
        /// Marks the note open both in the saved Visible flag and in stickyViewVisibility.
        /// </summary>
        void openSticky_Completed(object sender, EventArgs e)
        {
            DragingBar.Visibility = System.Windows.Visibility.Visible;
            trayButton.Visibility = System.Windows.Visibility.Collapsed;
            Visible = "true";
            stickyViewVisibility = true;
        }
        /// <summary>
        /// Collapses the bar, shows the tray button and records the note as hidden; SaveObject
        /// writes that state, so a reload starts minimized.
        /// </summary>
        void minimizeSticky_Completed(object sender, EventArgs e)
        {

            DragingBar.Visibility = System.Windows.Visibility.Collapsed;
            trayButton.Visibility = System.Windows.Visibility.Visible;
            Visible = "false";
            stickyViewVisibility = false;
        }
        /// <summary>
        /// Copies the selection's size, colour and font into PlayFunction and refreshes the text
        /// toolbox, the inverse of applyFontProperty.
        /// </summary>
        void rtf_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // When the selection mixes values, GetPropertyValue returns
            // DependencyProperty.UnsetValue and the cast throws. The catch logs the error and
            // every later step is skipped, so a selection with two font sizes leaves the colour,
            // family and toolbox unchanged.
            try
            {
                //把selection change的事件,把value反存到class的屬性.
                PlayFunction.FontSize = (double)rtf.Selection.GetPropertyValue(Run.FontSizeProperty);
                PlayFunction.FontColor = (SolidColorBrush)rtf.Selection.GetPropertyValue(Run.ForegroundProperty);
                PlayFunction.FontFamily = (FontFamily)rtf.Selection.GetPropertyValue(Run.FontFamilyProperty);
                PlayFunction.textToolBox.upDateProperty();
            }
            catch (Exception ex)
            {
                eBook.Utility.Utilities.Log(ex.Message + ex.StackTrace);
            }
        }
        /// <summary>
        /// Builds the header grid with a 50-pixel first row and an auto-sized second row that
        /// DrawObject fills with content. It adds the three-column button area aligned right,
        /// places the bar inside this element and adds the minimize button at its top left.
        /// </summary>
        private void InitialDragingBar()
        {
            DragingBar = new Grid();
            DragingBar.Height = DragingBarHeight;
            DragingBar.RowDefinitions.Add(new RowDefinition());
            DragingBar.RowDefinitions.Add(new RowDefinition());
            DragingBar.RowDefinitions[0].Height = new GridLength(50, GridUnitType.Pixel);
            DragingBar.RowDefinitions[1].Height = new GridLength(0, GridUnitType.Auto);
            DragingBar.SetValue(Canvas.TopProperty, (double)(-0d));
            DragingBar.SetValue(Canvas.LeftProperty, (double)0);

            // type is still TextObject during construction, so the text header image is chosen
            // here; DrawObject sets the image again after loading.
            if (type == NoteStickyType.TextObject)
            {
                ImageBrush img = new ImageBrush();
                img.ImageSource = new ImageSourceConverter().ConvertFromString("/eBook;component/Images/Standard/ctrls/Sticky-Text.png") as ImageSource;
                img.Stretch = Stretch.Fill;
                DragingBar.Background = img;
            }
            else
            {
                ImageBrush img = new ImageBrush();
                img.ImageSource = new ImageSourceConverter().ConvertFromString("/eBook;component/Images/Standard/ctrls/Sticky-Draw.png") as ImageSource;
                img.Stretch = Stretch.Fill;
                DragingBar.Background = img;
            }



            ButtonGrid = new Grid();
            ButtonGrid.ColumnDefinitions.Add(new ColumnDefinition());
            ButtonGrid.ColumnDefinitions.Add(new ColumnDefinition());
            ButtonGrid.ColumnDefinitions.Add(new ColumnDefinition());
            ButtonGrid.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            DragingBar.Children.Add(ButtonGrid);
            // Added after trayButton, so the bar sits above it in drawing order.
            this.Children.Add(DragingBar);

            minimizeNoteButton = new Grid();
            minimizeNoteButton.Width = 40;
            minimizeNoteButton.Height = 40;
            minimizeNoteButton.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            minimizeNoteButton.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            minimizeNoteButton.Margin = new Thickness(5, 0, 0, 0);
            ImageBrush bg = new ImageBrush();
            bg.ImageSource = new ImageSourceConverter().ConvertFromString("/eBook;component/Images/Standard/ctrls/minimizenote.png") as ImageSource;
            bg.Stretch = Stretch.Fill;
            minimizeNoteButton.Background = bg;
            DragingBar.Children.Add(minimizeNoteButton);
            minimizeNoteButton.MouseLeftButtonDown += new MouseButtonEventHandler(minimizeNoteButton_MouseLeftButtonDown);
        }

        /// <summary>
        /// Starts the minimize animation; minimizeSticky_Completed does the actual switch to the
        /// tray.
        /// </summary>
        void minimizeNoteButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            minimizeSticky.Begin();
        }


        /// <summary>
        /// Pushes PlayFunction's current font size, colour and family onto the selection, then
        /// gives the editor focus.
        /// </summary>
        public void applyFontProperty()
        {
            rtf.Selection.ApplyPropertyValue(Run.FontSizeProperty, PlayFunction.FontSize);
            rtf.Selection.ApplyPropertyValue(Run.ForegroundProperty, PlayFunction.FontColor);
            rtf.Selection.ApplyPropertyValue(Run.FontFamilyProperty, PlayFunction.FontFamily);
            rtf.Focus();
        }

        /// <summary>
        /// Makes this note the selected object and marks the project dirty on any later content
        /// change; each call adds another ContentChanged handler, and all of them do the same
        /// thing.
        /// </summary>
        void rtf_GotFocus(object sender, RoutedEventArgs e)
        {
            PlayFunction.SelectedObject = this;
            rtf.ContentChanged += (aa, args) =>
            {
                (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
            };
            applyFontProperty();
        }

        /// <summary>
        /// Returns keyboard focus to the rich text box recorded in PlayFunction.CalvaVo, if there
        /// is one.
        /// </summary>
        void _canvasBase_MouseLeave(object sender, MouseEventArgs e)
        {
            if (PlayFunction.CalvaVo.FocusItemRTB != null)
                PlayFunction.CalvaVo.FocusItemRTB.Focus();
        }

        /// <summary>
        /// Shows the bar whenever the pointer enters, regardless of stickyViewVisibility and the
        /// tray button.
        /// </summary>
        void _canvasBase_MouseEnter(object sender, MouseEventArgs e)
        {
            DragingBar.Visibility = System.Windows.Visibility.Visible;
        }
        /// <summary>
        /// 從XML轉換成NoteSticky物件
        /// </summary>
        /// <param name="el">XML</param>
        public NoteSticky(XElement el)
            : this()
        {
            // The base reads the common fields first, then this class's LoadXML reads the note
            // fields. DrawObject must come last because it lays the note out from type, pointsXML,
            // contentText and stickyViewVisibility.
            base.LoadXML(el);
            this.LoadXML(el);
            DrawObject();
        }


        /// <summary>
        /// 初始化value
        /// </summary>
        public override void Initial()
        {
            base.Initial();
        }

        /// <summary>
        /// 刪除.
        /// </summary>
        public bool Delete()
        {
            // A note with no parent, or one placed in another kind of panel, is left alone and
            // false is returned; a successful removal also marks the project dirty.
            if (this.Parent is Canvas)
            {
                ((Panel)this.Parent as Canvas).Children.Remove(this);
                (PlayFunction.PlayController.Project as DefaultProject).IsDirty = true;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Starts a drag: it stores the pointer position relative to the root and captures the
        /// mouse so that moves outside the bar still arrive. sender must be a Grid, because the
        /// capture call uses it.
        /// </summary>
        public void DargingBar_MouseLeftButtonDown(object sender, MouseEventArgs args)
        {
            Grid dargingbar = sender as Grid;
            isMouseCaptured = true;
            mouseVerticalPosition = args.GetPosition(null).Y;
            mouseHorizontalPosition = args.GetPosition(null).X;
            dargingbar.CaptureMouse();
        }

        /// <summary>
        /// Moves the note by the pointer's change since the last event, then stores the new
        /// position. Example: with the last pointer at (100, 50) and the current one at (110, 45),
        /// a Canvas.Top of 200 and Left of 300 become 195 and 310.
        /// </summary>
        public void DargingBar_MouseMove(object sender, MouseEventArgs args)
        {
            Grid dargingbar = sender as Grid;
            if (isMouseCaptured)
            {
                double newVerticalPosition = args.GetPosition(null).Y - mouseVerticalPosition;
                double newHorizontalPosition = args.GetPosition(null).X - mouseHorizontalPosition;

                double newTop = newVerticalPosition + (double)this.GetValue(Canvas.TopProperty);
                double newLeft = newHorizontalPosition + (double)this.GetValue(Canvas.LeftProperty);
                this.SetValue(Canvas.TopProperty, newTop);
                this.SetValue(Canvas.LeftProperty, newLeft);

                mouseVerticalPosition = args.GetPosition(null).Y;
                mouseHorizontalPosition = args.GetPosition(null).X;
            }
        }

        /// <summary>
        /// Ends the drag and releases the capture taken on press.
        /// </summary>
        public void DargingBar_MouseLeftButtonUp(object sender, MouseEventArgs args)
        {
            Grid dargingbar = sender as Grid;
            isMouseCaptured = false;
            dargingbar.ReleaseMouseCapture();
        }

        /// <summary>
        /// 設定目前的大小
        /// </summary>
        public override void SetSize(Point p1, Point p2)
        {
            // p1 and p2 are opposite corners in either order. Left and width come from the smaller
            // X and the X distance; top is the smaller Y minus DragingBarHeight, and height is the
            // Y distance plus it, so the bar sits above the dragged area. Example: p1 (100, 200)
            // and p2 (40, 260) give Left 40, Width 60, Top 170 and Height 90.
            double diffX = p2.X - p1.X;
            double diffY = p2.Y - p1.Y;
            if (diffX < 0)
            {
                this.SetValue(Canvas.LeftProperty, p2.X);
                this._BoundaryPoint.X = p2.X;

                this.Width = Math.Abs(p2.X - p1.X);
                this._BoundaryPoint.Width = Math.Abs(p2.X - p1.X);
            }
            else
            {
                this.SetValue(Canvas.LeftProperty, p1.X);
                this._BoundaryPoint.X = p1.X;

                this.Width = Math.Abs(p2.X - p1.X);
                this._BoundaryPoint.Width = Math.Abs(p2.X - p1.X);
            }
            if (diffY < 0)
            {
                this.SetValue(Canvas.TopProperty, p2.Y - DragingBarHeight);
                this._BoundaryPoint.Y = p2.Y - DragingBarHeight;

                this.Height = Math.Abs(p2.Y - p1.Y) + DragingBarHeight;
                this._BoundaryPoint.Height = Math.Abs(p2.Y - p1.Y) + DragingBarHeight;
            }
            else
            {
                this.SetValue(Canvas.TopProperty, p1.Y - DragingBarHeight);
                this._BoundaryPoint.Y = p1.Y - DragingBarHeight;

                // diffY is not negative here, so this equals the distance plus DragingBarHeight,
                // as in the other branch.
                this.Height = Math.Abs(p2.Y - p1.Y + DragingBarHeight);
                this._BoundaryPoint.Height = Math.Abs(p2.Y - p1.Y + DragingBarHeight);
            }




            // The editor fills the area under the bar: full width, height minus the bar, and
            // offset down by the bar's height.
            rtf.Width = this._BoundaryPoint.Width;
            rtf.Height = this._BoundaryPoint.Height - DragingBarHeight;
            rtf.SetValue(Canvas.LeftProperty, (double)0);
            rtf.SetValue(Canvas.TopProperty, (double)DragingBarHeight);

            DragingBar.Width = this._BoundaryPoint.Width;
        }

        /// <summary>
        /// Scales position and size by the ratio of the new parent size to the size they were last
        /// expressed against, then stores the new parent size as that reference. Example: X 100 and
        /// Width 200 against an initial width of 800 become X 150 and Width 300 in a 1200-wide
        /// parent.
        /// </summary>
        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {
            _ParentWidth = parentW;
            _ParentHeight = parentH;
            try
            {
                double scale = 0;
                double scaleH = 0;
                double scaleX = 0;
                double scaleY = 0;
                // These are double divisions, so a zero initial size gives infinite or NaN ratios
                // rather than an exception.
                scale = _BoundaryPoint.Width / _InitialTargetSize.Width;
                scaleH = _BoundaryPoint.Height / _InitialTargetSize.Height;
                scaleX = _BoundaryPoint.X / _InitialTargetSize.Width;
                scaleY = _BoundaryPoint.Y / _InitialTargetSize.Height;


                double reWidthForText = _ParentWidth * scale;
                double reHighForText = _ParentHeight * scaleH;
                double reX = _ParentWidth * scaleX;
                double reY = _ParentHeight * scaleY;
                rtf.Width = reWidthForText;
                // The editor's height excludes DragingBarHeight from the scaled height, the same
                // layout SetSize uses.
                rtf.Height = reHighForText - DragingBarHeight;
                rtf.SetValue(Canvas.LeftProperty, (double)0);
                rtf.SetValue(Canvas.TopProperty, (double)DragingBarHeight);


                this.Width = reWidthForText;
                this.Height = reHighForText;
                this.SetValue(Canvas.LeftProperty, (double)(reX));
                this.SetValue(Canvas.TopProperty, (double)(reY));
                // Replaces the reference size after use, so the next call divides by this parent
                // size.
                _InitialTargetSize.Width = parentW;
                _InitialTargetSize.Height = parentH;
                _BoundaryPoint.X = reX;
                _BoundaryPoint.Y = reY;
                _BoundaryPoint.Width = reWidthForText;
                _BoundaryPoint.Height = reHighForText;
                DragingBar.Width = reWidthForText;
            }
            catch (Exception)
            {

                throw;
            }

        }

        /// <summary>
        /// Resizes from a dragged handle, where diffX and diffY are the pointer's movement from p1
        /// to p2. Handles on the left or top grow the note as the pointer moves left or up and move
        /// that edge to p2; the others grow it as the pointer moves right or down.
        /// </summary>
        public override void Resizing(Point p1, Point p2, PositionCorner corner, double originW, double originH)
        {

            double diffX = p2.X - p1.X;
            double diffY = p2.Y - p1.Y;
            // Minimum size: a result of 10 or less in any changed dimension rejects the step. A
            // rejected step copies the editor's current size into _BoundaryPoint and leaves the
            // element's Width, Height and position as they were. Example: on the Left handle with
            // originW 200, moving the pointer from X 100 to 295 gives 5, so the step is rejected.
            double thresholdH = 10;
            double tmpWidth;
            double tmpHeight;
            switch (corner)
            {
                case PositionCorner.Top:
                    tmpHeight = originH - diffY;
                    if (tmpHeight <= thresholdH)
                        this._BoundaryPoint.Height = rtf.Height;
                    else
                    {
                        this._BoundaryPoint.Height = tmpHeight;
                        this.Height = this._BoundaryPoint.Height;
                        this.SetValue(Canvas.TopProperty, p2.Y);
                        this._BoundaryPoint.Y = p2.Y;
                    }
                    break;

                case PositionCorner.LeftTop:
                    tmpWidth = originW - diffX;
                    tmpHeight = originH - diffY;
                    if (tmpWidth <= thresholdH || tmpHeight <= thresholdH)
                    {
                        this._BoundaryPoint.Width = rtf.Width;
                        this._BoundaryPoint.Height = rtf.Height;
                    }
                    else
                    {
                        this._BoundaryPoint.Width = tmpWidth;
                        this._BoundaryPoint.Height = tmpHeight;
                        this.Width = this._BoundaryPoint.Width;
                        this.Height = this._BoundaryPoint.Height;
                        this.SetValue(Canvas.LeftProperty, p2.X);
                        this._BoundaryPoint.X = p2.X;
                        this.SetValue(Canvas.TopProperty, p2.Y);
                        this._BoundaryPoint.Y = p2.Y;
                    }
                    break;

                case PositionCorner.Left:
                    tmpWidth = originW - diffX;
                    if (tmpWidth <= thresholdH)
                        this._BoundaryPoint.Width = rtf.Width;
                    else
                    {
                        this._BoundaryPoint.Width = tmpWidth;
                        this.Width = this._BoundaryPoint.Width;
                        this.SetValue(Canvas.LeftProperty, p2.X);
                        this._BoundaryPoint.X = p2.X;
                    }
                    break;

                case PositionCorner.LeftDown:
                    tmpWidth = originW - diffX;
                    tmpHeight = originH + diffY;
                    if (tmpWidth <= thresholdH || tmpHeight <= thresholdH)
                    {
                        this._BoundaryPoint.Width = rtf.Width;
                        this._BoundaryPoint.Height = rtf.Height;
                    }
                    else
                    {
                        this._BoundaryPoint.Width = tmpWidth;
                        this._BoundaryPoint.Height = tmpHeight;
                        this.Width = this._BoundaryPoint.Width;
                        this.Height = this._BoundaryPoint.Height;
                        this.SetValue(Canvas.LeftProperty, p2.X);
                        this._BoundaryPoint.X = p2.X;
                    }
                    break;

                case PositionCorner.RightTop:
                    tmpWidth = originW + diffX;
                    tmpHeight = originH - diffY;
                    if (tmpWidth <= thresholdH || tmpHeight <= thresholdH)
                    {
                        this._BoundaryPoint.Width = rtf.Width;
                        this._BoundaryPoint.Height = rtf.Height;
                    }
                    else
                    {
                        this._BoundaryPoint.Width = tmpWidth;
                        this._BoundaryPoint.Height = tmpHeight;
                        this.Width = this._BoundaryPoint.Width;
                        this.Height = this._BoundaryPoint.Height;
                        this.SetValue(Canvas.TopProperty, p2.Y);
                        this._BoundaryPoint.Y = p2.Y;
                    }
                    break;

                case PositionCorner.Right:
                    tmpWidth = originW + diffX;
                    if (tmpWidth <= thresholdH)
                        this._BoundaryPoint.Width = rtf.Width;
                    else
                    {
                        this._BoundaryPoint.Width = tmpWidth;
                        this.Width = this._BoundaryPoint.Width;
                    }
                    break;

                // Example: with originW 200 and originH 100, moving the pointer from (300, 300) to
                // (250, 320) gives Width 150 and Height 120; this handle leaves the position
                // unchanged.
                case PositionCorner.RightDown:
                    tmpWidth = originW + diffX;
                    tmpHeight = originH + diffY;
                    if (tmpWidth <= thresholdH || tmpHeight <= thresholdH)
                    {
                        this._BoundaryPoint.Width = rtf.Width;
                        this._BoundaryPoint.Height = rtf.Height;
                    }
                    else
                    {
                        this._BoundaryPoint.Width = tmpWidth;
                        this._BoundaryPoint.Height = tmpHeight;
                        this.Width = this._BoundaryPoint.Width;
                        this.Height = this._BoundaryPoint.Height;
                    }
                    break;

                case PositionCorner.Bottom:
                    tmpHeight = originH + diffY;
                    if (tmpHeight <= thresholdH)
                        this._BoundaryPoint.Height = rtf.Height;
                    else
                    {
                        this._BoundaryPoint.Height = tmpHeight;
                        this.Height = this._BoundaryPoint.Height;
                    }
                    break;
            }
            // Runs for every corner, including values no case handles, so the bar always follows
            // the stored width; the editor's size is not changed here.
            DragingBar.Width = this._BoundaryPoint.Width;
        }

        /// <summary>
        /// 從XML載入並轉換成物件
        /// </summary>
        /// <param name="el">XML元素</param>
        public override void LoadXML(XElement el)
        {
            // Reads this class's fields after the base's common ones; the resulting type and
            // stickyViewVisibility decide how DrawObject lays the note out.
            this.baseLoadXML(el);
            // A missing Visible attribute counts as "True".
            Visible = (el.Attribute("Visible") != null) ? el.Attribute("Visible").Value : "True";

            stickyViewVisibility = true;
            if (el.Attribute("StickyViewVisibility") != null)
            {
                // bool.TryParse sets its out value to false on unparsable text, so a malformed
                // attribute loads the note minimized, while a missing attribute keeps it open.
                // Matching ignores case, so the "True" and "False" that SaveObject writes read
                // back correctly.
                bool.TryParse(el.Attribute("StickyViewVisibility").Value, out stickyViewVisibility);
            }
            // The presence of Contents decides the kind, even when its value is empty. type is set
            // directly, so the Type setter's styling and handler subscriptions do not run.
            if (el.Attribute("Contents") != null)
            {
                //text
                ContentText = el.Attribute("Contents").Value;
                type = NoteStickyType.TextObject;
            }
            else
            {
                //sticky

                if (el.Element("StickyDraw.IntegerPathList") != null)
                    pointsXML = XElement.Parse(el.Element("StickyDraw.IntegerPathList").ToString());
                // Without a path list element the note is still Sticky, and pointsXML keeps its
                // earlier value, which is null on a fresh instance.
                type = NoteStickyType.Sticky;
            }

            // Keeps whatever formatter type is already set unless it is null or empty.
            if (string.IsNullOrEmpty(_FormatterType))
            {
                _FormatterType = "TextObject";
            }
        }

        /// <summary>
        /// 畫物件
        /// </summary>
        public override void DrawObject()
        {

            // Lays the note out from the loaded state. Each call adds a fresh TextBlock or set of
            // strokes to the bar without removing earlier ones.
            Tag = "NoteSticky";
            if (type == NoteStickyType.TextObject)
            {
                ImageBrush img = new ImageBrush();
                img.ImageSource = new ImageSourceConverter().ConvertFromString("/eBook;component/Images/Standard/ctrls/Sticky-Text.png") as ImageSource;
                img.Stretch = Stretch.Fill;
                DragingBar.Background = img;
            }
            else
            {
                ImageBrush img = new ImageBrush();
                img.ImageSource = new ImageSourceConverter().ConvertFromString("/eBook;component/Images/Standard/ctrls/Sticky-Draw.png") as ImageSource;
                img.Stretch = Stretch.Fill;
                DragingBar.Background = img;
            }

            // The bar and the note both take the object size, which replaces the bar's initial
            // 30-pixel height.
            DragingBar.Width = OBJ_W;
            DragingBar.Height = OBJ_H;

            this.Width = OBJ_W;
            this.Height = OBJ_H;
            if (type == NoteStickyType.Sticky)
            {
                // A Sticky loaded without a path list draws no strokes.
                if (pointsXML != null)
                {
                    foreach (XElement path in pointsXML.Elements("IntegerPath"))
                    {
                        // Each IntegerPath becomes a complete stroke description. It takes this
                        // note's boundary, target size, pixel size, opacity and page flag, plus a
                        // black colour and a fresh Guid, and the path itself is copied in as the
                        // Points child.
                        XElement brushxml = new XElement("WhiteboardObject");

                        Data.AddAttribute(brushxml, "FormatterType", "BrushObject", true);
                        Data.AddAttribute(brushxml, "Identifier", System.Guid.NewGuid().ToString(), true);
                        Data.AddAttribute(brushxml, "BackColor", "16777215", true); //16777215 is Color.White
                        Data.AddAttribute(brushxml, "BoundaryPoint.Bounds.Location.X", this.BoundaryPoint.X.ToString(), true);
                        Data.AddAttribute(brushxml, "BoundaryPoint.Bounds.Location.Y", this.BoundaryPoint.Y.ToString(), true);
                        Data.AddAttribute(brushxml, "BoundaryPoint.Bounds.Size.Width", this.BoundaryPoint.Width.ToString(), true);
                        Data.AddAttribute(brushxml, "BoundaryPoint.Bounds.Size.Height", this.BoundaryPoint.Height.ToString(), true);
                        Data.AddAttribute(brushxml, "ForeColor", DrawingTool.ToArgb(Colors.Black).ToString(), true);
                        Data.AddAttribute(brushxml, "InitialTargetSize.Width", this.InitialTargetSize.Width.ToString(), true);
                        Data.AddAttribute(brushxml, "InitialTargetSize.Height", this.InitialTargetSize.Height.ToString(), true);
                        Data.AddAttribute(brushxml, "Name", "TextObject-" + DateTime.Now.ToString(), true);
                        Data.AddAttribute(brushxml, "PixelSize", this.PixelSize.ToString(), true);
                        Data.AddAttribute(brushxml, "Scale.X", "0", true);
                        Data.AddAttribute(brushxml, "Scale.Y", "0", true);
                        Data.AddAttribute(brushxml, "IsSelected", "0", true);
                        Data.AddAttribute(brushxml, "LayerIndex", "1", true);
                        Data.AddAttribute(brushxml, "OrderIndex", "1", true);
                        Data.AddAttribute(brushxml, "Visible", "true", true);
                        Data.AddAttribute(brushxml, "Opacity", this.Opacity.ToString(), true);
                        Data.AddAttribute(brushxml, "SheetOwner", "0", true);
                        Data.AddAttribute(brushxml, "isOverPage", this.isOverPage.ToString(), true);
                        Data.AddAttribute(brushxml, "ShapeStyle", "Brush", true);
                        Data.AddAttribute(brushxml, "DashStyle", "Solid", true);
                        // Parsing a copy leaves the element in pointsXML untouched, so SaveObject
                        // still writes the original element names.
                        XElement myP = XElement.Parse(path.ToString());
                        myP.Name = "Points";
                        brushxml.Add(myP);

                        BrushObjectV2 drawO = new BrushObjectV2();
                        drawO = new BrushObjectV2();
                        drawO.Tag = "NewInsertedBrushInsideNoteSticky";
                        // Initial, LoadXML, DrawObject and EndDraw run in that order to produce a
                        // finished stroke before it is placed.
                        drawO.Initial();
                        drawO.LoadXML(brushxml);
                        drawO.DrawObject();
                        drawO.EndDraw();
                        brushobjList.Add(drawO);

                        drawO.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                        drawO.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                        drawO.Margin = new Thickness(0, 0, 0, 0);

                        // Strokes belong to the note: they cannot be moved or sized on their own,
                        // they sit in the content row, and they are raised to z-index 999 above
                        // the bar's other children.
                        drawO.IsMoveable = false;
                        drawO.IsSizeable = false;
                        Grid.SetRow(drawO, 1);
                        DragingBar.Children.Add(drawO);
                        Canvas.SetZIndex(drawO,999);
                        System.Diagnostics.Debug.WriteLine(this.ActualWidth + ":" + this.ActualHeight + ", " + drawO.ActualWidth + ":" + drawO.ActualHeight);
                    }
                }
            }
            else if (type == NoteStickyType.TextObject)
            {
                // Text notes show contentText read-only at size 24 in the content row, with side
                // margins of 20.
                textcontent = new TextBlock();
                textcontent.Text = contentText;
                textcontent.FontSize = 24;
                textcontent.Margin = new Thickness(20,0,20,10);
                textcontent.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                textcontent.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                Grid.SetRow(textcontent,1);
                DragingBar.Children.Add(textcontent);
            }

            // Shrinks the minimize button to 25 pixels with a per-type offset and gives the tray
            // button the type's icon.
            if (minimizeNoteButton != null)
            {
                switch (type)
                {
                    case NoteStickyType.TextObject:
                        minimizeNoteButton.Width = 25;
                        minimizeNoteButton.Height = 25;
                        minimizeNoteButton.Margin = new Thickness(15, 4, 0, 0);
                        ImageBrush bg = new ImageBrush();
                        bg.ImageSource = new ImageSourceConverter().ConvertFromString("/eBook;component/Images/Standard/ctrls/textbox2.png") as ImageSource;
                        bg.Stretch = Stretch.Fill;
                        trayButton.Background = bg;
                        trayButton.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    case NoteStickyType.Sticky:
                        minimizeNoteButton.Width = 25;
                        minimizeNoteButton.Height = 25;
                        minimizeNoteButton.Margin = new Thickness(27, 21, 0, 0);
                        ImageBrush bg2 = new ImageBrush();
                        bg2.ImageSource = new ImageSourceConverter().ConvertFromString("/eBook;component/Images/Standard/ctrls/paste2.png") as ImageSource;
                        bg2.Stretch = Stretch.Fill;
                        trayButton.Background = bg2;
                        trayButton.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                }
            }
            // The final visibility comes from the loaded flag and overrides the tray collapse
            // above, so a note saved minimized reappears as the tray button.
            if (stickyViewVisibility)
            {
                DragingBar.Visibility = System.Windows.Visibility.Visible;
                trayButton.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                DragingBar.Visibility = System.Windows.Visibility.Collapsed;
                trayButton.Visibility = System.Windows.Visibility.Visible;
            }

        }

        /// <summary>
        /// 設定邊線寬度
        /// </summary>
        public override void SetBorderWidth(double w)
        {
            // Only stored here; DrawObject1 applies it to the editor's border.
            _PixelSize = w;
        }

        /// <summary>
        /// 設定邊線樣式 !!!!!!!!!無!!!!!!!!
        /// </summary>
        public override void SetBorderStyle(string borderStyle)
        {
           
        }

        /// <summary>
        /// 設定邊線顏色
        /// </summary>
        public override void SetBorderColor(SolidColorBrush borderColor)
        {
            // Stored as the text of the ARGB number, the same form the constructor uses for
            // _ForeColor; DrawObject1 parses it back into the editor's border brush.
            _ForeColor = DrawingTool.ToArgb(borderColor.Color).ToString();
        }

        /// <summary>
        /// This and the next two setters change only the current selection, then return focus to
        /// the editor.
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
        /// Builds the element LoadXML reads back: base fields, a fixed ShapeStyle, the type name,
        /// the content or strokes, the editor's Xaml as Rtf, the description and the open or
        /// minimized flag.
        /// </summary>
        public XElement SaveObject()
        {
            XElement el = new XElement("WhiteboardObject");
            SaveObjectBaseInfo(el);
            // A null description is replaced in the field itself, not only in the output.
            if (string.IsNullOrEmpty(_Description))
                _Description = "";
            el.Add(new XAttribute("ShapeStyle", "Rectangle"));
            // Written as the enum's name, which the Type setter accepts; LoadXML itself does not
            // read it.
            el.Add(new XAttribute("Type", type));
            // LoadXML tells the type apart by the Contents attribute and reads strokes from the
            // path list element.
            if (type == NoteStickyType.TextObject)
                el.Add(new XAttribute("Contents", contentText ?? ""));
            else if (pointsXML != null)
                el.Add(new XElement(pointsXML));

            // The editor's Xaml passes through MarginFilter before saving, the same filter
            // DrawObject1 applies before loading it back.
            string xaml = StringExtensions.MarginFilter(rtf.Xaml.ToString());
            el.Add(new XAttribute("Rtf", xaml));
            el.Add(new XAttribute("Description", _Description));
            // String concatenation writes the flag as "True" or "False".
            Data.AddAttribute(el, "StickyViewVisibility", StickyViewVisibility + "", true);
            return el;
        }
        /// <summary>
        /// Applies contentText as Xaml to the rich text box and styles its border from the stored
        /// pixel size and colour. contentText must not be null, because Replace is called on it.
        /// </summary>
        public void DrawObject1()
        {
            string contentsString = this.contentText;
            // Turns each pair of backslashes into one, so two in a row become one and four become
            // two.
            contentsString = contentsString.Replace("\\\\", "\\");
            // An empty string leaves the editor's current Xaml in place.
            if (contentsString != "")
            {
                rtf.Xaml = StringExtensions.MarginFilter(contentsString);
                
            }
            rtf.BorderThickness = new Thickness(this._PixelSize, this._PixelSize, this._PixelSize, this._PixelSize);
            rtf.BorderBrush = DrawingTool.ColorParser(_ForeColor);
            // The editor ends with zero width and height; SetSize and ReScaling are the methods
            // that give it a size.
            rtf.Width = 0;
            rtf.Height = 0;
        }

        /// <summary>
        /// Only records the coordinates in OBJ_X and OBJ_Y; the Canvas position is not changed
        /// here.
        /// </summary>
        public override void MoveTo(double x, double y)
        {
            this.OBJ_X = x;
            this.OBJ_Y = y;
        }

        public void SwitchSelectedStyle(bool isSelected)
        {
        }
    }
}
