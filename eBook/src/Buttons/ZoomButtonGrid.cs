/*
 * Builds a zoom control made of four corner zoom buttons laid out in a 2x2 Grid. The Grid's
 * background image comes from ImageLoader, or from the packaged standard image when that load
 * returns null. One Point is reused to place each child button in its cell. Each child is then
 * aligned toward the shared centre of the four cells. The container itself is set up as a
 * non-clickable, non-animated holder whose image never changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using eBook.Utility;
using eBook.Buttons.ClickFunction;

namespace eBook.Buttons
{
    public class ZoomButtonGrid : ButtonBase
    {
        public ZoomButtonGrid(ButtonMove bm)
        {
            // Each loop pass adds one row and one column, so two passes give the four cells the
            // corner buttons go into.
            Button = new Grid();
            for (int i = 0; i < 2; i++)
            {
                var rd = new RowDefinition();
                var cd = new ColumnDefinition();
                (Button as Grid).RowDefinitions.Add(rd);
                (Button as Grid).ColumnDefinitions.Add(cd);
            }
            addMouseEvent();
            var pt = new Point();
            var leftTopButton = new LeftTopZoomButton();
            var rightTopButton = new RightTopZoomButton();
            var leftBottomButton = new LeftBottomZoomButton();
            var rightBottomButton = new RightBottomZoomButton();
            var imgb = new ImageBrush();
            ImageFileName = "SelectionZoomBG";
            BitmapImage bitmapImage=ImageLoader.LoadImage("Images/" + ImageFileName + ".png");
            // A null result from ImageLoader falls back to the standard SelectionZoomBG image
            // embedded in the eBook assembly, so the grid always gets a background.
            if (bitmapImage == null)
            {
                imgb.ImageSource =
                   (ImageSource) new ImageSourceConverter().ConvertFromString("/eBook;component/Images/Standard/SelectionZoomBG.png");
            }
            else
            {
                imgb.ImageSource = bitmapImage;
            }
            // Uniform keeps the background's aspect ratio when the grid is stretched.
            imgb.Stretch = Stretch.Uniform;
            (Button as Grid).Background = imgb;

            // pt's X and Y take only 0 or 1, matching the grid's two columns and two rows; the
            // same Point is changed and reused for all four buttons.
            pt.X = 0;
            pt.Y = 0;
            leftTopButton.addTo(Button, pt);
            // Top-row buttons sit at the bottom of their cell and left-column buttons at the
            // right, so each corner button is pushed toward the grid's centre.
            leftTopButton.Button.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Bottom);
            leftTopButton.Button.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Right);
            pt.X = 1;
            rightTopButton.addTo(Button, pt);
            rightTopButton.Button.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Bottom);
            rightTopButton.Button.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Left);
            pt.X = 0;
            pt.Y = 1;
            leftBottomButton.addTo(Button, pt);
            leftBottomButton.Button.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Top);
            leftBottomButton.Button.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Right);
            pt.X = 1;
            rightBottomButton.addTo(Button, pt);
            rightBottomButton.Button.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Top);
            rightBottomButton.Button.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Left);

            behavior.Attach(Button);
            // These flags describe the container only: it takes no click action, does not swap
            // images and is not animated.
            IsClickable = false;
            IsImageChangeable = false;
            IsMargedButton = true;
            this.buttonMove = bm;
            this.state = "ZoomButtonGrid";
            IsAnimationable = false;
        }
    }
}
