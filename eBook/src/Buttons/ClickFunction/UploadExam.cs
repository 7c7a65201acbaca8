/*
 * Click handler that creates a new QuizTypeSelector on each click and shows it.
 */
using eBook.Control;

namespace eBook.Buttons.ClickFunction
{
    public class UploadExam : ButtonClick
    {
        public void click()
        {
            QuizTypeSelector uploadExam = new QuizTypeSelector();
            uploadExam.Show();
    
        }
    }
}
