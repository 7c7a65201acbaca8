/*
 * Button click handlers for playback, exit and erasing. Stop and Play first record the requested
 * state in PlayFunction.InitialPlayState, then cast PlayFunction.PlayController to the controller
 * type that matches PlayFunction.OpMode and call it. ExitEbook hands exit to PlayFunction.CalvaVo.
 * Erase toggles between erase drawing and object selection based on the Erase button's pressed
 * state.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.IO.IsolatedStorage;
using System.Json;
using eBook;
using eBook.Model;
using eBook.Control;
namespace eBook.Buttons.ClickFunction
{
    public class Stop : ButtonClick
    {       
        public void clickaction()
        {          
            // Only the Presentation, Presentation2 and Practice modes are handled; any other mode
            // leaves playback untouched.
            switch (PlayFunction.OpMode)
            {
                case Utility.OperationMode.Presentation:      
                    (PlayFunction.PlayController as PresentationPlayFunctionsControl1).Stop();
                    break;
                case Utility.OperationMode.Presentation2:
                    (PlayFunction.PlayController as DoublePagePlayControl).Stop();
                    break;
                case Utility.OperationMode.Practice:
                    (PlayFunction.PlayController as PracticePlayFunctionsControl1).Stop();
                    break;
            }
           
        }
          
        public void click()
        {           
            // The state is stored before dispatch, so it is kept even when the mode matches no
            // case.
            PlayFunction.InitialPlayState = Utility.PlayState.Stopped;
            clickaction();
        }
    }
    public class Play : ButtonClick
    {

        public void clickaction()
        {
            // With no controller yet, nothing is played, but click has already recorded Playing as
            // the initial state.
            if (PlayFunction.PlayController != null)
            {
                switch (PlayFunction.OpMode)
                {
                   
                    case Utility.OperationMode.Presentation:
                        (PlayFunction.PlayController as PresentationPlayFunctionsControl1).Play();
                        break;
                    case Utility.OperationMode.Presentation2:
                        (PlayFunction.PlayController as DoublePagePlayControl).Play();
                        break;
                     case Utility.OperationMode.Practice:
                        (PlayFunction.PlayController as PracticePlayFunctionsControl1).Play();
                        break;
                   
                }
           
            }
        }

        public void click()
        {
            PlayFunction.InitialPlayState = Utility.PlayState.Playing;
            clickaction();
        }
    }
    public class ExitEbook : ButtonClick
    {
        public void click()
        {
           

            PlayFunction.CalvaVo.PrepareToExit();
        }
    }
    public class Erase : ButtonClick
    {
        private bool switchon=false;
        public void click()
        {
            // The pressed flag is read again on each click, so switchon never carries a value over
            // from an earlier click.
            switchon = ButtonController.Controller.GetButton(Utility.DrawingType.Erase.ToString()).isPressed;
            if (!switchon)
            {
                // Not pressed: erase mode is switched on, object insertion is cancelled and the
                // book is refreshed.
                PlayFunction.DrawingType=eBook.Utility.DrawingType.Erase;
                PlayFunction.ScreenOpState=eBook.Utility.ScreenOpState.Normal;
                PlayFunction.objectInsertType=eBook.Utility.ObjectInsertType.None;
                PlayFunction.BookRefreshMethod();
            }
            else
            {
                // Pressed: drawing stops, selection mode returns and any drag in progress is
                // cleared.
                PlayFunction.ScreenOpState=eBook.Utility.ScreenOpState.ObjectSelecting;
                PlayFunction.DrawingType=eBook.Utility.DrawingType.None;
                Utility.GlobalSetting.IsDraging=false;
                PlayFunction.resetDragingValue();
            }
        }
    }
}
