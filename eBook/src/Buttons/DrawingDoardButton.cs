/*
 * Builds the drawing-board toolbar button: an Image with a one-way localized tooltip, the
 * DrawingBoardFunction click handler, the given ButtonMove and the DrawingBoard state name, with
 * press effects added last.
 */
using System.Windows.Data;
using eBook.Buttons.ClickFunction;
using eBook.Utility;
using eBook.Resources;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Interactivity;
using eBook.Model;

namespace eBook.Buttons
{
    public class DrawingDoardButton : ButtonBase
    {
        public DrawingDoardButton(ButtonMove bm)
            : base()
        {
            this.Button = new Image();

            Binding bd = new Binding();

            bd.Source = Localization.DrawingDoardButton;
            bd.Mode = BindingMode.OneWay;
            this.Button.SetBinding(ToolTipService.ToolTipProperty, bd);
            // Each new instance puts the shared PlayFunction drawing-board state back to closed.
            PlayFunction.DrawingBoardState = Utility.DrawingBoardState.DrawingBoardClose;
            ImageFileName = "btnDrawingBoard";
            setUnPressImage();
            (this.Button as Image).Stretch = Stretch.Fill;

            behavior.Attach(this.Button);

            buttonClick = new DrawingBoardFunction();

            buttonMove = bm;

            state = OperationMode.DrawingBoard.ToString();

            //按壓效果
            addMouseEvent();
        }

    }
}
