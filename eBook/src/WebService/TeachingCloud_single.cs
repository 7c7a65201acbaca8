/*
 * Sends teaching-session data as JSON strings to the TeachingCloud_single.asmx service under
 * Config.externalHostURL. Each public method builds a JsonObject of named fields and passes it,
 * with the operation name and URL, to Service.DefaultWebService; no result is read here. Only the
 * question-picture upload first checks that a class has been chosen.
 */
using System.Windows;
using eBook.Utility;
using System.Windows.Controls;
using System.Json;
using System.Windows.Media.Imaging;


namespace eBook.WebService
{
    public class TeachingCloud_single
    {
        private string url;
        public WebService Service { get; private set; }

        public TeachingCloud_single()
        {
            Service = new WebService();
            url = Config.externalHostURL + "webservice/TeachingCloud_single.asmx";
        }

        /// <summary>
        /// True only when ExternalInformation exists and its ClassID is not "-1"; otherwise shows a
        /// message box telling the user to pick a class in the app's system settings, and returns
        /// false.
        /// </summary>
        private bool ClassIDCheck()
        {
            if ((GlobalSetting.ExternalInformation != null) && GlobalSetting.ExternalInformation["ClassID"].ToString() != "-1")
            {
                return true;
            }
            else
            {
                MessageBox.Show("班級代碼錯誤，請先至APP首頁點選系統設定按鈕指定班級");
                return false;
            }
        }
        public void UploadQuestionPicQAType(Image image)
        {
            if (!ClassIDCheck())
            {
                return;
            }
            var jsonObject = new JsonObject();
            jsonObject.Add("ClassNumber", GlobalSetting.ExternalInformation["ClassID"].ToString());
            // A Source that is not a WriteableBitmap reaches Utilities.ToBase64 as null.
            jsonObject.Add("ExamImage", Utilities.ToBase64(image.Source as WriteableBitmap));
            // The quiz type enum is sent as its integer value written as a string.
            jsonObject.Add("ExamType", ((int)GlobalSetting.CurrentQuizType).ToString());
            Service.DefaultWebService(null, url, "UploadQuestionPicQAType", jsonObject.ToString());
        }

        public void UploadStudentAnswer(string ExamID, string RemoteControl, string InputAnswer)
        {
            // Unlike the picture upload, the answer uploads skip the class check and send their
            // arguments unchanged.
            var jsonObject = new JsonObject();
            jsonObject.Add("ExamID", ExamID);
            jsonObject.Add("RemoteControl", RemoteControl);
            jsonObject.Add("InputAnswer", InputAnswer);
            Service.DefaultWebService(null, url, "UploadStudentAnswer", jsonObject.ToString());
        }

        public void UploadCorrectAnswer(string ExamID, string ExamAnswer)
        {
            var jsonObject = new JsonObject();
            jsonObject.Add("ExamID", ExamID);
            jsonObject.Add("ExamAnswer", ExamAnswer);
            Service.DefaultWebService(null, url, "UploadCorrectAnswer", jsonObject.ToString());
        }

        public void GetCurrentSessionImage()
        {
            var jsonObject = new JsonObject();
            // Keyed by CourseID only, not by the class ID.
            jsonObject.Add("CourseID", GlobalSetting.CourseID);
            Service.DefaultWebService(null, url, "GetCurrentSessionImage", jsonObject.ToString());
        }
        
    }
}
