/*
 * Click action that toggles playback: when the shared play state is anything but Playing it starts
 * the controller for the current operation mode, and otherwise it stops it. The controller held in
 * PlayFunction.PlayController is cast to the control type that matches OpMode, and
 * InitialPlayState is updated before each call.
 */
using System.Windows.Controls;
using eBook.Control;
using eBook.Model;
using eBook.Utility;

namespace eBook.Buttons.ClickFunction
{
    public class PlayStop : ButtonClickBase
    {
        public override void click()
        {
            // Base click handling runs first.
            base.click();
            
            // 開始 / 暫停 演示
            if (eBook.Model.PlayFunction.playState != eBook.Utility.PlayState.Playing)
            {
                eBook.Model.PlayFunction.InitialPlayState = eBook.Utility.PlayState.Playing;

                // Only the three listed modes start playback; any other OpMode changes only
                // InitialPlayState.
                switch (eBook.Model.PlayFunction.OpMode)
                {
                    case OperationMode.Presentation:
                        (PlayFunction.PlayController as eBook.Control.PresentationPlayFunctionsControl1).Play();
                        break;
                    case OperationMode.Presentation2:
                        (PlayFunction.PlayController as DoublePagePlayControl).Play();
                        break;                        
                    case OperationMode.Practice:
                        (PlayFunction.PlayController as PracticePlayFunctionsControl1).Play();
                        break;
                }
            }
            else
            {
                eBook.Model.PlayFunction.InitialPlayState = eBook.Utility.PlayState.Stopped;

                // In express mode every procedure slice of the current project shows its hints
                // before the controller is stopped.
                if (Config.IsUsingExpressMode)
                {
                    var project = PlayFunction.CalvaVo.GetCurrentProject() as DefaultProject;
                    for (int i = 0; i < project.ProcedureList.ProcedureSlice.Count; i++)
                        project.ProcedureList.ProcedureSlice[i].ShowHints();
                }
                
                // Same mode-to-controller mapping as above, calling Stop instead of Play.
                switch (eBook.Model.PlayFunction.OpMode)
                {
                    case OperationMode.Presentation:
                        (PlayFunction.PlayController as eBook.Control.PresentationPlayFunctionsControl1).Stop();
                        break;
                    case OperationMode.Presentation2:
                        (PlayFunction.PlayController as DoublePagePlayControl).Stop();
                        break;                      
                    case OperationMode.Practice:
                        (PlayFunction.PlayController as PracticePlayFunctionsControl1).Stop();
                        break;
                }
            }
        }
    }
}
