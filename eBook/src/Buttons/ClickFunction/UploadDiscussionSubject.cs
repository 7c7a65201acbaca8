/*
 * Uploads a snapshot of the current slide to the group-discussion service. click takes the
 * motherboard of the current project's current slice, snapshots it, subscribes ServiceDidComplete
 * and then starts the upload. The handler detaches itself and, when the service answers "1", shows
 * a localized message.
 */
#region 引用
using System.Windows.Controls;
using eBook.Model;
using System.Windows;
using ImageTools;
using ImageTools.IO.Png;
using Microsoft.Expression.Interactivity;
using Microsoft.Expression.Interactivity.Core;
using eBook.WebService;
using eBook.Sync;
using eBook.Control;
using eBook.Utility;
using System;
using System.Xml.Serialization;
using eBook.Resources;
#endregion

namespace eBook.Buttons.ClickFunction
{
    /// <summary>
    /// 讨论课中，上传当前主题到主题池里
    /// </summary>
    public class UploadDiscussionSubject : ButtonClick
    {
        public void click()
        {
            Image img = null;
            // The as-cast yields null when the current slice's motherboard is not a
            // DefaultMotherboard, and that value is passed to SnapShot as is.
            DefaultMotherboard defaultMotherboard = Model.PlayFunction.CalvaVo.CurrentProject.ProcedureList.ProcedureSlice[Model.PlayFunction.CalvaVo.CurrentProject.CurrentSliceIndex].Motherboard as DefaultMotherboard;
            img = Model.PlayFunction.SnapShot(defaultMotherboard);

            GroupDiscussionService svr = new GroupDiscussionService();
            svr.Service.ServiceDidComplete += new EventHandler(ServiceDidComplete);
            svr.TeacherUploadDiscussionPic(img);
        }
        #region 讨论小组
        /// <summary>
        /// Removing a newly created delegate works because delegate equality compares target and
        /// method, so this handler runs once per click.
        /// </summary>
        void ServiceDidComplete(object sender, EventArgs eventArgs)
        {
            (sender as eBook.WebService.WebService).ServiceDidComplete -= new EventHandler(ServiceDidComplete);
            string result = (sender as WebService.WebService).ResultString;
            if (result != null && result == "1")
            {
                // The message box is queued through the page's Dispatcher so it is shown on that
                // dispatcher's thread, whatever thread raised the completion.
                Model.PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() => { 
                    MessageBox.Show(Resources.Localization.UploadDiscussionSubjectButton); });
            }
        }
        #endregion
    }
}
