/*
 * Implements the shared behaviour of a toolbar button that wraps one FrameworkElement, in practice
 * an Image or a Grid. It swaps the element's normal, pressed and unpressed pictures and greys it
 * out when it is not enabled. It plays a hover animation by retargeting one storyboard shared by
 * all buttons, and routes left and right clicks through MouseClickManager to the buttonClick and
 * buttonRightClick callbacks. It places the element into one of several toolbar grids or panels
 * from Group/Row/Col values read from XML, and forwards drags to a ButtonMove. Button must be
 * assigned before the property setters, addMouseEvent or setTransform are used, and state is
 * shared through the static CalvaVo, PlayFunction, Config and GlobalSetting objects.
 */
using eBook;
using eBook.Model;
using eBook.Utility;
using Microsoft.Expression.Interactivity.Layout;
using Microsoft.Expression.Media.Effects;
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Xml.Linq;

namespace eBook.Buttons
{
    /// <summary>
    /// Subclasses supply Button, ImageFileName and the click callbacks; the base class handles
    /// visuals, input wiring and placement.
    /// </summary>
    public abstract class ButtonBase
    {
        /// <summary>
        /// Set to true by setPressImage and to false by setUnPressImage, so it tracks which of the
        /// two state pictures was applied last.
        /// </summary>
        public Boolean isPressed = false;
        Grid threeButtonGrid = new Grid();
        #region define variable
        /// <summary>
        /// Only the Image and Grid cases get pictures or visibility changes; most members
        /// dereference this without a null check.
        /// </summary>
        public FrameworkElement Button { get; set; }
        /// <summary>
        /// Only Enable lets clicks and hover animation run; changing this field alone does not
        /// update the look until SetButtonStatus is called.
        /// </summary>
        public BtnStatus ButtonStatus = BtnStatus.Enable;
        /// <summary>
        /// Base name that the image methods extend with ".png", "2.png" or "1.png".
        /// </summary>
        public String ImageFileName;
        /// <summary>
        /// Fallback prefix used when ImageLoader returns null for the "Images/" path.
        /// </summary>
        public String ImageDir;
        protected int Location;
        protected int Style;

        protected ButtonMove buttonMove;
        public ButtonClick buttonClick;

        public ButtonRightClick buttonRightClick;

        protected MouseClickManager MouseClick;

        protected MouseClickManager MouseRightClick;

        protected ButtonImageControl buttonImageControl;

        /// <summary>
        /// Replaced by a new identity transform on every hover, so each animation starts from scale
        /// 1 and rotation 0.
        /// </summary>
        protected System.Windows.Media.CompositeTransform compositeTransform;
        /// <summary>
        /// Row, Col and Group hold the placement set by addTo and refreshed by saveInfo; groups 1
        /// to 4 are the side toolbars, 5 is the tool box and 6 is the tools panel.
        /// </summary>
        public int Row;
        public int Col;
        public int Group;
        /// <summary>
        /// The origin and scale values are used by setTransform and by hover animation type 1.
        /// </summary>
        public double RenderTransformOriginX;
        public double RenderTransformOriginY;
        public double RenderTransformScaleX;
        public double RenderTransformScaleY;
        /// <summary>
        /// Printed on every click; the value "Sticky" forces the drawing type to None when
        /// Config.threeColorButton is on.
        /// </summary>
        public string state;
        /// <summary>
        /// Collapsed after each accepted left click when set through setCloseWindow.
        /// </summary>
        UserControl CloseTarget = null;

        bool isImageChangeable=true;
        public bool IsImageChangeable
        {
            get {return isImageChangeable;}
            set {isImageChangeable =value;}
        }

        protected bool isMoveable = true;

        bool isClickable = true;
        public bool IsClickable
        {
            get {return isClickable;}
            set {isClickable=value;}
        }

        bool isRightClickable = false;
        bool isAnimationable=false;

