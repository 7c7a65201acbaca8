using System.Windows.Controls;
using eBook.Buttons.ClickFunction;
using eBook.Model;
using System.Windows.Data;
using System.Windows.Media;

namespace eBook.Buttons
{
    public partial class TextBoxBorderButton : ButtonBase
    {
        /// <summary>
        /// Replaces the click action so that it acts on the given text object of eBook.Model.
        /// </summary>
        public void setTarget(TextObjectV3 textObject)
        {
            buttonClick = new TextBoxBorder(textObject);
        }
    }
}
