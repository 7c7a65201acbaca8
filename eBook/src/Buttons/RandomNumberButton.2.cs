/*
 * Image toolbar button with a localized tooltip whose click runs FetchRandomNumberFunction. Unlike
 * the other buttons here it is marked moveable, and its state is the fixed string "RandomNumber"
 * rather than an enum name.
 */
using System.Windows.Controls;
using eBook.Buttons.ClickFunction;

namespace eBook.Buttons
{
    public class RandomNumberButton : ButtonBase
    {
        public RandomNumberButton(ButtonMove bm)
        {
            Button = new Image();
            ((Image)Button).SetBinding(ToolTipService.ToolTipProperty, new System.Windows.Data.Binding { Source = Resources.Localization.RandomNumberButton, Mode = System.Windows.Data.BindingMode.OneWay });


            ImageFileName = "randomnumber";
            setUnPressImage();
            ((Image)Button).Stretch = System.Windows.Media.Stretch.Uniform;
            behavior.Attach(Button);

            buttonClick = new FetchRandomNumberFunction(); 
            IsMoveable = true; //可否被拉開 (在SingleDrawing裡面會實做此特性)
            
            state = "RandomNumber";
            buttonMove = bm;
            addMouseEvent();
        }
    }
}
