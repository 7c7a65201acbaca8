/*
 * Lists four operating modes: two presentation variants, practice and single page turn.
 */
namespace eBook.Utility
{
    public enum OperationMode
    {
        Presentation2,
        Presentation,
        Practice,
        SinglePageTurn
    }
}
