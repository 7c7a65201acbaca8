/*
 * Builds the toolbox button and the panel it opens. The panel is a 410 by 415 ToolBox at left 150,
 * top 100, holding a WrapPanel of 50 by 50 cells, and it is added collapsed to
 * CalvaVo.ToolBar.Center. A ToolBoxFunction click handler toggles the panel, and the constructor
 * resets PlayFunction.toolBoxState to closed to match.
 */
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Data;
using eBook.Buttons.ClickFunction;
using eBook.Model;
using eBook.Control;
using System.Windows;
using System.Windows.Interactivity;
using eBook.Utility;


namespace eBook.Buttons
{
    //工具箱
    public class ToolBoxButton : ButtonBase
    {
        /// <summary>
        /// toolBox and Box are static, so each new ToolBoxButton replaces them for all code that
        /// reads them through the class. The earlier panel stays in ToolBar.Center.
        /// </summary>
        public static eBook.Control.ToolBox toolBox;
        public int BoxColNum;
        public int BoxRowNum;
        public static WrapPanel Box;

        public ToolBoxButton(ButtonMove bm)
        {
            Button = new System.Windows.Controls.Image();
            Binding myBinding = new Binding();
            myBinding.Source = eBook.Resources.Localization.ToolBoxButton;
            myBinding.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, myBinding);
            this.ImageFileName = "ToolBox";
            setUnPressImage();
            ((Image)Button).Stretch = System.Windows.Media.Stretch.Uniform;
            base.behavior.Attach(Button);

            toolBox = new eBook.Control.ToolBox();
            toolBox.Width = 410;
            toolBox.Height = 415;
            toolBox.SetValue(Canvas.TopProperty, 100.0);
            toolBox.SetValue(Canvas.LeftProperty, 150.0);

            ToolBoxButton.Box = new WrapPanel();
            Box.ItemHeight = 50;
            Box.ItemWidth = 50;
            Box.Tag = "5";
            toolBox.blackboard.Children.Add(Box);
            toolBox.Visibility = Visibility.Collapsed;
            CalvaVo.ToolBar.Center.Children.Add(toolBox);

            buttonClick = new ToolBoxFunction(toolBox);
            this.buttonMove = bm;
            Model.PlayFunction.toolBoxState = eBook.Utility.ToolBox.ToolBoxClose;
            // The state string and PlayFunction.toolBoxState both start at ToolBoxClose, matching
            // the panel being collapsed above.
            this.state = eBook.Utility.ToolBox.ToolBoxClose.ToString();
            this.InToolBoxable = false;
            addMouseEvent();
        }
    }
}
