/*
 * Toggles answer hints: each click flips PlayFunction.AnswerHintSwitch between Show and Hidden,
 * then the play controller redisplays answers.
 */
namespace eBook.Buttons.ClickFunction
{
    using eBook.Model;
    using eBook.Utility;

    public class ShowClue : ButtonClick
    {
        public void click()
        {
            if (PlayFunction.AnswerHintSwitch == AnswerHint.Show)
                PlayFunction.AnswerHintSwitch = AnswerHint.Hidden;
            else
                PlayFunction.AnswerHintSwitch = AnswerHint.Show;

            PlayFunction.PlayController.DisplayAnswer();
        }
    }
}
