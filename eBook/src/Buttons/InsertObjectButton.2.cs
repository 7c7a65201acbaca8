/*
 * Builds the insert-object toolbar button: an Image with a localized tooltip, an
 * InsertObjectFunction click action, and the shared ButtonMove passed in by the caller.
 */
namespace eBook.Buttons
{
    using eBook.Buttons.ClickFunction;
    using eBook.Control;
    using eBook.Model;
    using eBook.Utility;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interactivity;
    using System.Windows.Media;

    public class InsertObjectButton : ButtonBase
    {
        public InsertObjectButton(ButtonMove bm)
        {
            this.Button = new Image();
            var bind = new System.Windows.Data.Binding()
            {
                Source = Resources.Localization.InsertObjectButton,
                Mode = System.Windows.Data.BindingMode.OneWay
            };
            Button.SetBinding(ToolTipService.ToolTipProperty, bind);

            // ImageFileName is not assigned in this constructor, so setUnPressImage works from
            // whatever value it already holds.
            this.setUnPressImage();
            (this.Button as System.Windows.Controls.Image).Stretch = System.Windows.Media.Stretch.UniformToFill;
            this.behavior.Attach((System.Windows.DependencyObject)this.Button);

            this.buttonClick = new InsertObjectFunction();
            this.buttonMove = bm;

            // state is a plain string here rather than an enum name.
            this.state = "InsertObject";
            this.addMouseEvent();
        }
    }
}
