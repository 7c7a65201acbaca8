/*
 * Defines the integer codes the sync layer works with, as four enums nested in one holder class:
 * message kinds, error codes, client platforms and payload kinds. Most members carry an explicit
 * value. ScreenSyncErrorCode takes most of its values from position. ScreenSyncMessage gives many
 * values a second name with a different prefix, so those names are equal at runtime and cannot be
 * told apart once cast to the enum.
 */
namespace eBook.Sync
{
    /// <summary>
    /// 列舉型別
    /// 切記 不可刪除 不可隨意修改id 因為改了舊版會不相容 如果要加上去 請繼續往下增加id
    /// not allow delete , and CANNOT modify the current id , you CAN increment the id to adding a new enum member
    /// </summary>
    public class EnumData
    {
        /// <summary>
        /// 訊息列舉
        /// </summary>
        public enum ScreenSyncMessage
        {
            /// <summary>
            /// Unknown is -1, below every other member. default(ScreenSyncMessage) is therefore 0,
            /// which is RequestVerification, not this member.
            /// </summary>
            screenSyncMessageUnknow = -1,
            screenSyncMessageRequestVerification = 0,
            /// <summary>
            /// Values 1 and 2 have no name here, so Enum.IsDefined returns false for them.
            /// </summary>
            screenSyncMessageCloseConnection = 3,
            screenSyncMessageUpdateInfo = 4,
            screenSyncMessageConnectionCheck = 5,
            screenSyncMessageSenderChanged = 6,
            screenSyncMessageRequestReconnection = 7,
            screenSyncMessageInfoLost = 8,
            screenSyncMessageConnectionCheckTimeOut = 9,
            screenSyncMessageUIDValidTime = 10,
            /// <summary>
            /// 11 and 12 exist only under the connectionMessage prefix, even though they sit among
            /// screenSync names.
            /// </summary>
            connectionMessageConnectionSuccess = 11,
            connectionMessageReconnectionSuccess = 12,
            screenSyncMessageGetAllRoomInfo = 100,
            screenSyncMessageGetRoomInfoWithAccount = 101,
            screenSyncMessageRequestEnterRoom = 105,
            screenSyncMessageRequestLeaveRoom = 106,
            screenSyncMessageRequestCloseRoom = 107,
            screenSyncMessageGetAllUserInfo = 110,
            screenSyncMessageRequestSyncState = 111,
            screenSyncMessageSetSyncState = 112,
            screenSyncMessageRequestObserve = 113,
            /// <summary>
            /// From here on, most connectionMessage names repeat a screenSync value. For example,
            /// connectionMessageCloseConnection and screenSyncMessageCloseConnection are both 3. A
            /// switch cannot hold case labels for both names of one value, because that is a
            /// duplicate-label compile error. ToString on such a value may return either name.
            /// </summary>
            connectionMessageRequestVerification = 0,
            connectionMessageCloseConnection = 3,
            connectionMessageUpdateInfo = 4,
            connectionMessageConnectionCheck = 5,
            connectionMessageSenderChanged = 6,
            connectionMessageRequestReconnection = 7,
            connectionMessageInfoLost = 8,
            connectionMessageConnectionCheckTimeOut = 9,
            connectionMessageUIDValidTime = 10,
            /// <summary>
            /// 13 has no screenSync counterpart.
            /// </summary>
            connectionMessageRequestSyncInfo = 13,
            connectionMessageGetAllRoomInfo = 100,
            connectionMessageGetRoomInfoWithAccount = 101,
            connectionMessageRequestEnterRoom = 105,
            connectionMessageRequestLeaveRoom = 106,
            connectionMessageRequestCloseRoom = 107,
            connectionMessageGetAllUserInfo = 110,
            connectionMessageRequestSyncState = 111,
            connectionMessageSetSyncState = 112,
            connectionMessageRequestObserve = 113,
            /// <summary>
            /// 114 also exists only under the connectionMessage prefix.
            /// </summary>
            connectionMessageCheckExistRoomSender = 114,
            /// <summary>
            /// The 200s request one piece of current book state each. 300 and 301 request and set
            /// the state as a whole.
            /// </summary>
            screenSyncMessageRequestBookName = 200,
            screenSyncMessageRequestPageIndex = 201,
            screenSyncMessageRequestBookNote = 202,
            screenSyncMessageRequestScaleMothBoard = 203,
            screenSyncMessageRequestScrollMotherBoard = 204,
            screenSyncMessageRequestScaleAndScrollMotherBoard = 205,
            screenSyncMessageRequestPlayedAnimations = 206,
            screenSyncMessageRequestScreenshot = 207,
            screenSyncMessageRequestBookState = 300,
            screenSyncMessageSetBookState = 301,
            /// <summary>
            /// The 1000s are commands: 1000 and 1001 move between a book and the bookcase, 1010 to
            /// 1018 act on pages, boards, animations and screenshots, and 1100 and 1101 sync notes.
            /// </summary>
            screenSyncMessageOpenBook = 1000,
            screenSyncMessageRetuenBookcase = 1001,
            screenSyncMessagePrevPage = 1010,
            screenSyncMessageNextPage = 1011,
            screenSyncMessageJumpPage = 1012,
            screenSyncMessageScaleMothBoard = 1013,
            screenSyncMessageScrollMotherBoard = 1014,
            screenSyncMessageScaleAndScrollMotherBoard = 1015,
            screenSyncMessagePlayAnimation = 1016,
            screenSyncMessageShowScreenshot = 1017,
            screenSyncMessageHideScreenshot = 1018,
            screenSyncMessageSyncBookNote = 1100,
            screenSyncMessageSyncPageNote = 1101,
            /// <summary>
            /// 1200 to 1202 cover screenshot sync and the switch between the default and image sync
            /// modes. 1300 and 1301 bracket an exam.
            /// </summary>
            screenSyncMessageSyncScreenShot = 1200,
            screenSyncMessageScreenDefaultSyncMode = 1201,
            screenSyncMessageScreenImageSyncMode = 1202,
            screenSyncMessageStartExam = 1300,
            screenSyncMessageEndExam = 1301,
            /// <summary>
            /// Browser requests take 1400 and 1401. The browser actions start at 1450.
            /// </summary>
            browserSyncMessageRequestURL = 1400,
            browserSyncMessageRequestBrowserScroll = 1401,
            browserSyncMessageOpenBrowser = 1450,
            browserSyncMessageCloseBrowser = 1451,
            browserSyncMessageNavigateToURL = 1452,
            browserSyncMessageScrollBrowser = 1453,
            /// <summary>
            /// Stream socket and stream requests run 2001 to 2010. Video open and close are 2015
            /// and 2016, and audio open and close are 2020 and 2021.
            /// </summary>
            streamSyncMessageRequestOpenVideoStreamSocket = 2001,
            streamSyncMessageRequestOpenAudioStreamSocket = 2002,
            streamSyncMessageRequestCloseVideoStreamSocket = 2003,
            streamSyncMessageRequestCloseAudioStreamSocket = 2004,
            streamSyncMessageRequestAllVideoStreamList = 2005,
            streamSyncMessageRequestAllAudioStreamList = 2006,
            streamSyncMessageRequestVideoStream = 2007,
            streamSyncMessageRequestAudioStream = 2008,
            streamSyncMessageRequestCloseVideoStream = 2009,
            streamSyncMessageRequestCloseAudioStream = 2010,
            streamSyncMessageOpenVideoStream = 2015,
            streamSyncMessageCloseVideoStream = 2016,
            streamSyncMessageOpenAudioStream = 2020,
            streamSyncMessageCloseAudioStream = 2021,
            streamSyncMessageRequestAllUserStreamStateInfo = 2050,
            streamSyncMessageReloadAllUserStreamStateInfo = 2051,
            streamSyncMessageRequestSyncState = 2100,
            streamSyncMessageCancelRequestSyncState = 2101,
            /// <summary>
            /// Conversation control uses 2150 to 2154, with reload at 2200.
            /// </summary>
            streamSyncMessageConversationRequest = 2150,
            streamSyncMessageConversationCancel = 2151,
            streamSyncMessageConversationEnd = 2152,
            streamSyncMessageConversationAccept = 2153,
            streamSyncMessageConversationDenied = 2154,
            streamSyncMessageConversationReload = 2200
        }

