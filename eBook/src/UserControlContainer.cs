using System.Windows.Controls;

namespace eBook
{
    /// <summary>
    /// The application's root visual. It shows one page at a time, so App can swap the page it
    /// shows (the start page, a new CalvaVo after Release) without setting a new root visual.
    /// </summary>
    public class UserControlContainer : UserControl
    {
        /// <summary>
        /// Shows control in place of the page shown so far.
        /// </summary>
        public void SwitchControl(UserControl control)
        {
            Content = control;
        }
    }
}
