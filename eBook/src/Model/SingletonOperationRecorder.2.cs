/*
 * Records practice runs for the whole app through one shared instance. A run begins in enso or
 * StartRecording, and StepComplete closes each finished step. StopRecording shows an optional
 * score window and, when needed, a login window; then SaveRecord appends the run to three growing
 * XML trees and writes them to isolated storage. The trees hold run rows, all steps, and steps
 * with an action item. LoadRecord restores them when the instance is first created, and the export
 * methods wrap either the saved trees or just the current run in one AllRecord element.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using System.IO.IsolatedStorage;
using System.Diagnostics;
using eBook.Resources;

using eBook.Control;
using eBook.Utility;

namespace eBook.Model
{
    public sealed class SingletonOperationRecorder
    {
        /// <summary>
        /// Raised by enso after StartRecording is called, including after a delayed login; it fires
        /// even when StartRecording declined to begin a run.
        /// </summary>
        public EventHandler ReadyToRecord; 
        private static volatile SingletonOperationRecorder instance;
        private static object syncRoot = new Object();
        /// <summary>
        /// True from StartRecording until one of StopRecording's save paths runs. It gates
        /// StepComplete and keeps a second StartRecording from replacing the live run.
        /// </summary>
        private bool isRecording = false;
        private bool bl;

        /// <summary>
        /// Trees of all saved runs: run rows, all steps, and steps with an action item. Each is
        /// null until the first save or a successful load, then a DocumentElement holding one
        /// SimMAGIC child per run or step.
        /// </summary>
        public XElement XEOperationRecord = null;
        public XElement XEStepsRecord = null;
        public XElement XEStepsRecordwithAction = null;

        #region Property

        

        /// <summary>
        /// Master switch read by StartRecording; it starts false, so nothing is recorded until it
        /// is set.
        /// </summary>
        public bool enable
        {
            get { return bl; }
            set { bl = value; }
        }

        //操作記錄的檔案名稱
        private string filenameOfOperationRecord = "OperationRecord.xml";

        //操作明細記錄的檔案名稱
        private string filenameOfOperationStepsRecord = "OperationStepsRecord.xml";

        //記錄中的步驟記錄
        private SingleStepRecord singleStepRecordInRecodring = new SingleStepRecord();

        //記錄中的操作記錄
        private SingleOperationRecord singleOperationRecord = new SingleOperationRecord();

        public bool IsRecording
        {
            get { return isRecording; }
            set { isRecording = value; }
        }

        /// <summary>
        /// The step being filled in right now; callers set its slice arguments before StepComplete,
        /// which replaces it with a new instance.
        /// </summary>
        public SingleStepRecord SingleStepRecordInRecodring
        {
            get { return singleStepRecordInRecodring; }
            set { singleStepRecordInRecodring = value; }
        }

        public SingleOperationRecord SingleOperationRecord
        {
            get { return singleOperationRecord; }
            set { singleOperationRecord = value; }
        }
        #endregion

        /// <summary>
        /// Starts a session. With login required and no user yet, recording starts only after the
        /// login window closes; with login required and a user already set, recording starts
        /// right away.
        /// </summary>
        public void enso()
        {
            if (Config.AskLoginBeforeOperation)
            {
                if (String.IsNullOrEmpty(PlayFunction.PracticingUserID) )
                {
                    ChildWindowLoginWindow clw = new ChildWindowLoginWindow();
                    // The handler takes whatever the login window returns as the practicing user.
                    // StartRecording then re-checks that the ID is non-empty before it begins a
                    // run.
                    clw.Closed += (s, es) =>
                    {
                        PlayFunction.PracticingUserID = (s as ChildWindowLoginWindow).strLoginNumber;
                        PlayFunction.PracticingUserName = (s as ChildWindowLoginWindow).strLoginName;  
                        Instance.StartRecording();
                        if (ReadyToRecord != null)
                        {
                            ReadyToRecord(this, EventArgs.Empty);
                        }

                    };
                    clw.ShowDialog();
                }
                else
                {
                    Instance.StartRecording();
                    if (ReadyToRecord != null) ReadyToRecord(this, EventArgs.Empty);
                }
                
            }
            else
            {
            
                Instance.StartRecording();
                if (ReadyToRecord != null) ReadyToRecord(this, EventArgs.Empty);
            }
 
        }


        /// <summary>
        /// Private, so instances come only from Instance.
        /// </summary>
        SingletonOperationRecorder()
        {
            
        }


        /// <summary>
        /// Double-checked locking: the volatile field lets the unlocked check see a completed
        /// assignment, and the second check inside the lock stops two threads from both creating an
        /// instance.
        /// </summary>
        public static SingletonOperationRecorder Instance
        {
            get
            {

                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                        {
                            instance = new SingletonOperationRecorder();
                            // The instance is already assigned here, so this Instance call returns
                            // it rather than creating another. LoadRecord runs once, so saved
                            // trees are in memory before any save appends to them.
                            Instance.LoadRecord();
                        }
                    }
                }

                return instance;
            }
        }

        //開始紀錄記錄器,包括操作記錄檔與操作明細記錄檔
        public void StartRecording()
        {

            // If recording is disabled, or login is required and no user ID is known, nothing
            // changes and only a debug line is written.
            if (enable && (PlayFunction.PracticingUserID != "" || !Config.AskLoginBeforeOperation))
            {
                Debug.WriteLine("[REC] Recording is working");
                // A call while already recording leaves the live run untouched.
                if (IsRecording == false)
                {
                    Debug.WriteLine("[REC] Start Recording ...");
                    IsRecording = true;
                    //初始化操作紀錄
                    this.SingleOperationRecord = new SingleOperationRecord();
                    this.SingleOperationRecord.OperationID
                        = Guid.NewGuid().ToString();
                    this.SingleOperationRecord.LoginID
                        = PlayFunction.PracticingUserID;
                    this.SingleOperationRecord.LoginName
                        = PlayFunction.PracticingUserName;
                    this.SingleOperationRecord.StartTime = DateTime.Now;
                    this.SingleOperationRecord.Status = "N";
                    SingleStepRecordInRecodring.OperationID =
                        this.SingleOperationRecord.OperationID;
                    SingleStepRecordInRecodring.loginID
                        = this.SingleOperationRecord.LoginID;
                    SingleStepRecordInRecodring.recordTime
                        = this.SingleOperationRecord.StartTime;
                    SingleStepRecordInRecodring.StepSequenceNumber
                        = this.SingleOperationRecord.StepsRecord.Count;
                }
                    //已經在記錄中,則不重新紀錄

            }
            else
            {
                Debug.WriteLine("[REC] Recording function is disable, never start");
            }

          

        }

        //停止紀錄
        public void StopRecording()
        {

            // When no run is live, this only logs.
            if (IsRecording)
            {
                // EndTime is fixed before any window opens, so time spent in the score or login
                // window is not counted.
                this.SingleOperationRecord.EndTime = DateTime.Now;
                ScoreWindow sw = new ScoreWindow();
                XElement sr = Instance.SingleOperationRecord.GetStepsRecordXmlElementWithAction();
                // The score covers every step of the run, not only steps with action items.
                int score = Instance.SingleOperationRecord.ScoreOfThisTime();
                sw.SetScore(score);
                // Runs when the score window closes. IsRecording stays true until one of the save
                // paths below runs, so StartRecording cannot begin a new run while these windows
                // are open.
                sw.Closed += (ss, ess) =>
                {
                    if (Config.AskLoginBeforeOperation)
                    {
                        Debug.WriteLine("[REC] StopRecording");
                        // With login asked up front, the account is already known, so the
                        // finished operation is appended to storage as it is.
                        IsRecording = false;
                        SaveRecord();
                        ChildWindowOperationRecordsExporter cworexp = new ChildWindowOperationRecordsExporter();
                        // The exporter window is shown after saving only when no web service URL
                        // is configured.
                        if (string.IsNullOrEmpty(Config.WebserviceURL))
                        {
                            cworexp.Show();
                        }
                    }
                    else
                    {
                        // Login was not asked at start, so an empty user ID means the account is
                        // collected now. Once that window closes, the account is written onto the
                        // run and all its steps before saving.
                        if (String.IsNullOrEmpty(PlayFunction.PracticingUserID))
                        {
                            ChildWindowLoginWindow clw = new ChildWindowLoginWindow();
                            clw.Closed += (s, es) =>
                            {
                                string number = (s as ChildWindowLoginWindow).strLoginNumber;
                                string name = (s as ChildWindowLoginWindow).strLoginName;
                                PlayFunction.PracticingUserID = number;
                                PlayFunction.PracticingUserName = name;
                                Debug.WriteLine("[REC] StopRecording");
                                IsRecording = false;
                                this.singleOperationRecord.UpdateLoginAccount(number, name);
                                SaveRecord();
                                ChildWindowOperationRecordsExporter cworexp = new ChildWindowOperationRecordsExporter();
                                if (string.IsNullOrEmpty(Config.WebserviceURL))
                                {
                                    cworexp.Show();
                                }
                            };
                            clw.ShowDialog();
                        }
                        else
                        {
                            Debug.WriteLine("[REC] StopRecording");
                            IsRecording = false;
                            SaveRecord();
                            ChildWindowOperationRecordsExporter cworexp = new ChildWindowOperationRecordsExporter();
                            if (string.IsNullOrEmpty(Config.WebserviceURL))
                            {
                                cworexp.Show();
                            }
                        }
                    }
                };
                // With score reporting off, the window is never shown and its Closed handler never
                // fires; the same save paths run here directly instead.
                if(Config.ReportScoreAfterOperation)
                sw.Show();
                else{
                    if (Config.AskLoginBeforeOperation)
                    {
                        Debug.WriteLine("[REC] StopRecording");
                        IsRecording = false;
                        SaveRecord();
                        ChildWindowOperationRecordsExporter cworexp = new ChildWindowOperationRecordsExporter();
                        if (string.IsNullOrEmpty(Config.WebserviceURL))
                        {
                            cworexp.Show();
                        }
                    }
                    else
                    {
                        // If a user ID is already set, the operation is saved under it right
                        // away.
                        if (String.IsNullOrEmpty(PlayFunction.PracticingUserID))
                        {
                            ChildWindowLoginWindow clw = new ChildWindowLoginWindow();
                            clw.Closed += (s, es) =>
                            {
                                string number = (s as ChildWindowLoginWindow).strLoginNumber;
                                string name = (s as ChildWindowLoginWindow).strLoginName;
                                PlayFunction.PracticingUserID = number;
                                PlayFunction.PracticingUserName = name;
                                Debug.WriteLine("[REC] StopRecording");
                                IsRecording = false;
                                this.singleOperationRecord.UpdateLoginAccount(number, name);
                                SaveRecord();
                                ChildWindowOperationRecordsExporter cworexp = new ChildWindowOperationRecordsExporter();
                                if (string.IsNullOrEmpty(Config.WebserviceURL))
                                {
                                    cworexp.Show();
                                }
                            };
                            clw.ShowDialog();
                        }
                        else
                        {
                            Debug.WriteLine("[REC] StopRecording");
                            IsRecording = false;
                            SaveRecord();
                            ChildWindowOperationRecordsExporter cworexp = new ChildWindowOperationRecordsExporter();
                            if (string.IsNullOrEmpty(Config.WebserviceURL))
                            {
                                cworexp.Show();
                            }
                        }
                    }
                }
                
            }
            else
            {
                Debug.WriteLine("[REC] Recording is already Stoped");
            }
        }


        //當一個步驟被完成後,對於該步驟中
        public void StepComplete()
        {
            
            // Ignored unless a run is live.
            if (IsRecording)
            {

                Debug.WriteLine("[REC] StepComplete");
                // Step time is whole seconds since the live record was created, rounded by
                // Convert.ToInt32, e.g. 12.6 s gives 13.
                TimeSpan ts = DateTime.Now - SingleStepRecordInRecodring.StepStartTime;
                SingleStepRecordInRecodring.stepTime = Convert.ToInt32(ts.TotalSeconds);
                Debug.WriteLine(SingleStepRecordInRecodring.ToXMLElement());
                // A clone is stored so that replacing or refilling the live record cannot change
                // stored data.
                this.SingleOperationRecord.StepsRecord.Add(
                    SingleStepRecordInRecodring.Clone());
                // The next live record starts its clock now and takes the new step count as its
                // sequence number, e.g. 1 after the first step, so numbers run 0, 1, 2 in list
                // order.
                SingleStepRecordInRecodring = new SingleStepRecord();
                SingleStepRecordInRecodring.OperationID
                    = this.SingleOperationRecord.OperationID;
                SingleStepRecordInRecodring.recordTime
                        = this.SingleOperationRecord.StartTime;
                SingleStepRecordInRecodring.StepSequenceNumber
                    = this.SingleOperationRecord.StepsRecord.Count;
                SingleStepRecordInRecodring.loginID
                    = this.SingleOperationRecord.LoginID;
                
            }
            
        }

        /// <summary>
        /// Appends the current run to the three in-memory trees, then rewrites all three files in
        /// full. Each call appends the run again, so it runs once per stopped run; a run with no
        /// steps is not saved.
        /// </summary>
        public void SaveRecord()
        {

            Debug.WriteLine("[REC] SaveingRecord");

                if (this.singleOperationRecord.StepsRecord.Count > 0)
                {

                    //Expand the old file to include the latest one

                    if (this.XEOperationRecord == null)
                        this.XEOperationRecord =
                            this.singleOperationRecord.GetOperationRecordXmlElement();
                    else
                        this.XEOperationRecord.LastNode.AddAfterSelf(
                            this.singleOperationRecord.GetOperationRecordXmlElement().Nodes());

                    // A later save only moves children, e.g. a second run of 4 steps adds one row
                    // to the run tree and 4 step elements to the steps tree.
                    if (this.XEStepsRecord == null)
                        this.XEStepsRecord =
                        this.singleOperationRecord.GetStepsRecordXmlElement();
                    else
                        this.XEStepsRecord.LastNode.AddAfterSelf(
                        this.singleOperationRecord.GetStepsRecordXmlElement().Nodes());

                    // GetStepsRecordXmlElementWithAction returns null when no step has an action
                    // item; such a run adds none, and a first save keeps an empty root.
                    XElement stepsWithAction =
                        this.singleOperationRecord.GetStepsRecordXmlElementWithAction() ?? new XElement("DocumentElement");
                    // Add is used rather than LastNode.AddAfterSelf because this root can be empty
                    // and then has no last node.
                    if (this.XEStepsRecordwithAction == null)
                        this.XEStepsRecordwithAction = stepsWithAction;
                    else
                        this.XEStepsRecordwithAction.Add(stepsWithAction.Nodes());


                    // All three files are written on every save, so LoadRecord, which requires all
                    // three, finds a matching set.
                    IsolatedStorageFile userStoreForApplication =
                        IsolatedStorageFile.GetUserStoreForApplication();

                    IsolatedStorageFileIO.SaveTxtToFile(
                        userStoreForApplication,
                        "OR.xml",
                        this.XEOperationRecord.ToString());
                    IsolatedStorageFileIO.SaveTxtToFile(
                        userStoreForApplication,
                        "OSR.xml",
                        this.XEStepsRecord.ToString());

                    IsolatedStorageFileIO.SaveTxtToFile(
                        userStoreForApplication,
                        "OSR-A.xml",
                        this.XEStepsRecordwithAction.ToString());

                }
                else
                {
                    Debug.WriteLine("[REC] cancel saving: no record");
                }
        }

        /// <summary>
        /// Restores the trees only when all three files exist. If any is missing, the remaining
        /// files are deleted and all trees start null, so the three stay in step.
        /// </summary>
        public void LoadRecord()
        {
            Debug.WriteLine("[REC] LoadRecord");

            //如果檔案存在,則讀取檔案
            IsolatedStorageFile userStoreForApplication =
                                    IsolatedStorageFile.GetUserStoreForApplication();

            if (userStoreForApplication.FileExists(
                "OR.xml") &&
                userStoreForApplication.FileExists(
                "OSR.xml")
                && userStoreForApplication.FileExists(
                "OSR-A.xml"
                ))
            {
                XEOperationRecord =
                    XElement.Parse(
                    IsolatedStorageFileIO.GetFileContent(
                        userStoreForApplication,
                        "OR.xml"));
                XEStepsRecord =
                    XElement.Parse(
                    IsolatedStorageFileIO.GetFileContent(
                        userStoreForApplication,
                        "OSR.xml"));

                XEStepsRecordwithAction =
                    XElement.Parse(
                    IsolatedStorageFileIO.GetFileContent(
                        userStoreForApplication,
                        "OSR-A.xml"));
            }
            else
            {
                if (userStoreForApplication.FileExists(
                    "OR.xml"))
                    userStoreForApplication.DeleteFile(
                        "OR.xml");
                if (userStoreForApplication.FileExists(
                "OSR.xml"))
                    userStoreForApplication.DeleteFile(
                        "OSR.xml");
                if (userStoreForApplication.FileExists(
                    "OSR-A.xml"))
                    userStoreForApplication.DeleteFile(
                        "OSR-A.xml");
                XEOperationRecord = null;
                XEStepsRecord = null;
                XEStepsRecordwithAction = null;
            }

        }

        public void ExportAllOperationRecords()
        {



            #region 建立ISO控制檔 轉成最終檔XDoc(A,B,C)
            // Needs the run and steps trees, so nothing is exported before the first save or load.
            if (XEOperationRecord != null && this.XEStepsRecord != null)
            {
                XElement xvt_A =
                    new XElement("DocumentElement",
                        new XElement("SimMAGIC",
                        new XElement("ArticleName", PlayFunction.ProjectMetadata.Name),
                        new XElement("AName", "Admin"),
                        new XElement("APwd", "PASSWORD_PLACEHOLDER")
                        )
                    );


                // Record_A, Record_B and Record_C hold the run rows, the steps with action items
                // and all steps. Record_CONF holds the project name and fixed account fields. A
                // null tree leaves its element empty.
                XElement xastr = new XElement("AllRecord",
                    new XAttribute("Type", "SimMAGIC ACRecFiles"),
                    new XElement("Record_A",this.XEOperationRecord),
                    new XElement("Record_B",this.XEStepsRecordwithAction),
                    new XElement("Record_C",this.XEStepsRecord),
                    new XElement("Record_CONF",xvt_A)
                    );


                IO.ExportAsXMLFile(xastr);

                #endregion
                
            }

        }


        /// <summary>
        /// 依目前的操作記錄，取得XML答案資料
        /// </summary>
        /// <returns>XML答案資料</returns>
        public XElement OperationRecordofThisTime(bool IsEncrypt)
        {
            // Builds the same AllRecord shape from the current run only, not from the saved trees;
            // these locals hide the fields of the same names.
            XElement XEOperationRecord =
                    Instance.SingleOperationRecord.GetOperationRecordXmlElement();
            XElement XEStepsRecordwithAction =
                        Instance.SingleOperationRecord.GetStepsRecordXmlElementWithAction();
            XElement XEStepsRecord =
                        Instance.SingleOperationRecord.GetStepsRecordXmlElement();
            // The run row is never null, so this returns null only when the run has no steps.
            if (XEOperationRecord != null && XEStepsRecord != null)
            {
                XElement xvt_A =
                    new XElement("DocumentElement",
                        new XElement("SimMAGIC",
                        new XElement("ArticleName", PlayFunction.ProjectMetadata.Name),
                        new XElement("AName", "Admin"),
                        new XElement("APwd", "PASSWORD_PLACEHOLDER")
                        )
                    );
                XElement xastr = new XElement("AllRecord",
                    new XAttribute("Type", "SimMAGIC ACRecFiles"),
                    new XElement("Record_A", XEOperationRecord),
                    new XElement("Record_B", XEStepsRecordwithAction),
                    new XElement("Record_C", XEStepsRecord),
                    new XElement("Record_CONF", xvt_A)
                    );
                
                return xastr;

            }
            else return null;
        }

        /// <summary>
        /// 依目前的操作記錄，取得XML答案資料
        /// </summary>
        public XElement OperationRecordofThisTime()
        {
            // Unlike the overload above, this always returns an AllRecord; with no steps, Record_B
            // and Record_C are left empty.
            XElement XEOperationRecord = Instance.SingleOperationRecord.GetOperationRecordXmlElement();
            XElement XEStepsRecordwithAction = Instance.SingleOperationRecord.GetStepsRecordXmlElementWithAction();
            XElement XEStepsRecord = Instance.SingleOperationRecord.GetStepsRecordXmlElement();
            XElement xvt_A =
                new XElement("DocumentElement",
                    new XElement("SimMAGIC",
                    new XElement("ArticleName", PlayFunction.ProjectMetadata.Name),
                    new XElement("AName", "Admin"),
                    new XElement("APwd", "PASSWORD_PLACEHOLDER")
                    )
                );

            XElement xastr1 = new XElement("AllRecord",
                new XAttribute("Type", "SimMAGIC ACRecFiles"),
                new XElement("Record_A",XEOperationRecord),
                new XElement("Record_B", XEStepsRecordwithAction),
                new XElement("Record_C", XEStepsRecord),
                new XElement("Record_CONF",xvt_A)

                );
            return xastr1;
        }

        /// <summary>
        /// Exports only the current run, whether or not it has been saved.
        /// </summary>
        public void ExportThisOperationRecord()
        {
            XElement xastr1 = OperationRecordofThisTime();
            if (xastr1 != null)
                IO.ExportAsXMLFile(xastr1);
        }

        /// <summary>
        /// Asks for confirmation. On OK it deletes the files named by the two filename fields if
        /// they exist, and it leaves the in-memory trees as they are.
        /// </summary>
        public void ClearOperationRecords()
        {
            MessageBoxResult msgr = MessageBox.Show(Localization.ConfirmClearOPRec, Localization.confirm, MessageBoxButton.OKCancel);
            if (msgr == MessageBoxResult.OK)
            {
                IsolatedStorageFile userStoreForApplication =
                    IsolatedStorageFile.GetUserStoreForApplication();
                if (userStoreForApplication.FileExists(filenameOfOperationRecord))
                    userStoreForApplication.DeleteFile(filenameOfOperationRecord);
                if (userStoreForApplication.FileExists(filenameOfOperationStepsRecord))
                    userStoreForApplication.DeleteFile(filenameOfOperationStepsRecord);
            }
        }
    }
}
