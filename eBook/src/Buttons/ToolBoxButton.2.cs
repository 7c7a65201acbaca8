/*
 * Builds the toolbox toggle button and creates the toolbox panel that the button controls. The
 * constructor fills the static toolBox and Box fields, adds the toolbox hidden to
 * CalvaVo.ToolBar.Center, and hands it to ToolBoxFunction as the click action.
 * PlayFunction.toolBoxState and state both start at ToolBoxClose.
 */
namespace eBook.Buttons
{
    using eBook.Buttons.ClickFunction;
    using eBook.Control;
    using eBook.Model;
    using eBook.Utility;
    using System;
    using System.Windows.Controls;

    public class ToolBoxButton : ButtonBase
    {
        /// <summary>
        /// Static fields, so each new ToolBoxButton replaces toolBox and Box and adds one more
        /// panel to the toolbar centre.
        /// </summary>
        public static eBook.Control.ToolBox toolBox;
        public int BoxColNum;
        public int BoxRowNum;
        public static WrapPanel Box;

        public ToolBoxButton(ButtonMove bm)
        {
            this.Button = new Image();
            var bind = new System.Windows.Data.Binding()
            {
                Source = Resources.Localization.ToolBoxButton,
                Mode = System.Windows.Data.BindingMode.OneWay
            };
            Button.SetBinding(ToolTipService.ToolTipProperty, bind);

            this.ImageFileName = "ToolBox";
            this.setUnPressImage();
            (this.Button as System.Windows.Controls.Image).Stretch = System.Windows.Media.Stretch.UniformToFill;

            this.behavior.Attach((System.Windows.DependencyObject)this.Button);
            toolBox = new eBook.Control.ToolBox();
            toolBox.Width = 410;
            toolBox.Height = 310;
            toolBox.SetValue(System.Windows.Controls.Canvas.TopProperty, (Double)100);
            toolBox.SetValue(System.Windows.Controls.Canvas.LeftProperty, (Double)150);

            Box = new System.Windows.Controls.WrapPanel();
            // The WrapPanel lays its children out in 50 by 50 cells inside toolBox.blackboard.
            Box.ItemHeight = 50;
            Box.ItemWidth = 50;
            Box.Tag = "5";
            toolBox.blackboard.Children.Add(Box);

            // The panel is collapsed before it is added, so it starts hidden, matching the
            // ToolBoxClose state set below.
            toolBox.Visibility = System.Windows.Visibility.Collapsed;
            CalvaVo.ToolBar.Center.Children.Add(toolBox);
            this.buttonClick = new ToolBoxFunction(toolBox);
            this.buttonMove = bm;
            PlayFunction.toolBoxState = eBook.Utility.ToolBox.ToolBoxClose;
            this.state = (eBook.Utility.ToolBox.ToolBoxClose).ToString();
            this.InToolBoxable = false;
            this.addMouseEvent();
        }
    }
}
