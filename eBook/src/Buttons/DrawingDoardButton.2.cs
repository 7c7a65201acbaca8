/*
 * Image button for the drawing board with a localized tooltip bound one way, whose click runs
 * DrawingBoardFunction. Constructing it also resets the shared PlayFunction.DrawingBoardState to
 * DrawingBoardClose.
 */
using eBook.Buttons.ClickFunction;
using System.Windows.Controls;
using eBook.Utility;
using System.Windows.Data;
using eBook.Resources;
using eBook.Model;

namespace eBook.Buttons
{
    public class DrawingDoardButton : ButtonBase
    {
        public DrawingDoardButton(ButtonMove bm)
        {
            this.Button = new Image();
            Binding tool = new Binding()
            {
                Source = Localization.DrawingDoardButton,
                Mode = System.Windows.Data.BindingMode.OneWay
            };
            this.Button.SetBinding(ToolTipService.ToolTipProperty, tool);
            // Each new instance writes DrawingBoardClose into the shared state, so creating this
            // button also overwrites a board state that was open before.
            PlayFunction.DrawingBoardState = DrawingBoardState.DrawingBoardClose;

            this.setUnPressImage();
            (this.Button as Image).Stretch = System.Windows.Media.Stretch.Uniform;
            this.behavior.Attach(this.Button);
            this.buttonClick = new DrawingBoardFunction();

            this.buttonMove = bm;
            this.state = "DrawingBoard";
            // Mouse events are hooked last, after the click handler, ButtonMove and state have
            // been assigned.
            this.addMouseEvent();
        }
    }
}
