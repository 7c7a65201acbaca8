/*
 * Three toolbar buttons that configure ButtonBase in the same sequence: set an image name, apply
 * the unpressed image, attach the behavior, plug in a ButtonClick action, set a state string and
 * register mouse events. PaintButton and ClickZoom build their own Image control with a tooltip
 * bound one-way to a localized string. InsertPictureButton takes its control from ImageTextButton.
 */
using eBook.Utility;

namespace eBook.Buttons
{
    public class PaintButton : ButtonBase
    {
        public PaintButton()
        {
            Button = new System.Windows.Controls.Image();
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding();
            binding.Source = eBook.Resources.Localization.PaintButton;
            binding.Mode = System.Windows.Data.BindingMode.OneWay;
            Button.SetBinding(System.Windows.Controls.ToolTipService.ToolTipProperty, binding);
            ImageFileName = "btnApply";
            // setUnPressImage runs after ImageFileName is set, and behavior.Attach after Button
            // exists, so each sees the values just assigned.
            this.setUnPressImage();
            ((System.Windows.Controls.Image)Button).Stretch = System.Windows.Media.Stretch.Uniform;
            behavior.Attach(Button);
            buttonClick = new ClickFunction.PaintFunction();
            // Not movable, and unlike the other two buttons it takes no ButtonMove.
            IsMoveable = false;
            // state is "Paint", the name of DrawingType.Paint.
            state = DrawingType.Paint.ToString();
            this.addMouseEvent();
        }
    }

    public class InsertPictureButton : ImageTextButton
    {
        public InsertPictureButton(ButtonMove bm)
        {
            ImageFileName = "btnSelect";
            this.setUnPressImage();
            behavior.Attach(Button);
            buttonClick = new ClickFunction.InsertPicture();
            buttonMove = bm;
            state = "InsertPicture";
            this.addMouseEvent();
        }
    }

    public class ClickZoom : ButtonBase
    {
        public ClickZoom(ButtonMove bm)
        {
            Button = new System.Windows.Controls.Image();
            System.Windows.Data.Binding binding = new System.Windows.Data.Binding();
            binding.Source = eBook.Resources.Localization.ZoomButton;
            binding.Mode = System.Windows.Data.BindingMode.OneWay;
            Button.SetBinding(System.Windows.Controls.ToolTipService.ToolTipProperty, binding);
            ImageFileName = "btnzoomin";
            this.setUnPressImage();
            ((System.Windows.Controls.Image)Button).Stretch = System.Windows.Media.Stretch.Uniform;
            behavior.Attach(Button);
            // The click action receives this button itself.
            buttonClick = new ClickFunction.ClickZoomFunction(this);
            buttonMove = bm;
            state = "ZoomIO1";
            this.addMouseEvent();
        }
    }
}
