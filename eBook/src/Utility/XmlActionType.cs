using eBook.Sync;

namespace eBook.Utility
{
    /// <summary>
    /// Action codes by group (ac + Pg page, Sc screenshot, Te exam), given as int so they go
    /// straight to PlayControlBase.ArisePageActionEvent or into a DataPackageFormat as its
    /// screen-sync command. Where a code has a screen-sync message, it is that message's id.
    /// </summary>
    public static class XmlActionType
    {
        /// <summary>
        /// A student starts answering the exam on the current slice; an id of its own after the
        /// exam's start and end.
        /// </summary>
        public const int acTe_StudentStartEdit = (int)EnumData.ScreenSyncMessage.screenSyncMessageEndExam + 1;

        /// <summary>
        /// Scale and shift of the page together, as "scale;shift".
        /// </summary>
        public const int acPg_SyncScaleAndMove = (int)EnumData.ScreenSyncMessage.screenSyncMessageScaleAndScrollMotherBoard;

        public const int acSc_ScreenShot = (int)EnumData.ScreenSyncMessage.screenSyncMessageShowScreenshot;
        public const int acSc_HideScreenShot = (int)EnumData.ScreenSyncMessage.screenSyncMessageHideScreenshot;
        public const int acSc_RequestScreenShot = (int)EnumData.ScreenSyncMessage.screenSyncMessageRequestScreenshot;
    }
}
