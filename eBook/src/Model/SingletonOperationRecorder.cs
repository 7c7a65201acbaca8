/*
 * Records learner activity in two separate ways that share one lazily created instance. The first
 * is an XML log tree of Sections, Section and Slide. GALLANEXActionHappen and the add and clear
 * methods feed it, and the end-and-export methods return a detached copy of it. The second is a
 * step-based operation recording. StartRecording opens a SingleOperationRecord, StepComplete
 * appends clones of the step in progress, and StopRecording shows a score window and possibly a
 * login before SaveRecord appends the run to three accumulated XML trees kept in isolated storage.
 * LoadRecord restores those trees when the instance is created, and the export methods wrap them
 * in an AllRecord envelope.
 */
using eBook.Utility;
using System.IO.IsolatedStorage;
using System.Xml.Linq;

using System.Linq;
using System;
using System.Windows.Controls;
using System.Windows;
using eBook.Control;
using System.Collections.Generic;
namespace eBook.Model
{
    /// <summary>
    /// Sealed, with a private constructor, so the only object is the one handed out by Instance.
    /// </summary>
    public sealed class SingletonOperationRecorder
    {
        /// <summary>
        /// Action kinds that GALLANEXActionHappen dispatches on; each kind decides where logdata
        /// goes in the current slide, and Exit changes nothing.
        /// </summary>
        public enum GALLANEXActionTpyes
        {
            Start,
            ObjectSelect,
            PageLoaded,
            ButtonClick,
            SectionFinish,
            AnswerAndGrades,
            Exit
        }
        /// <summary>
        /// Raised by enso after StartRecording has been called on any path, including when
        /// StartRecording declined to start.
        /// </summary>
        public EventHandler ReadyToRecord;
        private SingletonOperationRecorder()
        {
        }

        /// <summary>
        /// Volatile so the unlocked first null check in Instance reads the latest reference
        /// published by another thread.
        /// </summary>
        private static volatile SingletonOperationRecorder instance;
        /// <summary>
        /// Sole lock object for creating the instance.
        /// </summary>
        private static object syncRoot = new object();

