/*
 * Zoom-ratio click handler that ignores repeat clicks for half a second, then asks the canvas to
 * change its scale ratio when PlayFunction allows it.
 */
using eBook.Model;
using System;
using System.Windows.Threading;

namespace eBook.Buttons.ClickFunction
{
    public class ClickZoomFunction:ButtonClick
    {
        ButtonBase buttonbase;
        bool enableclick = true;
        DispatcherTimer myDispatcherTimer = new DispatcherTimer();
        public ClickZoomFunction(ButtonBase bb)
        {
            buttonbase = bb;
        }

        public void click()
        {
            // The lock is taken and the 500 ms timer started before the permission check, so even
            // a refused click blocks the next one for half a second.
            if (enableclick)
            {
                enableclick = false;
                myDispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
                myDispatcherTimer.Tick += (ssender, ee) =>
                {
                    myDispatcherTimer.Stop();
                    enableclick = true;
                };
                myDispatcherTimer.Start();

                if (!PlayFunction.CanChangeRaioAndLayoutState)
                    return;
                else
                    PlayFunction.CalvaVo.ChangeScaleRario();
            }
        }

    }
}
