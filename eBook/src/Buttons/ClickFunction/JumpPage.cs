/*
 * Toggles thumbnail browsing by switching the drawing type between Thumb and None. It then opens
 * whichever page-jump view the config selects.
 */
using System.Windows;
using System.Windows.Controls;
using eBook.Model;
using eBook.Utility;

namespace eBook.Buttons.ClickFunction
{
    public class JumpPage : ButtonClick
    {
        public void click() {
			if ( PlayFunction.DrawingType != DrawingType.Thumb ) {
				PlayFunction.DrawingType = DrawingType.Thumb;
			}
			else {
				PlayFunction.DrawingType = DrawingType.None;
			}

			// The view call runs on every click, whichever way the drawing type was toggled.
			if ( Config.newJumpScrollView )
				PlayFunction.CalvaVo.newJumpView();
			else
				PlayFunction.CalvaVo.ThumbView();
        }        
    }
}
