/*
 * Builds an image-only toolbar button for copying text. Its tooltip is bound one-way to localized
 * text, its picture comes from a named image file, and a TextCopy object is assigned as its click
 * action.
 */
using System.Windows.Data;
using eBook.Buttons.ClickFunction;
using eBook.Resources;
using eBook.Utility;
using static eBook.Utility.Enums;

namespace eBook.Buttons
{
    public class TextCopyButton:ButtonBase
    {
        public TextCopyButton(ButtonMove bm)
        {
            // The Image is created first because the tooltip binding, setUnPressImage and
            // behavior.Attach all work on Button.
            Button = new System.Windows.Controls.Image();

            var b = new Binding
                    {
                        Source = Localization.TextCopy,
                        Mode = BindingMode.OneWay,
                    };
            Button.SetBinding(System.Windows.Controls.ToolTipService.ToolTipProperty, b);

            ImageFileName = "btnTextbox";
            setUnPressImage();
            (Button as System.Windows.Controls.Image).Stretch = System.Windows.Media.Stretch.Uniform;
            behavior.Attach(Button);
            
            buttonMove = bm;
            buttonClick = new TextCopy();
            // The state string is the name of the TextCopy member of DrawingType, not a literal.
            state = DrawingType.TextCopy.ToString();
            // Mouse events are hooked last, after buttonMove, buttonClick and state have been
            // assigned.
            addMouseEvent();
        }
    }
} 
