/*
 * Builds a button as a Grid holding a vertical StackPanel, with an image above a text label, and
 * keeps both sized to the button. Tooltip and label text are looked up by the runtime class name,
 * so each subclass gets its own strings. The label prefers Config.Localization over the resource
 * file. On a size change, the non-iPad style sets a square image of the button's smaller side,
 * while the iPad style goes through Resized, which scales the image and clamps the font. Pressed,
 * unpressed and plain images come from ImageFileName with suffix 2, 1 or none.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Resources;
using eBook.Model;
using eBook.Resources;
using eBook.Utility;

namespace eBook.Buttons
{
    public class ImageTextButton : ButtonBase
    {
        /// <summary>
        /// Sole child of the Grid; stacks Image above TextLabel.
        /// </summary>
        private StackPanel StackPanel;
        private bool isButtonTextEnable;
        /// <summary>
        /// Setting this shows or collapses the label at once. Resized also subtracts 20 from the
        /// image size only while it is true.
        /// </summary>
        public bool IsButtonTextEnable
        {
            get { return isButtonTextEnable; }
            set
            {
                isButtonTextEnable = value;
                if (isButtonTextEnable)
                {
                    ShowText();
                }
                else
                {
                    HideText();
                }
            }
        }

        public Label TextLabel { get; private set; }
        public Image Image { get; private set; }

        public ImageTextButton()
        {
            // Hooked at creation so every size change of the Grid re-sizes the image and label.
            Button = new Grid();
            Button.SizeChanged += ButtonOnSizeChanged;

            StackPanel = new StackPanel();
            StackPanel.Orientation = Orientation.Vertical;
            StackPanel.HorizontalAlignment = HorizontalAlignment.Center;
            StackPanel.VerticalAlignment = VerticalAlignment.Center;
            (Button as Grid).Children.Add(StackPanel);

            Image = new Image();
            Image.HorizontalAlignment = HorizontalAlignment.Stretch;
            Image.VerticalAlignment = VerticalAlignment.Stretch;
            StackPanel.Children.Add(Image);

            TextLabel = new Label();
            TextLabel.FontSize = 12;
            TextLabel.Foreground = new SolidColorBrush(Colors.White);
            TextLabel.VerticalAlignment = VerticalAlignment.Stretch;
            TextLabel.HorizontalAlignment = HorizontalAlignment.Stretch;
            TextLabel.HorizontalContentAlignment = HorizontalAlignment.Center;
            TextLabel.VerticalContentAlignment = VerticalAlignment.Center;
            StackPanel.Children.Add(TextLabel);

            // Goes through the property setter, so the label's visibility follows the config from
            // the start.
            IsButtonTextEnable = Config.IsButtonTextEnable;

            BoindToolTip();
            SetButtonText();
            // Runs before layout, while RenderSize is still 0 by 0. Traced through Resized,
            // prevSizeValue is 0 and scale falls to 1. No image size is set, and the font stays
            // 12.
            Resized(StackPanel.RenderSize);
        }

        protected virtual void BoindToolTip()
        {
            Binding binding = new Binding();

            System.Resources.ResourceManager rm = Localization.ResourceManager;
            // The key is the runtime class name, for example WebBrowserButton, so each subclass
            // picks up its own tooltip string.
            binding.Source = rm.GetString(this.GetType().Name);

            binding.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, binding);
        }

        protected virtual void SetButtonText()
        {
            if (Config.IsButtonTextEnable)
            {
                TextBlock tb = new TextBlock();
                tb.TextWrapping = TextWrapping.Wrap;

                // A matching key in Config.Localization wins; otherwise the resource string for
                // the class name is used. A wrapping TextBlock lets long labels break across
                // lines.
                if (Config.Localization != null && Config.Localization.ContainsKey(this.GetType().Name))
                {
                    tb.Text = Config.Localization[this.GetType().Name];
                }
                else
                {
                    System.Resources.ResourceManager rm = Localization.ResourceManager;
                    tb.Text = rm.GetString(this.GetType().Name);
                }

                TextLabel.Content = tb;
            }
        }

        private void ButtonOnSizeChanged(object sender, SizeChangedEventArgs sizeChangedEventArgs)
        {
            var buttonSize = Math.Min(Button.RenderSize.Width, Button.RenderSize.Height);

            if (Config.IsUsingiPadStyle)
            {
                // Keeps the smaller of the two widths. If the truncated previous width exceeds the
                // new width, the new size is used. For example, previous 80 and new 60 gives 60,
                // while previous 40 and new 60 gives 40.
                Size prevSize = (int)Math.Abs(sizeChangedEventArgs.PreviousSize.Width) > sizeChangedEventArgs.NewSize.Width
                    ? sizeChangedEventArgs.NewSize
                    : sizeChangedEventArgs.PreviousSize;
                // A zero width would leave Resized unable to size the image, so the other size is
                // taken. For example, previous 0 and new 60 ends with 60.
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
            else
            {
                // The image becomes a square of the button's smaller side, truncated to int, and
                // the label gets a height of 20 and the same width. For example, a 64.7 by 80
                // button gives a 64 by 64 image.
                var buttonSizeValue = (int)Math.Min(Button.RenderSize.Width, Button.RenderSize.Height);
            
                Image.Width = buttonSizeValue;
                Image.Height = buttonSizeValue;
                TextLabel.Height = 20;

                TextLabel.Width = buttonSizeValue;
            }
        }

        /// <summary>
        /// 快速縮放按鈕大小
        /// </summary>
        /// <param name="prevSize"></param>
        private void Resized(Size prevSize)
        {
            var buttonSize = (int)Math.Min(Button.RenderSize.Width, Button.RenderSize.Height);
            // The label's 20 is taken off only when text is shown and the side is larger than 20.
            buttonSize = buttonSize > 20 && IsButtonTextEnable ? buttonSize - 20 : buttonSize;

            var prevSizeValue = (int)Math.Min(prevSize.Width, prevSize.Height);

            var bitmap = Image.Source as BitmapImage;
            var imageSourceValue = 0;
            if (bitmap != null)
            {
                imageSourceValue = bitmap.PixelWidth;
            }

            // Scale is the target over the given size only when that size is between 1 and 499;
            // otherwise it is 1. For example, a 60 by 60 button with text and a prevSize of 50
            // gives buttonSize 40, scale 0.8 and image 40. The font becomes 9.6, which is raised
            // to 10.
            var scale = 0 < prevSizeValue && prevSizeValue < 500 ? (double)buttonSize / prevSizeValue : 1;
            
            if (scale != 0)
            {
                var imageSize = (int)(prevSizeValue * scale);
                // Capped at the given size, so the image never grows past it.
                imageSize = Math.Min(imageSize, prevSizeValue);

                if (imageSize > 0)
                {
                    Image.Width = imageSize;
                    Image.Height = imageSize;
                }

                var textSize = scale * 12;
                // The font follows the same scale from a base of 12 and is clamped between 10 and
                // 16.
                TextLabel.FontSize = textSize < 10 ? 10 : textSize;
                TextLabel.FontSize = TextLabel.FontSize > 16 ? 16 : TextLabel.FontSize;

                if (PlayFunction.CalvaVo != null)
                {
                    var scaleTransform = PlayFunction.CalvaVo.LayoutRootScale;
                }
            }
        }

        private void ShowText()
        {
            TextLabel.Visibility = Visibility.Visible;
        }

        private void HideText()
        {
            TextLabel.Visibility = Visibility.Collapsed;
        }

        public override void setPressImage()
        {
            isPressed = true;

            // ImageLoader is tried first under Images/. When it returns null, a BitmapImage is
            // built from a relative URI under ImageDir. Suffix 2 marks the pressed picture, 1 the
            // unpressed and none the plain one.
            var image = Utility.ImageLoader.LoadImage("Images/" + ImageFileName + "2.png");
            if (image != null)
            {
                this.Image.Source = image;
            }
            else
            {
                BitmapImage bi = new BitmapImage(new Uri(ImageDir + ImageFileName + "2.png", UriKind.Relative));
                this.Image.Source = bi;
            }
        }
        public override void setUnPressImage()
        {
            isPressed = false;

            var image = Utility.ImageLoader.LoadImage("Images/" + ImageFileName + "1.png");
            if (image != null)
            {
                this.Image.Source = image;
            }
            else
            {
                BitmapImage bi = new BitmapImage(new Uri(ImageDir + ImageFileName + "1.png", UriKind.Relative));
                this.Image.Source = bi;
            }
        }
        public override void setImage()
        {
            var image = Utility.ImageLoader.LoadImage("Images/" + ImageFileName + ".png");
            if (image != null)
            {
                this.Image.Source = image;
            }
            else
            {
                BitmapImage bi = new BitmapImage(new Uri(ImageDir + ImageFileName + ".png", UriKind.Relative));
                this.Image.Source = bi;
            }
        }
    }
}
