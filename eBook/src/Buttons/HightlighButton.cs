/*
 * Creates the highlighter tool button: an image with a localized tooltip and the "btnHighlighter"
 * picture, whose click handler is a Highlighter bound to the given DrawBox.
 */
#region 引用
using System.Windows.Controls;
using System.Windows.Media;

using eBook.Control;
using eBook.Utility;
using eBook.Buttons.ClickFunction;
#endregion

namespace eBook.Buttons
{
    /// <summary>
    /// 高亮按钮
    /// </summary>
    public class HightlighButton : ButtonBase
    {
        public HightlighButton(DrawBox db) 
        {
            Button = new Image();

            //============语言版本==============
            System.Windows.Data.Binding b = new System.Windows.Data.Binding();
            b.Source = Resources.Localization.HightlighButton;
            b.Mode = System.Windows.Data.BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, b); 
            //=================================

            ImageFileName = "btnHighlighter";
            setUnPressImage();
            (Button as Image).Stretch = Stretch.Uniform;
            behavior.Attach(Button);
            buttonClick = new Highlighter(db);
            IsMoveable = false;
            // The state is the name of DrawingType.Highlighter. Unlike the toolbar buttons that
            // take a ButtonMove, no ButtonMove is assigned here and the button is fixed in place.
            state = DrawingType.Highlighter.ToString();
            addMouseEvent();
        }
    }
}