        /// <summary>
        /// 錯誤代碼
        /// </summary>
        public enum ScreenSyncErrorCode
        {
            /// <summary>
            /// Members without a value count up from 0, so unverifiedConnection is 0 and
            /// requestReconnectionFailed is 8.
            /// </summary>
            unverifiedConnection,
            errorVersion,
            unknowRequest,
            permissionDenied,
            errorRequest,
            xmlError,
            noRoomAvailable,
            noSuchRoomAvailable,
            requestReconnectionFailed,
            /// <summary>
            /// The explicit 10 leaves 9 unused and makes userCountOverLimit 11 and
            /// reconnectionRequestUIDNotFound 12. A new member placed before this line takes 9
            /// without shifting anything. One placed after it renumbers every later member.
            /// </summary>
            noSuchUser = 10,
            userCountOverLimit,
            reconnectionRequestUIDNotFound
        }

        /// <summary>
        /// 平台類型
        /// </summary>
        public enum PlatForm
        {
            /// <summary>
            /// Values run contiguously from 0 to 8, and default(PlatForm) is iPhone.
            /// </summary>
            iPhone = 0,
            iPad = 1,
            AndroidPhone = 2,
            AndroidPad = 3,
            Silverlight = 4,
            Windows8 = 5,
            /// <summary>
            /// The three Html5 members at 6 to 8 are separate values, so a check for Html5 does not
            /// match Html5_iOS or Html5_Android.
            /// </summary>
            Html5 = 6,
            Html5_iOS = 7,
            Html5_Android = 8
        }

