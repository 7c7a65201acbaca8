/*
 * Shows a captured region of the page in a movable dialog and lets the user save it as a PNG file
 * or pass it to the hosting web page through the clipboard. One of the two SetCapturePicture
 * overloads fills the picture box and sizes and centers the dialog. The save, copy and close
 * handlers then work on the _image field those overloads set. The three drag-bar handlers share
 * the captured flag and the last pointer position, so they must run in down, move, up order.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using eBook.Model;
using System.Windows.Browser;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using System.IO;
using eBook.Model.Interface;
using eBook.Utility;
using System.Windows.Data;
using eBook.Resources;


namespace eBook.Control
{
    public partial class SnapShotControl : UserControl
    {
        private double _PictureBoxWidth;
        private double _PictureBoxHeight;

        WriteableBitmap bitmap;
        Image _image;
        public SnapShotControl()
        {
            InitializeComponent();
            _PictureBoxWidth = PictureBox.RenderSize.Width;
            _PictureBoxHeight = PictureBox.RenderSize.Height;
            // Opening the dialog resets the active drawing tool to none and refreshes the toolbar
            // button image; the close and cancel handlers call ChangeImage again on their way out.
            PlayFunction.DrawingType = DrawingType.None;
            CalvaVo.buttonImageControl.ChangeImage();
            // The save button's tooltip is bound one way to the localized text, while the second
            // button gets a plain value set once.
            Binding biding = new Binding();
            biding.Source = Localization.SaveAs;
            biding.Mode = BindingMode.OneWay;
            OKButton.SetBinding(ToolTipService.ToolTipProperty, biding);
            saveas.SetValue(ToolTipService.ToolTipProperty, eBook.Resources.Localization.SaveImage);
        }
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "圖檔(.png)|*.png|所有檔案(*.*)|*.*";
            saveFileDialog.FilterIndex = 1;
            // GetValueOrDefault is true only for a confirmed dialog, so a cancelled (false) or
            // absent (null) result skips saving; FilterIndex 1 preselects the first, PNG, filter
            // because the index is one-based.
            bool? retval = saveFileDialog.ShowDialog();
            if (retval.GetValueOrDefault() && retval.HasValue)
            {
                using (Stream stream = saveFileDialog.OpenFile())
                {
                    // The displayed _image is rendered again into a fresh bitmap here, so the
                    // saved file reflects what the dialog currently shows.
                    bitmap = new WriteableBitmap(_image, new TranslateTransform());
                    EditableImage editableImage = new EditableImage(bitmap.PixelWidth, bitmap.PixelHeight);

                    // Each packed pixel is read row by row at index width * row + column and split
                    // into channels; for p = 0xFF102030 that gives alpha 0xFF, red 0x10, green
                    // 0x20, blue 0x30, passed as red, green, blue, alpha.
                    for (int u = 0; u < bitmap.PixelHeight; u++)
                    {
                        for (int i = 0; i < bitmap.PixelWidth; i++)
                        {
                            int p = bitmap.Pixels[bitmap.PixelWidth * u + i];
                            editableImage.SetPixel(i, u, (byte)((p >> 16) & 0xff), (byte)((p >> 8) & 0xff), (byte)(p & 0xff), (byte)((p >> 24) & 0xff));
                        }
                    }
                    // The encoded stream is copied into a buffer sized to its whole length and
                    // written to the file the user picked in one call.
                    Stream s = editableImage.GetStream();

                    byte[] content = new byte[s.Length];
                    long rlength = s.Read(content, 0, (int)s.Length);
                    stream.Write(content, 0, content.Length);
                }
                // After a successful save the dialog closes the same way the close button does.
                CloseBoard_Click(null, null);
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            PictureBox.Children.Clear();
            this.Visibility = Visibility.Collapsed;
            CalvaVo.buttonImageControl.ChangeImage();
        }

        /// <summary>
        /// Takes the snapshot from the target element and region, then maps the region through the
        /// target's render transform so the dialog matches the region's displayed size; a 400 by
        /// 300 region yields a 400 by 300 picture box and a 450 by 390 dialog.
        /// </summary>
        public void SetCapturePicture(FrameworkElement target, Rect rect)
        {
            double _Ratio = 1;
            PictureBox.Children.Clear();
            target.Width = target.Width;
            target.Height = target.Height;
            rect.X = rect.X;
            rect.Y = rect.Y;
            rect.Width = rect.Width;
            rect.Height = rect.Height;

            _image = PlayFunction.SnapShot(target, rect);
            Transform transform = target.RenderTransform;
            rect = transform.TransformBounds(rect);
            this.Width = rect.Width + 50;
            this.Height = rect.Height + 90;
            PictureBox.Width = rect.Width;
            PictureBox.Height = rect.Height;
            PictureBox.Children.Add(_image);

            MoveToCenter();
        }

        /// <summary>
        /// Crops a region out of a whole canvas: the canvas is rendered to a bitmap, that bitmap is
        /// placed in a smaller canvas sized to the rectangle's boundary and shifted so the region's
        /// corner lands at the origin, and the small canvas is rendered again. Both arguments must
        /// be non-null, with the rectangle a RectangleObject and the canvas a Canvas, or a cast
        /// yields null and the call throws.
        /// </summary>
        public void SetCapturePicture(UIElement canvas, UIElement rectangle)
        {
            PictureBox.Children.Clear();
            if (rectangle == null || canvas == null)
                return;
            (rectangle as RectangleObject).SetBackgroundColor(false);
            double _Ratio = 1;
            double width = (canvas as Canvas).Width * _Ratio;
            double height = (canvas as Canvas).Height * _Ratio;
            double X = (rectangle as WhiteboardObjectBase).BoundaryPoint.X * _Ratio;
            double Y = (rectangle as WhiteboardObjectBase).BoundaryPoint.Y * _Ratio;
            double Width = (rectangle as WhiteboardObjectBase).BoundaryPoint.Width * _Ratio;
            double Height = (rectangle as WhiteboardObjectBase).BoundaryPoint.Height * _Ratio;

            Canvas canvasNar = new Canvas();
            canvasNar.Width = Width;
            canvasNar.Height = Height;
            Transform transform = canvas.RenderTransform;
            WriteableBitmap wbitmap = new WriteableBitmap(canvas, transform);

            Image imageNar = new Image();

            imageNar.Source = wbitmap;
            imageNar.Width = width;
            imageNar.Height = height;
            imageNar.SetValue(Canvas.LeftProperty, 0.0);
            imageNar.SetValue(Canvas.TopProperty, 0.0);
            imageNar.Stretch = Stretch.Fill;
            (canvasNar).Children.Add(imageNar);

            // Moving the full image by minus the boundary corner puts the selected area at the
            // small canvas's origin; with X = 100 and Y = 50 the image sits at (-100, -50), so
            // canvas point (100, 50) shows at (0, 0).
            imageNar.SetValue(Canvas.LeftProperty, X * (-1));
            imageNar.SetValue(Canvas.TopProperty, Y * (-1));
            transform = (canvasNar).RenderTransform;
            bitmap = new WriteableBitmap(canvasNar, transform);
            _image = new Image();
            _image.Source = bitmap;
            this.Width = Width + 50;
            this.Height = Height + 90;
            PictureBox.Width = Width;
            PictureBox.Height = Height;
            PictureBox.Children.Add(_image);

            MoveToCenter();
        }

        /// <summary>
        /// Centers the dialog horizontally in the play window and pins it to the top; with a window
        /// 1000 wide and a dialog 450 wide, left becomes 275. Any exception is logged rather than
        /// thrown.
        /// </summary>
        private void MoveToCenter()
        {
            try
            {
                this.SetValue(Canvas.LeftProperty, (PlayFunction.PlayControlProperty.WindowWidth / 2 - this.Width / 2)); 
                this.SetValue(Canvas.TopProperty, 0.0);
            }
            catch (Exception ex)
            {
                Utilities.Log(ex.Message + ex.StackTrace);
            }
        }

        private void CloseBoard_Click(object sender, RoutedEventArgs e)
        {
            PictureBox.Children.Clear();
            this.Visibility = Visibility.Collapsed;
            CalvaVo.buttonImageControl.ChangeImage();
        }

        /// <summary>
        /// The drag bar handlers expect a Grid sender; positions are taken relative to the root
        /// (GetPosition(null)), and the mouse is captured so moves keep arriving even when the
        /// pointer leaves the bar.
        /// </summary>
        public void DargingBar_MouseLeftButtonDown(Object sender, MouseEventArgs args)
        {
            Grid uie = sender as Grid;
            mouseVerticalPosition = args.GetPosition(null).Y;
            mouseHorizontalPosition = args.GetPosition(null).X;
            isMouseCaptured = true;
            uie.CaptureMouse();
        }

        public void DargingBar_MouseMove(Object sender, MouseEventArgs args)
        {
            Grid uie = sender as Grid;
            if (isMouseCaptured)
            {
                // Each move shifts the dialog by the pointer delta since the last event and then
                // makes the current point the new baseline, so the same movement is not applied
                // twice.
                double t = args.GetPosition(null).Y - mouseVerticalPosition;
                double l = args.GetPosition(null).X - mouseHorizontalPosition;
                double top = t + (double)this.GetValue(Canvas.TopProperty);
                double left = l + (double)this.GetValue(Canvas.LeftProperty);                
                this.SetValue(Canvas.TopProperty, top);
                this.SetValue(Canvas.LeftProperty, left);
                mouseVerticalPosition = args.GetPosition(null).Y;
                mouseHorizontalPosition = args.GetPosition(null).X;
            }

        }
        public void DargingBar_MouseLeftButtonUp(Object sender, MouseEventArgs args)
        {
            Grid uie = sender as Grid;
            isMouseCaptured = false;
            uie.ReleaseMouseCapture();
            // -1 marks that no drag is in progress; the next mouse-down overwrites both values
            // before any move uses them.
            mouseVerticalPosition = -1;
            mouseHorizontalPosition = -1;
        }
        public bool isMouseCaptured;

        public double mouseVerticalPosition;
        public double mouseHorizontalPosition;

        private void Image_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// Copies only when an image with a source is present: its bitmap is converted to Base64
        /// text and put on the clipboard, and then the host page's PasteFromClipBoard script
        /// function is invoked.
        /// </summary>
        private void btnToClipboard_Click(object sender, RoutedEventArgs e)
        {
            if (_image != null)
            {
                if (_image.Source != null)
                {
                    string events = Base64.GetBase64Image(_image.Source as WriteableBitmap);
                    Clipboard.SetText(events);
                    HtmlPage.Window.Invoke("PasteFromClipBoard");
                }
            }
        }
    }
}
