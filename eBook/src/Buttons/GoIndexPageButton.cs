/*
 * Image button with a localized tooltip that goes to the index page through the IndexPage click
 * handler, drawn stretched with the IndexPage artwork.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Interactivity;
using System.Windows.Data;
using eBook.Buttons.ClickFunction;
using eBook.Resources;
using eBook.Utility;

namespace eBook.Buttons
{
    public class GoIndexPageButton : ButtonBase
    {
        public GoIndexPageButton(ButtonMove bm)
            : base()
        {
            Button = new Image();

            //做ToolTip
            Binding tipbind = new Binding();
            tipbind.Source = Localization.GoIndexPageButton;
            tipbind.Mode = BindingMode.OneWay;

            Button.SetBinding(ToolTipService.ToolTipProperty, tipbind);

            ImageFileName = "IndexPage";

            setUnPressImage();

            (Button as Image).Stretch = Stretch.Fill;

            this.behavior.Attach(Button);

            buttonClick = new IndexPage();
            // The caller's ButtonMove is stored before addMouseEvent, which is the last setup
            // step; this button sets no IsMoveable value of its own.
            buttonMove = bm;

            state = "GoIndexPage";
            addMouseEvent();
        }


    }
}
