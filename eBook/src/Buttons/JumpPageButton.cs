/*
 * Builds the jump-to-page button on ImageTextButton, whose click runs a JumpPage action. The
 * constructor creates no Image and sets no tooltip or Stretch of its own; it attaches the behavior
 * to the Button it inherits.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using eBook.Utility;
using eBook.Buttons;
using System.Windows.Browser;
using eBook.Buttons.ClickFunction;
using eBook.Resources;

namespace eBook.Buttons
{
    /// <summary>
    /// JumpPageをするボタン
    /// </summary>
    public class JumpPageButton : ImageTextButton
    {
        public JumpPageButton(ButtonMove bm)
        {
            this.ImageFileName = "btnjumpto";
            this.setUnPressImage();
            this.behavior.Attach(this.Button);
            this.buttonClick = new JumpPage();
            this.buttonMove = bm;
            this.state = @"JumpPage";
            this.addMouseEvent();

        }
    }
}
