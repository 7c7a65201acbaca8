/*
 * Two-state switch for showing or hiding an answer hint.
 */
namespace eBook.Utility
{
    public enum AnswerHint
    {
        Show,
        Hidden
    }
}
