/*
 * Sends group-discussion requests to a web service endpoint under Config.externalHostURL. Each
 * method builds a parameter dictionary, usually holding the login ID, password and the current
 * book's zip name, and passes it with an operation name to WebService.DefaultWebService. The
 * methods return nothing. The three upload and fetch calls first run ClassIDCheck, which stops the
 * call and shows a message when the class ID is "-1".
 */
using eBook.Model;
using eBook.Utility;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;

namespace eBook.WebService
{
    public class GroupDiscussionService
    {
        /// <summary>
        /// 網址
        /// </summary>
        string url;

        WebService gh;
        public WebService Service { get => gh; private set => gh = value; }

        public GroupDiscussionService()
        {
            // The endpoint address is built once here from Config.externalHostURL, so a later
            // change to that setting does not affect an existing instance.
            Service = new WebService();
            url = Config.externalHostURL + "webservice/GroupDiscussionService.asmx";
        }
        /// <summary>
        /// 老師上傳分享畫面
        /// </summary>
        public void TeacherUploadDiscussionPic(System.Windows.Controls.Image image)
        {
            if (ClassIDCheck())
            {
                Dictionary<string, Object> param = new Dictionary<string, Object>();
                param.Add("UID", Config.LoginID);
                param.Add("PWD", Config.Password);
                param.Add("FileName", Config.currentBookName + ".zip");
                // The image source is cast with as, so it is expected to be a WriteableBitmap
                // before it is Base64-encoded.
                param.Add("Pic", Base64.GetBase64Image(image.Source as WriteableBitmap));
                param.Add("ClassID", GlobalSetting.ExternalInformation["ClassID"]);
                Service.DefaultWebService(null, url, "TeacherUploadDiscussionPic", param);
            }
        }

        /// <summary>
        /// 組長上傳討論畫面
        /// </summary>
        public void UploadGroupDiscussionPic(string leader, string group, System.Windows.Controls.Image image)
        {
            if (ClassIDCheck())
            {
                Dictionary<string, Object> param = new Dictionary<string, Object>();
                param.Add("UID", Config.LoginID);
                param.Add("PWD", Config.Password);
                param.Add("FileName", Config.currentBookName + ".zip");
                param.Add("Leader", leader);
                param.Add("GroupID", group);
                param.Add("Pic", Base64.GetBase64Image(image.Source as WriteableBitmap));
                Service.DefaultWebService(null, url, "UploadGroupDiscussionPic", param);
            }
        }
        /// <summary>
        /// 拿組員上傳討論畫面
        /// </summary>
        public void GetDiscussionImage()
        {
            if (ClassIDCheck())
            {
                Dictionary<string, Object> param = new Dictionary<string, Object>();
                param.Add("UID", Config.LoginID);
                param.Add("PWD", Config.Password);
                param.Add("FileName", Config.currentBookName + ".zip");
                param.Add("ClassID", "-1");    //這裡要用-1因為有判斷是不是要收自己的畫面
                Service.DefaultWebService(null, url, "GetDiscussionImage", param);
            }
        }


        public void GetCurrentDiscussData()
        {

            // This call sends the ClassID without running ClassIDCheck, so a "-1" class is sent as
            // is and no message is shown.
            Dictionary<string, Object> param = new Dictionary<string, Object>();
            param.Add("UID", Config.LoginID);
            param.Add("PWD", Config.Password);
            param.Add("FileName", Config.currentBookName + ".zip");
            param.Add("ClassID", GlobalSetting.ExternalInformation["ClassID"]);
            Service.DefaultWebService(null, url, "GetCurrentDiscussData", param);

        }

        /// <summary>
        /// 班級代碼防呆
        /// </summary>
        private bool ClassIDCheck()
        {
            // The ClassID entry is compared as a string, so only the exact text "-1" fails the
            // check.
            if (GlobalSetting.ExternalInformation["ClassID"].ToString() != "-1")
                return true;
            else
            {
                MessageBox.Show("班級代碼錯誤，請先至APP首頁點選設定按鈕指定班級");
                return false;
            }
        }

        public void GetGroupList()
        {
            // No credentials or other parameters are sent for this operation.
            Service.DefaultWebService(null, url, "GetGroupList", new Dictionary<string, object>());
        }

        public void GetUserGroupData()
        {
            Dictionary<string, Object> param = new Dictionary<string, Object>();
            param.Add("UserID", Config.LoginID);
            Service.DefaultWebService(null, url, "GetUserGroupData", param);
        }

        public void GetUserGroupDataByTeacherID()
        {
            Dictionary<string, Object> param = new Dictionary<string, Object>();
            param.Add("UserID", Config.LoginID);
            // PlayFunction.groupDiscussData must already be set before this call, since its
            // Teacher_ID is read here.
            param.Add("teacherID", PlayFunction.groupDiscussData.Teacher_ID);
            Service.DefaultWebService(null, url, "GetUserGroupDataByTeacherID", param);
        }
    }
}
