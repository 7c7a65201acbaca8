/*
 * Builds the paint/apply button with a localized one-way tooltip, the "btnApply" picture and a
 * PaintFunction handler. Unlike the movable buttons it takes no ButtonMove, so this constructor
 * leaves buttonMove unassigned and sets IsMoveable false.
 */
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

using eBook.Resources;
using eBook.Buttons.ClickFunction;
using eBook.Utility;

namespace eBook.Buttons
{
	public class PaintButton : ButtonBase 
	{
		public PaintButton()
		{
			Button = new Image();
            Binding b = new Binding();
            b.Source = Localization.PaintButton;
            b.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, b);

			ImageFileName = "btnApply";
			setUnPressImage();
			(Button as Image).Stretch = Stretch.Uniform;
			behavior.Attach(Button);
			buttonClick = new PaintFunction();
            IsMoveable = false;
			state = DrawingType.Paint.ToString();

			addMouseEvent();
		}
	}
}
