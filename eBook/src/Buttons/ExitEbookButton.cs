/*
 * Builds the exit button as a bare Image with a one-way tooltip binding, an image from the Q
 * folder and the ExitEbook click handler. It takes no ButtonMove and sets IsMoveable to false. For
 * example, RightTopButton 2 with isBelmetor false gives the ExitEbookButton tooltip and the export
 * image.
 */
using eBook.Resources;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Data;
using System.Windows;
using eBook.Utility;
using SocketLibrary;
using System.Windows.Controls.Primitives;

namespace eBook.Buttons
{
    public class ExitEbookButton : ButtonBase
    {
        public ExitEbookButton()
        {
            Button = new Image();
            Binding bind = new Binding();
            // The tooltip is exit when RightTopButton is 3 and ExitEbookButton otherwise, and
            // isBelmetor overrides either with ExitAndSave. The image changes to closenexit only
            // for RightTopButton 3, whatever isBelmetor is.
            if (Config.RightTopButton == 3) bind.Source = Localization.exit;
            else
            bind.Source = Localization.ExitEbookButton;
            if (Config.isBelmetor)
            {
                bind.Source = Localization.ExitAndSave;
            }
            bind.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, bind);
            this.ImageDir = "/eBook;component/Images/Q/";
            this.ImageFileName = "export";
            if (Config.RightTopButton == 3) ImageFileName = "closenexit";
            setImage();
            (this.Button as Image).Stretch = Stretch.UniformToFill;
            this.behavior.Attach(this.Button);
            IsMoveable = false;
            buttonClick = new ClickFunction.ExitEbook();
            state = "ExitEbook";
            addMouseEvent();
        }
    }
}
