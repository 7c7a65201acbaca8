using System.Collections.Generic;
using eBook.Utility;
using eBook.Model;

namespace eBook.Buttons
{
    /// <summary>
    /// Holds the toolbar buttons and redraws their pressed or unpressed images from the shared
    /// PlayFunction state.
    /// </summary>
    public partial class ButtonImageControl
    {
        /// <summary>
        /// Registers a button with the controller under its state, so ChangeImage finds it; a state
        /// already registered keeps its first button.
        /// </summary>
        public void addButtons(ButtonBase button)
        {
            ButtonController.Controller.AddButton(button);
        }
        public void Clear()
        {
            Buttons.Clear();
        }
    }
}
