namespace eBook.Model
{
    /// <summary>
    /// The screen the answering record (operation record) is shown on, once the reading screen
    /// has launched it.
    /// </summary>
    public static class OperationStateRecord
    {
        public static OperationStateRecordDisplay Display;
    }

    /// <summary>
    /// A screen that shows the answering record and starts the answering when asked.
    /// </summary>
    public interface OperationStateRecordDisplay
    {
        void StartOperation();
    }
}
