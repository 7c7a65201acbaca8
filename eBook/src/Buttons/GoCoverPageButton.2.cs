/*
 * Image-based toolbar button that takes the user to the cover page. Its tooltip is bound one-way
 * to a localized string, its click action is a CoverPage, and its state is "GoCoverPage".
 */
using System.Windows.Controls;
using eBook.Utility;
using eBook.Control;

using System.Windows.Data;
using eBook.Buttons.ClickFunction;

namespace eBook.Buttons
{
    public class GoCoverPageButton : ButtonBase
    {
         
        public GoCoverPageButton(ButtonMove bm)
            : base()
        {
            this.Button = new Image();
            Binding bindtool = new Binding();
            bindtool.Source = Resources.Localization.GoCoverPageButton;
            bindtool.Mode = System.Windows.Data.BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, bindtool);
            this.ImageFileName = "CoverPage";
            this.setUnPressImage();
            (this.Button as Image).Stretch = System.Windows.Media.Stretch.UniformToFill;
            this.behavior.Attach(this.Button);
            // The ButtonMove passed in by the caller is kept as this button's move behavior.
            buttonMove = bm;
            buttonClick = new CoverPage();
            this.state = "GoCoverPage";
            this.addMouseEvent();
        }
    }
}
