/*
 * Creates the arrow drawing-tool button: an Image with the localized ArrowButton tooltip bound
 * one-way and the "btnarrow" image stretched uniformly. Clicks go to an ArrowFunction built on the
 * given DrawBox. Its state string is the Arrow DrawingType name, and it is marked not moveable.
 */
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interactivity;
using eBook.Control;



namespace eBook.Buttons.ClickFunction
{
    public class ArrowButton : ButtonBase
    {
        public ArrowButton(DrawBox db)
        {
            Button = new System.Windows.Controls.Image();
            Binding myBinding = new Binding();
            myBinding.Source = eBook.Resources.Localization.ArrowButton;
            myBinding.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, myBinding);

            this.ImageFileName = "btnarrow";
            setUnPressImage();
            ((Image)Button).Stretch = System.Windows.Media.Stretch.Uniform;
            base.behavior.Attach(Button);
            buttonClick = new ArrowFunction(db);
            this.IsMoveable = false;
            this.state = eBook.Utility.DrawingType.Arrow.ToString();
            // Mouse events are attached last, after Button, buttonClick and state are all set.
            addMouseEvent();
        }
    }
}
