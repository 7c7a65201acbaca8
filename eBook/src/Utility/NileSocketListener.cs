namespace eBook.Utility
{
    /// <summary>
    /// The host's socket listener of the synchronised reading. Its answer to command 112 is this
    /// reader's part, as a big-endian integer: none, the one who leads or one who follows.
    /// </summary>
    public static class NileSocketListener
    {
        public enum connectStatus
        {
            None = 0,
            Master = 1,
            Receiver = 2
        }
    }
}
