/*
 * Dialog that previews a cropped snapshot of a canvas and saves it through a save dialog offering
 * .png. SetCapturePicture renders the whole canvas to a bitmap, then offsets that image inside a
 * new canvas sized to the selection's BoundaryPoint. It renders that canvas again into bitmap and
 * shows the result in PictureBox. OK writes bitmap to the chosen file, and Cancel clears the
 * preview. SetCapturePicture must run before OK, because bitmap stays null until then.
 */
namespace eBook.Control
{
    using eBook.Model;
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Imaging;
    using System.IO;


    public class ChildWindowCaptureBox : System.Windows.Controls.ChildWindow
    {
        internal System.Windows.Controls.Canvas PictureBox;
        private double _PictureBoxWidth;
        private double _PictureBoxHeight;
        private Image _image;
        private System.Windows.Media.Imaging.WriteableBitmap bitmap;
        internal System.Windows.Controls.Button OKButton;
        internal System.Windows.Controls.Button CancelButton;
        internal Grid LayoutRoot;
        private bool _contentLoaded;

        public ChildWindowCaptureBox()
        {
            this.InitializeComponent();

            // These sizes are read right after InitializeComponent, before any layout pass, when
            // RenderSize is typically zero. Nothing else in this class reads them.
            _PictureBoxWidth = PictureBox.RenderSize.Width;
            _PictureBoxHeight = PictureBox.RenderSize.Height;
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.SaveFileDialog dialog = new System.Windows.Controls.SaveFileDialog();
            dialog.Filter = "圖檔(.png)|*.png|所有檔案(*.*)|*.*";
            dialog.FilterIndex = 1;
            bool? result = dialog.ShowDialog();
            if (result == true)
            {
                using (System.IO.Stream s = dialog.OpenFile())
                {
                    // Copies each pixel from the WriteableBitmap's packed ARGB ints; for example,
                    // 0xFF336699 passes the bytes 0x33, 0x66, 0x99 and 0xFF in that order.
                    EditableImage eiBitmap = new EditableImage(bitmap.PixelWidth, bitmap.PixelHeight);
                    for (int j = 0; j < bitmap.PixelHeight; j++)
                        for (int i = 0; i < bitmap.PixelWidth; i++)
                        {
                            // The array is row-major, so pixel (i, j) is at PixelWidth*j + i.
                            int col = (int)bitmap.Pixels[bitmap.PixelWidth * j + i];
                            eiBitmap.SetPixel(i, j, (byte)(col >> 16), (byte)(col >> 8), (byte)col, (byte)(col >> 24));
                        }
                    System.IO.Stream stream = eiBitmap.GetStream();
                    // The encoded stream goes to the chosen file through a byte array of the
                    // stream's Length.
                    byte[] bytes = new byte[stream.Length];
                    long num = stream.Read(bytes, 0, (int)stream.Length);
                    s.Write(bytes, 0, bytes.Length);
                }
            }
            // Set true even when the save dialog is cancelled, so this window closes either way.
            this.DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            // Clears the preview so the captured Image leaves PictureBox.
            PictureBox.Children.Clear();
        }

        public void SetCapturePicture(UIElement canvas, UIElement rectangle)
        {
            // canvas must be a Canvas and rectangle a WhiteboardObjectBase, otherwise the as-casts
            // give null and these reads throw.
            double sourceWidth = (canvas as System.Windows.Controls.Canvas).Width;
            double sourceHeight = (canvas as System.Windows.Controls.Canvas).Height;
            double ax = (rectangle as WhiteboardObjectBase).BoundaryPoint.X;
            double ay = (rectangle as WhiteboardObjectBase).BoundaryPoint.Y;
            double aw = (rectangle as WhiteboardObjectBase).BoundaryPoint.Width;
            double ah = (rectangle as WhiteboardObjectBase).BoundaryPoint.Height;

            System.Windows.Controls.Canvas controlsCanvas = new System.Windows.Controls.Canvas();

            controlsCanvas.Width = aw;
            controlsCanvas.Height = ah;
            System.Windows.Media.Transform t = canvas.RenderTransform;
            // Snapshots the whole source canvas with its current RenderTransform.
            WriteableBitmap bitmap1 = new WriteableBitmap(canvas as System.Windows.Controls.Canvas, t);
            System.Windows.Controls.Image drawImage = new System.Windows.Controls.Image();
            drawImage.Source = bitmap1;
            drawImage.Width = sourceWidth;
            drawImage.Height = sourceHeight;
            drawImage.SetValue(Canvas.LeftProperty, (double)0);
            drawImage.SetValue(Canvas.TopProperty, (double)0);
            drawImage.Stretch = System.Windows.Media.Stretch.Fill;
            controlsCanvas.Children.Add(drawImage);

            // The negative offsets slide the full snapshot so that the selection's top-left lands
            // at the new canvas's origin; for example, a selection at (120, 80) places the image
            // at (-120, -80).
            drawImage.SetValue(Canvas.LeftProperty, (double)(ax * -1));
            drawImage.SetValue(Canvas.TopProperty, (double)(ay * -1));

            t = controlsCanvas.RenderTransform;
            bitmap = new WriteableBitmap(controlsCanvas, t);
            _image = new Image();
            _image.Source = bitmap;

            // The window is 50 wider and 90 taller than the capture; for example, a 200 by 100
            // selection gives a 250 by 190 window.
            this.Width = aw + 50;
            this.Height = ah + 90;
            PictureBox.Width = aw;
            PictureBox.Height = ah;

            PictureBox.Children.Add(_image);
        }

        /// <summary>
        /// Loads the XAML only once, guarded by _contentLoaded, then binds the named elements to
        /// the fields. The constructor depends on PictureBox being set here.
        /// </summary>
        [DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (!this._contentLoaded)
            {
                this._contentLoaded = true;
                Application.LoadComponent(this, new Uri("/eBook;component/Control/ChildWindowCaptureBox.xaml", UriKind.Relative));
                this.PictureBox = (Canvas)base.FindName("PictureBox");
                this.OKButton = (Button)base.FindName("OKButton");
                this.CancelButton = (Button)base.FindName("CancelButton");
                this.LayoutRoot = (Grid)base.FindName("LayoutRoot");
            }
        }
    }
}