        /// <summary>
        /// 設定el - 此工具列是否可以被移到 phone 工具列，若false，則會出現在四個 side 工具列
        /// </summary>
        bool inToolBoxable = true;
        public Boolean InToolBoxable
        {
            get {return inToolBoxable;}
            set {inToolBoxable = value;}
        }
        /// <summary>
        /// Needs Button to be non-null. Each true assignment adds another pair of handlers and
        /// creates a new MouseClickManager with a 200 threshold. A false assignment removes the two
        /// handlers, because delegates to the same method and target compare equal.
        /// </summary>
        public Boolean IsRightClickable
        {
            get { return isRightClickable; }
            set
            {
                isRightClickable = value;
                if (isRightClickable)
                {
                    Button.MouseRightButtonUp += new MouseButtonEventHandler(MouseRightButtonUp);
                    Button.MouseRightButtonDown += new MouseButtonEventHandler(MouseRightButtonDown);
                    MouseRightClick = new MouseClickManager(Button, 200);
                    MouseRightClick.Click += new MouseButtonEventHandler(MouseRightClick_Click);

                }
                else
                {
                    Button.MouseRightButtonUp -= new MouseButtonEventHandler(MouseRightButtonUp);
                    Button.MouseRightButtonDown -= new MouseButtonEventHandler(MouseRightButtonDown);
                }

            }
        }
        /// <summary>
        /// Attaches the stored drag behavior only when Button exists. The constructor runs this
        /// before Button and behavior are set, so nothing is attached until the property is
        /// assigned again later.
        /// </summary>
        public Boolean IsMoveable
        {
            get { return isMoveable; }
            set
            {
                isMoveable = value;
                if (isMoveable && Button != null)
                {
                    behavior.Attach(Button);
                }
                else
                {
                    if (behavior != null && Button != null)
                    {
                        behavior.Detach();
                    }

                }
            }
        }

        /// <summary>
        /// Adds or removes an extra MouseEnter handler; addMouseEvent also subscribes
        /// Button_MouseEnter, so with both in place the handler runs twice per enter.
        /// </summary>
        public Boolean IsAnimationable
        {
            get { return isAnimationable; }
            set
            {
                isAnimationable = value;
                if (isAnimationable)
                    Button.MouseEnter += new MouseEventHandler(Button_MouseEnter);
                else
                    Button.MouseEnter -= new MouseEventHandler(Button_MouseEnter);
            }

        }

        /// <summary>
        /// While false, the left-button handlers mark events handled so they stop bubbling to
        /// parent elements.
        /// </summary>
        protected Boolean IsMargedButton=false;
        #endregion

        protected Behavior<FrameworkElement> behavior;


        #region Base Method
        /// <summary>
        /// Defaults: movable, clickable, hover scale of 1.5 around the centre, and images looked up
        /// under the standard folder.
        /// </summary>
        public ButtonBase()
        {
            IsMoveable = true;
            IsClickable = true;

            IsImageChangeable = true;
            InToolBoxable = true;

            // Writes the field directly, because the IsRightClickable setter would dereference the
            // still-null Button.
            isRightClickable = false ;
            IsMargedButton = false;
            RenderTransformOriginX = 0.5;
            RenderTransformOriginY = 0.5;
            RenderTransformScaleX = 1.5;
            RenderTransformScaleY = 1.5;
            ImageDir = "/eBook;component/Images/Standard/";
            // Created after IsMoveable was set at the top of the constructor, so that assignment
            // had no behavior to attach.
            behavior = new MouseDragElementBehavior();
        }
        

        /// <summary>
        /// Gives the element a fresh CompositeTransform so the storyboard has Rotation, Scale and
        /// Translate properties to animate. An origin of (0.5, 0.5) makes scaling grow from the
        /// centre.
        /// </summary>
        public void setTransform()
        {

            
            compositeTransform = new System.Windows.Media.CompositeTransform();
            compositeTransform.ScaleX = 1;
            compositeTransform.ScaleY = 1;
            compositeTransform.Rotation = 0;
            Button.RenderTransform = compositeTransform;
            
            Button.RenderTransformOrigin = new Point(RenderTransformOriginX, RenderTransformOriginY);
        }

        public void setCloseWindow(UserControl UC)
        {
            CloseTarget = UC;
        }
        
