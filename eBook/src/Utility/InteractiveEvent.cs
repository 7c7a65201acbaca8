using eBook.Sync;

namespace eBook.Utility
{
    /// <summary>
    /// Codes of what the reader does to the page, for PlayControlBase.ArisePageActionEvent.
    /// </summary>
    public static class InteractiveEvent
    {
        /// <summary>
        /// The page's shift after a zoom, as "{x,y}": the same code as the shift sent alone.
        /// </summary>
        public const int CLIENT_SCALE_VALUE = (int)EnumData.ScreenSyncMessage.screenSyncMessageScrollMotherBoard;
    }
}
