/*
 * Toggles the drawing toolbox open or closed, using the first or second toolbox depending on
 * Config.IsUseDrawBoxV2. Opening also selects a default drawing type and records the box state.
 * Closing only hides the box and records it as closed, so the current drawing type is kept.
 */
using eBook.Model;

namespace eBook.Buttons.ClickFunction {
	public class DrawToolBoxFunction : ButtonClick {
		public void click() {
			if ( Utility.Config.IsUseDrawBoxV2 == false ) {
				if ( PlayFunction.DrawBox.Visibility == System.Windows.Visibility.Visible ) {
					PlayFunction.DrawBox.Visibility = System.Windows.Visibility.Collapsed;
					PlayFunction.drawBoxState = Utility.DrawBoxState.DrawBoxClose;
				}
				else {
					// The first toolbox opens with Brush selected, while the second opens with
					// RedBrush.
					PlayFunction.DrawingType = Utility.DrawingType.Brush;

					PlayFunction.DrawBox.Visibility = System.Windows.Visibility.Visible;
					PlayFunction.drawBoxState = Utility.DrawBoxState.DrawBoxOpen;
				}
			}
			else {
				if ( PlayFunction.DrawBoxV2.Visibility == System.Windows.Visibility.Visible ) {
					PlayFunction.DrawBoxV2.Visibility = System.Windows.Visibility.Collapsed;
					PlayFunction.drawBoxState = Utility.DrawBoxState.DrawBoxClose;
				}
				else {
					PlayFunction.DrawingType = Utility.DrawingType.RedBrush;

					PlayFunction.DrawBoxV2.Visibility = System.Windows.Visibility.Visible;
					PlayFunction.drawBoxState = Utility.DrawBoxState.DrawBoxOpen;
				}
			}
		}
	}
}
