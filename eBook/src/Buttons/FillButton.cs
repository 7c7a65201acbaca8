/*
 * Fixed-position image button with a localized tooltip whose click runs FillObjectFunction, drawn
 * stretched with the btnPaintBucket artwork.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Interactivity;
using System.Windows.Data;
using eBook.Buttons.ClickFunction;
using eBook.Resources;

namespace eBook.Buttons
{
    public class FillButton : ButtonBase
    {
        public FillButton()
            : base()
        {
            Button = new Image();

            //做ToolTip
            Binding tipbind = new Binding();
            tipbind.Source = Localization.FillButton;
            tipbind.Mode = BindingMode.OneWay;

            Button.SetBinding(ToolTipService.ToolTipProperty, tipbind);

            ImageFileName = "btnPaintBucket";

            setUnPressImage();

            (Button as Image).Stretch = Stretch.Fill;

            this.behavior.Attach(Button);
            
            buttonClick = new FillObjectFunction();
            IsMoveable = false;

            // The state name comes from DrawingType.Fill, so it always matches that enum member's
            // name rather than a hand-typed literal.
            state = Utility.DrawingType.Fill.ToString();
            addMouseEvent();
        }


    }
}
