/*
 * Checks the learning recorder through the script calls it makes on the shared page window. Each
 * test resets the singleton with a fixed login and book, clears the recorded window invocations,
 * calls recorder methods, and then reads back the SendLearningRecordByWPF calls. The first
 * argument of each call is the record as JSON text and the second is its route. StartQuiz and
 * QuizAttemptStart send nothing; their record goes out only with the later UploadAnswer or
 * QuizAttemptEnd. The host URL is tested set, null and empty.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Linq;
using System.Windows.Browser;
using SilverlightLearningRecord;
using SilverlightLearningRecord.Utility;
using Xunit;

namespace eBook.Tests
{
    // The learning-record part as the eBook part drives it: login and book set on the instance,
    // then one record per call handed to the page's SendLearningRecordByWPF script function.
    [Collection("HtmlPage")]
    public class LearningRecoderTests
    {
        /// <summary>
        /// The HtmlPage collection keeps these tests from running alongside others in it while they
        /// all use HtmlPage.Window. This helper returns a recorder logged in as u1, on book book7
        /// of 40 pages, with the given host URL.
        /// </summary>
        static LearningRecoder Recorder(string hostUrl)
        {
            // Clearing the shared instance before reading it back gives each test its own recorder
            // instead of one already set up by an earlier test.
            LearningRecoder.Instance = null;
            LearningRecoder r = LearningRecoder.Instance;
            r.LoginUserName = "Ann";
            r.LoginID = "u1";
            r.HostUrl = hostUrl;
            r.BookId = "book7";
            r.BookName = "Maths";
            r.PageCount = 40;
            // Cleared after setup so that anything the property setters invoked on the page is not
            // counted as a sent record.
            HtmlPage.Window.Invocations.Clear();
            return r;
        }

        static List<KeyValuePair<string, object[]>> Sent()
        {
            // Keeps only record sends, so log calls such as silverlightWirteLog do not change the
            // counts.
            return HtmlPage.Window.Invocations.Where(c => c.Key == "SendLearningRecordByWPF").ToList();
        }

        static JsonElement Json(KeyValuePair<string, object[]> call)
        {
            // Argument 0 is the record's JSON text; the route is read separately from argument 1.
            return JsonDocument.Parse((string)call.Value[0]).RootElement;
        }

        [Fact]
        public void OpeningABookSendsOneRecordOnTheOpenRoute()
        {
            Recorder("http://host/").OpenBook("p3", 3);

            var call = Assert.Single(Sent());
            Assert.Equal("books/open", call.Value[1]);
            var json = Json(call);
            Assert.Equal("book7", json.GetProperty("book_ID").GetString());
            Assert.Equal("p3", json.GetProperty("page_ID").GetString());
            Assert.Equal(3, json.GetProperty("book_page").GetInt32());
            Assert.Equal(40, json.GetProperty("object_totalPages").GetInt32());
            Assert.Equal("Open", json.GetProperty("object_description").GetString());
            Assert.Equal("u1@host", json.GetProperty("actor_idValue").GetString());
            Assert.Equal("http://host/book7", json.GetProperty("object_id").GetString());
        }

        [Fact]
        public void ALoginAndALogoutAreSentWithTheirTimestampAndResultTime()
        {
            Recorder("http://host/");
            // Marked UTC because the expected /Date(n)/ values are milliseconds since the Unix
            // epoch. result_time, one second later, is 1000 more than timestamp.
            DateTime at = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc);
            LearningRecoder.SendRecord(new TinCan.Login { timestamp = at, result_time = at.AddSeconds(1) }, "login");
            LearningRecoder.SendRecord(new TinCan.Logout { timestamp = at, result_time = at.AddSeconds(1) }, "logout");

            Assert.Equal(2, Sent().Count);
            foreach (var json in Sent().Select(Json))
            {
                Assert.Equal("/Date(1577934245000)/", json.GetProperty("timestamp").GetString());
                Assert.Equal("/Date(1577934246000)/", json.GetProperty("result_time").GetString());
            }
        }

        [Fact]
        public void ClosingUsesTheCloseRouteAndReadingCarriesTheActionNumber()
        {
            var r = Recorder("http://host/");
            r.CloseBook("p9", 9);
            r.BookRead("p10", 10, Enums.BookReadAction.Jump);

            var sent = Sent();
            Assert.Equal(2, sent.Count);
            Assert.Equal("books/close", sent[0].Value[1]);
            Assert.Equal("Close", Json(sent[0]).GetProperty("object_description").GetString());
            Assert.Equal("books/read", sent[1].Value[1]);
            // The read action is sent as its enum number, and Jump is expected as 3.
            Assert.Equal(3, Json(sent[1]).GetProperty("result_readAction").GetInt32());
            Assert.Equal(10, Json(sent[1]).GetProperty("book_page").GetInt32());
        }

        [Fact]
        public void TheQuizAnswerIsKeptFromStartQuizUntilUploadAnswer()
        {
            var r = Recorder("http://host/");
            r.StartQuiz(Enums.InteractionType.Choice, "q5", "2+2?", 4, new List<string> { "3", "4" }, Enums.QuizType.Objective);
            // StartQuiz only keeps the question on the recorder; nothing reaches the page until an
            // answer is uploaded.
            Assert.Empty(Sent());

            r.UploadAnswer("4");

            var call = Assert.Single(Sent());
            Assert.Equal("quizzes/answer", call.Value[1]);
            var json = Json(call);
            Assert.Equal("q5", json.GetProperty("quiz_ID").GetString());
            Assert.Equal("4", json.GetProperty("user_response").GetString());
            // book_page comes from the 4 given to StartQuiz, not from UploadAnswer, which only
            // supplies the response.
            Assert.Equal(4, json.GetProperty("book_page").GetInt32());
            Assert.Equal("u1@host", json.GetProperty("actor_idValue").GetString());
        }

        [Fact]
        public void PublishingAQuestionSendsItsCorrectAnswers()
        {
            Recorder("http://host/").PublishQuestionCorrectAnswer(Enums.InteractionType.Choice, "q5", "2+2?", 4,
                new List<string> { "3", "4" }, new List<string> { "4" });

            var call = Assert.Single(Sent());
            Assert.Equal("quizzes/publish", call.Value[1]);
            var pattern = Json(call).GetProperty("object_correctResponsePattern");
            Assert.Equal("4", Assert.Single(pattern.EnumerateArray()).GetString());
        }

        [Fact]
        public void UploadAnswerBeforeAnyQuizSendsNothingAndOnlyLogs()
        {
            // With no quiz kept, UploadAnswer writes to the page log instead of sending a record.
            Recorder("http://host/").UploadAnswer("4");

            Assert.Empty(Sent());
            Assert.Contains(HtmlPage.Window.Invocations, c => c.Key == "silverlightWirteLog");
        }

        [Fact]
        public void AnOpenedAttachmentIsSentAsAClickRecordThatCarriesIt()
        {
            Recorder("http://host/").BookClick("p2", 2, Enums.MediaType.PICTURE, "pic1", "Intro", "class9", "open");

            var call = Assert.Single(Sent());
            Assert.Equal("books/click", call.Value[1]);
            var json = Json(call);
            Assert.Equal("Intro", json.GetProperty("page_title").GetString());
            Assert.Equal("class9", json.GetProperty("parent_lectureID").GetString());
            var attachment = Assert.Single(json.GetProperty("attachments").EnumerateArray());
            Assert.Equal("pic1", attachment.GetProperty("display").GetString());
            Assert.Equal("PICTURE", attachment.GetProperty("contentType").GetString());
        }

        [Fact]
        public void AQuizAttemptIsSentWhenItEndsWithItsWrongTries()
        {
            var r = Recorder("http://host/");
            r.QuizAttemptStart("slice4", "Drag the labels", 4, Enums.InteractionType.DragDrop);
            Assert.Empty(Sent());

            r.QuizAttemptEnd(2);

            var json = Json(Assert.Single(Sent()));
            Assert.Equal("slice4", json.GetProperty("quiz_ID").GetString());
            Assert.Equal((int)Enums.InteractionType.DragDrop, json.GetProperty("object_interactionType").GetInt32());
            // The 2 given to QuizAttemptEnd becomes result_actionTimes, and this attempt is
            // expected to report success as false.
            Assert.Equal(2, json.GetProperty("result_actionTimes").GetInt32());
            Assert.False(json.GetProperty("success").GetBoolean());
        }

        [Fact]
        public void AnExamSendsItsScoreWhenItFinishes()
        {
            Recorder("http://host/").ExamFinish(new DateTime(2026, 1, 1, 9, 0, 0), new DateTime(2026, 1, 1, 9, 30, 0), 8, 10,
                new Dictionary<int, string> { { 2, "fractions" } });

            var call = Assert.Single(Sent());
            Assert.Equal("exams/finish", call.Value[1]);
            var json = Json(call);
            Assert.Equal(8, json.GetProperty("scoreRaw").GetInt32());
            Assert.Equal(10, json.GetProperty("scoreMax").GetInt32());
            // A score of 8 out of 10 is expected to be reported as not successful.
            Assert.False(json.GetProperty("success").GetBoolean());
        }

        [Fact]
        public void WithNoHostUrlTheBookIsStillOpenedReadAndClosed()
        {
            var r = Recorder(null);
            r.OpenBook("p1", 1);
            r.BookRead("p2", 2, Enums.BookReadAction.Next);
            r.CloseBook("p2", 2);

            var sent = Sent();
            // A null HostUrl does not stop any of the three records, and they keep their call
            // order.
            Assert.Equal(new object[] { "books/open", "books/read", "books/close" }, sent.Select(c => c.Value[1]));
            Assert.Equal("Maths", Json(sent[0]).GetProperty("object_name").GetString());
            Assert.Equal(2, Json(sent[1]).GetProperty("book_page").GetInt32());
        }

        [Fact]
        public void AnEmptyHostUrlLeavesTheObjectIdOut()
        {
            Recorder("").OpenBook("p1", 1);

            var json = Json(Assert.Single(Sent()));
            Assert.Equal("u1@", json.GetProperty("actor_idValue").GetString());
            // An empty HostUrl leaves the host part of actor_idValue blank and sends object_id as
            // JSON null.
            Assert.Null(json.GetProperty("object_id").GetString());
        }
    }
}
