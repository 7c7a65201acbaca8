/*
 * Image-based toolbar button for brush drawing. Its tooltip is bound one-way to a localized
 * string, and its click action is a BrushFunction set up for the Brush drawing type. Its state
 * string is the name of that drawing type.
 */
using System.Windows.Controls;
using eBook.Control;
using eBook.Utility;

using System.Windows.Data;
using eBook.Buttons.ClickFunction;
namespace eBook.Buttons
{
    public class BrushButton : ButtonBase
    {
        //Construtor
        public BrushButton()
        {
            Button = new Image();
            Binding bindtool = new Binding();
            bindtool.Source = Resources.Localization.BrushButton;
            bindtool.Mode = System.Windows.Data.BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, bindtool);
            this.ImageFileName = "btnBrush";
            // The unpressed image is set after ImageFileName has been assigned.
            this.setUnPressImage();
            (Button as Image).Stretch = System.Windows.Media.Stretch.UniformToFill;
            this.behavior.Attach(this.Button);
            buttonClick = new BrushFunction(null, eBook.Utility.DrawingType.Brush, false);
            this.state = DrawingType.Brush.ToString();
            this.addMouseEvent();
        }
    }
}
