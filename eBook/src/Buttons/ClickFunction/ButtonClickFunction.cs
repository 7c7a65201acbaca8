/*
 * Click handlers for playback and navigation buttons. Stop and Play branch on the current
 * PlayFunction.OpMode and cast the shared PlayController to the control type for that mode; any
 * other mode does nothing. ExamMode and CoverPage pass straight through to PlayFunction.CalvaVo.
 */
using eBook.Utility;
using eBook.Model;
using eBook.Control;


namespace eBook.Buttons.ClickFunction
{
	public class Stop : ButtonClick
	{
		public void click()
		{
			// PlayController must match the mode's control type. Otherwise the as-cast yields null
			// and the call throws NullReferenceException.
			switch (PlayFunction.OpMode)
			{
                case OperationMode.Presentation:
                    ((PlayFunction.PlayController) as PresentationPlayFunctionsControl1).Stop();
					break;
                case OperationMode.Presentation2:
                    ((PlayFunction.PlayController) as DoublePagePlayControl).Stop();
                    break;
                case OperationMode.Practice:
                    ((PlayFunction.PlayController) as PracticePlayFunctionsControl1).Stop();
                    break;
			}
        }
    }

    public class Play : ButtonClick
    {
        public void click()
        {
            switch (PlayFunction.OpMode)
            {
                case OperationMode.Presentation:
                    ((PlayFunction.PlayController) as PresentationPlayFunctionsControl1).Play();
                    break;
                case OperationMode.Presentation2:
                    ((PlayFunction.PlayController) as DoublePagePlayControl).Play();
                    break;
                case OperationMode.Practice:
                    ((PlayFunction.PlayController) as PracticePlayFunctionsControl1).Play();
                    break;
            }
        }
    }

	public class ExamMode : ButtonClick
	{
		public void click()
		{
            PlayFunction.CalvaVo.ExamMode();
		}
	}

	public class CoverPage : ButtonClick
	{
		public void click()
		{
            // Index 0 is the first page.
            PlayFunction.CalvaVo.GoToPage(0);
		}
	}
}