        /// <summary>
        /// Type 0 only clears the animation flag and negative values do nothing. Types 1 and 2
        /// retarget the single shared ButtonScale storyboard to this Button before starting it.
        /// Type 1 grows to RenderTransformScaleX/Y in place, for example to 1.5 by default. Type 2
        /// keeps scale 1 and lifts the button 10 units (TranslateY -10). Any other positive value
        /// restarts the storyboard with whatever targets the previous call left.
        /// </summary>
        public void setAnimation(int type)
        {
            if (type == 0)
            {
                isAnimationable = false;
                return;
            }
            if (type > 0)
            {
                if (type == 1)
                {
                    // Expects children 0 to 4 to animate Rotation, ScaleX, ScaleY, TranslateX and
                    // TranslateY. Children 1 to 4 must be DoubleAnimationUsingKeyFrames with at
                    // least two key frames, and the second key frame receives the target value.
                    Storyboard.SetTarget(CalvaVo.ToolBar.ButtonScale.Children[0], Button);
                    Storyboard.SetTargetProperty(CalvaVo.ToolBar.ButtonScale.Children[0], new PropertyPath("Canvas.RenderTransform.Rotation"));

                    Storyboard.SetTarget(CalvaVo.ToolBar.ButtonScale.Children[1], Button);
                    Storyboard.SetTargetProperty(CalvaVo.ToolBar.ButtonScale.Children[1], new PropertyPath("Canvas.RenderTransform.ScaleX"));
                    ((CalvaVo.ToolBar.ButtonScale.Children[1] as DoubleAnimationUsingKeyFrames).KeyFrames[1]).Value = RenderTransformScaleX;

                    Storyboard.SetTarget(CalvaVo.ToolBar.ButtonScale.Children[2], Button);
                    Storyboard.SetTargetProperty(CalvaVo.ToolBar.ButtonScale.Children[2], new PropertyPath("Canvas.RenderTransform.ScaleY"));
                    ((CalvaVo.ToolBar.ButtonScale.Children[2] as DoubleAnimationUsingKeyFrames).KeyFrames[1]).Value = RenderTransformScaleY;

                    Storyboard.SetTarget(CalvaVo.ToolBar.ButtonScale.Children[3], Button);
                    Storyboard.SetTargetProperty(CalvaVo.ToolBar.ButtonScale.Children[3], new PropertyPath("Canvas.RenderTransform.TranslateX"));
                    ((CalvaVo.ToolBar.ButtonScale.Children[3] as DoubleAnimationUsingKeyFrames).KeyFrames[1]).Value = 0;

                    Storyboard.SetTarget(CalvaVo.ToolBar.ButtonScale.Children[4], Button);
                    Storyboard.SetTargetProperty(CalvaVo.ToolBar.ButtonScale.Children[4], new PropertyPath("Canvas.RenderTransform.TranslateY"));
                    ((CalvaVo.ToolBar.ButtonScale.Children[4] as DoubleAnimationUsingKeyFrames).KeyFrames[1]).Value = 0;

                }
                else if (type == 2)
                {

                    Storyboard.SetTarget(CalvaVo.ToolBar.ButtonScale.Children[0], Button);
                    Storyboard.SetTargetProperty(CalvaVo.ToolBar.ButtonScale.Children[0], new PropertyPath("Canvas.RenderTransform.Rotation"));

                    Storyboard.SetTarget(CalvaVo.ToolBar.ButtonScale.Children[1], Button);
                    Storyboard.SetTargetProperty(CalvaVo.ToolBar.ButtonScale.Children[1], new PropertyPath("Canvas.RenderTransform.ScaleX"));
                    ((CalvaVo.ToolBar.ButtonScale.Children[1] as DoubleAnimationUsingKeyFrames).KeyFrames[1]).Value = 1;

                    Storyboard.SetTarget(CalvaVo.ToolBar.ButtonScale.Children[2], Button);
                    Storyboard.SetTargetProperty(CalvaVo.ToolBar.ButtonScale.Children[2], new PropertyPath("Canvas.RenderTransform.ScaleY"));
                    ((CalvaVo.ToolBar.ButtonScale.Children[2] as DoubleAnimationUsingKeyFrames).KeyFrames[1]).Value = 1;

                    Storyboard.SetTarget(CalvaVo.ToolBar.ButtonScale.Children[3], Button);
                    Storyboard.SetTargetProperty(CalvaVo.ToolBar.ButtonScale.Children[3], new PropertyPath("Canvas.RenderTransform.TranslateX"));
                    ((CalvaVo.ToolBar.ButtonScale.Children[3] as DoubleAnimationUsingKeyFrames).KeyFrames[1]).Value = 0;

                    Storyboard.SetTarget(CalvaVo.ToolBar.ButtonScale.Children[4], Button);
                    Storyboard.SetTargetProperty(CalvaVo.ToolBar.ButtonScale.Children[4], new PropertyPath("Canvas.RenderTransform.TranslateY"));
                    ((CalvaVo.ToolBar.ButtonScale.Children[4] as DoubleAnimationUsingKeyFrames).KeyFrames[1]).Value = -10;
                }
                // Because one storyboard serves every button, starting it here takes it over from
                // whichever button used it before.
                CalvaVo.ToolBar.ButtonScale.Begin();

            }
        }

