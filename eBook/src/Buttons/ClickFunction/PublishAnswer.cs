/*
 * Lets the user choose a correct answer and upload it. click builds an AnswerSelector sized to
 * CalvaVo's LayoutRoot on first use and reshows the same instance on later clicks. Its
 * AnswerSelected event starts the upload, which Config.CurrentAnswerMode routes to QAService in
 * Normal mode or to TeachingCloud_single with the current exam id in RemoteControl mode. Each
 * completion handler detaches itself from the service. On success it unhooks AnswerSelected, shows
 * a success popup and removes the selector from LayoutRoot.
 */
using System;
using System.Windows.Ink;
using eBook.Control;
using eBook.Model;
using eBook.Resources;
using System.Collections.Generic;
using System.Windows.Controls;
using eBook.Utility;
using System.Windows;
using eBook.WebService;
using static eBook.Utility.Enums;
using eBook.Model.IRS;

namespace eBook.Buttons.ClickFunction
{
    public class PublishAnswer : ButtonClick
    {
        AnswerSelector answerSelector = null;
        public void click()
        {   
            if (answerSelector == null)
            {
                answerSelector = new AnswerSelector();
                // The width and height are copied once, at creation, so a later resize of
                // LayoutRoot does not change the selector.
                Grid.SetRowSpan(answerSelector, 3);
                answerSelector.Width = Model.PlayFunction.CalvaVo.LayoutRoot.RenderSize.Width;
                answerSelector.Height = Model.PlayFunction.CalvaVo.LayoutRoot.RenderSize.Height;

                answerSelector.AnswerSelected += new EventHandler(AnswerSelected);

                Model.PlayFunction.CalvaVo.LayoutRoot.Children.Add(answerSelector);
            }
            else
            {
                // Removing and then adding leaves exactly one subscription, whether or not an
                // earlier successful upload already unhooked the handler.
                answerSelector.AnswerSelected -= new EventHandler(AnswerSelected);
                answerSelector.AnswerSelected += new EventHandler(AnswerSelected);
                // A successful upload removes the selector from LayoutRoot, so it has to be added
                // back before it is shown again.
                if (!Model.PlayFunction.CalvaVo.LayoutRoot.Children.Contains(answerSelector))
                    Model.PlayFunction.CalvaVo.LayoutRoot.Children.Add(answerSelector);
                answerSelector.Visibility = Visibility.Visible;
            }
        }

        private void AnswerSelected(object sender, EventArgs eventArgs)
        {
            // Any answer mode other than Normal or RemoteControl does nothing here and leaves the
            // selector open.
            if (Config.CurrentAnswerMode == eBook.Utility.Enums.AnswerMode.Normal)
            {
                QAService qAService = new QAService();
                qAService.Service.ServiceDidComplete += new EventHandler(ServiceDidComplete);
                qAService.UploadCorrectAnswer(answerSelector.AnswerString);
            }
            else if (Config.CurrentAnswerMode == AnswerMode.RemoteControl)
            {
                TeachingCloud_single qAService = new TeachingCloud_single();
                qAService.Service.ServiceDidComplete += UploadCorrectAnswerComplete;
                qAService.UploadCorrectAnswer(GlobalSetting.CurrentExamId, answerSelector.AnswerString);
            }
        }

        private void ServiceDidComplete(object sender, EventArgs eventArgs)
        {
            (sender as eBook.WebService.WebService).ServiceDidComplete -= new EventHandler(ServiceDidComplete);
            string resultString = (sender as eBook.WebService.WebService).ResultString;

            // Normal mode counts as success only when the result is exactly "1"; any other result
            // leaves the selector open and shows no message.
            if (resultString != null && resultString == "1")
            {
                answerSelector.AnswerSelected -= new EventHandler(AnswerSelected);
                // BeginInvoke queues the popup and the removal on CalvaVo's dispatcher thread.
                Model.PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() =>
                {
                    PopupMessage social = new PopupMessage();
                    social.Show(Localization.SendAnswerSuccess);

                    Model.PlayFunction.CalvaVo.LayoutRoot.Children.Remove(answerSelector);
                });

            }
        }
        private void UploadCorrectAnswerComplete(object sender, EventArgs e)
        {
            (sender as eBook.WebService.WebService).ServiceDidComplete -= UploadCorrectAnswerComplete;
            string jsonString = (sender as eBook.WebService.WebService).ResultString;
            WebserviceResult webServiceResult = JsonUtility.DeSerialize<WebserviceResult>(jsonString);

            // RemoteControl replies are JSON, and a ReturnCode of 0 marks success.
            if (jsonString != null && webServiceResult.ReturnCode == 0)
            {
                answerSelector.AnswerSelected -= new EventHandler(AnswerSelected);
                Model.PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() =>
                {
                    PopupMessage social = new PopupMessage();
                    social.Show(Localization.SendAnswerSuccess);

                    Model.PlayFunction.CalvaVo.LayoutRoot.Children.Remove(answerSelector);
                });

            }
        }
    }
}
