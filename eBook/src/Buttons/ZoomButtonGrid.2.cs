/*
 * Builds a composite zoom control: a 2x2 Grid with a selection-zoom image as its background that
 * holds four corner zoom buttons. The constructor adds the rows and columns and hooks the mouse
 * events. It then places each corner button with addTo and aligns it inside its cell, and attaches
 * the shared behavior to the grid. Last, it sets the flags the base class reads and stores the
 * ButtonMove it was given.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace eBook.Buttons
{
    public class ZoomButtonGrid : ButtonBase
    {
        public ZoomButtonGrid(ButtonMove bm)
        {
            this.Button = new Grid();

            RowDefinition rdf;
            ColumnDefinition cdf;

            // Each pass adds one row and one column, so two passes give four cells, one for each
            // corner button position.
            for (int k = 0; k < 2; k++)
            {
                rdf = new RowDefinition();
                cdf = new ColumnDefinition();
                (this.Button as Grid).RowDefinitions.Add(rdf);
                (this.Button as Grid).ColumnDefinitions.Add(cdf);
            }
            this.addMouseEvent();

            // Point is a struct, so each addTo call gets its own copy. Reusing and changing this
            // one variable does not affect buttons already added.
            Point position = new Point();


            ButtonBase zbLT = new LeftTopZoomButton();
            ButtonBase zbRT = new RightTopZoomButton();

            ButtonBase zbLD = new LeftBottomZoomButton();
            ButtonBase zbRD = new RightBottomZoomButton();

            ImageBrush imgbrush = new ImageBrush();
            imgbrush.ImageSource = new ImageSourceConverter().ConvertFromString("/eBook;component/Images/Standard/SelectionZoomBG.png") as ImageSource;
            imgbrush.Stretch = Stretch.Uniform;
            (this.Button as Grid).Background = imgbrush;



            position.X = 0;
            position.Y = 0;
            zbLT.addTo(this.Button, position);
            // The top-left button is aligned bottom-right, and the others take the mirrored sides.
            // When each button sits in the cell its position names, this draws all four toward the
            // point where the cells meet.
            zbLT.Button.SetValue(Grid.VerticalAlignmentProperty, VerticalAlignment.Bottom);
            zbLT.Button.SetValue(Grid.HorizontalAlignmentProperty, HorizontalAlignment.Right);



            // Only X changes here, and Y stays 0 from the step above, so this is position (1, 0).
            position.X = 1;
            zbRT.addTo(this.Button, position);
            zbRT.Button.SetValue(Grid.VerticalAlignmentProperty, VerticalAlignment.Bottom);
            zbRT.Button.SetValue(Grid.HorizontalAlignmentProperty, HorizontalAlignment.Left);



            position.X = 0;
            position.Y = 1;
            zbLD.addTo(this.Button, position);
            zbLD.Button.SetValue(Grid.VerticalAlignmentProperty, VerticalAlignment.Top);
            zbLD.Button.SetValue(Grid.HorizontalAlignmentProperty, HorizontalAlignment.Right);

            position.X = 1;
            zbRD.addTo(this.Button, position);
            zbRD.Button.SetValue(Grid.VerticalAlignmentProperty, VerticalAlignment.Top);
            zbRD.Button.SetValue(Grid.HorizontalAlignmentProperty, HorizontalAlignment.Left);

            behavior.Attach(this.Button);



            this.IsClickable = false;
            this.IsImageChangeable = false;
            this.IsMargedButton = true;
            buttonMove = bm;
            state = "ZoomButtonGrid";
            this.IsAnimationable = false;
        }

    }
}
