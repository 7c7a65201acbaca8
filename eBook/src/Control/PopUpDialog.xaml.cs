/*
 * A framed popup that hosts one content view at row 1, column 1 of its LayoutRoot grid and sizes
 * itself to that view plus four margins, which also size its first and last rows and columns.
 * Depending on the constructor, the margins come from fixed defaults, zeros or corner-image pixel
 * sizes. Show adds the popup to CalvaVo.LayoutRoot and Close removes it. With
 * DisableMainWindowWhanShow set, Show also arms an optional auto-close timer and hooks the main
 * window's Closing event.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Interactivity;
using System.Windows.Media.Imaging;
using System.Threading;
using static eBook.Model.PlayFunction;

namespace eBook.Control
{
    public partial class PopUpDialog : UserControl
    {
        private FrameworkElement view;

        // 是否幹掉MainWindow顯存？（強制模式使用）
        public bool DisableMainWindowWhanShow { get; set; }
        /// <summary>
        /// Created by Show only when DisableMainWindowWhanShow is set and ShowTime is positive;
        /// TimerFired disposes and clears it.
        /// </summary>
        private Timer timer;

        // Title的屬性
        public string Title
        {
            // Returns null when the label content is not a string, since the as cast yields null.
            get { return TitleLabel.Content as string; }
            set { TitleLabel.Content = value; }
        }

        // MainWindow被關掉的時候也關掉
        void MainWindowOnClosing(object sender, System.ComponentModel.CancelEventArgs cancelEventArgs)
        {
            Close();
        }

        public FrameworkElement View
        {
            get { return view; }
            set
            {
                // The old view leaves the grid first, so a replacement never sits beside it.
                // Assigning null just removes the view and leaves Width and Height unchanged.
                if (view != null)
                {
                    LayoutRoot.Children.Remove(view);
                     view = null;
                }

                if (value != null)
                {
                    view = value;               

                    Grid.SetRow(view, 1);
                    Grid.SetColumn(view, 1);

                    // Uses the view's explicit Width and Height, which are NaN when unset. With
                    // the default margins 27, 27, 70 and 32, a 400x300 view gives a Width of 454
                    // and a Height of 402.
                    Width = view.Width + LeftMargin + RightMargin;
                    Height = view.Height + TopMargin + BottomMargin;

                    if (!LayoutRoot.Children.Contains(view)) LayoutRoot.Children.Add(view);
                }
            }
        }

        public bool IsShowing
        {
            get;
            private set;
        }

        /// <summary>
        /// Seconds before the popup closes itself; it is used only when DisableMainWindowWhanShow
        /// is true and the value is above zero.
        /// </summary>
        public double ShowTime
        {
            get;
            set;
        }

        public int TopMargin
        {
            get;
            set;
        }

        public int LeftMargin
        {
            get;
            set;
        }

        public int RightMargin
        {
            get;
            set;
        }

        public int BottomMargin
        {
            get;
            set;
        }

        public System.Windows.Media.Brush TitleForeground
        {
            get { return this.TitleLabel.Foreground; }
            set { this.TitleLabel.Foreground = value; }
        }

        public PopUpDialog()
        {
            InitializeComponent();

            // 強制模式必須手動設定為true
            DisableMainWindowWhanShow = false;
            ShowTime = 0;
            TopMargin = 70;
            LeftMargin = 27;
            BottomMargin = 32;
            RightMargin = 27;
        }

        public PopUpDialog(FrameworkElement view)
        {
            InitializeComponent();

            // 強制模式必須手動設定為true
            DisableMainWindowWhanShow = false;
            ShowTime = 0;

            // Zeroed before View is assigned because the View setter reads them, so the control
            // takes exactly the view's size.
            TopMargin = 0;
            LeftMargin = 0;
            BottomMargin = 0;
            RightMargin = 0;

            this.View = view;

            AdjustLayout();
        }

        public PopUpDialog(string imagePath,string prefix)
        {
            InitializeComponent();

            // 強制模式必須手動設定為true
            DisableMainWindowWhanShow = false;
            ShowTime = 0;

            string imageSourceURI = imagePath + prefix + "1.png";
            Uri imageSourceUri = new Uri(imageSourceURI, UriKind.RelativeOrAbsolute);
            BitmapImage LTbitmapImage = new BitmapImage(imageSourceUri);
            LTImage.Source = LTbitmapImage;

            //所以要调整边距
            TopMargin = LTbitmapImage.PixelHeight;
            LeftMargin = LTbitmapImage.PixelWidth;
            // PixelHeight and PixelWidth may not hold the final size before the bitmap opens. The
            // handler reads them again, re-applies AdjustLayout, and calls Refresh only when a
            // view is set, since Refresh dereferences it.
            LTbitmapImage.ImageOpened += (s, e) =>
            {
                TopMargin = LTbitmapImage.PixelHeight;
                LeftMargin = LTbitmapImage.PixelWidth;
                AdjustLayout();
                if (view != null) Refresh();
            };

            imageSourceURI = imagePath + prefix + "2.png";
            imageSourceUri = new Uri(imageSourceURI, UriKind.RelativeOrAbsolute);
            BitmapImage TbitmapImage = new BitmapImage(imageSourceUri);
            TImage.Source = TbitmapImage;

            imageSourceURI = imagePath + prefix + "3.png";
            imageSourceUri = new Uri(imageSourceURI, UriKind.RelativeOrAbsolute);
            BitmapImage RTbitmapImage = new BitmapImage(imageSourceUri);
            RTImage.Source = RTbitmapImage;

            imageSourceURI = imagePath + prefix + "4.png";
            imageSourceUri = new Uri(imageSourceURI, UriKind.RelativeOrAbsolute);
            BitmapImage LbitmapImage = new BitmapImage(imageSourceUri);
            LImage.Source = LbitmapImage;

            imageSourceURI = imagePath + prefix + "6.png";
            imageSourceUri = new Uri(imageSourceURI, UriKind.RelativeOrAbsolute);
            BitmapImage RbitmapImage = new BitmapImage(imageSourceUri);
            RImage.Source = RbitmapImage;

            imageSourceURI = imagePath + prefix + "7.png";
            imageSourceUri = new Uri(imageSourceURI, UriKind.RelativeOrAbsolute);
            BitmapImage LBbitmapImage = new BitmapImage(imageSourceUri);
            LBImage.Source = LBbitmapImage;

            imageSourceURI = imagePath + prefix + "8.png";
            imageSourceUri = new Uri(imageSourceURI, UriKind.RelativeOrAbsolute);
            BitmapImage BbitmapImage = new BitmapImage(imageSourceUri);
            BImage.Source = BbitmapImage;

            imageSourceURI = imagePath + prefix + "9.png";
            imageSourceUri = new Uri(imageSourceURI, UriKind.RelativeOrAbsolute);
            BitmapImage RBbitmapImage = new BitmapImage(imageSourceUri);
            RBImage.Source = RBbitmapImage;

            // Only image 1 sets the top and left margins and only image 9 sets the bottom and
            // right margins; the other images do not affect layout.
            BottomMargin = RBbitmapImage.PixelHeight;
            RightMargin = RBbitmapImage.PixelWidth;
            RBbitmapImage.ImageOpened += (s, e) =>
            {
                BottomMargin = RBbitmapImage.PixelHeight;
                RightMargin = RBbitmapImage.PixelWidth;
                AdjustLayout();
                if (view != null) Refresh();
            };

            AdjustLayout();
        }

        /// <summary>
        /// Applies the margins as pixel sizes: TopMargin and BottomMargin for the first and last
        /// rows, LeftMargin and RightMargin for the first and last columns.
        /// </summary>
        private void AdjustLayout()
        {
            this.LayoutRoot.RowDefinitions.First().Height = new GridLength(TopMargin);
            this.LayoutRoot.RowDefinitions.Last().Height = new GridLength(BottomMargin);
            this.LayoutRoot.ColumnDefinitions.First().Width = new GridLength(LeftMargin);
            this.LayoutRoot.ColumnDefinitions.Last().Width = new GridLength(RightMargin);
        }   

        public void ShowInCenter()
        {
            Show();
        } 
        // 顯存
        public void Show()
        {
            IsShowing = true;

            if (DisableMainWindowWhanShow)
            {
                // Due time and period are both (int)ShowTime * 1000 ms, and the cast binds before
                // the multiply. So ShowTime 2.5 gives 2000 ms, and 0.5 gives 0 ms, which fires at
                // once.
                if (ShowTime > 0)
                    timer = new Timer(TimerFired, null, (int)ShowTime * 1000, (int)ShowTime * 1000);

                // The subscription is queued on the dispatcher, and Close unhooks the same handler
                // the same way.
                Dispatcher.BeginInvoke(() => { Application.Current.MainWindow.Closing += MainWindowOnClosing; });
            }

            Grid.SetRow(this, 1);
            this.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            this.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;

            // Removes PopUpDialog children found in CalvaVo.LayoutRoot before this one is added.
            for (int i = 0; i < Model.PlayFunction.CalvaVo.LayoutRoot.Children.Count; i++)
            {
                Object child = Model.PlayFunction.CalvaVo.LayoutRoot.Children[i];  //定位到要刪除的項目  

                if (child is PopUpDialog) 
                {
                    Model.PlayFunction.CalvaVo.LayoutRoot.Children.Remove(child as UIElement);  
                }
            }

            Model.PlayFunction.CalvaVo.LayoutRoot.Children.Add(this);
        }

        private void TimerFired(object o)
        {
            // Runs on a thread-pool thread. Disposing the timer on its first fire makes the
            // periodic timer act once, and Close is marshalled to the UI thread.
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
            }

            if (IsShowing)
            {
                Dispatcher.BeginInvoke(() => Close());
            }
        }

        public void Close()
        {
            if (DisableMainWindowWhanShow)
            {
                // The unhook is queued on the dispatcher and null-checks Application.Current and
                // its MainWindow before touching Closing.
                Dispatcher.BeginInvoke(() =>
                    {
                        if (Application.Current != null)
                        {
                            if (Application.Current.MainWindow != null)
                            {
                                Application.Current.MainWindow.Closing -= MainWindowOnClosing;
                            }
                        }
                    }
                );
            }

            Model.PlayFunction.CalvaVo.LayoutRoot.Children.Remove(this);
        }

        /// <summary>
        /// Recomputes the size after the margins change, as the ImageOpened handlers do; view must
        /// be non-null here.
        /// </summary>
        public void Refresh()
        {
            Width = view.Width + LeftMargin + RightMargin;
            Height = view.Height + TopMargin + BottomMargin;
        }
    }
}
