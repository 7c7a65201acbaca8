/*
 * Enums shared across the Utility namespace: launch and operation modes, drawing tools, layout,
 * cursors, answer state, insert types and popup toolbars. None carries a Flags attribute, and
 * every one numbers its members upward from 0.
 */
namespace eBook.Utility
{
    public enum LaunchMode
    {
        Normal,
        Learning,
        Operating,
        AuthorMode,
        Cloud,
        Complex,
    }

    public enum LaunchFrom
    {
        LocalFile,
        Platform,
    }

    /// <summary>
    /// Presentation2 comes first, so it is 0 and Presentation is 1; any integer cast of these
    /// values depends on this order.
    /// </summary>
    public enum OperationMode
    {
        Presentation2,
        Presentation,
        Practice,
        Practice2,
        SinglePageTurn,
        UnLoaded,
        DrawingBoard,
        ForegroundVolume,
        Printer,
        StartDiscuss,
        UploadDiscussResult,
        UploadDiscussionSubject,
        ZoomIO,
        Summary
    }

    /// <summary>
    /// Twenty-three tools; None is 0, and Text1 (7) sits right after Text (6).
    /// </summary>
    public enum DrawingType
    {
        None,
        Line,
        Arrow,
        Brush,
        Rectangle,
        Ellipse,
        Text,
        Text1,
        Thumb,
        Erase,
        Attachment,
        Media,
        Highlighter,
        RedBrush,
        BlueBrush,
        BlackBrush,
        Paint,
        Fill,
        Capture,
        LineNotes,
        FileExport,
        ScreenShot,
        TextCopy,

    }

    public enum PlayMode
    {
        Auto,
        Manual
    }

    public enum LayoutState
    {
        Proportional,
        Distortion,
        FullScreen
    }

    public enum PositionCorner
    {
        LeftTop,
        LeftDown,
        RightTop,
        RightDown,
        Left,
        Right,
        Top,
        Bottom,
        None
    }

    public enum DrawingBoardState
    {
        DrawingBoardOpen,
        DrawingBoardClose
    }

    public enum DrawBoxState
    {
        DrawBoxOpen,
        DrawBoxClose
    }

    public enum LoadingThumbMethod
    {
        LoadFromExistThumb,
        LoadThumbDynamicUsingAshx
    }

    public enum CustomizeCursor
    {
        Default, Eraser, LargeArrow, Pen, Hand, Text, Picture, Video, Gif, Paint,
    }

    /// <summary>
    /// SizeNWSE is pinned to 0, so SizeNESW is 1, SizeWE 2, SizeNS 3 and None 4.
    /// </summary>
    public enum ResizeCursor
    {
        SizeNWSE = 0, SizeNESW, SizeWE, SizeNS, None
    }

    /// <summary>
    /// Correct is fixed at 0, making Incorrect 1 and Idle 2.
    /// </summary>
    public enum AnswerState
    {
        Correct = 0,
        Incorrect,
        Idle
    }

    /// <summary>
    /// None (5) is not last: TextSticky follows it as 6, so a check such as value &lt; None leaves
    /// TextSticky out.
    /// </summary>
    public enum ObjectInsertType
    {
        Picture = 0,
        Video,
        Gif,
        Sticky,
        Attachment,
        None,
        TextSticky
    }
    public enum AnswerHint
    {
        Show,
        Hidden
    }

    public enum PopupToolBarType
    {
        None,
        CreateExam,
        ExamResult,
        NoteTool,
        Discussion,
        OriginalView,
        InstantExam
    }
}
