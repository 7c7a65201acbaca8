/*
 * Builds the zoom in/out button: an Image with a one-way localized tooltip, the ZoomIO click
 * handler, the given ButtonMove and the ZoomIO state name, then press effects.
 */
using System.Windows.Data;
using eBook.Buttons.ClickFunction;
using eBook.Utility;
using eBook.Resources;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Interactivity;

using System.Windows.Media.Effects;

namespace eBook.Buttons
{
    public class ZoomButton : ButtonBase
    {
        public ZoomButton(ButtonMove bm)
            : base()
        {
            this.Button = new Image();

            Binding bd = new Binding();

            bd.Source = Localization.ZoomButton;
            bd.Mode = BindingMode.OneWay;
            this.Button.SetBinding(ToolTipService.ToolTipProperty, bd);
            

            ImageFileName = "btnzoomin";
            setUnPressImage();
            (this.Button as Image).Stretch = Stretch.Fill;

            behavior.Attach(this.Button);

            // ZoomIO receives this button instance, as ForegroundVolumeControl does, unlike the
            // handlers here that are built with no arguments.
            buttonClick = new ZoomIO(this);

            buttonMove = bm;

            state = OperationMode.ZoomIO.ToString();

            //按壓效果
            addMouseEvent();
        }
    }

}
