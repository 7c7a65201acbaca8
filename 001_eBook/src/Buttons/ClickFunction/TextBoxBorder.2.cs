using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Ink;
using eBook.Model;
using eBook.Resources;
using eBook.Utility;

namespace eBook.Buttons.ClickFunction
{
    /// <summary>
    /// Click action that shows or hides the border of one text object, V2 or V3.
    /// </summary>
    public partial class TextBoxBorder : ButtonClick
    {
        /// <summary>
        /// The TextObjectV3 of eBook.Model; textObject3 holds the one of Model.ObjectV2.
        /// </summary>
        private TextObjectV3 modelTextObject3;

        public TextBoxBorder(TextObjectV3 textObject)
        {
            modelTextObject3 = textObject;
        }
    }
}
