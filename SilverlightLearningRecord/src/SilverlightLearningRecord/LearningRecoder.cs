/*
 * Builds learning records for book reading, page actions, quizzes and exams. Each record is
 * serialized to JSON and handed to the hosting web page through the browser bridge, together with
 * a route such as "books/read". The login and book properties are set on the shared instance first
 * and are copied into every record. Quiz answers keep one pending record in a field: StartQuiz or
 * QuizAttemptStart fills it, and UploadAnswer or QuizAttemptEnd completes and sends it. Most
 * sending methods catch exceptions and pass the message to the page's log function.
 */
using LearningRecord.Actions;
using SilverlightLearningRecord.Actions;
using SilverlightLearningRecord.Utility;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Browser;
using System.Json;
using System.Runtime.Serialization.Json;
namespace SilverlightLearningRecord
{
    public class LearningRecoder
    {
        private static LearningRecoder _instance;

        /// <summary>
        /// The getter creates an instance on first use. Setting null makes the next get create a
        /// fresh instance whose properties are all empty.
        /// </summary>
        public static LearningRecoder Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new LearningRecoder();
                }
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }

        /// <summary>
        /// The pending answer record. It stays null until StartQuiz, QuizAttemptStart or
        /// SendNoAnswerRecord runs, so an earlier UploadAnswer or QuizAttemptEnd throws, and the
        /// error is only logged.
        /// </summary>
        private QuizAnswerAction _quizAnswerAction;


        public string LoginUserName { get; set; }

        public string LoginID { get; set; }

        public string LoginEmail { get; set; }

        public string HostUrl { get; set; }

        public string BookId { get; set; }

        public string BookName { get; set; }

        /// <summary>
        /// Sent as object_totalPages on book records.
        /// </summary>
        public int PageCount { get; set; }

        /// <summary>
        /// Calls the page script SendLearningRecordByWPF with the JSON text and the route. Errors
        /// from serialization or from the page call reach the caller.
        /// </summary>
        static public void SendRecord(object record, string path)
        {
            HtmlPage.Window.Invoke("SendLearningRecordByWPF", JsonUtility.SerializeToJsonString(record), path);
        }

        public void OpenBook(string pageId, int pageIdx)
        {
            BookOperation(pageId, pageIdx, Utility.Enums.BookOpenVerb.Open);
        }

        /// <summary>
        /// Sends on "books/close"; the page title is optional.
        /// </summary>
        public void CloseBook( string pageId, int pageIdx, string pageTitle = null)
        {
            BookOperation(pageId, pageIdx, Utility.Enums.BookOpenVerb.Close, pageTitle);
        }

        /// <summary>
        /// Queued by the eBook once the login and book properties are set: reports the book itself
        /// as opened, with no page.
        /// </summary>
        public void InitializeRecord()
        {
            OpenBook(null, 0);
        }

        /// <summary>
        /// Open, Close, Click and Delete share one record shape; the verb gives the route and,
        /// unless a description is given, object_description. A click also carries its class and
        /// attachments.
        /// </summary>
        public void BookOperation(string pageId, int pageIdx, Utility.Enums.BookOpenVerb verb, string pageTitle = null, string description = null, string classId = null, List<Attachment> attachments = null)
        {
            
            // A HostUrl + BookId that is not a valid URI makes the Uri constructor throw here; the
            // record is then not sent and only the message is logged.
            try
            {

                // The actor id is null only when HostUrl is null, but object_id is also null for
                // an empty HostUrl. So an empty HostUrl with LoginID "u" gives the actor id "u@"
                // and no object_id.
                BookOpenAction act = new BookOpenAction()
                {
                    actor_name = LoginUserName,
                    actor_idType = 1,
                    actor_idValue = HostUrl == null ? null : LoginID + "@" + HostUrl.Replace("http://", "").TrimEnd('/'),
                    object_id = string.IsNullOrEmpty(HostUrl) ? null : new Uri(HostUrl + BookId), 
                    object_name = BookName,
                    book_page = pageIdx,
                    object_description = description ?? verb.ToString(),
                    result_startTime = DateTime.UtcNow,
                    timestamp = DateTime.UtcNow,
                    object_totalPages = PageCount,
                    book_ID = BookId,
                    page_ID = pageId,
                    page_title = pageTitle,
                    parent_lectureID = classId,
                    attachments = attachments
                };

                // The route is the verb's name in lower case, so Open goes to "books/open" and
                // Click to "books/click".
                SendRecord(act,"books/"+ verb.ToString().ToLower());
            }
            catch (Exception ex)
            {
                Utility.Utility.silverlightWirteLog(ex.Message);
            }
           
        }

        public void BookRead(string pageId, int pageIdx, Utility.Enums.BookReadAction readAction, string pageTitle = null)
        {

            try
            {

                // Its description is always "Read", and the read action is sent as its int value;
                // Jump, for example, is 3.
                BookReadAction act = new BookReadAction()
                {
                    actor_name = LoginUserName,
                    actor_idType = 1,
                    actor_idValue = HostUrl == null ? null : LoginID + "@" + HostUrl.Replace("http://", "").TrimEnd('/'),
                    object_id = string.IsNullOrEmpty(HostUrl) ? null : new Uri(HostUrl + BookId),
                    object_name = BookName,
                    book_page = pageIdx,
                    object_description = "Read",
                    result_startTime = DateTime.UtcNow,
                    timestamp = DateTime.UtcNow,
                    object_totalPages = PageCount,
                    book_ID = BookId,
                    page_ID = pageId,
                    page_title = pageTitle,
                    result_readAction = (int)readAction
                };

                SendRecord(act, "books/read");
            }
            catch (Exception ex)
            {
                Utility.Utility.silverlightWirteLog(ex.Message);
            }

        }
        /// <summary>
        /// An attachment opened on a page: a Click record on "books/click" that carries the
        /// attachment and the class it was opened in.
        /// </summary>
        public void BookClick(string pageId, int pageIdx, Utility.Enums.MediaType mediaType, string objectId, string pageTitle, string classId, string actionDescription)
        {
            // The media type is sent by name, so PICTURE becomes contentType "PICTURE".
            // actionDescription goes into the attachment, so object_description stays "Click".
            BookOperation(pageId, pageIdx, Utility.Enums.BookOpenVerb.Click, pageTitle, classId: classId, attachments: new List<Attachment>()
            {
                new Attachment() { display = objectId, contentType = mediaType.ToString(), description = actionDescription }
            });
        }

        /// <summary>
        /// A note erased from a page: a Delete record on "books/delete" whose description is the
        /// note's type.
        /// </summary>
        public void NoteDelete(Utility.Enums.NoteType noteType, int pageIdx)
        {
            // Has no page id; a Draw note is sent with object_description "Draw".
            BookOperation(null, pageIdx, Utility.Enums.BookOpenVerb.Delete, description: noteType.ToString());
        }

        public void StartQuiz(Utility.Enums.InteractionType quizInteractionType, string quizId, string questionDescription, int pageIdx, List<string> answerOption, Utility.Enums.QuizType quizType)
        {
            // Nothing is sent here. The end time is the construction time from BaseAction until
            // UploadAnswer overwrites it, and timestamp is set only on upload.
            _quizAnswerAction = new QuizAnswerAction()
            {
                actor_name = LoginUserName,
                actor_idType = 1,
                object_name = BookName,
                object_interactionType = (int)quizInteractionType,
                result_startTime = DateTime.UtcNow,
                quiz_ID = quizId,
                question_ID = quizId,
                object_description = questionDescription,
                book_page = pageIdx,
                book_ID = BookId,
                object_source = answerOption,
                object_quizType = (int)quizType
            };
            // When HostUrl is null, the actor id and object_id keep their defaults. The inner
            // check still gives an empty HostUrl no object_id.
            if (HostUrl != null)
            {
                _quizAnswerAction.actor_idValue = LoginID + "@" + HostUrl.Replace("http://", "").TrimEnd('/');
                _quizAnswerAction.object_id = string.IsNullOrEmpty(HostUrl) ? null : new Uri(HostUrl + BookId);
            }
        }
        /// <summary>
        /// A question on a page that the reader works on (tap, drag-drop, sequencing): prepared as
        /// StartQuiz prepares it, with the slice as the quiz and no options.
        /// </summary>
        public void QuizAttemptStart(string sliceId, string description, int pageIdx, Utility.Enums.InteractionType quizInteractionType)
        {
            // default(QuizType) is 0, which matches no named value because Objective starts at 1,
            // so object_quizType is sent as 0.
            StartQuiz(quizInteractionType, sliceId, description, pageIdx, null, default(Utility.Enums.QuizType));
        }

        /// <summary>
        /// Sends the record of the latest QuizAttemptStart with the number of wrong tries.
        /// </summary>
        public void QuizAttemptEnd(int errorTimeCount)
        {
            try
            {
                // Two wrong tries, for example, send result_actionTimes 2 and success false; only
                // zero counts as success.
                _quizAnswerAction.result_actionTimes = errorTimeCount;
                _quizAnswerAction.success = errorTimeCount == 0;
                // Sends the response already held in the record, which is null after
                // QuizAttemptStart since nothing sets it in between.
                UploadAnswer(_quizAnswerAction.user_response);
            }
            catch (Exception ex)
            {
                Utility.Utility.silverlightWirteLog(ex.Message);
            }
        }

        /// <summary>
        /// The end of an exam: its times and score on "exams/finish"; it succeeds when no error
        /// group is left.
        /// </summary>
        public void ExamFinish(DateTime examStartTime, DateTime examEndTime, double score, int totalScore, Dictionary<int, string> errorGroups)
        {
            try
            {
                // A separate record that leaves the pending answer untouched. A null errorGroups
                // throws at Count, and the message is logged.
                QuizAnswerAction act = new QuizAnswerAction()
                {
                    actor_name = LoginUserName,
                    actor_idType = 1,
                    actor_idValue = HostUrl == null ? null : LoginID + "@" + HostUrl.Replace("http://", "").TrimEnd('/'),
                    object_id = string.IsNullOrEmpty(HostUrl) ? null : new Uri(HostUrl + BookId),
                    object_name = BookName,
                    book_ID = BookId,
                    exam_startTime = examStartTime,
                    exam_endTime = examEndTime,
                    scoreRaw = (int)score,
                    scoreMax = totalScore,
                    success = errorGroups.Count == 0,
                    timestamp = DateTime.UtcNow
                };

                // scoreMin and the page fields keep their defaults in this record.
                SendRecord(act, "exams/finish");
            }
            catch (Exception ex)
            {
                Utility.Utility.silverlightWirteLog(ex.Message);
            }
        }

        public void UploadAnswer(string answer)
        {
            try
            {
                // The end time and timestamp share one instant, so the time taken is this minus
                // the result_startTime from StartQuiz.
                _quizAnswerAction.result_endTime = _quizAnswerAction.timestamp = DateTime.UtcNow;
                _quizAnswerAction.user_response = answer;
                // The pending record is not cleared, so a second call sends it again with the new
                // response and end time.
                SendRecord(_quizAnswerAction, "quizzes/answer");
            }
            catch (Exception ex)
            {
                Utility.Utility.silverlightWirteLog(ex.Message);
            }
        }
        public void PublishQuestionCorrectAnswer(Utility.Enums.InteractionType quizInteractionType, string quizId, string questionDescription, int pageIdx, List<string> answerOption, List<string> CorrectAnswer)
        {
            // Not stored in the pending field; only this record is published.
            QuizPublishAction publishAction = new QuizPublishAction()
            {
                actor_name = LoginUserName,
                actor_idType = 1,
                object_name = BookName,
                object_interactionType = (int)quizInteractionType,
                result_startTime = DateTime.UtcNow,
                quiz_ID = quizId,
                question_ID = quizId,
                object_description = questionDescription,
                book_page = pageIdx,
                book_ID = BookId,
                object_source = answerOption,
                object_correctResponsePattern = CorrectAnswer,
                timestamp = DateTime.UtcNow,
                platform = "PC"
            };
            if (HostUrl != null)
            {
                publishAction.actor_idValue = LoginID + "@" + HostUrl.Replace("http://", "").TrimEnd('/');
                publishAction.object_id = string.IsNullOrEmpty(HostUrl) ? null : new Uri(HostUrl + BookId);
            }

            // No try block here, so serialization or page errors reach the caller.
            SendRecord(publishAction, "quizzes/publish");

        }

        public void SendNoAnswerRecord(string UserName, Utility.Enums.InteractionType quizInteractionType, string quizId, string questionDescription, int pageIdx, List<string> answerOption, Utility.Enums.QuizType quizType)
        {
            // Replaces the pending record. The actor name comes from the parameter, but the actor
            // id is still built from LoginID.
            _quizAnswerAction = new QuizAnswerAction()
            {
                actor_name = UserName,
                actor_idType = 1,
                object_name = BookName,
                object_interactionType = (int)quizInteractionType,
                quiz_ID = quizId,
                question_ID = quizId,
                object_description = questionDescription,
                book_page = pageIdx,
                book_ID = BookId,
                object_source = answerOption,
                object_quizType = (int)quizType,
                user_response = ""
            };
            if (HostUrl != null)
            {
                _quizAnswerAction.actor_idValue = LoginID + "@" + HostUrl.Replace("http://", "").TrimEnd('/');
                _quizAnswerAction.object_id = string.IsNullOrEmpty(HostUrl) ? null : new Uri(HostUrl + BookId);
            }
            // Start, end and timestamp are one instant, so the record shows zero time taken.
            _quizAnswerAction.result_startTime = _quizAnswerAction.result_endTime = _quizAnswerAction.timestamp = DateTime.UtcNow;
            // Unlike UploadAnswer, this call is not wrapped in a try, so errors reach the caller.
            SendRecord(_quizAnswerAction, "quizzes/answer");

        }



    }
}
