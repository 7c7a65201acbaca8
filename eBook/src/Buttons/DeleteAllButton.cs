/*
 * Builds a toolbar image button with the localized delete-all tooltip whose click runs a DeleteAll
 * action. The constructor fills fields inherited from ButtonBase and wires mouse events as its
 * final step.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using eBook.Utility;
using System.Windows.Browser;
using eBook.Buttons.ClickFunction;
using eBook.Resources;

namespace eBook.Buttons
{
    public class DeleteAllButton : ButtonBase
    {
        public DeleteAllButton(ButtonMove bm)
        {
            this.Button = new Image();
            this.Button.SetBinding(ToolTipService.ToolTipProperty, new System.Windows.Data.Binding() { Source = Localization.DeleteAllButton, Mode = System.Windows.Data.BindingMode.OneWay });
            this.ImageFileName = "btndeleteall";
            this.setUnPressImage();
            (this.Button as Image).Stretch = Stretch.Uniform;
            //for behavior
            this.behavior.Attach(this.Button);
            this.buttonClick = new DeleteAll();
            this.buttonMove = bm;
            this.state = @"DeleteAll";
            // Called last, once the click action, the mover and the state string are assigned.
            this.addMouseEvent();
        }
    }
}