        /// <summary>
        /// Set Normal Image
        /// </summary>
        /// 
        public virtual void setImage()
        {
            // Tries ImageLoader first, then falls back to a relative URI. With ImageFileName "Pen"
            // it asks for "Images/Pen.png" and falls back to
            // "/eBook;component/Images/Standard/Pen.png". An Image gets it as Source and a Grid as
            // a uniformly stretched background brush; any other element type is left unchanged.
            BitmapImage bi = ImageLoader.LoadImage("Images/" + ImageFileName + ".png");
            if (Button as Image != null)
            {
                if (bi != null)
                {
                    (Button as Image).Source = bi;

                }
                else
                {
                    var sourceUri2 = new Uri(ImageDir + ImageFileName + ".png", UriKind.Relative);
                    var bitmapImage2 = new BitmapImage(sourceUri2);
                    (Button as Image).Source = bitmapImage2;
                }

            }
            else if (Button as Grid != null)
            {
                var brush = new System.Windows.Media.ImageBrush();
                if (bi != null)
                {
                    brush.ImageSource = bi;

                }
                else
                {
                    brush.ImageSource = (ImageSource)new ImageSourceConverter().ConvertFromString(ImageDir + ImageFileName + ".png");
                }

                brush.Stretch = Stretch.Uniform;
                (Button as Grid).Background = brush;

            }

        }

        /// <summary>
        /// Only Image and Grid elements are affected; setCollapsed below follows the same rule.
        /// </summary>
        public void setVisible()
        {

            if (Button as Image != null)
            {
                (Button as Image).Visibility = Visibility.Visible;
            }
            else if (Button as Grid != null)
            {
                (Button as Grid).Visibility = Visibility.Visible;
            }

        }



        public void setCollapsed()
        {

            if (Button as Image != null)
            {
                (Button as Image).Visibility = Visibility.Collapsed;
            }
            else if (Button as Grid != null)
            {
                (Button as Grid).Visibility = Visibility.Collapsed;
            }

        }

        //set the change between button activateImage and normalImage
        public virtual void setPressImage()
        {
            // Same lookup as setImage but with the suffix "2", so "Pen" loads "Images/Pen2.png" or
            // "/eBook;component/Images/Standard/Pen2.png".
            isPressed = true;
            BitmapImage bi = ImageLoader.LoadImage("Images/" + ImageFileName + "2.png");
            if (Button as Image != null)
            {
              
                if (bi != null)
                {
                    (Button as Image).Source = bi;

                }
                else
                {
                    var sourceUri2 = new Uri(ImageDir + ImageFileName + "2.png", UriKind.Relative);
                    var bitmapImage2 = new BitmapImage(sourceUri2);
                    (Button as Image).Source = bitmapImage2;
                }
            }
            else if (Button as Grid != null)
            {
                var brush = new System.Windows.Media.ImageBrush();

                if (bi != null)
                {
                    brush.ImageSource = bi;

                }
                else
                {
                    brush.ImageSource = (ImageSource)new ImageSourceConverter().ConvertFromString(ImageDir + ImageFileName + "2.png");
                }
                brush.Stretch = Stretch.Uniform;

                (Button as Grid).Background = brush; ;
            }

        }

