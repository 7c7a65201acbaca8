/*
 * Builds the insert-object button as an Image with a one-way localized tooltip, the
 * btnInsertObject unpressed image, the InsertObjectFunction click handler and the ButtonMove
 * passed in.
 */
using eBook.Resources;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Controls;

namespace eBook.Buttons
{
    public class InsertObjectButton : ButtonBase
    {
        public InsertObjectButton(ButtonMove bm)
        {
            ImageFileName = "btnInsertObject";
            Button = new Image();
            Binding bind = new Binding();
            bind.Source = Localization.InsertObjectButton;
            bind.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, bind);
            setUnPressImage();
            (this.Button as Image).Stretch = Stretch.UniformToFill;
            this.behavior.Attach(this.Button);
            buttonClick = new ClickFunction.InsertObjectFunction();
            buttonMove = bm;
            state = "InsertObject";
            addMouseEvent();
        }
    }
}
