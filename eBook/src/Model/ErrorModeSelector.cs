/*
 * Enumerates five error modes, from KeyWord as 0 to NoErrorMsg as 4.
 */
namespace eBook.Model
{
    public enum ErrorModeSelector
    {
        KeyWord,
        FileLink,
        ErrorMessageBySelf,
        Default,
        NoErrorMsg
    }
}
