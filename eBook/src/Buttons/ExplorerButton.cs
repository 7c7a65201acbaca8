/*
 * Image-and-text button whose click runs ExecuteExplorer; it uses the btnexplorer image, starts
 * unpressed, takes the given ButtonMove and registers under the Explorer state.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using eBook.Buttons.ClickFunction;
using eBook.Utility;


namespace eBook.Buttons
{
    public class ExplorerButton : ImageTextButton
    {
        public ExplorerButton(ButtonMove bm)
            : base()
        {
            ImageFileName = "btnexplorer";
            
            setUnPressImage();

            this.behavior.Attach(Button);
            buttonClick = new ExecuteExplorer();
            buttonMove = bm;

            state = "Explorer";
            addMouseEvent();
        }
    }
    
}
