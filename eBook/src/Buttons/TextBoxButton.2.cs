/*
 * Creates the text tool image button: it binds a one-way localized tooltip, loads the unpressed
 * btnTextbox icon and wires its click to TextBoxFunction.
 */
using System.Windows.Controls;
using eBook.Buttons.ClickFunction;
using eBook.Utility;
using System.Windows.Data;
using System.Windows.Interactivity;

namespace eBook.Buttons
{
    /// <summary>
    /// 文字工具
    /// </summary>
    public class TextBoxButton : ButtonBase
    {
        public TextBoxButton(ButtonMove bm)
        {
            Button = new Image();
            Binding myBinding = new Binding();
            myBinding.Source = Resources.Localization.TextBoxButton;
            myBinding.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, myBinding);
            
            ImageFileName = "btnTextbox";
            setUnPressImage();
            (Button as Image).Stretch = System.Windows.Media.Stretch.Uniform;
            behavior.Attach(Button);
            buttonMove = bm;
            buttonClick = new TextBoxFunction();
            // The state is the name of DrawingType.Text, so it follows that enum member's name.
            state = DrawingType.Text.ToString();
            addMouseEvent();
        }
    }
}
