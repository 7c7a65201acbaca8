/*
 * Drives the exam-recording toggle as a three-state machine held in PlayFunction.OperactionState.
 * A click in Initial starts recording, a click in Operacting ends and scores it, and a click in
 * Finish only reopens a group exam's error list. Starting resets the answered-slice list, makes
 * sure playback runs, clears the recorder's action log and stamps the start time. Ending stops
 * playback, works out a percentage or group score, and shows a result dialog or a score-and-login
 * window. Its OK path can upload the record, then either lists wrong items or leaves the book.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Xml.Linq;
using eBook.Buttons.ClickFunction;
using eBook.Control;
using eBook.Model;
using eBook.Utility;
using SilverlightLearningRecord;

namespace eBook.Buttons.ClickFunction
{
    public class OperactionRecord : ButtonClickBase
    {
        /// <summary>
        ///     開始，停止作答紀錄
        /// </summary>
        public override void click()
        {
            base.click();
            switch (PlayFunction.OperactionState)
            {
                case PlayFunction.OperactionStates.Initial:
                    // A fresh list is made for each run, so answers from an earlier run are not
                    // carried over.
                    PlayFunction.AnsweredSliceIndexList = new List<int>();
                    // The state moves to Operacting here, so the next click on this button ends
                    // the run.
                    PlayFunction.OperactionState = PlayFunction.OperactionStates.Operacting;
                    // Playback is started through a new Play action only when it is not already
                    // playing.
                    if (PlayFunction.playState != PlayState.Playing)
                    {
                        var play = new Play();
                        play.clickaction();
                    }

                    SingletonOperationRecorder.Instance.enso();
                    SingletonOperationRecorder.Instance.GALLANEXClearActionLog();
                    // Only a SinglePagePlayControlBase controller is asked to add its
                    // complete-step record; any other controller, or none, is skipped.
                    if (PlayFunction.PlayController != null)
                    {
                        var s = PlayFunction.PlayController as SinglePagePlayControlBase;
                        if (s != null) s.ForcingAddRecordOfCompleteStep();
                    }
                    // The start time is later subtracted from EndExamTime to show the elapsed exam
                    // time, and it is passed to the external recorder.
                    BookUtility.StartExamTime = DateTime.Now;
                    break;
                case PlayFunction.OperactionStates.Operacting:
                    // defprj is null when the practice project is not a DefaultProject. That sends
                    // the flow to the ScoreAndSubmit window below and makes every group-exam,
                    // upload and external-record check false.
                    var defprj= CalvaVo.practiceProject as DefaultProject;
                    PlayFunction.CalvaVo.FocusItemRTB.Focus();
                    // The same cgrade instance is finalized, scored, filled with login data and
                    // uploaded, so its Record is shared by all later steps, including the dialog
                    // handlers.
                    ChildWindowLoginWindow cgrade = new ChildWindowLoginWindow();

                    cgrade.FinalizeOperactionRecord();

                    BookUtility.EndExamTime = DateTime.Now;

                    // The returned element's r, w and total attributes feed the rate. When the
                    // element is null, the rate stays "0" and neither Score nor ErrorCount is set
                    // here.
                    XElement ele = SingletonOperationRecorder.Instance.CalculateRightsFalses(cgrade.Record);
                    String rate = "0";
                    if (ele != null)
                    {
                        double r = double.Parse(ele.Attribute("r").Value);
                        double w = double.Parse(ele.Attribute("w").Value);
                        double total = double.Parse(ele.Attribute("total").Value);
                        // When both r and w are 0, the rate is "0" and Score keeps its earlier
                        // value. Otherwise, for r = 7 and total = 8, rater is 87.5 and "00.00"
                        // formats it as "87.50"; 5 percent would show as "05.00".
                        if (r == 0 && w == 0)
                            rate = "0";
                        else
                        {
                            double rater = r / total * 100;
                            rate = rater.ToString("00.00");
                            SingletonOperationRecorder.Instance.SingleOperationRecord.Score = rater;
                        }
                        // ErrorCount takes w whenever the element exists, even when the rate stays
                        // "0".
                        SingletonOperationRecorder.Instance.SingleOperationRecord.ErrorCount = w;
                    }
                    String message = String.Format("答對率: {0}%", rate);
                    float r1 = -1f;
                    // For a group exam, the score from GetTotalGrades replaces the percentage both
                    // in Score and in the message, which then also shows the configured total
                    // score.
                    if (defprj!=null && defprj.IsGroupExam)
                    {
                        r1 = defprj.GetTotalGrades();
                        SingletonOperationRecorder.Instance.SingleOperationRecord.Score = r1;
                        message = String.Format("總分：{0} 得分: {1}", BookInfoList.BookInfo.ExamInfo.TotalScore, r1);
                    }

                    // Finalized a second time, after Score and ErrorCount have been assigned
                    // above.
                    cgrade.FinalizeOperactionRecord();

                    // The title switches to the upload wording only when the URL matching the exam
                    // type is set: ExamWebserviceURL for group exams, WebserviceURL otherwise.
                    var title = "測驗結果";
                    if (defprj != null && ((defprj.IsGroupExam && !String.IsNullOrEmpty(Config.ExamWebserviceURL)) || (!defprj.IsGroupExam && !String.IsNullOrEmpty(Config.WebserviceURL))))
                        title = "上傳測驗記錄";
                    String first = "";
                    // Playback is stopped before any result window opens.
                    var stop = new Stop();
                    stop.clickaction();
                    // The external recorder gets the start and end times, the score, the total
                    // score and the wrong-group items.
                    if (Config.IsRecordByExternal)
                    {
                        var score = SingletonOperationRecorder.Instance.SingleOperationRecord.Score;
                        var totalScore = SingletonOperationRecorder.Instance.SingleOperationRecord.TotalScore;
                        if (defprj != null) LearningRecoder.Instance.ExamFinish(BookUtility.StartExamTime,BookUtility.EndExamTime,score,totalScore,defprj.GetAllErrorGroupItem());
                    }
                    // A non-group DefaultProject gets a simple DialogBox; group exams, and
                    // projects that are not a DefaultProject, get the ScoreAndSubmit window.
                    if (defprj != null && (!defprj.IsGroupExam))
                    {
                        var dial = new DialogBox(title, message + Environment.NewLine + first);
                        dial.ResultEvent += delegate(Object ss, EventArgs ee)
                                                {
                                                    DialogBox s = ss as DialogBox;
                                                    // Only a true DialogResult moves the state to Finish
                                                    // and may upload; the steps after this block run
                                                    // whatever the result.
                                                    if (s != null && s.DialogResult == true)
                                                    {
                                                        PlayFunction.OperactionState = PlayFunction.OperactionStates.Finish;
                                                        if (
                                                            defprj.IsGroupExam &&
                                                            !String.IsNullOrEmpty(Config.ExamWebserviceURL) ||
                                                            (!defprj.IsGroupExam &&
                                                             !String.IsNullOrEmpty(Config.WebserviceURL)))
                                                            cgrade.UploadRecordViaWebSrv();
                                                    }

                                                    // With CorrectMistake set, the error list opens only
                                                    // if at least one wrong group exists. Otherwise the
                                                    // book is left through ReturnFunction when external
                                                    // information is used, or through the page's
                                                    // Windowclose script function.
                                                    if (BookUtility.ExamFinishObject.CorrectMistake)
                                                    {
                                                        Dictionary<int, string> errorGroups = defprj.GetAllErrorGroupItem();
                                                        if (errorGroups.Count > 0)
                                                        {
                                                            PlayFunction.CalvaVo.errorListWindow.setErrorList(errorGroups);
                                                            PlayFunction.CalvaVo.errorListWindow.Visibility = Visibility.Visible;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (Config.UseExternalInformation)
                                                        {
                                                            var returnFunction = new ReturnFunction();
                                                            returnFunction.click();
                                                        }
                                                        else
                                                        {
                                                            HtmlPage.Window.Invoke("Windowclose");
                                                        }
                                                    }
                                                    ((DialogBox) ss).ResultEvent = null;
                                                };
                        // The handler sets ResultEvent to null at its end, so it handles only one
                        // result.
                        dial.ShowDialog();
                    }
                    else
                    {
                        var window = new ScoreAndSubmit
                                         {
                                             Grade = message
                                         };
                        // Elapsed time is EndExamTime minus StartExamTime, shown as hours, minutes
                        // and seconds; 1 hour 5 minutes 9 seconds shows as 01:05:09.
                        TimeSpan distance=BookUtility.EndExamTime.Subtract(BookUtility.StartExamTime);
                        window.tbExamTime.Text = distance.ToString("hh\\:mm\\:ss");
                        window.OKButton.Click += delegate(object ss, RoutedEventArgs ee)
                                                     {
                                                         // On a true DialogResult, the state becomes Finish.
                                                         // If the matching URL is configured, the typed login
                                                         // ID replaces the LoginID value and a Password
                                                         // element is appended under
                                                         // Record_A/DocumentElement/SimMAGIC before the
                                                         // upload.
                                                         if (window.DialogResult == true)
                                                             {
                                                                 PlayFunction.OperactionState =
                                                                     PlayFunction.OperactionStates.Finish;
                                                                 if (defprj != null && (
                                                                     defprj.IsGroupExam &&
                                                                     !String.IsNullOrEmpty(Config.ExamWebserviceURL) ||
                                                                     (!defprj.IsGroupExam &&
                                                                      !String.IsNullOrEmpty(Config.WebserviceURL))))
                                                                 {
                                                                     cgrade.Record.Element("Record_A")
                                                                         .Element("DocumentElement")
                                                                         .Element("SimMAGIC")
                                                                         .Element("LoginID").Value = window.txtLoginId.Text;
                                                                     cgrade.Record.Element("Record_A")
                                                                         .Element("DocumentElement")
                                                                         .Element("SimMAGIC").
                                                                         Add(new XElement("Password",
                                                                                          window.txtLoginPwd.Password));
                                                                     cgrade.UploadRecordViaWebSrv();
                                                                 }
                                                             }
                                                         if (BookUtility.ExamFinishObject.CorrectMistake)
                                                         {
                                                             // Without a DefaultProject an empty dictionary is
                                                             // used, so no error list appears.
                                                             Dictionary<int, string> errorGroups = defprj != null ? defprj.GetAllErrorGroupItem() : new Dictionary<int, string>();
                                                             if (errorGroups.Count > 0)
                                                             {
                                                                 PlayFunction.CalvaVo.errorListWindow.setErrorList(
                                                                     errorGroups);
                                                                 PlayFunction.CalvaVo.errorListWindow.Visibility =
                                                                     Visibility.Visible;
                                                             }
                                                         }
                                                         else
                                                         {
                                                             if (Config.UseExternalInformation)
                                                             {
                                                                 var returnFunction = new ReturnFunction();
                                                                 returnFunction.click();
                                                             }
                                                             else
                                                             {
                                                                 HtmlPage.Window.Invoke("Windowclose");
                                                             }
                                                         }
                                                         // The window is removed from CanvasBase after the OK
                                                         // handling, whatever the result.
                                                         PlayFunction.CalvaVo.CanvasBase.Children.Remove(window);
                                                     };
                        window.ShowDialog();
                        window.HorizontalAlignment = HorizontalAlignment.Center;
                        window.VerticalAlignment = VerticalAlignment.Center;
                        ViewUtility.SetCenter(PlayFunction.CalvaVo,window);

                        // The exam timer is closed only on this path; the DialogBox path does not
                        // close it here.
                        BookUtility.examTimer.Close();
                    }
                    break;
                // In Finish, a click only reopens a collapsed error list for group exams. Any
                // exception, such as the one from a practice project that is not a DefaultProject,
                // is swallowed.
                case PlayFunction.OperactionStates.Finish:
                    try
                    {
                        defprj = CalvaVo.practiceProject as DefaultProject;

                        if (defprj.IsGroupExam)
                        {
                            if (
                                PlayFunction.CalvaVo.
                                               errorListWindow.Visibility ==
                                System.Windows.Visibility.Collapsed)
                                PlayFunction.CalvaVo.errorListWindow.
                                    Visibility =
                                    System.Windows.Visibility.Visible;
                        }
                    }
                    catch (Exception)
                    {
                    }
                    break;
            }
        }
    }
}
