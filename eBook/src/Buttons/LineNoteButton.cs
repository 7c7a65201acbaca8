/*
 * Image-based toolbar button for line notes. Its tooltip is bound one-way to a localized string,
 * its click action is a LineNote, and its state is "LineNote".
 */
using System.Windows.Controls;
using eBook.Control;

using System.Windows.Data;
using eBook.Buttons.ClickFunction;
namespace eBook.Buttons
{
    public class LineNoteButton : ButtonBase
    {
        //Construtor
        public LineNoteButton(ButtonMove bm)
            : base()
        {

            Button=new Image();
            Binding bindtool = new Binding();
            bindtool.Source = Resources.Localization.LineNoteButton;
            bindtool.Mode = System.Windows.Data.BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, bindtool);
            this.ImageFileName = "btnExam";
            this.setUnPressImage();
            (this.Button as Image).Stretch = System.Windows.Media.Stretch.UniformToFill;
            this.behavior.Attach(this.Button);
            buttonClick = new LineNote();
            buttonMove = bm;
            state = "LineNote";
            // Marks the button's image as changeable, which the other buttons here do not set.
            this.IsImageChangeable = true;
            this.addMouseEvent();
        }
    }
}
