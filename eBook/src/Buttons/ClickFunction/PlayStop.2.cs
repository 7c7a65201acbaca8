/*
 * Toggles playback from a button click. When Model.PlayFunction.playState is anything but Playing,
 * it starts playback; otherwise it stops it. The work is done by
 * Model.PlayFunction.PlayController, which is cast to the controller type paired with the current
 * OpMode before Play or Stop is called on it.
 */
using System.Windows.Controls;
using eBook.Utility;
using System.Windows;
using eBook.Control;

namespace eBook.Buttons.ClickFunction
{
    public class PlayStop : ButtonClick
    {

        public void click()
        {
            // Every state other than Playing leads to the Play branch, and only Playing leads to
            // Stop.
            if (Model.PlayFunction.playState != PlayState.Playing)
            {
                switch (Model.PlayFunction.OpMode)
                {
                    // Each case expects PlayController to be the type paired with that mode. An
                    // OpMode not listed matches no case, and the click does nothing.
                    case OperationMode.Presentation:
                        PresentationPlayFunctionsControl1 ppfc = Model.PlayFunction.PlayController as PresentationPlayFunctionsControl1;
                        ppfc.Play();
                        break;
                    case OperationMode.Presentation2:
                        DoublePagePlayControl ppfc2 = Model.PlayFunction.PlayController as DoublePagePlayControl;
                        ppfc2.Play();
                        break;
                    case OperationMode.Practice:
                        PracticePlayFunctionsControl1 practpc = Model.PlayFunction.PlayController as PracticePlayFunctionsControl1;
                        practpc.Play();
                        break;
                }
            }
            else
            {
                // Uses the same pairing of mode to controller type as the Play branch, but calls
                // Stop.
                switch (Model.PlayFunction.OpMode)
                {
                    case OperationMode.Presentation:
                        PresentationPlayFunctionsControl1 ppfc = Model.PlayFunction.PlayController as PresentationPlayFunctionsControl1;
                        ppfc.Stop();
                        break;
                    case OperationMode.Presentation2:
                        DoublePagePlayControl ppfc2 = Model.PlayFunction.PlayController as DoublePagePlayControl;
                        ppfc2.Stop();
                        break;
                    case OperationMode.Practice:
                        PracticePlayFunctionsControl1 practpc = Model.PlayFunction.PlayController as PracticePlayFunctionsControl1;
                        practpc.Stop();
                        break;
                }
            }
        }
    }
}
