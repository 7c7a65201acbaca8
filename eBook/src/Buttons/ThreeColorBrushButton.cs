/*
 * Brush toolbar button shown as a uniformly stretched image with a one-way bound, localized
 * tooltip. Its state is the Brush drawing-type name, the same name form that Erase.click passes to
 * GetButton. No click or move handler is assigned in this constructor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using eBook.Buttons;
using eBook.Resources;

namespace eBook.Buttons
{
   public class ThreeColorBrushButton : ButtonBase
    {
       public ThreeColorBrushButton()
       {
         
           Button = new Image();
             Binding a = new Binding();
             a.Source = global::eBook.Resources.Localization.BrushButton;
			 a.Mode=BindingMode.OneWay;
             Button.SetBinding(ToolTipService.ToolTipProperty, a);
		  
		  ImageFileName = "btnBrush";  
         
           
         
           setUnPressImage();

           (Button as Image).Stretch = Stretch.Uniform;
           behavior.Attach(Button);
           state = Utility.DrawingType.Brush.ToString();
           addMouseEvent();
       }


    }
}
