/*
 * Builds the image export button: an Image with the localized ExportFile tooltip bound one-way,
 * the "btnfileexport" image stretched uniformly, and a FileExport click handler. Its state is the
 * literal "FileExport", and mouse events are attached only after the handler and ButtonMove are
 * set.
 */
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Data;
using eBook.Buttons.ClickFunction;
using System.Windows.Interactivity;

namespace eBook.Buttons
{
    //圖片匯出
    public class FileExportButton : ButtonBase
    {
        public FileExportButton(ButtonMove bm)
        {
            Button = new System.Windows.Controls.Image();
            Binding myBinding = new Binding();
            myBinding.Source = eBook.Resources.Localization.ExportFile;
            myBinding.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, myBinding);
            this.ImageFileName = "btnfileexport";
            setUnPressImage();
            ((Image)Button).Stretch = System.Windows.Media.Stretch.Uniform;
            base.behavior.Attach(Button);
            buttonClick = new FileExport();
            this.buttonMove = bm;
            this.state = "FileExport";
            addMouseEvent();
        }
    }
}
