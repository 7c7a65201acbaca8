/*
 * Builds a button that cannot be moved, drawn from the btnTextBorder image, with a tooltip bound
 * one way to a localized string; its click runs a TextBoxBorder action created for the text object
 * passed to setTarget.
 */
using System.Windows.Controls;
using eBook.Buttons.ClickFunction;
using eBook.Model;
using System.Windows.Data;
using System.Windows.Media;

namespace eBook.Buttons
{
    public class TextBoxBorderButton : ButtonBase
    {


        public TextBoxBorderButton()
        {
            //button image
            Button = new Image();
            var btnBinding = new Binding()
            {
                Source = Resources.Localization.TextBoxBorderButton,
                Mode = BindingMode.OneWay
            };
            Button.SetBinding(ToolTipService.ToolTipProperty, btnBinding);
            ImageFileName = "btnTextBorder";
            setImage();
            ((Image)Button).Stretch = Stretch.Uniform;
            behavior.Attach(Button);
            IsMoveable = false;
            state = "TextBoxBorder";
            addMouseEvent();
        }


        /// <summary>
        /// Each call replaces buttonClick, so clicks act on the last text object given; the
        /// TextObjectV3 overload below does the same.
        /// </summary>
        public void setTarget(TextObjectV2 textObject)
        {
            buttonClick = new TextBoxBorder(textObject);
        }

        public void setTarget(TextObjectV3 textObject)
        {
            buttonClick = new TextBoxBorder(textObject);
        }


    }
}
