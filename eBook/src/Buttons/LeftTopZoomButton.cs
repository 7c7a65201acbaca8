/*
 * Fixed image button for zooming a selection from its upper-left corner. It creates its own Image
 * control, binds that control's tooltip one way to a localized string, and runs a LeftTopZoom
 * handler on click.
 */
using eBook.Buttons.ClickFunction;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using eBook.Resources;


namespace eBook.Buttons
{
    public class LeftTopZoomButton : ButtonBase
    {
        public LeftTopZoomButton()
            : base()
        {

            // The Image has to exist before the tooltip binding and image loading, because both
            // act on Button.
            this.Button = new Image();
            Binding bind = new Binding();
            bind.Source = eBook.Resources.Localization.LeftTopZoomButton;
            bind.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, bind);

            ImageFileName = "SelectionZoomLeftUp";
            this.setImage();

            RenderTransformOriginX = 0.8;
            RenderTransformOriginY = 0.8;
            RenderTransformScaleX = 2;
            RenderTransformScaleY = 2;

            (this.Button as Image).Stretch = Stretch.Uniform;
            // Unlike the movable buttons, no ButtonMove is passed in; the button is marked as not
            // moveable.
            this.isMoveable = false;

            this.behavior.Attach(this.Button);
            this.IsMargedButton = true;
            this.buttonClick = new LeftTopZoom();
            this.state = "SelectionZoomLeftTop";

            this.addMouseEvent();

        }
    }
}
