/*
 * A WPF user control that shows a background image for either a normal or a selected state and
 * shows a three-image grid instead while neither image is set. The Uri setters wrap each Uri in a
 * BitmapImage and pass it to the matching ImageSource setter, which updates the display for the
 * current state and then calls CheckImageSource to show or hide that grid. Click is raised only
 * when a left press and the following release on the control fall within clickTime milliseconds.
 * IsEnabled loads the three grid images from one of two path prefixes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace eBook.Control
{
    public partial class ImageButton : UserControl
    {
        /// <summary>
        /// Raised from the left-button-up handler with this as sender and null event args, and only
        /// when the press-to-release time passes the clickTime check.
        /// </summary>
        public EventHandler Click;

        public enum ButtonState
        {
            ButtonStateNormal,
            ButtonStateSelected,
        }

        #region 字段+属性

        /// <summary>
        /// Set on every left press and cleared on every left release, so a release with no earlier
        /// press on this control never raises Click.
        /// </summary>
        private bool mouseDown;
        private DateTime mouseDownTime;
        /// <summary>
        /// Starts as ButtonStateNormal, the first enum member, until the constructor assigns State.
        /// </summary>
        private ButtonState state;

        private Uri normalImageUri;
        private Uri selectedImageUri;
        private ImageSource normalImageSource;
        private ImageSource selectedImageSource;
        //判断按钮是否可点击
        private bool isEnabled;

        /// <summary>
        /// Passes straight through to BackgroundImage, so changes apply at once.
        /// </summary>
        public Stretch Stretch
        {
            get
            {
                return this.BackgroundImage.Stretch;
            }
            set
            {
                this.BackgroundImage.Stretch = value;
            }
        }

        public ButtonState State
        {
            get
            {
                return this.state;
            }
            set
            {
                this.state = value;
                // If Selected is chosen while selectedImageSource is null, the image already shown
                // stays in place, though State still reports Selected.
                if (this.state == ButtonState.ButtonStateNormal)
                {
                    this.BackgroundImage.Source = this.normalImageSource;
                }
                else if (this.state == ButtonState.ButtonStateSelected && this.selectedImageSource != null)
                {
                    this.BackgroundImage.Source = this.selectedImageSource;
                }
            }
        }

        public Uri NormalImageUri
        {
            get
            {
                return this.normalImageUri;
            }
            set
            {
                this.normalImageUri = value;

                // Only the Uri is set on the bitmap; the NormalImageSource setter then updates the
                // display and the grid visibility.
                BitmapImage bitmap = new BitmapImage();
                bitmap.UriSource = this.normalImageUri;
                this.NormalImageSource = bitmap;
            }
        }

        public Uri SelectedImageUri
        {
            get
            {
                return this.selectedImageUri;
            }
            set
            {
                this.selectedImageUri = value;

                // Same path as NormalImageUri, routed through SelectedImageSource.
                BitmapImage bitmap = new BitmapImage();
                bitmap.UriSource = this.selectedImageUri;
                this.SelectedImageSource = bitmap;
            }
        }

        public ImageSource NormalImageSource
        {
            get
            {
                return this.normalImageSource;
            }
            set
            {
                // The image is shown at once only in the normal state; otherwise it is kept and
                // shown when State returns to normal.
                this.normalImageSource = value;
                //如果按钮状态为normal，那么设置源图像为传进来的图像
                if (this.state == ButtonState.ButtonStateNormal)
                {
                    this.BackgroundImage.Source = this.normalImageSource;
                }
                //检查是否显示三图
                CheckImageSource();
            }
        }

        public ImageSource SelectedImageSource
        {
            get
            {
                return this.selectedImageSource;
            }
            set
            {
                this.selectedImageSource = value;
                // In the normal state the new selected image is only stored, and CheckImageSource
                // below still hides the grid if it is non-null.
                if (this.state == ButtonState.ButtonStateSelected)
                {
                    this.BackgroundImage.Source = this.selectedImageSource;
                    //设置三图不可见
                    this.ThreeImageGrid.Visibility = System.Windows.Visibility.Collapsed;
                }
                //检查是否显示三图
                CheckImageSource();
            }
        }

        public string Text
        {
            get
            {
                return this.TextLabel.Content.ToString();
            }
            set
            {
                this.TextLabel.Content = value;
                // A null or empty value hides the label, so it takes no space in the layout.
                if (!(string.IsNullOrEmpty(value)))
                {
                    this.TextLabel.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    this.TextLabel.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
        }
        /// <summary>
        /// The file names are appended directly, so each prefix must end with a slash, e.g. prefix
        /// + "Button1.png".
        /// </summary>
        string enableImagePath,disableImagePath;
        public string EnableImagePath
        {
            get
            {
                return enableImagePath;
            }
            set
            {
                enableImagePath = value;
            }
        }
        public string DisableImagePath
        {
            get
            {
                return disableImagePath;
            }
            set
            {
                disableImagePath = value;
            }
        }
        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }
 
            set
            {
                isEnabled = value;
                // Also forwards the value to the base control's IsEnabled, keeping this flag and
                // the base flag in step.
                base.IsEnabled = value;
                
 
                // The images change only when this setter runs; the constructor never calls it, so
                // Image1 to Image3 keep their XAML sources until it is first assigned.
                if (isEnabled)
                {
                    Image1.Source = new BitmapImage(new Uri(EnableImagePath + "Button1.png"));
                    Image2.Source = new BitmapImage(new Uri(EnableImagePath + "Button2.png"));
                    Image3.Source = new BitmapImage(new Uri(EnableImagePath + "Button3.png"));
                }
                else
                {
                    Image1.Source = new BitmapImage(new Uri(DisableImagePath + "Button1.png"));
                    Image2.Source = new BitmapImage(new Uri(DisableImagePath + "Button2.png"));
                    Image3.Source = new BitmapImage(new Uri(DisableImagePath + "Button3.png"));
                }
            }
        }

        /// <summary>
        /// Passes straight through to UpImage; it does not affect the grid check or the state
        /// images.
        /// </summary>
        public ImageSource UpImageSource
        {
            get
            {
                return UpImage.Source;
            }
            set
            {
                UpImage.Source = value;
            }
        }

        #endregion 字段+属性

        /// <summary>
        /// 点击间隔间隔
        /// </summary>
        int clickTime = 200;

        /// <summary>
        /// 图片按钮控件，支持普通/选中两种状态的图片以及三图背景。
        /// </summary>
        public ImageButton()
        {
            // Must run first, because CheckImageSource and the State setter use the named elements
            // it creates.
            InitializeComponent();

            //检查自身的图是否被初始化
            CheckImageSource();

            // These prefixes must be set before IsEnabled is assigned, since its setter builds
            // Uris from them.
            EnableImagePath = "pack://application:,,,/Dorsatro.ViewCompoments;component/Images/Button/Enable/";
            DisableImagePath = "pack://application:,,,/Dorsatro.ViewCompoments;component/Images/Button/Disable/";

            //创建的时候，状态为正常
            this.State = ButtonState.ButtonStateNormal;

            //添加控件鼠标事件
            this.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(ImageButton_MouseLeftButtonDown);
            // Press and release handlers together measure the click interval.
            this.MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(ImageButton_MouseLeftButtonUp);

            //设置鼠标样式
            this.Cursor = System.Windows.Input.Cursors.Hand;
        }



        public ImageButton(string imageUrl)
        {
        }

        void ImageButton_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (this.mouseDown)
            {
                // With clickTime at 200, a release 150 ms after the press raises Click and a
                // release 250 ms after it does not.
                if ((DateTime.Now - mouseDownTime).TotalMilliseconds <= this.clickTime)
                {    
                    if (Click != null)
                        Click(this, null);
                }
            }
            this.mouseDown = false;
        }

        void ImageButton_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.mouseDown = true;
            // Records the press time that the release handler measures against.
            this.mouseDownTime = DateTime.Now;

        }
        //检查图是否都为空，如果都为空，则显示三图
        private void CheckImageSource()
        {
            //如果任一不为空
            if (normalImageSource != null || selectedImageSource != null)
            {
                //设置三图不可见
                this.ThreeImageGrid.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                //否则，设置三图可见
                this.ThreeImageGrid.Visibility = System.Windows.Visibility.Visible;
            }
        }
    }
}
