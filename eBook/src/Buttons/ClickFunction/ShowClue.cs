/*
 * Flips whether answer hints are shown, then has the play controller redisplay the answers under
 * the new setting.
 */
using eBook.Model;
using eBook.Utility;

namespace eBook.Buttons.ClickFunction {
	public class ShowClue : ButtonClick {
		public void click() {
			if (PlayFunction.AnswerHintSwitch == AnswerHint.Show) {
				PlayFunction.AnswerHintSwitch = AnswerHint.Hidden;
			}
			else {
				PlayFunction.AnswerHintSwitch = AnswerHint.Show;
			}
			PlayFunction.PlayController.DisplayAnswer();
		}
	}
}
