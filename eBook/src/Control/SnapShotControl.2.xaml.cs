/*
 * Shows a captured region of the screen in a draggable, self-sizing window. The user can save it
 * as an image file or send it to the page through the clipboard. One of the two SetCapturePicture
 * overloads must run first; each builds the image in _image, sizes PictureBox and the window
 * around it, and centres the window horizontally. The save and clipboard handlers then read
 * _image. Closing or cancelling empties PictureBox, collapses the control and refreshes the shared
 * button image. The three drag handlers share the mouse fields to move the window by incremental
 * deltas.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.ServiceModel;
using System.Windows.Media.Imaging;
using Microsoft.Expression.Interactivity.Core;
using System.Windows.Interactivity;
using System.Windows.Data;
using System.Windows.Browser;
using eBook.Model;
using System.Windows.Controls.Primitives;
using eBook.Utility;
using System.Windows.Printing;
using System.IO;
using System.Windows.Resources;
using eBook.Control;
using System.IO.IsolatedStorage;
using System.Security.Cryptography;
using System.Xml.Serialization;

namespace eBook.Control
{
    public partial class SnapShotControl : UserControl
    {
        /// <summary>
        /// Set only between mouse-down and mouse-up on the drag bar, so mouse moves at other times
        /// are ignored.
        /// </summary>
        public bool isMouseCaptured;
        /// <summary>
        /// Last pointer position in root coordinates (GetPosition(null)); reset to -1 when the drag
        /// ends.
        /// </summary>
        public double mouseVerticalPosition;
        public double mouseHorizontalPosition;

        private double _PictureBoxWidth;
        private double _PictureBoxHeight;
        private Image _image;
        /// <summary>
        /// Holds whichever bitmap was built last, either by the canvas overload or by saving.
        /// </summary>
        private WriteableBitmap bitmap;


        public SnapShotControl()
        {
            InitializeComponent();

            _PictureBoxWidth = PictureBox.RenderSize.Width;
            _PictureBoxHeight = PictureBox.RenderSize.Height;

            // Opening the window turns off any active drawing mode and refreshes the shared button
            // image to match.
            PlayFunction.DrawingType = DrawingType.None;
            CalvaVo.buttonImageControl.ChangeImage();

            // The OK button's tooltip is bound one-way to the localized text, while the saveas
            // button gets the text once as a plain value.
            Binding bind = new Binding();
            bind.Source = eBook.Resources.Localization.SaveAs;
            bind.Mode = BindingMode.OneWay;
            OKButton.SetBinding(ToolTipService.ToolTipProperty, bind);


            saveas.SetValue(ToolTipService.ToolTipProperty, eBook.Resources.Localization.SaveImage);

        }
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "圖檔(.png)|*.png|所有檔案(*.*)|*.*";
            // FilterIndex is 1-based, so the PNG entry is preselected.
            dialog.FilterIndex = 1;
            if (dialog.ShowDialog() == true)
            {
                using (var stream = dialog.OpenFile())
                {
                    // Re-renders _image with an empty translation. _image must already have been
                    // set by SetCapturePicture.
                    bitmap = new WriteableBitmap(this._image, new TranslateTransform());
                    EditableImage editableImage = new EditableImage(bitmap.PixelWidth, bitmap.PixelHeight);
                    // The outer loop walks rows (x) and the inner loop walks columns (y). The flat
                    // index is row * PixelWidth + column, so in a 200-pixel-wide bitmap, row 3,
                    // column 5 reads Pixels[605].
                    for (int x = 0; x < bitmap.PixelHeight; x++)
                    {
                        for (int y = 0; y < bitmap.PixelWidth; y++)
                        {
                            int pixel = bitmap.Pixels[(bitmap.PixelWidth * (x)) + y];

                            // Each packed int is split into bytes by shifting 16, 8, 0 and 24 bits
                            // and masking with 0xFF, and these bytes are passed in that order.
                            editableImage.SetPixel(
                                y,
                                x,
                                (byte)(pixel >> 16 & 0xFF),
                                (byte)(pixel >> 8 & 0xFF),
                                (byte)(pixel >> 0 & 0xFF),
                                (byte)(pixel >> 24 & 0xFF));
                        }
                    }
                    // The encoded stream is copied whole into one buffer and written to the chosen
                    // file in a single write.
                    Stream s = editableImage.GetStream();
                    byte[] bytes = new byte[s.Length];
                    long re = s.Read(bytes, 0, (int)s.Length);
                    stream.Write(bytes, 0, bytes.Length);
                }

                // Saving closes the window the same way the close button does.
                CloseBoard_Click(null, null);

            }
        }
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            PictureBox.Children.Clear();
            Visibility = System.Windows.Visibility.Collapsed;
            CalvaVo.buttonImageControl.ChangeImage();
        }
        // 擷取畫面過來的圖和範圍
        public void SetCapturePicture(FrameworkElement target, Rect rect)
        {
            // Captures a region of target through PlayFunction.SnapShot and displays it.
            double temp = 1;
            PictureBox.Children.Clear();

            target.Width = target.Width;
            target.Height = target.Height;

            rect.X = rect.X;
            rect.Y = rect.Y;
            rect.Width = rect.Width;
            rect.Height = rect.Height;

            _image = PlayFunction.SnapShot(target, rect);

            // The snapshot uses the untransformed rect, but the window is sized from the rect's
            // bounds after the target's RenderTransform. For example, a 200x100 rect under a 2x
            // scale gives a 400x200 picture box.
            Transform transform = target.RenderTransform;
            rect = transform.TransformBounds(rect);

            // 動態長寬
            Width = rect.Width + 50;
            // The window adds 50 in width and 90 in height around the picture box for its chrome.
            // A 400x200 box gives a 450x290 window.
            Height = rect.Height + 90;

            PictureBox.Width = rect.Width;
            PictureBox.Height = rect.Height;

            PictureBox.Children.Add(_image);

            // 將視窗置中
            MoveToCenter();

        }
        
        /// <summary>
        /// Crops the selection rectangle out of a whole canvas. It returns early, with PictureBox
        /// already emptied, if either argument is null.
        /// </summary>
        public void SetCapturePicture(UIElement canvas, UIElement rectangle)
        {
            PictureBox.Children.Clear();

            if (rectangle == null || canvas == null) return;

            (rectangle as RectangleObject).SetBackgroundColor(false); // 去掉白色背景

            // temp is a multiplier of 1, so every size below keeps its canvas value.
            double temp = 1;
            double width = (canvas as Canvas).Width * temp;
            double height = (canvas as Canvas).Height * temp;
            double startX = (rectangle as WhiteboardObjectBase).BoundaryPoint.X * temp;
            double startY = (rectangle as WhiteboardObjectBase).BoundaryPoint.Y * temp;
            double selectWidth = (rectangle as WhiteboardObjectBase).BoundaryPoint.Width * temp;
            double selectHeight = (rectangle as WhiteboardObjectBase).BoundaryPoint.Height * temp;

            // 在 canvas 上是 div
            Canvas div = new Canvas();
            div.Width = selectWidth;
            div.Height = selectHeight;

            Transform renderTransform = canvas.RenderTransform;
            // The whole canvas is rendered first, including its current RenderTransform.
            WriteableBitmap canvasBitmap = new WriteableBitmap(canvas, renderTransform);
            Image viewBox = new Image();
            viewBox.Source = canvasBitmap;
            viewBox.Width = width;
            viewBox.Height = height;
            viewBox.SetValue(Canvas.LeftProperty, 0.0);
            viewBox.SetValue(Canvas.TopProperty, 0.0);
            viewBox.Stretch = Stretch.Fill;

            div.Children.Add(viewBox);
            // Shifting the full image by minus the selection's start point puts the selected
            // corner at the div's origin. With a start of (40, 30), the image sits at (-40, -30),
            // and the div, sized to the selection, shows only that region when rendered.
            viewBox.SetValue(Canvas.LeftProperty, startX * (-1.0));
            viewBox.SetValue(Canvas.TopProperty, startY * (-1.0));
            renderTransform = div.RenderTransform;
            // Rendering the div, not the canvas, yields a bitmap of just the selection.
            bitmap = new WriteableBitmap(div, renderTransform);
            _image = new Image();
            _image.Source = bitmap;

            // 動態長寬
            Width = selectWidth + 50;
            Height = selectHeight + 90;

            PictureBox.Width = selectWidth;
            PictureBox.Height = selectHeight;

            PictureBox.Children.Add(_image);

            // 將視窗置中
            MoveToCenter();
        }

        private void MoveToCenter()
        {
            // Any exception while positioning is swallowed, which leaves the window where it was.
            try
            {
                // Centres horizontally and pins to the top. For example, a WindowWidth of 1000 and
                // a Width of 450 give a Left of 275.
                SetValue(Canvas.LeftProperty,
                    PlayFunction.PlayControlProperty.WindowWidth / 2 - Width / 2
                    );
                SetValue(Canvas.TopProperty,
                    0.0
                    );
            }
            catch (Exception)
            {
            }
        }

        private void CloseBoard_Click(object sender, RoutedEventArgs e)
        {
            PictureBox.Children.Clear();
            Visibility = System.Windows.Visibility.Collapsed;
            CalvaVo.buttonImageControl.ChangeImage();
        }

        /// <summary>
        /// Event handler when mouse left button is down.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="args">Event arguments</param>
        public void DargingBar_MouseLeftButtonDown(
            Object sender, MouseEventArgs args)
        {
            // The sender must be a Grid, since it captures the mouse.
            Grid dragingBar = sender as Grid;

            mouseVerticalPosition = args.GetPosition(null).Y;
            mouseHorizontalPosition = args.GetPosition(null).X;
            this.isMouseCaptured = true;
            // Capturing the mouse keeps move and up events arriving even when the pointer leaves
            // the bar during a fast drag.
            dragingBar.CaptureMouse();
        }
        /// <summary>
        /// Event handler when mouse move.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="args">Event arguments</param>
        public void DargingBar_MouseMove(
            Object sender, MouseEventArgs args)
        {
            Grid dragingBar = sender as Grid;

            // if the mouse button is not captured, the moving event would not be handled.
            if (this.isMouseCaptured)
            {
                // Calculate the top position margin.
                double deltaVertical = args.GetPosition(null).Y - mouseVerticalPosition;
                // Calculate the left position margin.
                double deltaHorizontal = args.GetPosition(null).X - mouseHorizontalPosition;

                // The delta is added to the current Canvas position. From 100 to 110 horizontally,
                // the window moves right by 10 whatever its current Left is.
                double newTopMargin = deltaVertical + (double)GetValue(Canvas.TopProperty);
                double newLeftMargin = deltaHorizontal + (double)GetValue(Canvas.LeftProperty);

                SetValue(Canvas.TopProperty, newTopMargin);
                SetValue(Canvas.LeftProperty, newLeftMargin);

                // Resetting the reference point makes the next delta count only from this event,
                // so movement does not accumulate twice.
                this.mouseVerticalPosition = args.GetPosition(null).Y;
                this.mouseHorizontalPosition = args.GetPosition(null).X;
            }
        }
        /// <summary>
        /// Event handler when mouse left button is up.
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="args">Event arguments</param>
        public void DargingBar_MouseLeftButtonUp(
            Object sender, MouseEventArgs args)
        {
            Grid dragingBar = sender as Grid;

            // Clearing the flag before releasing capture stops any later move event from shifting
            // the window.
            this.isMouseCaptured = false;
            dragingBar.ReleaseMouseCapture();
            mouseVerticalPosition = -1;
            mouseHorizontalPosition = -1;
        }

        private void Image_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {

        }

        private void btnToClipboard_Click(object sender, RoutedEventArgs e)
        {
            if (_image != null)
                if (_image.Source != null)
                {
                    // The image is converted to a Base64 string and put on the clipboard as text.
                    // Then the page's script function PasteFromClipBoard is invoked to pick it up.
                    string imgSrc = Base64.GetBase64Image(_image.Source as WriteableBitmap);
                    Clipboard.SetText(imgSrc);
                    HtmlPage.Window.Invoke("PasteFromClipBoard");
                }

        }
    }
}
