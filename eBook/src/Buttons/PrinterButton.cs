/*
 * Builds the print button: an Image with a one-way localized tooltip, the Printer click handler,
 * the given ButtonMove and the Printer state name, then press effects.
 */
using System.Windows.Data;
using eBook.Buttons.ClickFunction;
using eBook.Utility;
using eBook.Resources;
using System.Windows.Controls;
using GifImageLib;
using System;
using System.Windows.Media;

namespace eBook.Buttons
{
    public class PrinterButton : ButtonBase
    {
        public PrinterButton(ButtonMove bm)
            : base()
        {
            this.Button = new Image();

            Binding bd = new Binding();

            bd.Source = Localization.PrinterButton;
            bd.Mode = BindingMode.OneWay;
            this.Button.SetBinding(ToolTipService.ToolTipProperty, bd);

            ImageFileName = "btnPrinting";
            setUnPressImage();
            (this.Button as Image).Stretch = Stretch.Fill;
            
            behavior.Attach(this.Button);

            buttonClick = new Printer();

            buttonMove = bm;

            state = OperationMode.Printer.ToString();

            //按壓效果
            addMouseEvent();
        }
        /// <summary>
        /// Matches the EventHandler signature so it can serve as an event handler; when run it puts
        /// the button back to its unpressed image.
        /// </summary>
        private void PrintEveneClose(object sender, EventArgs e) {
            setUnPressImage();
        }
    }
}