        /// <summary>
        /// 訊息內容列舉
        /// </summary>
        public enum MessageDataType
        {
            /// <summary>
            /// Payload kinds fall into groups: 0 to 21, 100, 1000 to 1003 and 10000. A new member
            /// needs an unused id, or it will alias an existing kind.
            /// </summary>
            messageDataTypeScreenSyncMessage = 0,
            /// <summary>
            /// From this member onward, each value up to 21 is set explicitly, with no gaps.
            /// </summary>
            messageDataTypeBookName = 1,
            messageDataTypeSetUID = 2,
            messageDataTypeErrorCode = 3,
            messageDataTypeInstructionSerialNumber = 4,
            messageDataTypeBookSyncMessage = 5,
            messageDataTypeApplicationSyncMessage = 6,
            messageDataTypeUID = 7,
            messageDataTypeBookPageIndex = 8,
            messageDataTypeBrowserSyncMessage = 9,
            messageDataTypePlayedAnimations = 10,
            messageDataTypeScalAndScrollMotherBoard = 11,
            messageDataTypePageNote = 12,
            messageDataTypeBookNote = 13,
            messageDataTypeBrowserURL = 14,
            messageDataTypeBrowserScroll = 15,
            messageDataTypeBookVersion = 16,
            messageDataTypeScreenshotImage = 17,
            messageDataTypeSynScreenCommandBooknameAsTarget = 18,
            messageDataTypeSynScreenCommandUidAsTarget = 19,
            messageDataTypeSynScreenCommandCongestion = 20,
            messageDataTypeSynScreenHeart = 21,
            /// <summary>
            /// 100 is the only user report kind.
            /// </summary>
            messageDataTypeUserReportMessage = 100,
            /// <summary>
            /// 1000 to 1003 cover media streaming: the stream message, hole punching, and the video
            /// and audio payloads.
            /// </summary>
            messageDataTypeMediaStreamMessage = 1000,
            messageDataTypeHolePunching = 1001,
            messageDataTypeVideo = 1002, 
            messageDataTypeAudio = 1003,
            /// <summary>
            /// The trailing comma after the last member is legal C# and has no effect on values.
            /// </summary>
            messageDataTypeConnectionMessage = 10000,
        }
    }
}
