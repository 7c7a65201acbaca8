/*
 * Builds the favorites toolbar button: an Image with a tooltip bound one-way to the localized text
 * and the "myfavorite" picture. It uses a MyFavoriteFunction click handler, is movable, and has
 * the state "MyFavorite".
 */
using System.Windows.Controls;
using System.Windows.Data;

using eBook.Resources;
using eBook.Buttons.ClickFunction;

namespace eBook.Buttons
{
	public class MyFavoriteButton : ButtonBase 
	{
		public MyFavoriteButton(ButtonMove bm)
		{
			Button = new Image();
            Binding b = new Binding();
            b.Source = Localization.MyFavoriteButton;
            b.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, b);

			ImageFileName = "myfavorite";
			setUnPressImage();
			(Button as Image).Stretch = System.Windows.Media.Stretch.Uniform;
			behavior.Attach(Button);
            buttonClick = new MyFavoriteFunction();
            IsMoveable = true;
            state = "MyFavorite";
            buttonMove = bm;

            // Runs after every field above has been set.
            addMouseEvent();
		}
	}
}
