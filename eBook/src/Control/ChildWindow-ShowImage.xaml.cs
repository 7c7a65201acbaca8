/*
 * A child window that shows a picture, either by hosting elements in LayoutRoot or by painting a
 * snapshot of another element as its own background. Setsize fixes the root Grid to a given size,
 * and the OK and Cancel buttons close the window by setting DialogResult.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace eBook.Control
{
    public partial class ChildWindow_ShowImage : ChildWindow
    {
        public bool IsClosed = false;
        public ChildWindow_ShowImage()
        {
            InitializeComponent();
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        internal void Setsize(System.Windows.Size newsize)
        {
            // If the content is not a Grid, Setsize does nothing; setting both the size and the
            // max size stops the grid from growing past newsize.
            Grid _content = this.Content as Grid;
            if (_content != null)
            {
                _content.Width = newsize.Width;
                _content.MaxWidth = newsize.Width;
                _content.Height = newsize.Height;
                _content.MaxHeight = newsize.Height;
            }
        }

        protected override void OnOpened()
        {
            base.OnOpened();
            // Reset on every open so a reused instance reports itself as open again.
            IsClosed = false;
        }

        internal void Refresh()
        {
        }

        public void UpdateImage(UIElement MirrorTarget)
        {
            // A null transform renders MirrorTarget as it looks at this moment, so later changes
            // to the target appear only when UpdateImage is called again; Uniform keeps the aspect
            // ratio inside the window.
            WriteableBitmap pictureBitmap = new WriteableBitmap(MirrorTarget, null);
            ImageBrush br = new ImageBrush { ImageSource = pictureBitmap };
            br.Stretch = Stretch.Uniform;

            this.Background = br;
        }

        internal void Add(UIElement pictureScrollObject)
        {
            LayoutRoot.Children.Add(pictureScrollObject);
        }

        public void Clear()
        {
            LayoutRoot.Children.Clear();
        }
    }
}
