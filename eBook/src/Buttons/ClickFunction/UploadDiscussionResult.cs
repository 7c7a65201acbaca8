/*
 * Opens a group-discussion upload window and, only if it closes with a true dialog result,
 * snapshots the current slice's motherboard and uploads it with the entered leader and group ID. A
 * web-service completion handler then removes itself and shows a localized success or failure
 * message through the canvas dispatcher.
 */
using System;
using System.Windows;
using eBook.Control;
using eBook.Model;
using eBook.Utility;
using eBook.WebService;

namespace eBook.Buttons.ClickFunction
{
    public class UploadDiscussionResult : ButtonClick
    {
        public void click()
        {
            var groupDiscussionUploadWindow = new GroupDiscussionUploadWindow();
            // The Closed handler is attached before Show, and it reads the entered values only
            // after the window has closed.
            groupDiscussionUploadWindow.Closed += delegate(object s,EventArgs eargs)
            {
                if (groupDiscussionUploadWindow.DialogResult == true)
                {
                    System.Windows.Controls.Image snapshot = null;
                    // The as cast yields null when the current slice's motherboard is not a
                    // DefaultMotherboard.
                    var motherboard =  PlayFunction.CalvaVo.CurrentProject.ProcedureList.ProcedureSlice[PlayFunction.CalvaVo.CurrentProject.CurrentSliceIndex].Motherboard as DefaultMotherboard;
                    snapshot = PlayFunction.SnapShot(motherboard);
                    String leader = groupDiscussionUploadWindow.Leader;
                    String groupId = groupDiscussionUploadWindow.GroupId;
                    GroupDiscussionService groupDiscussionService = new GroupDiscussionService();
                    // The completion handler is subscribed before the upload starts, so a fast
                    // completion is not missed.
                    groupDiscussionService.Service.ServiceDidComplete += ServiceDidComplete;
                    groupDiscussionService.UploadGroupDiscussionPic(leader, groupId, snapshot);
                }
            };
            groupDiscussionUploadWindow.Show();
        }

        private void ServiceDidComplete(object sender, EventArgs eventArgs)
        {
            (sender as WebService.WebService).ServiceDidComplete -= ServiceDidComplete;
            // The handler detaches itself before reading the result, so each subscription reports
            // one completion.
            String resultString = (sender as WebService.WebService).ResultString;
            // Only the exact string "1" counts as success; null or any other text shows the
            // failure message.
            if (resultString != null && resultString == "1")
            {
                (PlayFunction.CalvaVo).Dispatcher.BeginInvoke(() => MessageBox.Show(Resources.Localization.UploadResultOfDiscussionIsSuccessed));
            }
            else
            {
                (PlayFunction.CalvaVo).Dispatcher.BeginInvoke(() => MessageBox.Show(Resources.Localization.UploadResultOfDiscussionIsFailed));
            }
        }
    }
}