        public virtual void setUnPressImage()
        {
            isPressed = false;
            // Unpressed pictures use the suffix "1", for example "Images/Pen1.png".
            BitmapImage bi = ImageLoader.LoadImage("Images/" + ImageFileName + "1.png");
            if (Button is Image)
            {
                if (bi != null)
                {
                    (Button as Image).Source = bi;

                }
                else
                {
                    var sourceUri = new Uri(ImageDir + ImageFileName + "1.png", UriKind.Relative);
                    var bitmapImage = new BitmapImage(sourceUri);
                    (Button as Image).Source = bitmapImage;
                }
            }
            else if (Button is Grid)
            {
                var brush = new System.Windows.Media.ImageBrush();
                if (bi != null)
                {
                    brush.ImageSource = bi;

                }
                else
                {
                    brush.ImageSource = (ImageSource)new ImageSourceConverter().ConvertFromString(ImageDir + ImageFileName + "1.png");
                }

                brush.Stretch = Stretch.Uniform;
                (Button as Grid).Background = brush;
            }

        }
        #endregion

        /// <summary>
        /// The control's ChangeImage runs after every accepted left click.
        /// </summary>
        public void setImageControl(ButtonImageControl bic)
        {
            this.buttonImageControl = bic;
        }

        #region  button mouse Event
        /// <summary>
        /// Raised by MouseClickManager. The drawing-mode reset happens before buttonClick.click(),
        /// so any mode the callback sets is not overwritten. After the callback, CloseTarget is
        /// collapsed and the image control is updated.
        /// </summary>
        public void MouseClick_Click(object sender, MouseButtonEventArgs e)
        {
            Debug.WriteLine((state).ToString());
            
            
            if(isClickable && ButtonStatus==BtnStatus.Enable)
            {
                GlobalSetting.IsDraging = false; //For highlight
                PlayFunction.isOpacity = false;
                // The screen state switches to object selecting unless the app is configured to
                // start zoomed in.
                if(!Config.StartAtZoomUp) PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;
                if (Config.threeColorButton)
                {
                    // With three colour buttons, a red, black or blue brush or the screenshot mode
                    // survives the click; a "Sticky" button clears the mode first, so it always
                    // ends at None.
                    if (state == "Sticky") PlayFunction.DrawingType = DrawingType.None; 
                    if (PlayFunction.DrawingType == DrawingType.RedBrush
            || PlayFunction.DrawingType == DrawingType.BlackBrush
            || PlayFunction.DrawingType == DrawingType.BlueBrush)
                    { }
                    else
                    {
                        if (PlayFunction.DrawingType != DrawingType.ScreenShot)
                        {
                            PlayFunction.DrawingType = DrawingType.None;
                        }
                    }
                }
                else  PlayFunction.DrawingType = DrawingType.None;
               
                buttonClick.click();
                if (CloseTarget != null)
                    CloseTarget.Visibility = Visibility.Collapsed;
                if (buttonImageControl != null)
                    buttonImageControl.ChangeImage();

            }

        }

        /// <summary>
        /// Needs IsRightClickable to be true and the button to be enabled; buttonRightClick must be
        /// assigned before a right click arrives.
        /// </summary>
        public void MouseRightClick_Click(object sender, MouseButtonEventArgs e)
        {
            if (isRightClickable && ButtonStatus == BtnStatus.Enable)
            {
                buttonRightClick.Rightclick();
            }

        }
        /// <summary>
        /// for enable disable button
        /// </summary>

        public void SetButtonStatus()
        {

            if (ButtonStatus == BtnStatus.Enable)
                Button.Effect = null;
            else
            {
                ColorToneEffect toneEffect = new ColorToneEffect()
                {
                    ToneAmount = 0,
                    Desaturation = 0.99,
                    DarkColor = System.Windows.Media.Colors.White,
                };
                var colorR = "FFD8D8D8";
                toneEffect.LightColor = DrawingTool.ToColor(colorR);
                Button.Effect = toneEffect;
            }

        }

