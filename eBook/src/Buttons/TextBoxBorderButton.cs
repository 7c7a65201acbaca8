/*
 * Builds a text-border button whose click target is chosen later. The constructor sets the
 * tooltip, image and state but no click handler. Each setTarget overload replaces buttonClick with
 * a new TextBoxBorder bound to the given text object or note. Calling setTarget again retargets
 * the button, and before the first call this class assigns no buttonClick.
 */
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using eBook.Resources;
using System.Windows.Data;
using eBook.Model;
using eBook.Buttons.ClickFunction;
using eBook.Model.ObjectV2;

namespace eBook.Buttons
{
    public class TextBoxBorderButton : ButtonBase
    {
        public TextBoxBorderButton()
        {
            Button = new Image();
            Binding bind = new Binding();
            bind.Source = Localization.TextBoxBorderButton;
            bind.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, bind);
            ImageFileName = "btnTextBorder";
            setImage();
            (Button as Image).Stretch = Stretch.UniformToFill;
            behavior.Attach(Button);
            IsMoveable = false;
            state = "TextBoxBorder";
            addMouseEvent();
        }
        public void setTarget(TextObjectV2 textObject)
        {
            buttonClick = new Buttons.ClickFunction.TextBoxBorder(textObject);
        }

        public void setTarget(TextObjectV3 textObject)
        {
            buttonClick = new Buttons.ClickFunction.TextBoxBorder(textObject);
        }

        public void setTarget(TextObjectV3O textObject)
        {
            buttonClick = new Buttons.ClickFunction.TextBoxBorder(textObject);
        }

        public void setTarget(NoteSticky noteSticky)
        {
            buttonClick = new Buttons.ClickFunction.TextBoxBorder(noteSticky);
        }
    }
}
