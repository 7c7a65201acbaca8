/*
 * Builds the eraser toolbar button as an Image with a tooltip bound one-way to the localized
 * eraser text. It attaches the shared behavior, the Erase click action and the caller's drag
 * handler, then registers mouse events. Its state is the text name of the Erase drawing type.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using eBook.Buttons.ClickFunction;
using System.Windows.Interactivity;
using System.Windows.Media.Animation;
using System.Windows.Data;
using System.Windows.Ink;
using eBook.Resources;


namespace eBook.Buttons
{   
    public class EraseButton : ButtonBase
    {
        public EraseButton(ButtonMove bm)
        {
            Button = new Image();
            //在這設定語系對應
            Binding binding = new Binding();
            binding.Source = Localization.EraseButton;
            binding.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, binding);
            setUnPressImage();

            (Button as Image).Stretch = System.Windows.Media.Stretch.Uniform;

            behavior.Attach(Button);
            buttonClick = new Erase();
            buttonMove = bm;
            // The state is stored as the enum's text name, so comparisons elsewhere must use the
            // string form rather than the enum value.
            state = Utility.DrawingType.Erase.ToString();
            addMouseEvent();            
        }
    }
}
