/*
 * Toggles screenshot mode: ScreenShot becomes None and any other value becomes ScreenShot. The
 * screenshot button grid is then shown after setText, or collapsed, to match the new mode.
 */
using System.Windows;

namespace eBook.Buttons.ClickFunction
{
    public class ScreenShotFunction : ButtonClick
    {
        public void click()
        {
            if (Model.PlayFunction.screenShotType == Utility.DrawingType.ScreenShot)
            {
                Model.PlayFunction.screenShotType = Utility.DrawingType.None;
            }
            else
            {
                Model.PlayFunction.screenShotType = Utility.DrawingType.ScreenShot;
            }

            if (Model.PlayFunction.screenShotType == Utility.DrawingType.ScreenShot)
            {
                Model.PlayFunction.CalvaVo.ScreenShotButtonBoardControl.setText();
                Model.PlayFunction.CalvaVo.ScreenShotButtonGrid.Visibility = Visibility.Visible;
            }
            else
            {
                Model.PlayFunction.CalvaVo.ScreenShotButtonGrid.Visibility = Visibility.Collapsed;
            }

            // The music-record grid is collapsed on every toggle, whether screenshot mode was
            // turned on or off.
            if (Model.PlayFunction.CalvaVo.MusicRecodeGrid.Visibility == Visibility.Visible)
            {
                Model.PlayFunction.CalvaVo.MusicRecodeGrid.Visibility = Visibility.Collapsed;
            }

            Model.PlayFunction.resetDragingValue();
        }
    }
}
