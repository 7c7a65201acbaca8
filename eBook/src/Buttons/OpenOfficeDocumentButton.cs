/*
 * Builds the office document list button on ImageTextButton with the "filelist" image, an
 * OpenOfficeDocument click handler and state "OpenOfficeDocument". It is the only button here that
 * sets IsImageChangeable to true.
 */
using System.Windows.Controls;
using eBook.Buttons.ClickFunction;
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Controls.Primitives;
using eBook.Utility;
using eBook.Model;

namespace eBook.Buttons
{
    public class OpenOfficeDocumentButton : ImageTextButton
    {
        public OpenOfficeDocumentButton(ButtonMove bm)
        {
            this.ImageFileName = "filelist";
            setUnPressImage();
            base.behavior.Attach(Button);
            buttonClick = new OpenOfficeDocument();
           
            this.buttonMove = bm;
            this.state = "OpenOfficeDocument";
            this.IsImageChangeable = true;
            addMouseEvent();
        }
    }
}
