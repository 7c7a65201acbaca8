/*
 * Creates a fixed button that runs HideTextBox on the given TextObjectV3. The steps run in a set
 * order: create the Image, bind its tooltip one-way to Localization.HideTextBoxButton, set the
 * "btnHideNote" image name, load the unpressed image, attach the behavior, and set the click
 * action and state. addMouseEvent is called last.
 */
using eBook.Buttons.ClickFunction;
using eBook.Model;
using eBook.Resources;
using eBook.Utility;
using SLMitsuControls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using eBook.Control;
using System.Windows.Interactivity;
using System.ComponentModel.Composition;
using Microsoft.Expression.Interactivity.Layout;
using System.Windows.Browser;
using Microsoft.Expression.Media.Effects;
using System.Windows.Data;

namespace eBook.Buttons
{
    /// <summary>
    /// 隱藏NoteBook
    /// </summary>
    public class HideTextBoxButton : ButtonBase
    {
        /// <summary>
        /// No ButtonMove is taken or stored here, which matches IsMoveable being false.
        /// </summary>
        public HideTextBoxButton(TextObjectV3 textObject)
            : base()
        {
            Button = new Image();
            Binding b = new Binding();
            b.Source = Localization.HideTextBoxButton;
            b.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, b);

            ImageFileName = "btnHideNote";

            setUnPressImage();

            (Button as Image).Stretch = Stretch.Fill;

            this.behavior.Attach(Button);
            this.buttonClick = new HideTextBox(textObject);            

            //for user to move
            this.IsMoveable = false;

            this.state = "DeleteTextBox";

            this.addMouseEvent();
        }
    }
}