        /// <summary>
        /// Must run once after Button is set; a second call doubles every subscription and replaces
        /// MouseClick. The 200 passed to MouseClickManager is the same value used for right clicks.
        /// </summary>
        public void addMouseEvent()
        {

            Button.MouseLeftButtonUp += new MouseButtonEventHandler(MouseButtonUp);
            Button.MouseLeftButtonDown += new MouseButtonEventHandler(MouseButtonDown);
            Button.MouseLeave += new MouseEventHandler(Button_MouseLeave);
            Button.MouseEnter += new MouseEventHandler(Button_MouseEnter);

            //set resource change
            Button.SizeChanged += ButtonOnSizeChanged;
            Button.LayoutUpdated += ButtonOnLayoutUpdated;
            MouseClick = new MouseClickManager(Button, 200);
            MouseClick.Click += new MouseButtonEventHandler(MouseClick_Click);

        }

        /// <summary>
        /// Runs on every layout pass; unset Width or Height are NaN, which fails both comparisons,
        /// so only explicitly sized buttons reach Resized.
        /// </summary>
        private void ButtonOnLayoutUpdated(object sender, EventArgs eventArgs)
        {
            if (Button.Width > 0 && Button.Height > 0)
            {
                    Size size = new Size(Button.Width, Button.Height);
                    Resized(size);
            }
        }

        

        private void ButtonOnSizeChanged(object sender, SizeChangedEventArgs sizeChangedEventArgs)
        {

            var max = Math.Min((int)Button.RenderSize.Width, (int)Button.RenderSize.Height);
            // Picks the narrower of the previous and new sizes, for example 60 when resizing from
            // 80 to 60, and then the non-zero one if that width is 0.
            Size prevSize = (int)Math.Abs(sizeChangedEventArgs.PreviousSize.Width) > sizeChangedEventArgs.NewSize.Width ? sizeChangedEventArgs.NewSize : sizeChangedEventArgs.PreviousSize;
            if (prevSize.Width == 0)
            {
                if (sizeChangedEventArgs.NewSize.Width == 0)
                {
                    prevSize = sizeChangedEventArgs.PreviousSize;
                }
                else
                {
                    prevSize = sizeChangedEventArgs.NewSize;
                }
            }
            Resized(prevSize);
        }

        private void Resized(Size prevSize)
        { 
            var max = Math.Min((int)Button.RenderSize.Width, (int)Button.RenderSize.Height);

            var prevMax = Math.Min((int)prevSize.Width, (int)prevSize.Height);
            double shrink = 0;
            if (prevMax > 0 && prevMax < 500)
            {
                shrink = max / (double)prevMax;
            }
            else
            {
                shrink = 1;
            }
            if (shrink != 0)
            {
                int newButtonSize = (int)(prevMax * shrink);
                newButtonSize = Math.Min(newButtonSize, prevMax);
                newButtonSize = newButtonSize == 0 ? 70 : newButtonSize;
            }
        }

      

        /// <summary>
        /// Stopping the shared storyboard releases whichever button it last animated before this
        /// button gets a new transform. The animation type comes from the global
        /// PlayFunction.ButtonAnimation.
        /// </summary>
        void Button_MouseEnter(object sender, MouseEventArgs e)
        {
            if (CalvaVo.ToolBar != null) CalvaVo.ToolBar.ButtonScale.Stop();
            setTransform();
            if (ButtonStatus == BtnStatus.Enable)
                setAnimation(PlayFunction.ButtonAnimation);            
        }

        /// <summary>
        /// Dropping the transform snaps the button back to its unscaled, unmoved look.
        /// </summary>
        void Button_MouseLeave(object sender, MouseEventArgs e)
        {
            Button.RenderTransform = null;
        }
        #endregion

        #region  Set Normal "set" 
        public void setToolTipService(String tip)
        {
            
            ToolTipService.SetToolTip(Button, tip);
        }

        public void setImageFileName(String fileName)
        {
            ImageFileName = fileName;
        }




        #endregion
        #region button move "set"
        #region Level1 set

        /// <summary>
        /// Missing attributes default to "0". For example, Group="2" Col="3" with no Row places the
        /// button in the top toolbar at row 0, column 3. With no Group attribute, row and column
        /// are set but the button is added to no container.
        /// </summary>
        public void Add(XElement element)
        {
            string eGroup = "0";
            string eCol = "0";
            string eRow = "0";

            if (element.Attribute("Group") != null)
                eGroup = element.Attribute("Group").Value;
            if (element.Attribute("Col") != null)
                eCol = element.Attribute("Col").Value;
            if (element.Attribute("Row") != null)
                eRow = element.Attribute("Row").Value;
            addTo(eGroup, eCol, eRow);
        }

        

