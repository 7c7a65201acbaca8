/*
 * Drawing-box button for the line tool. It shows the btnline image with a localized tooltip bound
 * one way, runs LineFunction on the given DrawBox when clicked, and uses the name of
 * DrawingType.Line as its state.
 */
using eBook.Buttons.ClickFunction;
using System.Windows.Controls;
using eBook.Utility;
using eBook.Control;
using System.Windows.Data;
using eBook.Resources;

namespace eBook.Buttons
{
    public class LineButton : ButtonBase
    {
        public LineButton( DrawBox db)
        {
            this.Button = new Image();
            Binding tool  = new Binding()
            {
                Source = Localization.LineButton,
                Mode = System.Windows.Data.BindingMode.OneWay
            };
            this.Button.SetBinding(ToolTipService.ToolTipProperty, tool);

            this.ImageFileName = "btnline";
            this.setUnPressImage();
            (this.Button as Image).Stretch = System.Windows.Media.Stretch.Uniform;
            this.behavior.Attach(this.Button);
            this.buttonClick = new LineFunction(db);
            // The button is marked not moveable and receives no ButtonMove, unlike the toolbar
            // buttons that take one in their constructors.
            this.IsMoveable = false;
            this.state = DrawingType.Line.ToString();
            this.addMouseEvent();
        }
    }
}
