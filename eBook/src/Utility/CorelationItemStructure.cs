/*
 * Pairs an identifier string with the AnswerState recorded for it.
 */
namespace eBook.Utility
{
    public struct CorelationItemStructure
    {
        public string Identifier;
        public AnswerState Ans;
    }
}