        /// <summary>
        /// int.Parse throws FormatException on non-numeric text. Group is matched as text, so "01"
        /// parses to 1 but matches no branch. Groups 1 to 4 first grow the target grid so the row
        /// and column exist.
        /// </summary>
        public void addTo(string group, string col, string row)
        {
            Row = int.Parse(row);
            Col = int.Parse(col);
            Group = int.Parse(group);

            Grid.SetRow(Button, Row);
            Grid.SetColumn(Button, Col);
            if (group == "1")
            {
                limitCheck(CalvaVo.ToolBar.LeftToolBar, Row, Col);
                CalvaVo.ToolBar.LeftToolBar.Children.Add(Button);
            }
            else if (group == "2")
            {
                limitCheck(CalvaVo.ToolBar.TopToolBar, Row, Col);
                CalvaVo.ToolBar.TopToolBar.Children.Add(Button);
            }
            else if (group == "3")
            {
                limitCheck(CalvaVo.ToolBar.RightToolBar, Row, Col);
                CalvaVo.ToolBar.RightToolBar.Children.Add(Button);
            }
            else if (group == "4")
            {
                limitCheck(CalvaVo.ToolBar.bottomToolBar, Row, Col);
                CalvaVo.ToolBar.bottomToolBar.Children.Add(Button);
            }
            else if (group == "5")
            {
                ToolBoxButton.Box.Children.Add(Button);

            }
            else if (group == "6") // all tools are set to iPadToolsPanel
            {
                // The configuration decides which panel receives the button; a null wpBox means
                // the button is not added at all.
                if (Config.ToolBarDefaultShow)
                {
                    if (PlayFunction.CalvaVo.showiPadToolsPanel.wpBox != null)
                    {
                        PlayFunction.CalvaVo.showiPadToolsPanel.wpBox.Children.Add(Button);
                        Utilities.Log("Add Button to showiPadToolsPanel Count:" + PlayFunction.CalvaVo.showiPadToolsPanel.wpBox.Children.Count);
                    }

                }
                else
                {
                    if (PlayFunction.CalvaVo.iPadToolsPanel.wpBox != null)
                    {
                        Utilities.Log("Add Button to showiPadToolsPanel Count:" + PlayFunction.CalvaVo.iPadToolsPanel.wpBox.Children.Count);
                        PlayFunction.CalvaVo.iPadToolsPanel.wpBox.Children.Add(Button);
                    }
                }

                // Removing before adding keeps at most one subscription from this button, however
                // many times it is placed.
                CalvaVo.ToolBar.bottomToolBar.MouseLeftButtonDown -= bottomToolBar_MouseLeftButtonDown;
                CalvaVo.ToolBar.bottomToolBar.MouseLeftButtonDown += bottomToolBar_MouseLeftButtonDown; //trigger toolbarbottom move button issue
            }
        }

        /// <summary>
        /// Reuses the Row and Col already stored, handles only groups 5 and 6, and sends group 6 to
        /// the right-side tools panel.
        /// </summary>
        public void addTo2(string group)
        {
            Group = int.Parse(group);
            Grid.SetRow(Button, Row);
            Grid.SetColumn(Button, Col);
            if (group == "5")
                ToolBoxButton.Box.Children.Add(Button);
            else if (group == "6") // all tools are set to iPadToolsPanel
            {
                if (PlayFunction.CalvaVo.iPadToolsPanelRightSide.wpBox != null)
                    PlayFunction.CalvaVo.iPadToolsPanelRightSide.wpBox.Children.Add(Button);
                CalvaVo.ToolBar.bottomToolBar.MouseLeftButtonDown -= bottomToolBar_MouseLeftButtonDown;
                CalvaVo.ToolBar.bottomToolBar.MouseLeftButtonDown += bottomToolBar_MouseLeftButtonDown; //trigger toolbarbottom move button issue
            }
        }

