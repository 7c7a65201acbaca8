/*
 * Groups the enumerations used in records. Interaction types, read actions and quiz types are sent
 * as their int values, while verbs, note types and media types are sent by name.
 */
namespace SilverlightLearningRecord.Utility
{
    public class Enums
    {
        /// <summary>
        /// Cast to int for object_interactionType, so DragDrop is sent as 10.
        /// </summary>
        public enum InteractionType
        {
            Choice = 1,
            Matching = 2,
            TrueOrFalse = 3,
            FillIn = 4,
            LongFillIn = 5,
            Numeric = 6,
            Oother = 7,
            Sequencing = 8,
            likert = 9,
            DragDrop = 10
        }

     


        /// <summary>
        /// Only the names matter when sending: BookOperation lowercases the name for the route, so
        /// ExitThumbnailPage becomes "books/exitthumbnailpage", and it uses the name as the default
        /// description.
        /// </summary>
        public enum BookOpenVerb
        {
            Open = 1,
            Close,
            Leave,
            Delete,
            Click,
            Share,
            Unshare,
            Mark,
            Unmark,
            Highlight,
            Download,
            BookOpenVerb_Goto,
            ExitThumbnailPage
        }
        /// <summary>
        /// Sent as ints counting up from Next = 1, so Close is 6.
        /// </summary>
        public enum BookReadAction
        {
            Next = 1,
            Previous,
            Jump,
            BookReadAction_Page,
            ClickedTurnPageButton,
            Close
        }

        /// <summary>
        /// Sent as its int value in object_quizType.
        /// </summary>
        public enum QuizType
        {
            Objective = 1,
            question_bank,
            image
        }

        /// <summary>
        /// None is the default, which the eBook does not report.
        /// </summary>
        public enum NoteType
        {
            None,
            Undefine,
            Draw,
            Text,
            Brush,
            Mark,
            Picture
        }

        /// <summary>
        /// BookClick sends the name as the attachment's contentType.
        /// </summary>
        public enum MediaType
        {
            ACTIVITY = 1,
            PICTURE,
            VEDIO,
            AUDIO
        }
    }
}
