/*
 * Builds the image button that hides a text box or a sticky note. The three constructors do the
 * same setup: a localized tooltip, the "btnHideNote" image and a non-movable button. They differ
 * only in which target they hand to a HideTextBox click handler, which collapses that target when
 * clicked.
 */
#region 引用
using System.Windows.Controls;
using System.Windows.Media;

using eBook.Control;
using eBook.Utility;


using System.Xml.Serialization;
using System.Windows;
using System.Windows.Data;
using eBook.Model.ObjectV2;
using eBook.Buttons.ClickFunction;
#endregion

namespace eBook.Buttons
{
    /// <summary>
    /// 隐藏文本框按钮
    /// </summary>
    public class HideTextBoxButton:ButtonBase
    {
        public HideTextBoxButton(Model.ObjectV2.TextObjectV3 textObject)
        {
            Button = new Image();

            //============语言版本==============
            Binding b = new Binding();
            b.Source = Resources.Localization.HideTextBoxButton;
            b.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, b); 
            //=================================

            ImageFileName = "btnHideNote";
            setUnPressImage();
            (Button as Image).Stretch = Stretch.Uniform;
            behavior.Attach(Button);
            // The click handler keeps this target and collapses it rather than removing it, even
            // though the state name reads "DeleteTextBox".
            buttonClick = new ClickFunction.HideTextBox(textObject);

            IsMoveable = false;
            // All three constructors use the same state string, so state alone does not tell which
            // kind of target is attached.
            state = "DeleteTextBox";

            // Called last in every constructor, once the image, the behavior and the click handler
            // have been assigned.
            addMouseEvent();
        }
        public HideTextBoxButton(Model.TextObjectV3O textObject)
        {
            Button = new Image();

            //============语言版本==============
            Binding b = new Binding();
            b.Source = Resources.Localization.HideTextBoxButton;
            b.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, b); 
            //=================================

            ImageFileName = "btnHideNote";
            setUnPressImage();
            (Button as Image).Stretch = Stretch.Uniform;
            behavior.Attach(Button);
            buttonClick = new ClickFunction.HideTextBox(textObject);

            IsMoveable = false;
            state = "DeleteTextBox";

            addMouseEvent();
        }
        public HideTextBoxButton(Model.NoteSticky noteSticky)
        {
            Button = new Image();

            //============语言版本==============
            Binding b = new Binding();
            b.Source = Resources.Localization.HideTextBoxButton;
            b.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, b); 
            //=================================

            ImageFileName = "btnHideNote";
            setUnPressImage();
            (Button as Image).Stretch = Stretch.Uniform;
            behavior.Attach(Button);
            // Same setup as the two text-object constructors; only the NoteSticky target differs.
            buttonClick = new ClickFunction.HideTextBox(noteSticky);

            IsMoveable = false;
            state = "DeleteTextBox";

            addMouseEvent();
        }
    }
}
