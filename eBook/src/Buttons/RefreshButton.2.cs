/*
 * Image-based toolbar button that triggers a refresh. Its tooltip is bound one-way to a localized
 * string, its click action is a Refresh, and its state is "Refresh".
 */
using System.Windows.Controls;
using eBook.Utility;
using eBook.Control;

using System.Windows.Data;
using eBook.Buttons.ClickFunction;
namespace eBook.Buttons
{
    public class RefreshButton : ButtonBase
    {
        //Construtor
        public RefreshButton(ButtonMove bm)
            : base()
        {
            Button = new Image();
            Binding bindtool = new Binding();
            bindtool.Source = Resources.Localization.RefreshButton;
            bindtool.Mode = System.Windows.Data.BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, bindtool);
            this.ImageFileName = "SelectionZoomRefreshback";
            this.setUnPressImage();
            (this.Button as Image).Stretch = System.Windows.Media.Stretch.UniformToFill;
            this.behavior.Attach(this.Button);
            // The ButtonMove passed in by the caller is kept as this button's move behavior.
            buttonMove = bm;
            buttonClick = new Refresh();
            this.state = "Refresh";
            this.addMouseEvent();
        }
    }
}
