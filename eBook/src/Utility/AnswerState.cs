/*
 * Marks an answer as Correct, Incorrect or Idle; CorelationItemStructure stores one per item.
 */
namespace eBook.Utility
{
    /// <summary>
    /// 回答狀態
    /// </summary>
    public enum AnswerState
    {       
        Correct,
        Incorrect,
        Idle
    }
}
