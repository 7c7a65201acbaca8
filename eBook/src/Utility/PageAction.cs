namespace eBook.Utility
{
    /// <summary>
    /// The page actions that PlayControlBase.ArisePageActionEvent hands to the host under a
    /// four-letter code. PageAction and PageActionV2 are cast to int in one switch there, so no
    /// value may stand in both. The values are the codes the callers raise: a turn to the next
    /// page 1, to the previous -1, a go-to 0, the scale 1013, the shift 1014, both 1015, the
    /// added notes of the book 100 and of a page 101, joining and leaving the synchronised
    /// reading -71 and -72, the video sync -73, an exam's start 1300 and end 1301.
    /// </summary>
    public enum PageAction
    {
        /// <summary>"goto": the slice index the book went to.</summary>
        GoTo = 0,
        /// <summary>"pgna": every note added to the book, as XML.</summary>
        NextPages = 100,
        /// <summary>"pgnt": the notes added to the current page, as XML.</summary>
        PreviousPages = 101
    }

    public enum PageActionV2
    {
        /// <summary>"sybt": this reader joins the synchronised reading.</summary>
        SyncMessage = -71,
        /// <summary>"nosy": this reader leaves the synchronised reading.</summary>
        SyncNoticeMessage = -72,
        /// <summary>"syvb": the video of the synchronised reading is switched.</summary>
        SyncVideoSection = -73,
        /// <summary>"pani": raised by no caller; a value of its own.</summary>
        CameraOperation = -74,
        /// <summary>"nxpg"</summary>
        NextPage = 1,
        /// <summary>"prpg"</summary>
        PrviousPage = -1,
        /// <summary>"scal": the scale of the page.</summary>
        ScreenLayoutModeV5 = 1013,
        /// <summary>"shft": the shift of the page, as "{x,y}".</summary>
        ScreenLayoutModeHalfV5 = 1014,
        /// <summary>"scsh": scale and shift, as "scale;shift".</summary>
        ScreenLayoutModeAsyncV5 = 1015,
        /// <summary>"stae": an exam starts, as "examUID;slice".</summary>
        FeedBackState = 1300,
        /// <summary>"ende": the exam ends.</summary>
        FeedBackEnd = 1301
    }

    /// <summary>
    /// The page turn that the practice controller reports: a go-to the new slice index.
    /// </summary>
    public enum DoPageAction
    {
        PageTurn = (int)PageAction.GoTo
    }

    /// <summary>
    /// The Connect button's requests to the host: join or leave the synchronised reading.
    /// </summary>
    public enum CommandType
    {
        UserAddSyncPlay = (int)PageActionV2.SyncMessage,
        UserQuitSyncPlay = (int)PageActionV2.SyncNoticeMessage
    }

    /// <summary>
    /// The exam commands of the teacher's exam board.
    /// </summary>
    public enum Action201SubId
    {
        StartEXam = (int)PageActionV2.FeedBackState
    }
}
