using eBook.Control;
using System.Windows.Media.Animation;
using eBook.Resources;
using System.Windows.Controls;
using eBook.Model;


namespace eBook.Buttons.ClickFunction
{
    public partial class HideTextBox : ButtonClick
    {
        /// <summary>
        /// The TextObjectV3 of eBook.Model; textObject3 holds the one of Model.ObjectV2.
        /// </summary>
        private TextObjectV3 modelTextObject3;

        public HideTextBox(TextObjectV3 textObject)
        {
            modelTextObject3 = textObject;
        }
    }
}
