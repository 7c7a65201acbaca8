/*
 * Uploads a snapshot of the student's answer and reacts to the server's reply. click captures the
 * content grid in Presentation2 mode, otherwise the current slice's motherboard. It then removes
 * the first AnswerQuiz child and sends the image through one QAService. On success the quiz object
 * is removed, the tools panel shown and the popup toolbar hidden. With external recording, the
 * answer list is also fetched and every answer with QATypeID 5 goes to LearningRecoder. Each
 * completion handler unhooks itself from the shared service.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Threading;
using System.Xml.Linq;
using eBook.Control;
using eBook.Model;
using eBook.Resources;
using eBook.Utility;
using eBook.WebService;
using SilverlightLearningRecord;
using System.Linq;

namespace eBook.Buttons.ClickFunction
{
    public class UploadAnswerPic : ButtonClick
    {
        /// <summary>
        /// One service instance serves both the upload and the answer-list request, so handlers are
        /// added per request and removed on completion.
        /// </summary>
        private readonly QAService _qaService = new QAService();

        public void click()
        {
            Image img = null;
            if (PlayFunction.OpMode == OperationMode.Presentation2)
            {
                img = PlayFunction.SnapShot(PlayFunction.CalvaVo.ConatinerOfContentGrid);
            }
            else
            {
                // Outside Presentation2 the snapshot comes from the motherboard of the slice at
                // CurrentSliceIndex, cast to DefaultMotherboard.
                DefaultMotherboard defaultMotherboard = (DefaultMotherboard)PlayFunction.CalvaVo.CurrentProject.ProcedureList.ProcedureSlice[PlayFunction.CalvaVo.CurrentProject.CurrentSliceIndex].Motherboard;
                img = PlayFunction.SnapShot(defaultMotherboard);
                // The AnswerQuiz child is removed only after the snapshot, so it still appears in
                // the uploaded image; FirstOrDefault means at most one such child goes.
                defaultMotherboard.Children.Remove(defaultMotherboard.Children.FirstOrDefault(child => child.GetType() == typeof(AnswerQuiz)));
            }

            _qaService.UploadQuestionAnswerPic(img);
            _qaService.Service.ServiceDidComplete += UploadQuestionAnswerPicDidComplete;
        }

        private void UploadQuestionAnswerPicDidComplete(object sender, EventArgs eventArgs)
        {
            WebService.WebService webService = (WebService.WebService)sender;
            webService.ServiceDidComplete -= UploadQuestionAnswerPicDidComplete;
            string result = webService.ResultString;
            // Only the exact string "1" counts as success; null or any other reply shows the
            // failure popup and is logged after the failure text.
            if (result != null && result == "1")
            {
                PlayFunction.CalvaVo.Dispatcher.BeginInvoke(delegate
                {
                    PopupMessage popup = new PopupMessage();
                    popup.Show(Localization.SendAnswerSuccess);
                    BookUtility.Instance.RemoveQuizObject();
                    // With external recording the answer list for the logged-in user is requested;
                    // GetAnswerChoiceListServiceComplete handles the reply.
                    if (Config.IsRecordByExternal)
                    {
                        _qaService.GetAnswerChoiceList(Config.LoginID);
                        _qaService.Service.ServiceDidComplete += GetAnswerChoiceListServiceComplete;
                    }
                    // The tools panel is shown, and the popup toolbar is hidden last.
                    PlayFunction.CalvaVo.iPadToolsPanel.Visibility = System.Windows.Visibility.Visible;
                    if (Config.rightSideiPadToolBar)
                    {
                        PlayFunction.CalvaVo.iPadToolsPanel.Visibility = System.Windows.Visibility.Visible;
                    }
                    PlayFunction.CalvaVo.PopupToolBar.Visibility = System.Windows.Visibility.Collapsed;
                });
            }
            else
            {
                PlayFunction.CalvaVo.Dispatcher.BeginInvoke(delegate
                {
                    PopupMessage popup = new PopupMessage();
                    popup.Show(Localization.SendAnswerFail);
                    Utilities.Log(Localization.SendAnswerFail + result);
                });

            }
        }

        /// <summary>
        /// Parses the reply as an element whose Answer children carry UserName, QATypeID and Answer
        /// attributes; only answers with QATypeID "5" are uploaded, in document order. A missing
        /// attribute makes .Value throw inside the dispatched delegate.
        /// </summary>
        private void GetAnswerChoiceListServiceComplete(object sender, EventArgs e)
        {
            WebService.WebService webService = (WebService.WebService)sender;
            webService.ServiceDidComplete -= GetAnswerChoiceListServiceComplete;
            string result = webService.ResultString;
            if (!string.IsNullOrEmpty(result))
            {
                PlayFunction.CalvaVo.Dispatcher.BeginInvoke(delegate
                {
                    XElement xAnswerList = XElement.Parse(result);

                    foreach (XElement xAnswer in xAnswerList.Elements("Answer"))
                    {
                        string userName = xAnswer.Attribute("UserName").Value;
                        string qaTypeID = xAnswer.Attribute("QATypeID").Value;
                        string answer = xAnswer.Attribute("Answer").Value;
                        if (qaTypeID == "5")
                        {
                            LearningRecoder.Instance.UploadAnswer(answer);
                        }
                    }
                });
            }
        }
    }
}
