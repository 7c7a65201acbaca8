/*
 * Collects a login number and name before a practice session ends, writes them onto the shared
 * operation recorder's current record, builds the finished record XML and can upload it to one of
 * two SOAP services. OK stores the account in PlayFunction's static fields, stops and saves the
 * recorder, then calls FinalizeOperactionRecord, which fills the public Record field.
 * UploadRecordViaWebSrv reads that field, so a finalize call must come first. The group-exam flag
 * of the current DefaultProject chooses both the XML shape and the endpoint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using eBook.Model;
using eBook.ServiceReference_NORRIVO;
using eBook.Utility;
using System.Diagnostics;
using System.ServiceModel;
using System.Xml.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace eBook.Control
{
    public partial class ChildWindowLoginWindow : FloatableWindow
    {
        /// <summary>
        /// Latest finalized record XML; null until a finalize method runs, and
        /// UploadRecordViaWebSrv returns at once while it is null.
        /// </summary>
        public System.Xml.Linq.XElement Record = null;
        /// <summary>
        /// Set true only by an upload callback on success, and checked at the start of
        /// UploadRecordViaWebSrv, so this window does not resend a record after a successful
        /// upload.
        /// </summary>
        bool uploaded = false;

        public ChildWindowLoginWindow()
        {
            InitializeComponent();
            // Centers the window horizontally and puts it 50 pixels above vertical center; e.g.
            // host 1000x800 and window 400x300 give left 300 and top (800-300)/2-50 = 200.
            this.SetValue(Canvas.LeftProperty, (Application.Current.Host.Content.ActualWidth - this.Width) / 2);
            this.SetValue(Canvas.TopProperty, (Application.Current.Host.Content.ActualHeight - this.Height) / 2 - 50);
            //加入國際語言api
            this.Title = eBook.Resources.Localization.UserOperationRecord;
            this.lbUserAccount.Text = eBook.Resources.Localization.UserAccount;
            this.tbAccountPlz.Text = eBook.Resources.Localization.EnterAccountPlz;
            this.tbUserName.Text = eBook.Resources.Localization.UserName;
            this.tbNamePlz.Text = eBook.Resources.Localization.EnterUserNamePlz;
            this.tbProceed.Text = eBook.Resources.Localization.ClickToEnterCourse;
            this.OKButton.Content = eBook.Resources.Localization.OK;
            this.CancelButton.Content = eBook.Resources.Localization.Cancel;
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // An empty name becomes a fixed guest label before it is read, so the recorder never
            // gets an empty name; an empty login number is passed on as is.
            if (tbLoginName.Text == "")
                tbLoginName.Text = "訪客";

            // The properties read the textboxes directly; the values go into PlayFunction because
            // FinalizeOperactionRecord reads the account from there, not from the textboxes.
            string strLoginNumber = this.strLoginNumber;
            string strLoginName = this.strLoginName;
            PlayFunction.PracticingUserID = strLoginNumber;
            PlayFunction.PracticingUserName = strLoginName;

            Debug.WriteLine("[REC] StopRecording");
            // Recording stops and the account is written before SaveRecord;
            // FinalizeOperactionRecord then repeats StopRecording and UpdateLoginAccount with the
            // same values.
            SingletonOperationRecorder.Instance.IsRecording = false;
            SingletonOperationRecorder.Instance.SingleOperationRecord.UpdateLoginAccount(strLoginNumber, strLoginName);
            SingletonOperationRecorder.Instance.SaveRecord();
            FinalizeOperactionRecord();
            this.DialogResult = true;

            return;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Both boxes are cleared after rejecting, so a reused instance starts empty; the
            // recorder is left untouched on cancel.
            this.DialogResult = false;

            tbLoginName.Text = "";               
            tbLoginNumber.Text = "";               
        }

        /// <summary>
        /// No backing field: the textbox is the only storage, so setting this property prefills the
        /// dialog.
        /// </summary>
        public string strLoginNumber
        {
            get
            {
                return tbLoginNumber.Text;
            }
            set
            {
                this.tbLoginNumber.Text = value;
            }
        }

        public string strLoginName
        {
            get
            {
                return tbLoginName.Text;
            }
            set
            {
                this.tbLoginName.Text = value;  
            }
        }

        /// <summary>
        /// Builds Record the same way as FinalizeOperactionRecord and returns it, but skips the
        /// encryption and pruning pass.
        /// </summary>
        public XElement FinalizeOperactionRecordAndReturnXML()
        {

            SingletonOperationRecorder.Instance.StopRecording();

            SingletonOperationRecorder.Instance.SingleOperationRecord.UpdateLoginAccount(PlayFunction.PracticingUserID, PlayFunction.PracticingUserName);
            Record = SingletonOperationRecorder.Instance.OperationRecordofThisTime();

            // When the current project is not a DefaultProject, ip is null and Record keeps its
            // Record_CONF element.
            DefaultProject ip = PlayFunction.CalvaVo.CurrentProject as DefaultProject;
            if (ip != null)
            {                
                // Group exams get the interaction group XML appended; both branches then remove
                // only the first direct Record_CONF child, because Element returns a single match.
                if (ip.IsGroupExam)
                {
                    Record.Add(ip.GetInteractionGroupXml());
                    XElement xe_Conf = Record.Element("Record_CONF");
                    if (xe_Conf != null)
                        xe_Conf.Remove();
                }
                else
                {
                    XElement xe_Conf = Record.Element("Record_CONF");
                    if (xe_Conf != null)
                        xe_Conf.Remove();
                }
            }
            return Record;
        }
        public void FinalizeOperactionRecord()
        {
            SingletonOperationRecorder.Instance.StopRecording();

            SingletonOperationRecorder.Instance.SingleOperationRecord.UpdateLoginAccount(PlayFunction.PracticingUserID, PlayFunction.PracticingUserName);
            Record = SingletonOperationRecorder.Instance.OperationRecordofThisTime();

            DefaultProject ip = PlayFunction.CalvaVo.CurrentProject as DefaultProject;
            if (ip != null)
            {
                if (ip.IsGroupExam)
                {
                    Record.Add(ip.GetInteractionGroupXml());
                    XElement xe_Conf = Record.Element("Record_CONF");
                    if (xe_Conf != null)
                        xe_Conf.Remove();
                }
                else
                {
                    XElement xe_Conf = Record.Element("Record_CONF");
                    if (xe_Conf != null)
                        xe_Conf.Remove();
                }
            }
            // This check comes after Record is already dereferenced above, so it only guards the
            // encryption pass.
            if(Record!=null)
            {
                // With safe transfer on, each child of the SimMAGIC elements under Record_A,
                // Record_B and Record_C is either encrypted in place or queued for removal, and
                // all Record_CONF descendants are queued too.
                if(Config.SaftyTransfer)
                {
                    Security security=new Security();
                    List<XElement> node = new List<XElement>();

                    XElement tempNode;
                    // Both lists hold the same names, so every kept field is encrypted; a name
                    // kept in reqList but dropped from encryList would stay as plain text.
                    List<string> reqList = new List<string>() { "LoginID", "MaterialID", "StartTime", "EndTime", "Status" };
                    List<string> encryList = new List<string>() { "LoginID", "MaterialID", "StartTime", "EndTime", "Status" };
                    // Example: a SimMAGIC with children LoginID and Score gets LoginID replaced by
                    // its encrypted value while Score is queued and later removed.
                    foreach (XElement element in Record.Descendants("Record_A").Descendants("DocumentElement").Descendants("SimMAGIC").Elements())
                    {
                        tempNode = element;
                        if (reqList.Contains(tempNode.Name.LocalName))
                        {
                            if (encryList.Contains(tempNode.Name.LocalName))
                                tempNode.Value = security.Encrypt(tempNode.Value);
                        }
                        else
                            node.Add(tempNode);
                    }
                    // Record_B keeps step fields; the Record_C lists below add StepName.
                    reqList = new List<string>() { "StepID", "KeyName", "InputAns", "Answer", "StepTime" };
                    encryList = new List<string>() { "StepID", "KeyName", "InputAns", "Answer", "StepTime" };
                    foreach (XElement element in Record.Descendants("Record_B").Descendants("DocumentElement").Descendants("SimMAGIC").Elements())
                    {
                        tempNode = element;
                        if (reqList.Contains(tempNode.Name.LocalName))
                        {
                            if (encryList.Contains(tempNode.Name.LocalName))
                                tempNode.Value = security.Encrypt(tempNode.Value);
                        }
                        else
                            node.Add(tempNode);
                    }
                    reqList = new List<string>() { "StepID", "StepName", "KeyName", "InputAns", "Answer","StepTime" };
                    encryList = new List<string>() { "StepID", "StepName", "KeyName", "InputAns", "Answer", "StepTime" };
                    foreach (XElement element in Record.Descendants("Record_C").Descendants("DocumentElement").Descendants("SimMAGIC").Elements())
                    {
                        tempNode = element;
                        if (reqList.Contains(tempNode.Name.LocalName))
                        {
                            if (encryList.Contains(tempNode.Name.LocalName))
                                tempNode.Value = security.Encrypt(tempNode.Value);
                        }
                        else
                            node.Add(tempNode);
                    }
                    IEnumerable<XElement> MagicElements = Record.Descendants("Record_CONF");
                    foreach (XElement element in MagicElements)
                    {
                        tempNode = element;
                        node.Add(tempNode);
                    }
                    // Removal waits until all loops finish, because removing nodes while the lazy
                    // Descendants and Elements queries are still being walked would disturb that
                    // enumeration.
                    foreach (XElement element in node)
                    {
                        tempNode = element;
                        tempNode.Remove();
                    }
                }
            }
        }
        public void UploadRecordViaWebSrv()
        {
            if (Record == null)
                return;

            if (uploaded)
                return;
            // A null ip throws NullReferenceException here, which the outer catch reports as a
            // communication failure.
            try {
            DefaultProject ip = PlayFunction.CalvaVo.CurrentProject as DefaultProject;
            // Group exams go to the exam service at Config.ExamWebserviceURL and other records go
            // to SimService at Config.WebserviceURL; both calls are asynchronous and finish in the
            // handlers.
            if (ip.IsGroupExam)
            {
                 string webURL = Config.ExamWebserviceURL;
                EndpointAddress endpointAdr = new EndpointAddress(webURL);

                BasicHttpBinding bind = CreateBinding(webURL);
                ServiceEBookExam.EbookExamServiceSoapClient ws = new ServiceEBookExam.EbookExamServiceSoapClient(bind, endpointAdr);
                Utility.Utilities.Log("Config.ExamWebserviceURL:" + Config.ExamWebserviceURL);
                ws.InsertEbookExamCompleted += (s, ee) =>
                {                            
                    try
                    {
                        // Reading Result on a failed call throws, so the catch below is where a
                        // faulted call is handled; uploaded stays false then.
                        if (ee.Result)
                        {
                            uploaded = true;
                            MessageBox.Show(eBook.Resources.Localization.UploadRecordIsSuccessed);
                            // A fresh SingleOperationRecord after success means the next session's
                            // steps start empty.
                            SingletonOperationRecorder.Instance.SingleOperationRecord = new SingleOperationRecord();
                        }
                        else
                            MessageBox.Show(eBook.Resources.Localization.UploadRecordFailed);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(eBook.Resources.Localization.UploadRecordFailed);
                        Utility.Utilities.Log("InsertEbookExamCompleted occur error" + ex.StackTrace + ex.InnerException);
                    }
                    // The window closes after either outcome, including after the catch.
                    this.Close();
                    
                };
                ws.InsertEbookExamAsync(Record);              
            }
            else
            {
                string webURL = Utility.Config.WebserviceURL;
                EndpointAddress endpointAdr = new EndpointAddress(webURL);

                BasicHttpBinding bind = CreateBinding(webURL);
                SimServiceSoapClient ws = new SimServiceSoapClient(bind, endpointAdr);
                Utility.Utilities.Log(string.Format("WebserviceURL;{0}", webURL));
                Utility.Utilities.Log(string.Format("Record;{0}", Record));

                ws.InsertExamRecordXMLCompleted += (s, ee) =>                
                {
                    // Error is tested first so Result is read only when the call did not fail.
                    bool result = ee.Error == null && ee.Result;
                    if (result)
                    {
                        uploaded = true;
                        MessageBox.Show(eBook.Resources.Localization.UploadRecordIsSuccessed);
                        SingletonOperationRecorder.Instance.SingleOperationRecord = new SingleOperationRecord();
                    }
                    else
                    {
                        uploaded = false;
                        MessageBox.Show(eBook.Resources.Localization.UploadRecordFailed);
                    }
                    Utility.Utilities.Log(string.Format("Result:{0}", result));
                    Utility.Utilities.Log(string.Format("Error:{0}", ee.Error));                    
                    this.Close();
                    
                };
                ws.InsertExamRecordXMLAsync(Record);
            }
            // Runs as soon as the request is sent, before any callback, so the state reset and
            // button update happen even if the upload later fails.
            PlayFunction.OperactionState = PlayFunction.OperactionStates.Initial;//重置互動步驟，避免上傳完測驗成績後，若繼續測驗被視為沒有完成步驟而出現提示
            if (CalvaVo.buttonImageControl != null)
                CalvaVo.buttonImageControl.ChangeImage();//更新ButtonImage上傳測驗的狀態
            }
            catch (Exception ex)
            {
                // Only errors raised while building and sending the request reach here; errors in
                // the response are handled in the callbacks.
                MessageBox.Show(eBook.Resources.Localization.FailsToCommunicateWitThePlatform + ex.Message);
                Utility.Utilities.Log(eBook.Resources.Localization.FailsToCommunicateWitThePlatform + ex.Message);
            }
        }

        private static BasicHttpBinding CreateBinding(string url)
        {
            bool isHttps = url != null && url.StartsWith("https://", StringComparison.OrdinalIgnoreCase);
            return new BasicHttpBinding(isHttps ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None);
        }
    }
}
