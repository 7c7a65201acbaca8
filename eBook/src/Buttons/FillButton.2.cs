/*
 * Builds the paint-bucket toolbar button. It is an image whose tooltip is bound one-way to a
 * localized string, it runs FillObjectFunction when clicked, and it is tagged with the Fill
 * drawing state.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using eBook.Buttons.ClickFunction;
using eBook.Utility;
using eBook.Control;
using eBook.Model;
using System.Windows.Media.Animation;
using eBook.Resources;
using System.Windows.Data;

namespace eBook.Buttons
{
    public class FillButton : ButtonBase
    {
        public FillButton()
        {
            Button = new Image();


            // Binding
            Binding b = new Binding();
            // The binding's Source is the localized string itself, so no Path is set.
            b.Source = Localization.FillButton;
            b.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, b);
            ImageFileName = "btnPaintBucket";
            setUnPressImage();
            (Button as Image).Stretch = Stretch.Uniform;
			behavior.Attach(Button);
            buttonClick = new FillObjectFunction();
            IsMoveable = false;
            // state holds the enum's name, "Fill", as a string.
            state = DrawingType.Fill.ToString();
            addMouseEvent();
        }
    }
}