        /// <summary>
        /// 主動學習記錄模式
        /// ref : http://msdn.microsoft.com/en-us/library/ff650316.aspx
        /// </summary>
        public static SingletonOperationRecorder Instance
        {
            get
            {

                // Fast path: once created, the instance is returned without taking the lock.
                if (instance == null)
                {
                    lock (syncRoot)
                    {

                        // Second check under the lock, so two threads that both passed the first
                        // check still create only one object.
                        if (instance == null)
                        {
                            // The field is set before loading, so the Instance call below
                            // re-enters the getter, finds it non-null and returns this same object
                            // instead of recursing.
                            instance = new SingletonOperationRecorder();
                            

                            // Stored operation records are loaded only when IsFurGallanex is false.
                            // Every other value starts an empty GALLANEX log tree instead.
                            if (Config.IsFurGallanex == false)
                            {
                                //load previous records
                                Instance.LoadRecord();
                            }
                            else if (Config.IsFurGallanex == true)
                            { 
                                // Builds a fresh linked log tree, replacing the unlinked nodes
                                // from the field initializers.
                                instance.GALLANEXClearActionLog();
                            }
                            else
                            {
                                instance.GALLANEXClearActionLog();
                            }
                        }
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Appends directly under the Sections root as a sibling of the Section nodes, not inside
        /// the current slide.
        /// </summary>
        public void GALLANEXAddActionLog(XElement logxml)
        {
            allSections.Add(logxml);
        }
        /// <summary>
        /// Discards the previous tree. Afterwards perSection is the first child of allSections and
        /// perSlice is the first child of perSection, so later slide events write into this new
        /// Slide.
        /// </summary>
        public void GALLANEXClearActionLog()
        {
            allSections = new XElement("Sections");
            perSection = new XElement("Section");
            allSections.Add(perSection);
            perSlice = new XElement("Slide");
            perSection.Add(perSlice);
        }
        /// <summary>
        /// Returns the live tree rather than a copy, so a caller's changes show up in later
        /// exports.
        /// </summary>
        public XElement GALLANEXGetAllSectionsLog()
        {
            return allSections;
        }
        /// <summary>
        /// 放pageanalyze
        /// </summary>
        /// <param name="pageanalyze"></param>
        internal void GALLANEXAddPageAnalyze(List<XElement> pageanalyze)
        {
            // Before each element is added, the current slide's first PageResult child is removed.
            // For a list of two PageResult elements A then B, B removes A and the slide keeps only
            // B.
            foreach (XElement e in pageanalyze)
            {
                //先把舊的刪掉
                if (perSlice.Element("PageResult") != null)
                { perSlice.Element("PageResult").Remove(); }
                //把新的加入
                perSlice.Add(e);
            }
        }
        /// <summary>
        /// 記錄結束，回傳目前已有記錄的最新xml
        /// </summary>
        /// <param name="gps"></param>
        /// <returns></returns>
        public XElement GALLANEXRecordEndAndExport(GeneralProcedureSlice gps)
        {
            // With a null gps the grade step is skipped, but the leave time is still stamped and
            // the tree still exported.
            if (gps != null)
            {
                // Grades are collected only for a slice that has interaction groups or an exam
                // finish button.
                if (gps.InteractionObjectGroupList.Count > 0 || gps.IsContainExamFinishButton())
                {
                    List<XElement> xmlist = gps.GetGradesAnalyzeXml();
                    Instance.GALLANEXAddPageAnalyze(xmlist);
                }
            }
            Data.AddAttribute(perSlice, "leave", DateTime.Now.ToLongTimeString(), true);
            // GetDuration measures from ALICEstart up to this time.
            GALLANEXEnd = DateTime.Now;

            // Round-tripping through ToString and Parse gives a detached copy, so later logging
            // cannot alter the returned tree and the caller can attach it elsewhere.
            return XElement.Parse(allSections.ToString());
        }

        /// <summary>
        /// 記錄結束，回傳目前已有記錄的最新xml
        /// </summary>
        /// <param name="gps"></param>
        /// <returns></returns>
        public XElement GroupRecordEndAndExport(GeneralProcedureSlice gps)
        {
            // This follows the same steps as GALLANEXRecordEndAndExport.
            if (gps != null)
            {
                if (gps.InteractionObjectGroupList.Count > 0 || gps.IsContainExamFinishButton())
                {
                    List<XElement> xmlist = gps.GetGradesAnalyzeXml();
                    Instance.GALLANEXAddPageAnalyze(xmlist);
                }
            }
            Data.AddAttribute(perSlice, "leave", DateTime.Now.ToLongTimeString(), true);
            GALLANEXEnd = DateTime.Now;

            // This works on the same log tree as GALLANEXRecordEndAndExport, so both exports
            // contain the same slides.
            return XElement.Parse(allSections.ToString());
        }
        /// <summary>
        /// Start and PageLoaded read the id, type and pagenumber attributes of logdata, so a
        /// missing attribute throws NullReferenceException. ObjectSelect, ButtonClick and
        /// AnswerAndGrades append logdata under the slide's UserAction element.
        /// </summary>
        public void GALLANEXActionHappen(GALLANEXActionTpyes actiontype, XElement logdata)
        {
            //<Section>
            //  <Slide>
            //    <UserAction>              
            //    </UserAction>
            //    <PageResult></PageResult>
            //  </Slide>
            //</Section>
            switch (actiontype)
            {
                case GALLANEXActionTpyes.Start:
                    ALICEstart = DateTime.Now;
                    // Adding an attribute name the slide already has throws
                    // InvalidOperationException, so Start must reach a slide that PageLoaded has
                    // not already filled.
                    perSlice.Add(new XAttribute("enter", DateTime.Now.ToLongTimeString())
                        , new XAttribute("id", logdata.Attribute("id").Value)
                        , new XAttribute("type", logdata.Attribute("type").Value)
                        , new XAttribute("pagenumber", logdata.Attribute("pagenumber").Value)
                        );
                    break;
                case GALLANEXActionTpyes.ObjectSelect:
                    XElement useractionobj = null;
                    int obj_actionCount = 0;
                    // The first action on a slide creates its UserAction element and later actions
                    // reuse it, so each slide holds one UserAction.
                    if (perSlice.Element("UserAction") == null)
                    {
                        obj_actionCount = 0;
                        useractionobj = new XElement("UserAction");
                        perSlice.Add(useractionobj);
                    }
                    else
                    {
                        useractionobj = perSlice.Element("UserAction");
                        IEnumerable<XElement> elist = useractionobj.Elements("Action");
                        obj_actionCount = elist != null ? elist.Count() : 0;
                    }
                    // LINQ to XML copies an element that already has a parent when it is added, so
                    // a logdata still attached elsewhere is stored as a copy.
                    useractionobj.Add(logdata);
                    break;
                case GALLANEXActionTpyes.PageLoaded:
                    if (PlayFunction.InForcingModeSwitch == false)
                    {
                    }
                    //pageloaded就一定會是本頁第一個記錄
                    if (perSlice.Attributes().Count() == 0)
                    {
                        // No attributes means the slide is fresh, left by GALLANEXClearActionLog
                        // or SectionFinish, and it takes the enter data in place.
                        ALICEstart = DateTime.Now;
                        perSlice.Add(new XAttribute("enter", DateTime.Now.ToLongTimeString())
                            , new XAttribute("id", logdata.Attribute("id").Value)
                            , new XAttribute("type", logdata.Attribute("type").Value)
                            , new XAttribute("pagenumber", logdata.Attribute("pagenumber").Value)
                            );
                    }
                    else
                    {
                        // Otherwise the current slide is closed with a leave time and a new Slide
                        // is opened in the same section. Loading pages 1, 2 and 3 gives three
                        // Slide nodes, the first two with leave.
                        Data.AddAttribute(perSlice, "leave", DateTime.Now.ToLongTimeString(), true);
                        perSlice = new XElement("Slide"
                            , new XAttribute("enter", DateTime.Now.ToLongTimeString())
                        , new XAttribute("id", logdata.Attribute("id").Value)
                        , new XAttribute("type", logdata.Attribute("type").Value)
                        , new XAttribute("pagenumber", logdata.Attribute("pagenumber").Value)
                        );
                        // Later UserAction and PageResult data go into this new slide, because
                        // perSlice now points to it.
                        perSection.Add(perSlice);
                    }
                    break;
                case GALLANEXActionTpyes.ButtonClick:
                    XElement useractionbtn = null;
                    int btn_actionCount = 0;
                    // This follows the same find-or-create UserAction rule as ObjectSelect.
                    if (perSlice.Element("UserAction") == null)
                    {
                        btn_actionCount = 0;
                        useractionbtn = new XElement("UserAction");
                        perSlice.Add(useractionbtn);
                    }
                    else
                    {
                        useractionbtn = perSlice.Element("UserAction");
                        IEnumerable<XElement> elist = useractionbtn.Elements("Action");
                        btn_actionCount = elist != null ? elist.Count() : 0;
                    }
                    useractionbtn.Add(logdata);

                    break;
                // A new Section with an empty Slide is opened. The previous slide gets no leave
                // time here, and the next PageLoaded fills the empty slide in place.
                case GALLANEXActionTpyes.SectionFinish:
                    perSection = new XElement("Section");
                    allSections.Add(perSection);
                    perSlice = new XElement("Slide");
                    perSection.Add(perSlice);
                    break;
                case GALLANEXActionTpyes.AnswerAndGrades:
                    XElement useractionAns = null;
                    int ans_actionCount = 0;
                    // This follows the same find-or-create UserAction rule as ObjectSelect.
                    if (perSlice.Element("UserAction") == null)
                    {
                        ans_actionCount = 0;
                        useractionAns = new XElement("UserAction");
                        perSlice.Add(useractionAns);
                    }
                    else
                    {
                        useractionAns = perSlice.Element("UserAction");
                        IEnumerable<XElement> elist = useractionAns.Elements("Action");
                        ans_actionCount = elist != null ? elist.Count() : 0;
                    }
                    useractionAns.Add(logdata);

                    break;
                case GALLANEXActionTpyes.Exit:
                    // Exit leaves the log tree unchanged.
                    break;
                default:
                    // Reached only for a value outside the enum, such as an integer cast to it.
                    throw new ArgumentOutOfRangeException("actiontype");
            }
        }

        /// <summary>
        /// These three start unlinked. GALLANEXClearActionLog and SectionFinish join them into
        /// Sections/Section/Slide. Only nodes reachable from allSections appear in an export.
        /// </summary>
        XElement allSections = new XElement("Sections");
        XElement perSection = new XElement("Section");
        XElement perSlice = new XElement("Slide");
        DateTime ALICEstart, GALLANEXEnd;
        /// <summary>
        /// For example, Start at 10:00:00 and an export at 10:05:30 give a duration of 5 minutes 30
        /// seconds.
        /// </summary>
        public TimeSpan GetDuration()
        {
            // Both times start as DateTime.MinValue. ALICEstart is reset only by Start and by the
            // first PageLoaded on a fresh slide, and GALLANEXEnd only by the two end-and-export
            // methods. Before both have run, the difference is measured against MinValue.
            return GALLANEXEnd - ALICEstart;
        }

        /// <summary>
        /// Read by StartRecording; when false, recording starts only if OperactionState is
        /// Operacting.
        /// </summary>
        public bool enable{ get; set; }

        private bool isRecording = false;
        public bool IsRecording
        {
            get { return isRecording; }
            set { isRecording = value; }
        }

        string filenameOfOperationRecord = "OperationRecord.xml";
        string filenameOfOperationStepsRecord = "OperationStepsRecord.xml";

        /// <summary>
        /// The step currently being filled; StepComplete stores a clone of it and replaces it with
        /// a new object linked to the run.
        /// </summary>
        SingleStepRecord singleStepRecordInRecodring = new SingleStepRecord();
        public SingleStepRecord SingleStepRecordInRecodring
        {
            get { return singleStepRecordInRecodring; }
            set { singleStepRecordInRecodring = value; }
        }

        /// <summary>
        /// The run in progress; StartRecording replaces it with a new record on each real start.
        /// </summary>
        SingleOperationRecord singleOperationRecord = new SingleOperationRecord();
        public SingleOperationRecord SingleOperationRecord
        {
            get { return singleOperationRecord; }
            set { singleOperationRecord = value; }
        }

        /// <summary>
        /// These trees accumulate every saved run and mirror OR.xml, OSR.xml and OSR-A.xml. They
        /// stay null until the first save or a successful load.
        /// </summary>
        public XElement XEOperationRecord = null;
        public XElement XEStepsRecord = null;
        public XElement XEStepsRecordwithAction = null;

        #region winsodws_state_operation_record

        /// <summary>
        /// 計算狀態操作記錄的來回動作數
        /// </summary>
        /// <param name="TableABC"></param>
        /// <returns></returns>
        public XElement CalculateRightsFalses(XElement TableABC)
        {
            // Returns null when no Record_B is found or Record_B has no DocumentElement.
            XElement s = null;
            XElement dataelement = null;
            // The input may be a container holding Record_B, such as an AllRecord tree, or a
            // Record_B element itself.
            if (TableABC.Element("Record_B") != null)
                dataelement = TableABC.Element("Record_B");
            else if (TableABC.Name == "Record_B")
                dataelement = TableABC;

            if (dataelement != null)
            {
                if (dataelement.Element("DocumentElement") != null)
                {
                    s = new XElement("Result");
                    IEnumerable<XElement> SimMAGIC = dataelement.Element("DocumentElement").Elements("SimMAGIC");
                    // Rows are counted by Answer: Y as right, N as wrong, and any other value as
                    // neither. For Answers Y, Y, N, X this gives r=2, w=1, total=3. A SimMAGIC row
                    // without Answer throws NullReferenceException.
                    IEnumerable<XElement> c = SimMAGIC.Where(i => i.Element("Answer").Value == "Y");
                    IEnumerable<XElement> w = SimMAGIC.Where(i => i.Element("Answer").Value == "N");
                    s.Add(new XAttribute("r", c.Count()));
                    s.Add(new XAttribute("w", w.Count()));
                    // Total is right plus wrong, not the number of rows.
                    int total = c.Count() + w.Count();
                    s.Add(new XAttribute("total", total));
                }
            }
            return s;
        }


        #endregion
        #region code operation recoder

        /// <summary>
        /// Recording starts here when no login is asked for or a user is already set, else once
        /// the login window closes.
        /// </summary>
        public void enso()
        { 
            // When a login is asked for and no user is set yet, StartRecording waits until the
            // login window closes.
            if (Config.AskLoginBeforeOperation)
            {
                if (string.IsNullOrEmpty(PlayFunction.PracticingUserID))
                {
                    ChildWindowLoginWindow wdLogin = new ChildWindowLoginWindow();
                    wdLogin.Closed += (s, es) =>
                    {
                        // The ID is taken from the window as it is. With a login asked for, an
                        // empty ID makes StartRecording decline unless the state is Operacting.
                        PlayFunction.PracticingUserID = (s as ChildWindowLoginWindow).strLoginNumber;
                        PlayFunction.PracticingUserName = (s as ChildWindowLoginWindow).strLoginName;
                        Instance.StartRecording();
                        if (ReadyToRecord != null)
                        {
                            ReadyToRecord(this, EventArgs.Empty);
                        }
                    };
                    wdLogin.ShowDialog();
                }
                else
                {
                    Instance.StartRecording();
                    if (ReadyToRecord != null)
                        ReadyToRecord(this, EventArgs.Empty);
                }
            }
            else
            {
                Instance.StartRecording();
                if (ReadyToRecord != null)
                    ReadyToRecord(this, EventArgs.Empty);
            }
        }

        public void StartRecording()
        {
            // Start needs enable together with either a user ID or no login requirement, or else
            // the Operacting state alone. For example, enable true, login asked, empty ID and
            // state None only logs the disabled message.
            if ((enable && (PlayFunction.PracticingUserID != "" || Config.AskLoginBeforeOperation == false)) || PlayFunction.OperactionState == PlayFunction.OperactionStates.Operacting)
            {
                System.Diagnostics.Debug.WriteLine("[REC] Recording is working");
                //以handler啟動
                if (!IsRecording)
                {
                    System.Diagnostics.Debug.WriteLine("[REC] Start Recording ...");
                    IsRecording = true;
                    SingleOperationRecord = new SingleOperationRecord();

                    // Each run gets a new GUID; steps and saved rows are tied to the run through
                    // it.
                    SingleOperationRecord.OperationID = System.Guid.NewGuid().ToString();
                    SingleOperationRecord.LoginID = PlayFunction.PracticingUserID;
                    SingleOperationRecord.LoginName = PlayFunction.PracticingUserName;
                    SingleOperationRecord.StartTime = DateTime.Now;
                    SingleOperationRecord.Status = "N"; // N = not, Y = is
                    SingleOperationRecord.StepsRecord = new List<SingleStepRecord>();

                    //自動啟動與OperationID和StepSequenceNumber對應
                    SingleStepRecordInRecodring.OperationID = SingleOperationRecord.OperationID;
                    SingleStepRecordInRecodring.loginID = SingleOperationRecord.LoginID;
                    SingleStepRecordInRecodring.recordTime = SingleOperationRecord.StartTime;
                    SingleStepRecordInRecodring.StepSequenceNumber = SingleOperationRecord.StepsRecord.Count;

                }
            }
            else
                System.Diagnostics.Debug.WriteLine("[REC] Recording function is disable, never start");
        }

        /// <summary>
        /// Behaviour depends on OperactionState: None scores and saves, Finish may defer to toolbar
        /// buttons, and Operacting only stamps the end time.
        /// </summary>
        public void StopRecording()
        {
            #region save operation record
            if (PlayFunction.OperactionState == PlayFunction.OperactionStates.None)
            {
                if (IsRecording)
                {
                    // Above version 1.3 the method returns here, leaving IsRecording set and
                    // saving nothing.
                    if (Config.OperationRecordVersion > 1.3)
                        return;
                    this.SingleOperationRecord.EndTime = DateTime.Now;
                    
                    ScoreWindow scorewindow = new ScoreWindow();
                    XElement ele = SingletonOperationRecorder.Instance.SingleOperationRecord.GetStepsRecordXmlElementWithAction();
                    // The score comes from the finished run and is shown only if the window is
                    // opened below.
                    int score = SingletonOperationRecorder.Instance.SingleOperationRecord.ScoreOfThisTime();
                    scorewindow.SetScore(score);
                    // This runs only after the score window closes. Without a login asked before
                    // the operation and with the user ID still empty, the login is taken now and
                    // written into the finished record before saving.
                    scorewindow.Closed += new EventHandler(delegate(object ss, EventArgs ess)
                        {
                            if (Config.AskLoginBeforeOperation == true)
                            {
                                System.Diagnostics.Debug.WriteLine("[REC] StopRecording");
                                IsRecording = false;
                                // Saving comes before the exporter window, so the stored files
                                // already include this run.
                                SaveRecord();

                                ChildWindowOperationRecordsExporter a = new ChildWindowOperationRecordsExporter();
                                // The exporter window is shown only when no web service URL is
                                // configured; otherwise it is created and not shown.
                                if (string.IsNullOrEmpty(Config.WebserviceURL))
                                {
                                    a.Show();
                                }
                            }
                            else
                            {
                                if (string.IsNullOrEmpty(PlayFunction.PracticingUserID))
                                {
                                    ChildWindowLoginWindow wdLogin = new ChildWindowLoginWindow();
                                    wdLogin.Closed += (s, es) =>
                                    {
                                        string loginAccount = (s as ChildWindowLoginWindow).strLoginNumber;
                                        string loginName = (s as ChildWindowLoginWindow).strLoginName;

                                        PlayFunction.PracticingUserID = loginAccount;
                                        PlayFunction.PracticingUserName = loginName;

                                        System.Diagnostics.Debug.WriteLine("[REC] StopRecording");
                                        IsRecording = false;

                                        // The run was started with an empty ID, so the late login
                                        // is written into the finished record before it is saved.
                                        singleOperationRecord.UpdateLoginAccount(loginAccount, loginName);

                                        SaveRecord();

                                        ChildWindowOperationRecordsExporter a = new ChildWindowOperationRecordsExporter();
                                        if (string.IsNullOrEmpty(Config.WebserviceURL))
                                        {
                                            a.Show();
                                        }
                                    };
                                    wdLogin.ShowDialog();
                                }
                                else
                                {
                                    IsRecording = false;
                                    SaveRecord();
                                    ChildWindowOperationRecordsExporter a = new ChildWindowOperationRecordsExporter();
                                    if (string.IsNullOrEmpty(Config.WebserviceURL))
                                    {
                                        a.Show();
                                    }
                                }
                            }
                        }
                    );
                    // The Closed handler runs only if the score window is shown. Otherwise the
                    // else branch repeats the same steps at once.
                    if (Config.ReportScoreAfterOperation)
                        scorewindow.Show();
                    else
                    {
                        if (Config.AskLoginBeforeOperation == true)
                        {
                            System.Diagnostics.Debug.WriteLine("[REC] StopRecording");
                            IsRecording = false;
                            SaveRecord();

                            ChildWindowOperationRecordsExporter a = new ChildWindowOperationRecordsExporter();
                            if (string.IsNullOrEmpty(Config.WebserviceURL))
                            {
                                a.Show();
                            }
                        }
                        else
                        {
                            if (string.IsNullOrEmpty(PlayFunction.PracticingUserID))
                            {
                                ChildWindowLoginWindow wdLogin = new ChildWindowLoginWindow();
                                wdLogin.Closed += (s, es) =>
                                {
                                    string loginAccount = (s as ChildWindowLoginWindow).strLoginNumber;
                                    string loginName = (s as ChildWindowLoginWindow).strLoginName;

                                    PlayFunction.PracticingUserID = loginAccount;
                                    PlayFunction.PracticingUserName = loginName;

                                    System.Diagnostics.Debug.WriteLine("[REC] StopRecording");
                                    IsRecording = false;

                                    singleOperationRecord.UpdateLoginAccount(loginAccount, loginName);

                                    SaveRecord();

                                    ChildWindowOperationRecordsExporter a = new ChildWindowOperationRecordsExporter();
                                    if (string.IsNullOrEmpty(Config.WebserviceURL))
                                    {
                                        a.Show();
                                    }
                                };
                                wdLogin.ShowDialog();
                            }
                            else
                            {
                                IsRecording = false;
                                SaveRecord();
                                ChildWindowOperationRecordsExporter a = new ChildWindowOperationRecordsExporter();
                                if (string.IsNullOrEmpty(Config.WebserviceURL))
                                {
                                    a.Show();
                                }
                            }
                        }
                    }
                }
                else
                    System.Diagnostics.Debug.WriteLine("[REC] Recording is already Stoped");

            }
            else if (PlayFunction.OperactionState == PlayFunction.OperactionStates.Finish)
            {
                //有任一元件被註冊就直接蹦掉
                IEnumerable<eBook.Buttons.ButtonBase> recordButtons = PlayFunction.toolBarSetting.Buttons.Where(i => i.state == "OperactionRecord");
              
                // When any toolbar button has the OperactionRecord state, stopping is left to that
                // button and nothing changes here.
                if (recordButtons.Count() > 0)
                {
                    //停止錄製按下後, 只要有一個元件是有註冊錄製動作，就由元件來動作，日後要怎麼改調整的話要改到這一段，control side
                    return;
                }

                // With no recording in progress there is nothing to end.
                if (!IsRecording)
                    return;

                this.SingleOperationRecord.EndTime = DateTime.Now;
                
                ScoreWindow scorewindow = new ScoreWindow();
                XElement ele = SingletonOperationRecorder.Instance.SingleOperationRecord.GetStepsRecordXmlElementWithAction();
                int score = SingletonOperationRecorder.Instance.SingleOperationRecord.ScoreOfThisTime();
                scorewindow.SetScore(score);
                // Unlike the None branch, only the late-login path in this handler calls
                // SaveRecord; the other paths clear IsRecording without saving.
                scorewindow.Closed += new EventHandler(delegate(object ss, EventArgs ess)
                {
                    if (Config.AskLoginBeforeOperation == true)
                    {
                        System.Diagnostics.Debug.WriteLine("[REC] StopRecording");
                        IsRecording = false;

                        ChildWindowOperationRecordsExporter a = new ChildWindowOperationRecordsExporter();
                        if (string.IsNullOrEmpty(Config.WebserviceURL))
                        {
                            a.Show();
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(PlayFunction.PracticingUserID))
                        {
                            ChildWindowLoginWindow wdLogin = new ChildWindowLoginWindow();
                            wdLogin.Closed += (s, es) =>
                            {
                                string loginAccount = (s as ChildWindowLoginWindow).strLoginNumber;
                                string loginName = (s as ChildWindowLoginWindow).strLoginName;

                                PlayFunction.PracticingUserID = loginAccount;
                                PlayFunction.PracticingUserName = loginName;

                                System.Diagnostics.Debug.WriteLine("[REC] StopRecording");
                                IsRecording = false;

                                singleOperationRecord.UpdateLoginAccount(loginAccount, loginName);

                                SaveRecord();

                                ChildWindowOperationRecordsExporter a = new ChildWindowOperationRecordsExporter();
                                if (string.IsNullOrEmpty(Config.WebserviceURL))
                                {
                                    a.Show();
                                }
                            };
                            wdLogin.ShowDialog();
                        }
                    }
                }
                );
                if (Config.ReportScoreAfterOperation)
                    scorewindow.Show();
                else
                {
                    // This repeats the handler's choices for when the score window is not shown,
                    // again without saving.
                    if (Config.AskLoginBeforeOperation == true)
                    {
                        System.Diagnostics.Debug.WriteLine("[REC] StopRecording");
                        IsRecording = false;

                        ChildWindowOperationRecordsExporter a = new ChildWindowOperationRecordsExporter();
                        if (string.IsNullOrEmpty(Config.WebserviceURL))
                        {
                            a.Show();
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(PlayFunction.PracticingUserID))
                        {
                            ChildWindowLoginWindow wdLogin = new ChildWindowLoginWindow();
                            wdLogin.Closed += (s, es) =>
                            {
                            };
                            wdLogin.ShowDialog();
                        }
                        else
                        {
                            IsRecording = false;
                        }
                    }
                }

            }
            else if (PlayFunction.OperactionState == PlayFunction.OperactionStates.Operacting)
            {
                /* 實驗與操作模式轉換時 */
                this.SingleOperationRecord.EndTime = DateTime.Now;
            }
            #endregion
        }

        /// <summary>
        /// singleStepRecord 已挷定由 idnetifier 物件來記錄
        /// 當Step完成時將 singleStepRecordInRecodring 加入錄製單
        /// </summary>
        public void StepComplete()
        {
            if (IsRecording)
            {
                System.Diagnostics.Debug.WriteLine("[REC] StepComplete");
                // Convert.ToInt32 on a double rounds to the nearest integer, with halves going to
                // the even value, so 12.5 s becomes 12 and 13.5 s becomes 14.
                TimeSpan ts = DateTime.Now - SingleStepRecordInRecodring.StepStartTime;
                SingleStepRecordInRecodring.stepTime = Convert.ToInt32(ts.TotalSeconds);

                System.Diagnostics.Debug.WriteLine(SingleStepRecordInRecodring.ToXMLElement());
                //將這個單步操作加入紀錄單中
                this.SingleOperationRecord.StepsRecord.Add(SingleStepRecordInRecodring.Clone());

                // The clone is stored and this field gets a new object, so later edits to the next
                // step cannot change the stored one.
                SingleStepRecordInRecodring = new SingleStepRecord();//UX control state process, only for event handler and firstload

                //建立下步的基本資料，自動啟動與OperationID和StepSequenceNumber對應
                SingleStepRecordInRecodring.OperationID = this.SingleOperationRecord.OperationID;
                SingleStepRecordInRecodring.recordTime = this.SingleOperationRecord.StartTime;
                // The sequence number equals the count after the add. The first stored step leaves
                // the next at 1, giving 0, 1, 2 and so on.
                SingleStepRecordInRecodring.StepSequenceNumber = this.SingleOperationRecord.StepsRecord.Count;
                SingleStepRecordInRecodring.loginID = this.SingleOperationRecord.LoginID;


            }
        }

        public void StepRemove(string id)
        {
            // Matches go into a separate list first, because removing from a List while
            // enumerating it throws InvalidOperationException.
            if (IsRecording)
            {
                List<SingleStepRecord> removeIdenfitierList = new List<SingleStepRecord>();

                foreach (SingleStepRecord v in this.SingleOperationRecord.StepsRecord)
                {
                    SingleStepRecord s = v as SingleStepRecord;
                    // Only the step's own identifier is matched here; the From, To and Connector
                    // fields checked by isStepsRecordContainIdentifer are not.
                    if (s.stepArgsInSlice.identifier == id)
                    {
                        removeIdenfitierList.Add(s);
                    }
                }
                foreach (SingleStepRecord v in removeIdenfitierList)
                {
                    SingleStepRecord s = v as SingleStepRecord;
                    this.SingleOperationRecord.StepsRecord.Remove(s);
                }
            }
        }
        /// <summary>
        /// 查看 StepRecord 指定 ID 是否已經在錄製中
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool isStepsRecordContainIdentifer(string id)
        {
            // This runs whether or not recording is active. It also matches an identifier found in
            // a step's FromIdentifier, ToIdentifier or ConnectorIdentifier fields.
            foreach (SingleStepRecord v in this.SingleOperationRecord.StepsRecord)
            {
                SingleStepRecord s = v as SingleStepRecord;
                if (s.stepArgsInSlice.identifier == id)
                {
                    return true;
                }
                else if (Data.GetSpecifiedXMLnodeValue(s.stepArgsInSlice.OtherField, "FromIdentifier") == id
                || Data.GetSpecifiedXMLnodeValue(s.stepArgsInSlice.OtherField, "ToIdentifier") == id
                || Data.GetSpecifiedXMLnodeValue(s.stepArgsInSlice.OtherField, "ConnectorIdentifier") == id)
                {
                    return true;
                }
            }
            return false;
        }

        public void SaveRecord()
        {
            System.Diagnostics.Debug.WriteLine("[REC] SaveingRecord");

            //當紀錄中有進行過操作時
            if (singleOperationRecord.StepsRecord.Count > 0)
            {
                // The first save adopts the generated element as the root; later saves splice its
                // child nodes after the existing last node, so rows from all runs build up under
                // one root.
                if (XEOperationRecord == null)
                    XEOperationRecord = singleOperationRecord.GetOperationRecordXmlElement();
                else
                    XEOperationRecord.LastNode.AddAfterSelf(singleOperationRecord.GetOperationRecordXmlElement().Nodes());

                if (XEStepsRecord == null)
                    XEStepsRecord = singleOperationRecord.GetStepsRecordXmlElement();
                else
                    XEStepsRecord.LastNode.AddAfterSelf(singleOperationRecord.GetStepsRecordXmlElement().Nodes());

                // A run without action items adds none: the first save then keeps an empty root.
                XElement stepsWithAction = singleOperationRecord.GetStepsRecordXmlElementWithAction() ?? new XElement("DocumentElement");
                if (XEStepsRecordwithAction == null)
                    XEStepsRecordwithAction = stepsWithAction;
                else
                    XEStepsRecordwithAction.Add(stepsWithAction.Nodes());


                // Every save rewrites all three files with the whole accumulated tree, not just
                // this run.
                var userStorage = IsolatedStorageFile.GetUserStoreForApplication();

                IsolatedStorageFileIO.SaveTxtToFile(userStorage, "OR.xml", XEOperationRecord.ToString());
                IsolatedStorageFileIO.SaveTxtToFile(userStorage, "OSR.xml", XEStepsRecord.ToString());
                IsolatedStorageFileIO.SaveTxtToFile(userStorage, "OSR-A.xml", XEStepsRecordwithAction.ToString());
            }
            else
            {
                System.Diagnostics.Debug.WriteLine("[REC] cancel saving: no record");
            }

        }

        public void LoadRecord()
        {
            System.Diagnostics.Debug.WriteLine("[REC] LoadRecord");

            var userStorage = IsolatedStorageFile.GetUserStoreForApplication();
            // The three files are used only as a set, so a partial set is deleted and the fields
            // are cleared. Invalid XML in any file makes Parse throw.
            if (userStorage.FileExists("OR.xml")
                 && userStorage.FileExists("OSR.xml")
                 && userStorage.FileExists("OSR-A.xml"))
            {
                XEOperationRecord = XElement.Parse(IsolatedStorageFileIO.GetFileContent(userStorage, "OR.xml"));
                XEStepsRecord = XElement.Parse(IsolatedStorageFileIO.GetFileContent(userStorage, "OSR.xml"));
                XEStepsRecordwithAction = XElement.Parse(IsolatedStorageFileIO.GetFileContent(userStorage, "OSR-A.xml"));
            }
            else
            {
                if (userStorage.FileExists("OR.xml"))
                    userStorage.DeleteFile("OR.xml");

                if (userStorage.FileExists("OSR.xml"))
                    userStorage.DeleteFile("OSR.xml");

                if (userStorage.FileExists("OSR-A.xml"))
                    userStorage.DeleteFile("OSR-A.xml");
                    

                XEOperationRecord = null;
                XEStepsRecord = null;
                XEStepsRecordwithAction = null;
            }
        }

        /// <summary>
        /// 操作紀錄XML
        /// </summary>
        public void ExportAllOperationRecords()
        {
            // A null XEStepsRecordwithAction leaves Record_B empty, because XElement ignores null
            // content.
            if (XEOperationRecord != null && XEStepsRecord != null)
            {
                XElement DocumentElement = new XElement("DocumentElement",
                    new XElement("SimMAGIC",
                        new XElement("ArticleName", PlayFunction.ProjectMetadata.Name),
                        new XElement("AName", "Admin"),
                        new XElement("APwd", "Dorsatro")));

                // Record_A holds operations, Record_B holds steps with actions, and Record_C holds
                // steps. CalculateRightsFalses reads Record_B from this layout.
                XElement AllRecord = new XElement("AllRecord",
                    new XAttribute("Type", "SimMAGIC ACRecFiles"),
                    new XElement("Record_A", XEOperationRecord),
                    new XElement("Record_B", XEStepsRecordwithAction),
                    new XElement("Record_C", XEStepsRecord),
                    new XElement("Record_CONF", DocumentElement));

                IO.ExportAsXMLFile(AllRecord);
            }
        }

        /// <summary>
        /// 操作紀錄XML
        /// </summary>
        public XElement OperationRecordofThisTime()
        {
            // These locals hide the fields, so only the current run is exported, not the
            // accumulated history.
            XElement XEOperationRecord = Instance.SingleOperationRecord.GetOperationRecordXmlElement();
            XElement XEStepsRecordwithAction = Instance.SingleOperationRecord.GetStepsRecordXmlElementWithAction();
            XElement XEStepsRecord = Instance.SingleOperationRecord.GetStepsRecordXmlElement();

            XElement DocumentElement = new XElement("DocumentElement",
                new XElement("SimMAGIC",
                    new XElement("ArticleName", PlayFunction.ProjectMetadata.Name),
                    new XElement("AName", "Admin"),
                    new XElement("APwd", "Dorsatro")));

            // A null part just leaves its Record element empty, so the result is never null.
            XElement result = new XElement("AllRecord",
                new XAttribute("Type", "SimMAGIC ACRecFiles"),
                new XElement("Record_A", XEOperationRecord),
                new XElement("Record_B", XEStepsRecordwithAction),
                new XElement("Record_C", XEStepsRecord),
                new XElement("Record_CONF", DocumentElement));

            return result;
        }
        public XElement OperationRecordofThisTime(bool IsEncrypt)
        {
            XElement XEOperationRecord = Instance.SingleOperationRecord.GetOperationRecordXmlElement();
            XElement XEStepsRecordwithAction = Instance.SingleOperationRecord.GetStepsRecordXmlElementWithAction();
            XElement XEStepsRecord = Instance.SingleOperationRecord.GetStepsRecordXmlElement();

            // Unlike the parameterless overload, this returns null when the operation or steps
            // element is missing.
            if (XEOperationRecord != null && XEStepsRecord != null)
            {
                XElement DocumentElement = new XElement("DocumentElement",
                    new XElement("SimMAGIC",
                        new XElement("ArticleName", PlayFunction.ProjectMetadata.Name),
                        new XElement("AName", "Admin"),
                        new XElement("APwd", "Dorsatro")));

                XElement result = new XElement("AllRecord",
                    new XAttribute("Type", "SimMAGIC ACRecFiles"),
                    new XElement("Record_A", XEOperationRecord),
                    new XElement("Record_B", XEStepsRecordwithAction),
                    new XElement("Record_C", XEStepsRecord),
                    new XElement("Record_CONF", DocumentElement));

                return result;
            }
            return null;
        }
        public void ExportThisOperationRecord()
        {
            // Exports the current run alone through the parameterless overload.
            XElement AllRecord = OperationRecordofThisTime();
            if (AllRecord != null)
                IO.ExportAsXMLFile(AllRecord);
        }

        /// <summary>
        /// 清除操作紀錄XML
        /// </summary>
        public void ClearOperationRecords()
        {
            // Only the files are deleted; the accumulated XE fields stay in memory, so the next
            // SaveRecord writes them back.
            if (MessageBox.Show(Resources.Localization.ConfirmClearOPRec, Resources.Localization.confirm, MessageBoxButton.OKCancel)== MessageBoxResult.OK)
            {
                var userStorage = IsolatedStorageFile.GetUserStoreForApplication();
                if (userStorage.FileExists("OR.xml"))
                    userStorage.DeleteFile("OR.xml");
                if (userStorage.FileExists("OSR.xml"))
                    userStorage.DeleteFile("OSR.xml");
                if (userStorage.FileExists("OSR-A.xml"))
                    userStorage.DeleteFile("OSR-A.xml");
            }
        }
        #endregion
    }
}
