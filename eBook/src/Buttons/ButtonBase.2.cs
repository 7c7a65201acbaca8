/*
 * Shared base for the toolbar buttons. A subclass creates the Button element, sets the image name
 * and click action, then calls addMouseEvent. After that, left and right presses pass through
 * MouseClickManager instances that raise MouseClick_Click or MouseRightClick_Click. Hovering
 * points the one storyboard CalvaVo.ToolBar.ButtonScale at this button. Dragging uses the attached
 * drag behavior and the ButtonMove helper. Placement is kept as Row, Col and Group, written by
 * addTo and read back by saveInfo. Pictures are chosen by suffix: none for setImage, 1 for
 * unpressed, 2 for pressed.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace eBook.Buttons
{
    public abstract class ButtonBase
    {
        public FrameworkElement Button;
        public String ImageFileName;
        public String ImageDir;
        protected int Location;
        protected int Style;
        //按鈕狀態
        protected ButtonMove buttonMove;
        /// <summary>
        /// Action run on a left click while IsClickable is on; it is called without a null check,
        /// so subclasses must set it before the first click.
        /// </summary>
        public ButtonClick buttonClick;
        public ButtonRightClick buttonRightClick;
        //順序按鈕管理
        protected MouseClickManager MouseClick;
        protected MouseClickManager MouseRightClick;
        //按鈕圖片效果
        protected ButtonImageControl buttonImageControl;
        protected CompositeTransform compositeTransform;

        /// <summary>
        /// Grid row, column and group code; groups 1 to 4 are the left, top, right and bottom
        /// toolbars, and 5 is the toolbox.
        /// </summary>
        public int Row, Col, Group;

        /// <summary>
        /// Origin of the hover transform as a fraction of the button size; the default 0.5, 0.5 is
        /// the centre.
        /// </summary>
        public Double RenderTransformOriginX, RenderTransformOriginY;
        /// <summary>
        /// Values written into the scale animations for hover type 1; the default 1.5 makes the
        /// button half again as large.
        /// </summary>
        public Double RenderTransformScaleX, RenderTransformScaleY;

        //按鈕視窗
        public String state;
        /// <summary>
        /// Window collapsed after each left click that runs the action, if one was given through
        /// setCloseWindow.
        /// </summary>
        private UserControl CloseTarget;
        bool isImageChangeable;
        public bool IsImageChangeable
        {
            get { return isImageChangeable; }
            set
            {
                isImageChangeable = value;
            }
        }

        protected bool isMoveable;

        bool isClickable;
        public bool IsClickable
        {
            get { return isClickable; }
            set
            {
                isClickable = value;
            }
        }

        bool inToolBoxable;
        public bool InToolBoxable
        {
            get { return inToolBoxable; }
            set
            {
                inToolBoxable = value;
            }
        }

        bool isRightClickable;
        public bool IsRightClickable
        {
            get { return isRightClickable; }
            set
            {
                isRightClickable = value;
                // Button must already exist. Turning this on wires both right-button handlers and
                // builds a new right-click manager on each call; turning it off removes the
                // handlers but keeps the manager.
                if (isRightClickable)
                {
                    Button.MouseRightButtonUp += this.MouseRightButtonUp;
                    Button.MouseRightButtonDown += this.MouseRightButtonDown;
                    MouseRightClick = new MouseClickManager(Button, 200);
                    MouseRightClick.Click += this.MouseRightClick_Click;
                }
                else
                {
                    Button.MouseRightButtonUp -= this.MouseRightButtonUp;
                    Button.MouseRightButtonDown -= this.MouseRightButtonDown;
                }
            }
        }

        public bool IsMoveable
        {
            get { return isMoveable; }
            set
            {

                isMoveable = value;
                // The behavior is attached or detached only once Button exists. In the base
                // constructor Button is still null, so neither branch acts, and subclasses attach
                // the behavior themselves.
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

        bool isAnimationable;
        public bool IsAnimationable
        {
            get { return isAnimationable; }
            set
            {
                // Adds or removes the hover handler on Button, which must already be set.
                isAnimationable = value;
                if(isAnimationable)
                 Button.MouseEnter += Button_MouseEnter;
                else
                 Button.MouseEnter -= Button_MouseEnter;

            }
        }//取消或啟動滑鼠移動時 按鈕會放大的效果
        /// <summary>
        /// When false, the left-button handlers mark events handled so they stop bubbling to parent
        /// elements.
        /// </summary>
        protected bool IsMargedButton;
        protected System.Windows.Interactivity.Behavior<FrameworkElement> behavior;

        public ButtonBase()
        {
            IsMoveable = true;
            IsClickable = true;
            IsImageChangeable = true;
            InToolBoxable = true;
            // The field is set directly, skipping the setter, because the setter subscribes to
            // Button, which is still null here.
            isRightClickable = false;
            IsMargedButton = false;
            RenderTransformOriginX = 0.5;
            RenderTransformOriginY = 0.5;
            RenderTransformScaleX = 1.5;
            RenderTransformScaleY = 1.5;
            ImageDir = "/eBook;component/Images/Standard/";
            // Created last, so the IsMoveable setter call above still sees a null behavior.
            behavior = new Microsoft.Expression.Interactivity.Layout.MouseDragElementBehavior();
        }

        /// <summary>
        /// Installs a fresh CompositeTransform at identity. The hover storyboard animates its
        /// Rotation, Scale and Translate properties, so this must run before setAnimation starts
        /// it.
        /// </summary>
        public void setTransform()
        {
            compositeTransform = new CompositeTransform();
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
        /// Type 0 only clears the animation flag, and negative types do nothing. Type 1 scales to
        /// RenderTransformScaleX/Y with no shift. Type 2 keeps scale 1 and sets TranslateY to -10.
        /// Any other positive type starts the storyboard with whatever targets and values it last
        /// had.
        /// </summary>
        public void setAnimation(int type)
        {
            if (type==0)
            {
                isAnimationable = false;
            }
            else if (type>0)
            {
                if (type == 1)
                {
                    // The child order is fixed: 0 rotation, 1 ScaleX, 2 ScaleY, 3 TranslateX, 4
                    // TranslateY. For each child the value of the second key frame is overwritten
                    // per button.
                    Storyboard.SetTarget(CalvaVo.ToolBar.ButtonScale.Children[0], Button);
                    Storyboard.SetTargetProperty(CalvaVo.ToolBar.ButtonScale.Children[0],
                        new PropertyPath("Canvas.RenderTransform.Rotation"));

                    Storyboard.SetTarget(CalvaVo.ToolBar.ButtonScale.Children[1], Button);
                    Storyboard.SetTargetProperty(CalvaVo.ToolBar.ButtonScale.Children[1],
                        new PropertyPath("Canvas.RenderTransform.ScaleX"));
                    (CalvaVo.ToolBar.ButtonScale.Children[1] as DoubleAnimationUsingKeyFrames).KeyFrames[1].Value = RenderTransformScaleX;

                    Storyboard.SetTarget(CalvaVo.ToolBar.ButtonScale.Children[2], Button);
                    Storyboard.SetTargetProperty(CalvaVo.ToolBar.ButtonScale.Children[2],
                        new PropertyPath("Canvas.RenderTransform.ScaleY"));
                    (CalvaVo.ToolBar.ButtonScale.Children[2] as DoubleAnimationUsingKeyFrames).KeyFrames[1].Value = RenderTransformScaleY;

                    Storyboard.SetTarget(CalvaVo.ToolBar.ButtonScale.Children[3], Button);
                    Storyboard.SetTargetProperty(CalvaVo.ToolBar.ButtonScale.Children[3],
                        new PropertyPath("Canvas.RenderTransform.TranslateX"));
                    (CalvaVo.ToolBar.ButtonScale.Children[3] as DoubleAnimationUsingKeyFrames).KeyFrames[1].Value = 0;

                    Storyboard.SetTarget(CalvaVo.ToolBar.ButtonScale.Children[4], Button);
                    Storyboard.SetTargetProperty(CalvaVo.ToolBar.ButtonScale.Children[4],
                        new PropertyPath("Canvas.RenderTransform.TranslateY")); 
                    (CalvaVo.ToolBar.ButtonScale.Children[4] as DoubleAnimationUsingKeyFrames).KeyFrames[1].Value = 0;
                }
                else if (type == 2)
                {
                    // Unlike type 1, which reaches 1.5 with the default scale, this branch writes
                    // 1 for both scales and -10 for TranslateY, which shifts the button 10 units
                    // up.
                    Storyboard.SetTarget(CalvaVo.ToolBar.ButtonScale.Children[0], Button);
                    Storyboard.SetTargetProperty(CalvaVo.ToolBar.ButtonScale.Children[0],
                        new PropertyPath("Canvas.RenderTransform.Rotation"));

                    Storyboard.SetTarget(CalvaVo.ToolBar.ButtonScale.Children[1], Button);
                    Storyboard.SetTargetProperty(CalvaVo.ToolBar.ButtonScale.Children[1],
                        new PropertyPath("Canvas.RenderTransform.ScaleX"));
                    (CalvaVo.ToolBar.ButtonScale.Children[1] as DoubleAnimationUsingKeyFrames).KeyFrames[1].Value = 1;

                    Storyboard.SetTarget(CalvaVo.ToolBar.ButtonScale.Children[2], Button);
                    Storyboard.SetTargetProperty(CalvaVo.ToolBar.ButtonScale.Children[2],
                        new PropertyPath("Canvas.RenderTransform.ScaleY"));
                    (CalvaVo.ToolBar.ButtonScale.Children[2] as DoubleAnimationUsingKeyFrames).KeyFrames[1].Value = 1;

                    Storyboard.SetTarget(CalvaVo.ToolBar.ButtonScale.Children[3], Button);
                    Storyboard.SetTargetProperty(CalvaVo.ToolBar.ButtonScale.Children[3],
                        new PropertyPath("Canvas.RenderTransform.TranslateX"));
                    (CalvaVo.ToolBar.ButtonScale.Children[3] as DoubleAnimationUsingKeyFrames).KeyFrames[1].Value = 0;

                    Storyboard.SetTarget(CalvaVo.ToolBar.ButtonScale.Children[4], Button);
                    Storyboard.SetTargetProperty(CalvaVo.ToolBar.ButtonScale.Children[4],
                        new PropertyPath("Canvas.RenderTransform.TranslateY"));
                    (CalvaVo.ToolBar.ButtonScale.Children[4] as DoubleAnimationUsingKeyFrames).KeyFrames[1].Value = -10;
                }
                // The storyboard is shared by every button, which is why Button_MouseEnter stops
                // it before it is retargeted and begun here.
                CalvaVo.ToolBar.ButtonScale.Begin();
            }
        }

        /// <summary>
        /// Loads ImageDir + ImageFileName + ".png"; for example, btnStop becomes
        /// /eBook;component/Images/Standard/btnStop.png. An Image gets the picture as its Source
        /// and a Grid gets it as a stretched background brush. Other element types are left
        /// unchanged.
        /// </summary>
        public void setImage()
        {
            if (Button as Image != null)
            {
                BitmapImage img = new BitmapImage(new Uri(ImageDir + ImageFileName + ".png", UriKind.Relative));
                (Button as Image).Source = img;
            }
            else if (Button as Grid != null)
            {
                ImageBrush imroo = new ImageBrush();
                imroo.ImageSource = (ImageSource)new System.Windows.Media.ImageSourceConverter().ConvertFromString(ImageDir + ImageFileName + ".png");
                imroo.Stretch = Stretch.Fill;
                (Button as Grid).Background = imroo;
            }
           
        }

        /// <summary>
        /// Same lookup with suffix 2, the pressed picture.
        /// </summary>
        public void setPressImage()
        {
            if (Button as Image != null)
            {
                BitmapImage img = new BitmapImage(new Uri(ImageDir + ImageFileName + "2.png", UriKind.Relative));
                (Button as Image).Source = img;
            }
            else if (Button as Grid != null)
            {
                ImageBrush imroo = new ImageBrush();
                imroo.ImageSource = (ImageSource)new System.Windows.Media.ImageSourceConverter().ConvertFromString(ImageDir + ImageFileName + "2.png");
                imroo.Stretch = Stretch.Fill;
                (Button as Grid).Background = imroo;
            }
        }
        /// <summary>
        /// Same lookup with suffix 1, the unpressed picture; subclass constructors call this to
        /// show the first picture.
        /// </summary>
        public void setUnPressImage()
        {
            if (Button is Image)
            {
                BitmapImage img = new BitmapImage(new Uri(ImageDir + ImageFileName + "1.png", UriKind.Relative));
                (Button as Image).Source = img;
            }
            else if(Button is Grid)
            {
                ImageBrush imroo = new ImageBrush();
                imroo.ImageSource = (ImageSource)new System.Windows.Media.ImageSourceConverter().ConvertFromString(ImageDir + ImageFileName + "1.png");
                imroo.Stretch = Stretch.Fill;
                (Button as Grid).Background = imroo;
            }
        }

        /// <summary>
        /// Optional; when set, its ChangeImage runs after each left click that runs the action.
        /// </summary>
        public void setImageControl(ButtonImageControl bic)
        {
            buttonImageControl = bic;
        }

        //事件
        //功能
        public void MouseClick_Click(object sender, MouseButtonEventArgs e)
        {
            // state is printed before the clickable check, so it must be non-null before any left
            // click reaches here.
            System.Diagnostics.Debug.WriteLine(state.ToString());
            if (isClickable)
            {
                // Clears drag, erase and drawing modes in the shared PlayFunction state before the
                // action runs, so a button click leaves any active drawing mode.
                GlobalSetting.IsDraging = false;
                //區塊點選時，不能擦除
                eBook.Model.PlayFunction.isOpacity = false;
                //ObjectSelecting
                eBook.Model.PlayFunction.screenOpState = eBook.Utility.ScreenOpState.ObjectSelecting;
                eBook.Model.PlayFunction.DrawingType = eBook.Utility.DrawingType.None;

                // The action runs first; the window collapse and the image change below happen
                // only after it returns.
                buttonClick.click();
                //視窗
                if (CloseTarget != null)
                    CloseTarget.Visibility = Visibility.Collapsed;
                //圖片效果
                if (buttonImageControl != null)
                    buttonImageControl.ChangeImage();
            }
        }
        /// <summary>
        /// Runs the right-click action only while IsRightClickable is on; buttonRightClick must be
        /// set by then.
        /// </summary>
        public void MouseRightClick_Click(object sender, MouseButtonEventArgs e)
        {
            if (isRightClickable)
            {
                buttonRightClick.Rightclick();
                
            }
        }
        /// <summary>
        /// Must run after Button is created. Both down and up events go to the same manager, which
        /// raises MouseClick_Click.
        /// </summary>
        public void addMouseEvent()
        {
            Button.MouseLeftButtonUp += this.MouseButtonUp;
            Button.MouseLeftButtonDown += this.MouseButtonDown;
            Button.MouseLeave += Button_MouseLeave;
            Button.MouseEnter += Button_MouseEnter;
            MouseClick = new MouseClickManager(Button, 200);
            MouseClick.Click += this.MouseClick_Click;
        }
        /// <summary>
        /// Stops the shared storyboard, gives this button a new transform, then starts the hover
        /// animation chosen by PlayFunction.ButtonAnimation.
        /// </summary>
        void Button_MouseEnter(object sender, MouseEventArgs e)
        {
            CalvaVo.ToolBar.ButtonScale.Stop();
            setTransform();
            setAnimation(Model.PlayFunction.ButtonAnimation);
        }

        /// <summary>
        /// Dropping the transform returns the button to its unscaled, unshifted look at once.
        /// </summary>
        void Button_MouseLeave(object sender, MouseEventArgs e)
        {
            Button.RenderTransform  = null ;
        }

        public void setToolTipService(String tip)
        {
            ToolTipService.SetToolTip(Button,tip );
        }

        public void setImageFileName(String fileName)
        {
            ImageFileName = fileName;
        }

        //不要加設定自己的按鈕 ex為記錄江表移動到只有background的容器(copy ButtonBase 成空白按鈕)
        public void addTo(String group, String col, String row)
        {
            // The strings must be integers, or int.Parse throws. Group is then matched as text, so
            // "01" parses to Group 1 but matches no branch. In that case, as with any other
            // unmatched group, the button is not added, but Row, Col and Group are still stored.
            Row = int.Parse(row);
            Col = int.Parse(col);
            Group = int.Parse(group);

            // Row and column are set before adding, and limitCheck grows the target grid so that
            // both indices exist.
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
                ToolBoxButton.Box.Children.Add(Button);
        }

        /// <summary>
        /// Appends default rows and columns until the indices fit; for example, r = 3 with 2 rows
        /// adds two rows to reach 4. Rows and columns are never removed.
        /// </summary>
        public void limitCheck(Grid g, int r, int c)
        {
            while (g.RowDefinitions.Count <= r)
            {
                RowDefinition rd = new RowDefinition();
                g.RowDefinitions.Add(rd);
            }

            while (g.ColumnDefinitions.Count <= c)
            {
                ColumnDefinition cd = new ColumnDefinition();
                g.ColumnDefinitions.Add(cd);
            }
        }

        /// <summary>
        /// dest must be a Grid. X picks the column and Y the row, truncated by the int cast, so
        /// (2.7, 1.2) gives column 2, row 1.
        /// </summary>
        public void addTo(UIElement dest, Point position)
        {
            (dest as Grid).Children.Add(Button);
            Grid.SetRow(Button, (int)position.Y);
            Grid.SetColumn(Button, (int)position.X);
        }

        /// <summary>
        /// Reverse of addTo. A WrapPanel parent is recorded as group 5 at 0, 0. Otherwise the grid
        /// position is read and the parent is matched against the four toolbars; a parent that is
        /// none of them leaves Group at its earlier value.
        /// </summary>
        public void saveInfo()
        {
            if (Button.Parent as WrapPanel != null)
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
        /// isMoveable is checked first, so a button with moving off never touches buttonMove and
        /// may leave it unset.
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
        #region [滑鼠事件]

        /// <summary>
        /// Removing the transform ends any hover enlargement on release. The click manager sees the
        /// event before Move, and the position is taken relative to the root (null).
        /// </summary>
        void MouseButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (IsMargedButton == false)
                e.Handled = true;
            Button.RenderTransform = null;
            MouseClick.HandleClick(sender, e);
            Move(e.GetPosition(null));
        }

        /// <summary>
        /// startMove gets the press point and the element. It is skipped when moving is off, so
        /// buttonMove may be null then.
        /// </summary>
        void MouseButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (IsMargedButton == false)
                e.Handled = true;
            MouseClick.HandleClick(sender, e);
            if (isMoveable)
                buttonMove.startMove(e.GetPosition(null), Button);
        }

        /// <summary>
        /// Right-button events are always marked handled, whatever IsMargedButton is, and go to the
        /// manager created by the IsRightClickable setter.
        /// </summary>
        void MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            MouseRightClick.HandleClick(sender, e);

        }
        void MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            MouseRightClick.HandleClick(sender, e);
        }
        #endregion

        /// <summary>
        /// Returns the button's top-left corner in the coordinates of CalvaVo.ToolBar.Center.
        /// </summary>
        public Point getUILocation()
        {
            GeneralTransform t = Button.TransformToVisual(CalvaVo.ToolBar.Center);
            Point p = t.Transform(new Point(0, 0));
            return p;
        }
    }
}
