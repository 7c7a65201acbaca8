/*
 * Shows a dialog for uploading a group discussion result, filled from the current teacher's group
 * data, which is fetched when the window is created. The constructor starts the service call with
 * OK and Cancel hidden. ServiceDidComplete parses the returned XML on the CalvaVo dispatcher and
 * fills the labels, GroupId and Leader. The buttons appear only when the logged-in user leads the
 * group; for anyone else they stay hidden.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using eBook.Utility;
using eBook.WebService;
using System.Linq;
using System.Xml.Linq;
using eBook.Model;
using eBook.Resources;

namespace eBook.Control
{
    public partial class GroupDiscussionUploadWindow : ChildWindow
    {
        
        public string GroupId
        {
            get 
            {
                return _groupID; 
            }
            set 
            {
                _groupID = value;
            }
        }
        public string Leader
        {
            get 
            {
                return _Leader;
            }
            set 
            {
                _Leader = value;
            }
        }
        string _groupID;
        string _Leader;

        public GroupDiscussionUploadWindow()
        {
            InitializeComponent();
            GroupDiscussionService service = new GroupDiscussionService();
            service.Service.ServiceDidComplete += new EventHandler(ServiceDidComplete);
            service.GetUserGroupDataByTeacherID();

            // The buttons stay hidden until the reply confirms the user leads a group; a null
            // reply keeps them hidden.
            OKButton.Visibility = CancelButton.Visibility = Visibility.Collapsed;

            Title = Localization.UploadDiscussionResult;

            CancelButton.Content = GlobalSetting.GetLocalizationString("Cancel");
            OKButton.Content = GlobalSetting.GetLocalizationString("OK");
        }

        private void ServiceDidComplete(object sender, EventArgs eventArgs)
        {
            (sender as WebService.WebService).ServiceDidComplete -= ServiceDidComplete;
            // The handler detaches itself before reading the result, so it runs once for this
            // request.
            string result = (sender as WebService.WebService).ResultString;
            if (null != result)
            {
                // XML parsing and all control updates run on the CalvaVo dispatcher, so a
                // malformed reply throws there and not in this handler.
                PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() =>
                    {
                        XElement root = XElement.Parse(result);

                         if (root.Elements("Group").Any())
                         {
                             // Each Group overwrites the labels, GroupId and button state, so with
                             // several groups the last one decides what is shown.
                             foreach (XElement group in root.Elements("Group"))
                             {
                                 string groupLeader = group.Attribute("GroupLeader") != null ? group.Attribute("GroupLeader").Value : "";
                                 string groupName = group.Attribute("GroupName") != null ? group.Attribute("GroupName").Value : "";
                                 string groupID = group.Attribute("GroupID") != null ? group.Attribute("GroupID").Value : "";
                                 string groupLeaderName = group.Attribute("GroupLeaderName") != null ? group.Attribute("GroupLeaderName").Value : "";

                                 LeaderLabel.Content = Localization.TeamLeader + groupLeaderName;
                                 GroupLabel.Content = Localization.BelongGroup + groupName;

                                 // Leader holds the logged-in user's name, not the GroupLeader
                                 // attribute; that attribute is only compared with Config.LoginID.
                                 Leader = Config.LoginUserName;
                                 GroupId = groupID;

                                 if (groupLeader == Config.LoginID)
                                 {
                                     OKButton.Visibility = CancelButton.Visibility = Visibility.Visible;
                                 }
                                 else
                                 {
                                     OKButton.Visibility = CancelButton.Visibility = Visibility.Collapsed;
                                 }
                             }
                         }
                    });
            }
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
