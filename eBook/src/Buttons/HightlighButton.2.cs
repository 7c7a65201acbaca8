/*
 * Image-based toolbar button for the highlighter. Its tooltip is bound one-way to a localized
 * string, and its click action is a Highlighter bound to the DrawBox passed in. Its state is the
 * Highlighter drawing type name.
 */
using System.Windows.Controls;

using eBook.Control;
using eBook.Utility;
using System.Windows.Data;
namespace eBook.Buttons
{
    public class HightlighButton : ButtonBase
    {
        //Construtor
        public HightlighButton(DrawBox db)
            : base()
        {
            

            this.Button = new Image();
            Binding bindtool = new Binding();
            bindtool.Source = Resources.Localization.HightlighButton;
            bindtool.Mode = System.Windows.Data.BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, bindtool);
            this.ImageFileName = "btnHighlighter";
            this.setUnPressImage();
            (this.Button as Image).Stretch = System.Windows.Media.Stretch.UniformToFill;
            this.behavior.Attach(this.Button);
            buttonClick = new ClickFunction.Highlighter(db);  
            // This button is made non-moveable, unlike the buttons here that are given a
            // ButtonMove.
            this.IsMoveable = false;
            this.state = eBook.Utility.DrawingType.Highlighter.ToString();
            this.addMouseEvent();
        }
    }
}