        void bottomToolBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Adds definitions until the index is in range. A grid with 2 rows and r = 4 gets 3 more
        /// rows, for 5 in total. Existing definitions are never removed.
        /// </summary>
        public void limitCheck(Grid g, int r, int c)
        {
            while (g.RowDefinitions.Count <= r)
            {
                RowDefinition row = new RowDefinition();
                g.RowDefinitions.Add(row);
            }
            while (g.ColumnDefinitions.Count <= c)
            {
                ColumnDefinition column = new ColumnDefinition();
                g.ColumnDefinitions.Add(column);
            }
        }

        /// <summary>
        /// dest must be a Grid. The point's X becomes the column and Y the row, truncated toward
        /// zero, so (2.7, 1.2) gives column 2, row 1.
        /// </summary>
        public void addTo(UIElement dest, Point position)
        {
            (dest as Grid).Children.Add(Button);
            Grid.SetRow(Button, (int)position.Y);
            Grid.SetColumn(Button, (int)position.X);
        }
        #endregion
        #region Level2 set
        /// <summary>
        /// A WrapPanel parent is recorded as group 5 at (0, 0). A parent that is none of the four
        /// side toolbars leaves Group unchanged while Row and Col are still read.
        /// </summary>
        public void saveInfo()
        {
            if (Button.Parent is WrapPanel)
            {
                Col = 0;
                Row = 0;
                Group = 5;
            }
            else
            {
                Col = Grid.GetColumn(Button);
                Row = Grid.GetRow(Button);
                if (Button.Parent == CalvaVo.ToolBar.LeftToolBar)
                {
                    Group = 1;
                }
                else if (Button.Parent == CalvaVo.ToolBar.TopToolBar)
                {
                    Group = 2;
                }
                else if (Button.Parent == CalvaVo.ToolBar.RightToolBar)
                {
                    Group = 3;
                }
                else if (Button.Parent == CalvaVo.ToolBar.bottomToolBar)
                {
                    Group = 4;
                }
            }
        }



        /// <summary>
        /// Runs only when the button is movable and startMove has given buttonMove a source;
        /// inToolBoxable tells the mover whether the tool box is an allowed target.
        /// </summary>
        protected void Move(Point destPoint)
        {
            if (isMoveable && buttonMove.source != null)
            {
                buttonMove.Move(Button, buttonMove.source, destPoint, inToolBoxable);
            }
        }

        public void setMove(ButtonMove bm)
        {
            buttonMove = bm;
        }
        #endregion
        #region Level3 set

        /// <summary>
        /// Clears the hover transform and passes the release to the click manager, then asks the
        /// mover to drop at the pointer position relative to the root.
        /// </summary>
        void MouseButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!IsMargedButton) e.Handled = true;
            //set transform to this status
            Button.RenderTransform = null;
            MouseClick.HandleClick(sender, e);

            Move(e.GetPosition(null));
        }

        /// <summary>
        /// Down and up both go to MouseClickManager, which decides when they form a click. When
        /// movable, buttonMove must already be set through setMove, or this throws.
        /// </summary>
        private void MouseButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!IsMargedButton) e.Handled = true;
            MouseClick.HandleClick(sender, e);
            if (isMoveable)
            {
                var mousePoint = e.GetPosition(null);
                buttonMove.startMove(mousePoint, Button);
            }
        }

        private void MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Marking right-button events handled keeps them from reaching parent elements.
            e.Handled = true;
            MouseRightClick.HandleClick(sender, e);
        }

        private void MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            MouseRightClick.HandleClick(sender, e);
        }


        /// <summary>
        /// Returns the button's top-left corner in the coordinate space of the toolbar's Center
        /// element.
        /// </summary>
        public Point getUILocation()
        {
            GeneralTransform gt = Button.TransformToVisual(CalvaVo.ToolBar.Center);
            Point p = gt.Transform(new Point(0, 0));
            return p;
        }
        #endregion
        #endregion

        /// <summary>
        /// Only Enable passes the click and animation checks; Disable and Lock behave the same in
        /// this class.
        /// </summary>
        public enum BtnStatus
        {
            Enable = 0,
            Disable = 1,
            Lock = 2,
        }
    }
}
