/*
 * Sends the quiz screens' requests to one question-and-answer endpoint, with one public method per
 * operation. Each method starts from the user, book and class fields that GetUserParameter builds,
 * adds its own fields, and hands the dictionary to the shared Service; no method returns a result
 * itself. The exam-bound calls take their exam number from GlobalSetting.CurrentExamId at the
 * moment of the call, so it must hold the intended exam before answers or answer lists are sent or
 * asked for.
 */
using eBook.Model;
using eBook.Utility;
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace eBook.WebService
{
    /// <summary>
    /// Client for the question-and-answer web service of the quiz screens. Every call goes
    /// through Service.DefaultWebService under the operation's own name; the reply is read from
    /// Service.ResultString when Service.ServiceDidComplete is raised.
    /// </summary>
    public class QAService
    {
        /// <summary>
        /// 網址
        /// </summary>
        string url;

        /// <summary>
        /// Created once in the constructor and used by every method of this client, so completion
        /// handlers attached to it see every operation this client starts.
        /// </summary>
        public WebService Service { get; private set; }

        public QAService()
        {
            Service = new WebService();
            // The address is fixed when the client is built, so a later change to
            // Config.externalHostURL reaches only clients created after that change.
            url = Config.externalHostURL + "webservice/QAService.asmx";
        }

        /// <summary>
        /// 登入者、書本與班級
        /// </summary>
        private Dictionary<string, Object> GetUserParameter()
        {
            // A new dictionary is built on each call, so fields added by one operation never carry
            // over into the next.
            Dictionary<string, Object> param = new Dictionary<string, Object>();
            param.Add("UID", Config.LoginID);
            param.Add("PWD", Config.Password);
            // The book is named by its archive file: a book named "math" is sent as "math.zip".
            param.Add("FileName", Config.currentBookName + ".zip");
            param.Add("ClassID", GlobalSetting.ExternalInformation["ClassID"]);
            return param;
        }

        /// <summary>
        /// 老師出題(題目畫面)
        /// </summary>
        public void UploadTeacherQuestion(System.Windows.Controls.Image image, int questionID)
        {
            Dictionary<string, Object> param = GetUserParameter();
            param.Add("QuestionID", questionID);
            // QATypeID is sent as text, while QuestionID goes as an int.
            param.Add("QATypeID", GlobalSetting.CurrentQuizType.ToString());
            // A question taken from the question bank is sent without a picture.
            param.Add("Pic", image == null ? string.Empty : Base64.GetBase64Image(image.Source as WriteableBitmap));
            // The operation name passed here must match the service's method name exactly, as it
            // does in every call of this class.
            Service.DefaultWebService(null, url, "UploadTeacherQuestion", param);
        }

        /// <summary>
        /// 題庫清單
        /// </summary>
        public void GetExamList()
        {
            // Listing operations like this one need only the user, book and class fields.
            Service.DefaultWebService(null, url, "GetExamList", GetUserParameter());
        }

        /// <summary>
        /// 目前題目："題號;題型;題目圖檔"
        /// </summary>
        public void GetQuestionImageQAType()
        {
            Service.DefaultWebService(null, url, "GetQuestionImageQAType", GetUserParameter());
        }

        /// <summary>
        /// 題庫題目內容(XML)
        /// </summary>
        public void GetExamQuestionContent(int examID)
        {
            Dictionary<string, Object> param = GetUserParameter();
            param.Add("ExamID", examID);
            Service.DefaultWebService(null, url, "GetExamQuestionContent", param);
        }

        /// <summary>
        /// 目前測驗的編號
        /// </summary>
        public void GetCurrentExamID()
        {
            Service.DefaultWebService(null, url, "GetCurrentExamID", GetUserParameter());
        }

        /// <summary>
        /// 是否已作答："0" 尚未作答
        /// </summary>
        public void CheckHasAnswer()
        {
            Service.DefaultWebService(null, url, "CheckHasAnswer", GetUserParameter());
        }

        /// <summary>
        /// 學生上傳答案
        /// </summary>
        public void UploadStudentAnswer(string answer)
        {
            Dictionary<string, Object> param = GetUserParameter();
            // The exam number is not passed in by the caller but read from the global setting now.
            param.Add("ExamID", GlobalSetting.CurrentExamId);
            param.Add("Answer", answer);
            Service.DefaultWebService(null, url, "UploadStudentAnswer", param);
        }

        /// <summary>
        /// 學生上傳作答畫面："1" 成功
        /// </summary>
        public void UploadQuestionAnswerPic(System.Windows.Controls.Image image)
        {
            Dictionary<string, Object> param = GetUserParameter();
            param.Add("ExamID", GlobalSetting.CurrentExamId);
            // The answer screen is sent as base64 text made from the image's WriteableBitmap
            // source.
            param.Add("Pic", Base64.GetBase64Image(image.Source as WriteableBitmap));
            Service.DefaultWebService(null, url, "UploadQuestionAnswerPic", param);
        }

        /// <summary>
        /// 老師公布答案
        /// </summary>
        public void UploadCorrectAnswer(string answer)
        {
            Dictionary<string, Object> param = GetUserParameter();
            param.Add("ExamID", GlobalSetting.CurrentExamId);
            param.Add("Answer", answer);
            // These are the same fields as in UploadStudentAnswer; only the operation name marks
            // this answer as the correct one.
            Service.DefaultWebService(null, url, "UploadCorrectAnswer", param);
        }

        /// <summary>
        /// 班級學生清單
        /// </summary>
        public void GetStudentList()
        {
            Service.DefaultWebService(null, url, "GetStudentList", GetUserParameter());
        }

        /// <summary>
        /// 未作答學號
        /// </summary>
        public void GetStudentNoAnswerList()
        {
            Dictionary<string, Object> param = GetUserParameter();
            param.Add("ExamID", GlobalSetting.CurrentExamId);
            // Without an ExamID, the service could not tell which exam's missing answers are
            // meant.
            Service.DefaultWebService(null, url, "GetStudentNoAnswerList", param);
        }

        /// <summary>
        /// 學生的作答選項
        /// </summary>
        public void GetAnswerChoiceList(string userIdList)
        {
            Dictionary<string, Object> param = GetUserParameter();
            param.Add("ExamID", GlobalSetting.CurrentExamId);
            // The id list travels as one string, in whatever form the caller built it.
            param.Add("UserIDList", userIdList);
            Service.DefaultWebService(null, url, "GetAnswerChoiceList", param);
        }
    }
}
