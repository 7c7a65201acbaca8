/*
 * Shows or hides the given ToolBox on each click, flipping its Visibility between Visible and
 * Collapsed and recording the result in PlayFunction.toolBoxState. Any value other than Visible,
 * including Hidden, counts as closed, so the next click opens it.
 */
using System.Windows;
using eBook.Control;

namespace eBook.Buttons.ClickFunction
{
    public class ToolBoxFunction : ButtonClick
    {
        private ToolBox toolBox;

        public ToolBoxFunction(ToolBox toolBox)
        {
            this.toolBox = toolBox;
        }


        public void click()
        {
            if (toolBox.Visibility == Visibility.Visible)
            {
                toolBox.Visibility = Visibility.Collapsed;
                Model.PlayFunction.toolBoxState = eBook.Utility.ToolBox.ToolBoxClose;
            }
            else
            {
                toolBox.Visibility = Visibility.Visible;
                Model.PlayFunction.toolBoxState = eBook.Utility.ToolBox.ToolBoxOpen;
            }

        }
    }
}
