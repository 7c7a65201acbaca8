/*
 * Defines three toolbar buttons that follow the same steps: build an Image as the visible face,
 * bind its tooltip one-way to a localized resource string, choose an image file name, show the
 * unpressed image, attach the behavior, hand clicks to a ClickFunction object and then wire mouse
 * events. The state string is the name ToolBarSetting writes when it saves a toolbar and switches
 * on when it rebuilds one. JumpPage and Printer are recreated from that name, while DeleteTextBox
 * has no case there and is built around a single text object instead.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using eBook.Buttons;
using eBook.Utility;
using eBook.Buttons.ClickFunction;

namespace eBook.Buttons
{
    public class JumpPageButton : ButtonBase
    {
        public JumpPageButton(ButtonMove bm)
        {
            Button = new System.Windows.Controls.Image();
            Binding Tooltip = new Binding();
            Tooltip.Source = Resources.Localization.JumpPageButton;
            Tooltip.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, Tooltip);
            // Must match the "JumpPage" case in ToolBarSetting.LoadToolBarSetting, or a saved
            // toolbar drops this button on reload.
            state = "JumpPage";
            ImageFileName = "btnjumpto";
            setUnPressImage();

            (Button as System.Windows.Controls.Image).Stretch = Stretch.Uniform;
            behavior.Attach(Button);

            // Keeps the ButtonMove that ToolBarSetting passes to every button it builds.
            buttonMove = bm;

            buttonClick = new ClickFunction.JumpPage();
            addMouseEvent();
        }

    }

    public class PrinterButton : ButtonBase
    {
        public PrinterButton(ButtonMove bm)
        {
            Button = new Image();
            Binding Tooltip = new Binding();
            Tooltip.Source = Resources.Localization.PrinterButton;
            Tooltip.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, Tooltip);
            // Saved under, and matched by, the "Printer" case in ToolBarSetting.
            state = "Printer";
            ImageFileName = "btnPrinting";
            setUnPressImage();

            (Button as System.Windows.Controls.Image).Stretch = Stretch.Uniform;
            behavior.Attach(Button);

            buttonMove = bm;
            buttonClick = new ClickFunction.Printer();

            addMouseEvent();
        }

        private void PrintEveneClose(object sender, EventArgs e)
        {
            setUnPressImage();
        }

    }

    public class DeleteTextBoxButton : ButtonBase
    {
        /// <summary>
        /// Both overloads build the same button and differ only in which text object type is handed
        /// to DeleteTextBox.
        /// </summary>
        public DeleteTextBoxButton(eBook.Model.TextObjectV2 textObject)
        {
            Button = new System.Windows.Controls.Image();
            Binding Tooltip = new Binding();
            Tooltip.Source = Resources.Localization.DeleteTextBoxButton;
            Tooltip.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, Tooltip);
            ImageFileName = "btndeleteall";
            setUnPressImage();

            (Button as System.Windows.Controls.Image).Stretch = Stretch.Uniform;
            behavior.Attach(Button);

            buttonClick = new ClickFunction.DeleteTextBox(textObject);
            // Cannot be dragged, and unlike the toolbar buttons above it takes no ButtonMove.
            IsMoveable = false;
            state = "DeleteTextBox";

            addMouseEvent();
        }

        public DeleteTextBoxButton(eBook.Model.TextObjectV3 textObject)
        {
            Button = new System.Windows.Controls.Image();
            Binding Tooltip = new Binding();
            Tooltip.Source = Resources.Localization.DeleteTextBoxButton;
            Tooltip.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, Tooltip);
            ImageFileName = "btndeleteall";
            setUnPressImage();

            (Button as System.Windows.Controls.Image).Stretch = Stretch.Uniform;
            behavior.Attach(Button);

            buttonClick = new ClickFunction.DeleteTextBox(textObject);
            IsMoveable = false;
            state = "DeleteTextBox";

            addMouseEvent();
        }
    }
}
