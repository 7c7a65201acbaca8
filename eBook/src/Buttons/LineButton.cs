/*
 * Builds the line-drawing toolbar button. It is an image with a localized tooltip and a
 * UniformToFill stretch, and its clicks go to a LineFunction that works on the given DrawBox. The
 * button is fixed in place and its state string is the name of the Line drawing type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using eBook.Buttons.ClickFunction;
using eBook.Control;
using System.Windows.Interactivity;
using System.Windows.Data;
using eBook.Resources;
using eBook.Utility;
using eBook.Model;

namespace eBook.Buttons
{
    /// <summary>
    /// 按鈕類型-劃線
    /// </summary>
    public class LineButton : ButtonBase
    {
        public LineButton(DrawBox db)
        {
            //button control item
            Button = new Image();
            //tooltip binding
            Binding b = new Binding();
            b.Source = Localization.LineButton;
            b.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, b);
            //button image set
            this.ImageFileName = "btnline";
            //set unpress image
            this.setUnPressImage();
            //固定比例
            (Button as Image).Stretch = Stretch.UniformToFill;
            //click event
            this.behavior.Attach(this.Button);
            // The DrawBox passed in is handed to LineFunction, which is where the drawing happens.
            this.buttonClick = new LineFunction(db);
            // Unlike the hide-mode and zoom-up buttons, this one gets no ButtonMove and is marked
            // as not moveable.
            this.IsMoveable = false;
            // The state is the enum name as a string, so it matches DrawingType.Line by text.
            this.state = DrawingType.Line.ToString();
            this.addMouseEvent();
        }
    }
}
