/*
 * Loads a book project from the shared index XML into a list of procedure slices, tracks which
 * slice is current, and saves and restores each reader's page objects, toolbar, bookmarks,
 * favorites and drawing boards. The constructor runs LoadProject, which reads the images, the
 * default board size, the metadata, the slices and the music in that order, and hands several
 * results to PlayFunction members. Whenever a fake last page is added or removed, SortSliceIndex
 * renumbers the slice list and GetSerialNumberInfo refreshes its bounds, and CurrentSliceIndex
 * clamps into those bounds. User settings go either to a stream keyed by hashed names or to an
 * isolated-storage file that merges elements per user and per profile, and the LoadSetting
 * overloads check the stored user or project identity before reading them back. Note loading, exam
 * grading over slices and sections, and trial-expiry checks on tick counts all work on the same
 * slice list.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

using System.Xml.Linq;


using eBook;
using eBook.Utility;
using eBook.Control;
using eBook.Resources;


namespace eBook.Model
{
     /// <summary>
     /// Holds one loaded project: its metadata, its ordered slices with first, last and current
     /// indices, its book-level settings read from the Project element's attributes, and the
     /// per-reader save and load logic.
     /// </summary>
     public class DefaultProject
    {
       
        /// <summary>
        /// A value type, so the ProjectMetaData getter and the PlayFunction.ProjectMetadata
        /// assignment both hand out copies. Changing a field on such a copy leaves _projectMetaData
        /// unchanged; a change only sticks when the whole struct is assigned back through the
        /// setter.
        /// </summary>
        public struct structProjectMetadata
        {
            public string Name;
            public string Author;
            public string Purpose;
            public string Introduction;
            public string Scope;
            public string Target;
            
            public string LastModifyTime;

        }
        /// <summary>
        /// Kept from the constructor and read again only by InsertLastPage(), which reloads this
        /// file to build the extra page; the rest of loading goes through PlayFunction.DocIndex.
        /// </summary>
        protected string _XML_Filename;
        protected structProjectMetadata _projectMetaData = new structProjectMetadata(); //The structure to record the project information

        /// <summary>
        /// After SortSliceIndex, a slice's position in ProcedureSlice equals its SliceIndex, so
        /// CurrentSliceIndex, LoadNote and the exam code can index the list directly by page
        /// number.
        /// </summary>
        protected ProcedureSliceList _procedureList;

        
        /// <summary>
        /// Stays null until the CurrentSliceIndex setter first runs, because LoadProcedureSlice
        /// resets the index field directly without assigning it.
        /// </summary>
        protected IProcedureSlice _currentProcedure = null;

        public structProjectMetadata ProjectMetaData
        {
            get { return _projectMetaData; }
            set { _projectMetaData = value; }
        }

        public ProcedureSliceList ProcedureList
        {
            get { return _procedureList; }
            set { _procedureList = value; }
        }

        public IProcedureSlice CurrentProcedure
        {
            get { return _currentProcedure; }
        }

        /// <summary>
        /// A public delegate field rather than an event, so outside code can replace or invoke it.
        /// Within this class only the CurrentSliceIndex setter raises it, and it does so on every
        /// set, including when the value did not change.
        /// </summary>
        public EventHandler SliceIndexChanged;
        
        protected string _projectType;
        /// <summary>
        /// Backing field for CurrentSliceIndex. Internal code such as LoadProcedureSlice writes it
        /// directly, which skips the clamping, the CurrentProcedure update and the event.
        /// </summary>
        protected int _currentSlilceIndex;
        /// <summary>
        /// Kept equal to the number of slices, that is _lastSliceIndex + 1, by LoadProcedureSlice
        /// and GetSerialNumberInfo.
        /// </summary>
        protected int _sliceCount;

        protected int _firstSliceIndex = 0;
        /// <summary>
        /// -1 means no slice has been loaded yet. LoadProcedureSlice counts it up by one per XML
        /// slice element, and GetSerialNumberInfo later sets it to Count - 1.
        /// </summary>
        protected int _lastSliceIndex = -1;

        public int CurrentSliceIndex
        {
            get { return _currentSlilceIndex; }
            // Clamps the value into the range 0 to _lastSliceIndex, raising it to 0 first and then
            // lowering it to the last index. For example, with _lastSliceIndex 5, setting -2 gives
            // 0 and setting 9 gives 5.
            set
            {
                _currentSlilceIndex = value;
                if (_currentSlilceIndex < 0)
                {
                    _currentSlilceIndex = 0;
                }
                if (_currentSlilceIndex>_lastSliceIndex)
                {
                    _currentSlilceIndex = _lastSliceIndex;
                }
                // CurrentProcedure follows the clamped index, so it always names the slice at the
                // stored position. Listeners are notified only after both fields are updated.
                _currentProcedure = _procedureList.ProcedureSlice[_currentSlilceIndex];

                if (SliceIndexChanged != null)
                {
                    SliceIndexChanged(this, EventArgs.Empty);
                }
            }
        }

        public int FirstSliceIndex
        {
            get { return _firstSliceIndex; }
            set { _firstSliceIndex = value; }
        }

        public int LastSliceIndex
        {
            get { return _lastSliceIndex; }
            set { _lastSliceIndex = value; }
        }

        public int SliceCount
        {
            get { return _sliceCount; }
            set { _sliceCount = value; }
        }
        protected eBook.Utility.PlayState _playState = PlayState.None;
        public eBook.Utility.PlayState PlayState
        {
            get { return _playState; }
            set { _playState = value; }
        }
        
        protected String _backgroundMusicFileName;

        protected double _backgroundMusicVolume;

        /// <summary>
        /// Written by GetCurrentClickedPageSliceIndex whenever a slice's DefaultMotherboard raises
        /// MotherboardClickedEvent.
        /// </summary>
        protected int _ClickedPage = 0;
        public int ClickedPage
        {
        get { return _ClickedPage; }
        set {
            _ClickedPage = value;
            }
        }
        
        public string BackgroundMusicFileName
        {
            get { return _backgroundMusicFileName; }
            set { _backgroundMusicFileName = value;
            }

        }

        public double BackgroundMusicVolume
        {
            get { return _backgroundMusicVolume; }
            set { _backgroundMusicVolume = value;
            }

        }

        /// <summary>
        /// Read from the Project element, with "" when the attribute is absent. GetNewXmlDocument
        /// and LoadSetting(string) compare it with the Identifier stored in a reader's settings
        /// file to decide whether that file belongs to this book.
        /// </summary>
        protected string _Identifier = null;
        public string Identifier
        {
            get { return _Identifier; }
            set { _Identifier = value; }
        }


        /// <summary>
        /// Only the exact text "1" turns on the trial checks in CheckTrial and CalcTrial; any other
        /// value, including the default "0", turns them off.
        /// </summary>
        protected string _CanCheckExpire = null;
        public string CanCheckExpire
        {
            get { return _CanCheckExpire; }
            set { _CanCheckExpire = value; }
        }

        /// <summary>
        /// A tick count in text form that CheckTrial and CalcTrial parse with long.Parse. When it
        /// is empty, no end date is applied even if the expiry check is on.
        /// </summary>
        protected string _EndTrail = null;
        public string EndTrail
        {
            get { return _EndTrail; }
            set { _EndTrail = value; }
        }

        /// <summary>
        /// Set by LoadProject to the Project element's PageTurnMode attribute, or to "left" when
        /// that attribute is absent or empty.
        /// </summary>
        protected string _PageTurnMode = null;
        public string PageTurnMode
        {
            get { return _PageTurnMode; }
            set { _PageTurnMode = value; }
        }

        protected bool _isDirty = false;
        public bool IsDirty
        {
            get { return _isDirty; }
            set { _isDirty = value; }
        }

        /// <summary>
        /// Wrong answers a slice takes before it shows its hint.
        /// </summary>
        public int ErrorCount { get; set; }
        /// <summary>
        /// Texts the error and correct message windows show instead of their own.
        /// </summary>
        public string DefaultErrorMessage { get; set; }
        public string DefaultCorrectMessage { get; set; }
        /// <summary>
        /// Sound played when a page is turned.
        /// </summary>
        public string PageTurnFileName { get; set; }
        /// <summary>
        /// Set true only when the attribute reads "1" or, in any letter case, "true". Any other
        /// value sets it false, and an absent attribute leaves it at its default of false.
        /// </summary>
        public bool AutoplayBackgroundMusic { get; set; }

        /// <summary>
        /// Everything is loaded up front. LoadProject reads the images, then the default board
        /// size, the metadata (copied to PlayFunction.ProjectMetadata), the slices and the
        /// background music, and only then the remaining Project attributes. Slices are built
        /// before PlayFunction.DefaultMotherboardBoundSize is reset, so they are created while the
        /// board size is still set.
        /// </summary>
        public DefaultProject(string xml_filename)
        {
            _XML_Filename = xml_filename;
            LoadProject(); //Load the project information from the XML file, and load the project information to BookProject structure.

            
        }

        /// <summary>
        /// To load the project information from the XML file.
        /// </summary>
        private void LoadProject()
        {
            // 因為專案各頁面的資訊，需要透過 XML 解析檔才能得到，因此在這邊將 XML 轉換成 XDocument 供各解釋使用。
            XDocument doc = GetXMLDocument();

            // ---------------( 專案圖資 )---------------------
            LoadProjectImage(doc);

            // ---------------( 預設面板 )---------------------
            LoadDefaultMotherboardInformation(doc);

            // ---------------( 專案描述資訊 )---------------------
            LoadMetaData(doc);
            //,設定繪圖裡面的專案基本資料
            PlayFunction.ProjectMetadata = ProjectMetaData; 

            // ---------------( 專案各頁面資訊 )---------------------
            LoadProcedureSliceList(doc); // 解析專案各頁面狀態 xml ， 紀錄各頁面 slice 的屬性值

            // ---------------( 有沒有音樂 )---------------------
            LoadBackgroundMusicSetting(doc);           

            //----------------( 其他 )-------------------------
            XElement eleProj = doc.Element("Dorsatro.EzSTEP").Element("Project");

            // The remaining settings come from attributes on the Project element under the root. A
            // missing attribute never throws here; each one falls back to its own default.
            if (eleProj.Attribute("PageTurnMode") != null)
            {
                _PageTurnMode = eleProj.Attribute("PageTurnMode").Value;
                
            }
            else
            {
                _PageTurnMode = "left";
            }

            // An attribute that is present but empty also falls back, so PageTurnMode is never
            // empty after loading.
            if (string.IsNullOrEmpty(_PageTurnMode))
            {
                _PageTurnMode = "left";
            }



            //增加由 project.xml中取得 書況id 及判斷是否有試用日期

            if (eleProj.Attribute("Identifier")!=null)
            {
                // The book identity stored with each reader's settings file. GetNewXmlDocument and
                // LoadSetting(string) rely on it.
                _Identifier = eleProj.Attribute("Identifier").Value;
            }
            else
            {
                // An empty identity makes LoadSetting(string) fall back to matching the metadata
                // Name instead.
                _Identifier = "";
            }

            // Defaults to "0", which leaves CheckTrial false and makes CalcTrial return 99999.
            if (eleProj.Attribute("CanCheckExpire") != null)
            {
                _CanCheckExpire = eleProj.Attribute("CanCheckExpire").Value;
            }
            else
            {
                _CanCheckExpire = "0";
            }

            // An empty value means there is no trial end date, even when CanCheckExpire is "1".
            if (eleProj.Attribute("EndTrail") != null)
            {
                _EndTrail = eleProj.Attribute("EndTrail").Value;
            }
            else
            {
                _EndTrail = string.Empty;
            }

            // Optional settings of the project element: an absent one keeps its default.
            int errorCount;
            // TryParse keeps a bad value from throwing. For example, ErrorCount="abc" or an absent
            // attribute leaves ErrorCount at 0, and "3" sets it to 3.
            if (eleProj.Attribute("ErrorCount") != null && int.TryParse(eleProj.Attribute("ErrorCount").Value, out errorCount))
                ErrorCount = errorCount;
            if (eleProj.Attribute("DefaultErrorMessage") != null)
                DefaultErrorMessage = eleProj.Attribute("DefaultErrorMessage").Value;
            if (eleProj.Attribute("DefaultCorrectMessage") != null)
                DefaultCorrectMessage = eleProj.Attribute("DefaultCorrectMessage").Value;
            if (eleProj.Attribute("PageTurnFileName") != null)
                PageTurnFileName = eleProj.Attribute("PageTurnFileName").Value;
            // The board size read by LoadDefaultMotherboardInformation applies only while the
            // slices are being built above. Resetting it here means later code sees Size.Empty.
            PlayFunction.DefaultMotherboardBoundSize = Size.Empty;
            doc = null;
        }

        /// <summary>
        /// 解析預設面板基本資訊
        /// </summary>
        /// <param name="docNew"></param>
        private void LoadDefaultMotherboardInformation(XDocument docNew)
        {
            // Descendants finds the first DefaultMotherboard element anywhere in the document, not
            // only under Project. Without one, the bound size stays unchanged.
            XElement eleDefaultMotherboard = docNew.Descendants("DefaultMotherboard").FirstOrDefault();

            if (eleDefaultMotherboard != null)
            {
                // The Width attribute decides whether a size is set at all. Once it is present,
                // Height is read as well.
                if (eleDefaultMotherboard.Attribute("Bounds.Size.Width") != null)
                {
                    int width = 0;
                    int height = 0;
                    
                    // TryParse stores 0 on failure, so Width "800" with Height "x" gives a size of
                    // 800 by 0.
                    int.TryParse(eleDefaultMotherboard.Attribute("Bounds.Size.Width").Value, out width);
                    int.TryParse(eleDefaultMotherboard.Attribute("Bounds.Size.Height").Value, out height);

                    PlayFunction.DefaultMotherboardBoundSize = new Size(width, height);
                }
            }


        }

        /// <summary>
        /// 一開始的時候，先取xml input
        /// </summary>
        /// <returns></returns>
        public XDocument GetXMLDocument()
        {
            // Returns the document that PlayFunction.DocIndex already holds, rather than reading
            // _XML_Filename, so every loader works on the same in-memory tree.
            return PlayFunction.DocIndex;
        }

        /// <summary>
        /// 載入專案資源檔
        /// </summary>
        /// <param name="doc"></param>
        protected void LoadProjectImage(XDocument doc)
        {
            // A new list replaces any earlier one, so loading a project discards the images of the
            // one loaded before it.
            PlayFunction.ProjectImages = new List<ProjectImage>();

            ProjectImage projImg;

            // Only Image elements directly under the root are read. Each must carry Identifier,
            // Key and Value, because reading .Value of a missing attribute throws
            // NullReferenceException.
            foreach (var img in doc.Element("Dorsatro.EzSTEP").Elements("Image"))
            {
                projImg = new ProjectImage();
                projImg.Identifier = img.Attribute("Identifier").Value;
                projImg.Key = img.Attribute("Key").Value;
                projImg.Value = img.Attribute("Value").Value;

                PlayFunction.ProjectImages.Add(projImg);
            }
        }

        /// <summary>
        /// Read the description information(metadata) of the project.
        /// </summary>
        protected void LoadMetaData(XDocument doc)
        {
            //<Project>
            _projectMetaData.Name = doc.Element("Dorsatro.EzSTEP").Element("Project").Element("ProjectMetadata").Attribute("Name").Value;
            // Every metadata field comes from the ProjectMetadata element under Project. All seven
            // attributes must be present, or reading .Value throws.
            _projectMetaData.Author = doc.Element("Dorsatro.EzSTEP").Element("Project").Element("ProjectMetadata").Attribute("Author").Value;
            _projectMetaData.Purpose = doc.Element("Dorsatro.EzSTEP").Element("Project").Element("ProjectMetadata").Attribute("Purpose").Value;
            _projectMetaData.Introduction = doc.Element("Dorsatro.EzSTEP").Element("Project").Element("ProjectMetadata").Attribute("Introduction").Value;
            _projectMetaData.Scope = doc.Element("Dorsatro.EzSTEP").Element("Project").Element("ProjectMetadata").Attribute("Scope").Value;
            _projectMetaData.Target = doc.Element("Dorsatro.EzSTEP").Element("Project").Element("ProjectMetadata").Attribute("Target").Value;
            _projectMetaData.LastModifyTime = doc.Element("Dorsatro.EzSTEP").Element("Project").Element("ProjectMetadata").Attribute("LastModifyTime").Value;
           
        }

        /// <summary>
        /// 專案資料之載入。
        /// </summary>
        /// <param name="doc"></param>
        protected void LoadProcedureSliceList(XDocument doc)
        {
            // A fresh ProcedureSliceList replaces the old one. LoadProcedureSlice fills it,
            // InsertLastPage may add a fake page before the last one, and SortSliceIndex and
            // GetSerialNumberInfo then renumber the slices and reset the bounds to the final
            // count.
            _procedureList = new ProcedureSliceList();
            XElement eleProcedureSliceList = doc.Element("Dorsatro.EzSTEP").Element("Project").Element("ProcedureSliceList");

            // The list element's own FormatterType attribute is required. The type of each slice
            // is decided separately by that slice's attribute.
            _procedureList.FormatterType = eleProcedureSliceList.Attribute("FormatterType").Value;

            var eles = eleProcedureSliceList.Elements("ProcedureSlice");

          // Must run before InsertLastPage, whose condition reads the _sliceCount this call sets.
          LoadProcedureSlice(eles);

            //add fake merge page
              InsertLastPage();

             // Runs again after InsertLastPage, so the positions and SliceIndex values agree
             // whether or not a fake page was inserted.
             SortSliceIndex();
           
                //Check
            GetSerialNumberInfo();
        }

        /// <summary>
        /// 解析每一個 slice 的相關資訊
        /// </summary>
        /// <param name="eles"></param>
        private void LoadProcedureSlice(IEnumerable<XElement> eles)
        {
            // Builds each slice in document order. The index counter numbers only the slices that
            // were built, while _lastSliceIndex counts every element.
            IProcedureSlice tp_ps = null;
            int index = 0;

            foreach (var el in eles)
            {
                tp_ps = GetSingleProcedureFromXML(el);

                // An element with an unknown FormatterType yields null. It gets no index and no
                // click handler, but the null is still added to the list below.
                if (tp_ps != null)
                {
                    (tp_ps as GeneralProcedureSlice).SliceIndex = index;
                    ((DefaultMotherboard)((tp_ps as GeneralProcedureSlice).Motherboard)).SliceIndex = index;
                    ((DefaultMotherboard)((tp_ps as GeneralProcedureSlice).Motherboard)).MotherboardClickedEvent += new EventHandler(GetCurrentClickedPageSliceIndex);
                    index++;
                }
                // Added even when null, so list positions keep matching the order of the XML
                // elements.
                _procedureList.ProcedureSlice.Add(tp_ps);

                _lastSliceIndex++;
            }

            // With 5 slice elements, _lastSliceIndex goes from -1 to 4 and _sliceCount becomes 5.
            _sliceCount = _lastSliceIndex + 1;
            // Written directly, so SliceIndexChanged does not fire and CurrentProcedure stays null
            // during loading.
            _currentSlilceIndex = 0;
        }

        /// <summary>
        /// Chooses the slice class by the element's FormatterType text, one of seven known names;
        /// any other value yields null. Each created slice has its
        /// OperationActionLog.operationRecordEvent wired to OperationRecorder, so steps performed
        /// on any slice reach the shared recorder.
        /// </summary>
        public IProcedureSlice GetSingleProcedureFromXML(XElement el)
        {
            IProcedureSlice ips = null;
            switch (el.Attribute("FormatterType").Value)
            {                
                case "Dorsatro.Project.GeneralProcedureSliceFormatter":
                    
                    // this.GetType().ToString() is the full name of the runtime type, so a
                    // subclass of DefaultProject passes its own name to each slice.
                    ips = new GeneralProcedureSlice(el,this.GetType().ToString());

                    (ips as GeneralProcedureSlice).OperationActionLog.operationRecordEvent += OperationRecorder;
                    break;
                case "Dorsatro.Project.InteractiveProcedureSliceFormatter":

                    ips = new InteractiveProcedureSlice(el, this.GetType().ToString());

                    (ips as InteractiveProcedureSlice).OperationActionLog.operationRecordEvent += OperationRecorder;
                    break;
                case "Dorsatro.Project.FrameProcedureSliceFormatter":
                   
                    ips = new FrameProcedureSlice(el, this.GetType().ToString());

                    (ips as FrameProcedureSlice).OperationActionLog.operationRecordEvent += OperationRecorder;
                    break;
                case "Dorsatro.Project.MouseDragDropProcedureSliceFormatter":
                    
                    ips = new MouseDragDropProcedureSlice(el, this.GetType().ToString());

                    (ips as MouseDragDropProcedureSlice).OperationActionLog.operationRecordEvent += OperationRecorder;
                    break;
                case "Dorsatro.Project.SwitchProcedureSliceFormatter":

                    ips = new SwitchProcedureSlice(el, this.GetType().ToString());

                    (ips as SwitchProcedureSlice).OperationActionLog.operationRecordEvent += OperationRecorder;
                    break;
                case "Dorsatro.Project.KeyboardProcedureSliceFormatter":

                    ips = new KeyboardProcedureSlice(el, this.GetType().ToString());

                    (ips as KeyboardProcedureSlice).OperationActionLog.operationRecordEvent += OperationRecorder;
                    break;
                case "Dorsatro.Project.KnobProcedureSliceFormatter":

                    ips = new KnobProcedureSlice(el, this.GetType().ToString());

                    (ips as KnobProcedureSlice).OperationActionLog.operationRecordEvent += OperationRecorder;
                    break;
            }


            // Null means the FormatterType matched none of the cases. Callers check for null
            // before they cast the result.
            return ips;
        }

        private void ImageLoadedEvent(object sender, EventArgs e)
        {
            if (sender != null)
            {
                int sliceIndex = (sender as GeneralProcedureSlice).SliceIndex;
            }
        }

        /// <summary>
        /// Copies the step details from the event into SingletonOperationRecorder's current step
        /// record, stamps it with this project's current slice index, and then calls StepComplete,
        /// so StepComplete sees both fields filled.
        /// </summary>
        private void OperationRecorder(object sender,EventArgsOfStepInEachSlice e)
        {
         
            SingletonOperationRecorder.Instance.SingleStepRecordInRecodring.stepArgsInSlice = e.SingleSingleStepRecordInformation;
            // The step is tagged with the slice that is current when the event fires, not with the
            // SliceIndex of the slice that raised it.
            SingletonOperationRecorder.Instance.SingleStepRecordInRecodring.stepID = _currentSlilceIndex;
            SingletonOperationRecorder.Instance.StepComplete();
            
        }

        //////////////////////////////////////////////////儲存與讀取專案

        /// <summary>
        /// 儲存使用者資料
        /// </summary>
        /// <param name="saveFilestream"></param>
        public virtual void SaveSetting(Stream saveFilestream)
        {
            // Builds a two-branch document, Project/ProjectMetadata and
            // User/Profile/ProcedureSliceList, which LoadSetting(Stream) later reads back along
            // the same element names.
            XDocument doc = new XDocument(
                new XComment("User Settings"),
                new XElement("Dorsatro.EzSTEP",
                        new XElement("Project",
                            new XElement("ProjectMetadata")),
                        new XElement("User",
                            new XElement("Profile",
                                new XElement("ProcedureSliceList")))));

            // Only MD5Core hashes of the project name and the login name are stored.
            // LoadSetting(Stream) compares the user hash again to reject files saved by another
            // reader.
            doc.Element("Dorsatro.EzSTEP").Element("Project").Element("ProjectMetadata").Add(new XAttribute("Name", MD5Core.GetHashString(_projectMetaData.Name)));
            doc.Element("Dorsatro.EzSTEP").Element("User").Add(new XAttribute("Name", MD5Core.GetHashString(PlayFunction.LoginUserName)));

            XElement value;
            // Every entry is cast to GeneralProcedureSlice, and each one's SaveUserSettings
            // element is appended in list order. LoadSetting(Stream) relies on that order to give
            // each saved slice back to its page.
            foreach (GeneralProcedureSlice gps in _procedureList.ProcedureSlice)
            {
                value = gps.SaveUserSettings();

                doc.Element("Dorsatro.EzSTEP").Element("User").Element("Profile").Element("ProcedureSliceList").Add(value);
            }

            // The document is written to the caller's stream first. A file named after the login
            // user is then handed, as a FileInfo resolved against the current directory, to
            // IsolatedStorageFileIO together with the book's isolated store.
            doc.Save(saveFilestream);

            FileInfo userFile = new FileInfo(PlayFunction.LoginUserName + ".xml");

            IsolatedStorageFileIO.SaveFileToIsolatedstorage(GlobalSetting.eBookIsolatedStorage, userFile);
        }


        /// <summary>
        /// 儲存使用者資料
        /// </summary>
        /// <param name="filename"></param>
        public virtual void SaveSetting(string filename, IEnumerable<BookMarkObject> bookmarkList)
        {


            // Merges this reader's current state into the file's existing content, or into a fresh
            // document, and writes the result back as text under the same name.
            XDocument doc = GetNewXmlDocument(filename,bookmarkList);


            IsolatedStorageFileIO.SaveTxtToFile(GlobalSetting.eBookIsolatedStorage, filename, doc.ToString());
        }

        /// <summary>
        /// Returns the settings document to save. It starts either from the existing file in
        /// isolated storage or from a newly built one, and GetXmlUser then fills in the current
        /// user and profile.
        /// </summary>
        private XDocument GetNewXmlDocument(string fn, IEnumerable<BookMarkObject> bookmarkList)
        {
            //建構基本資料的 XML Document
            XDocument newdoc = null;
            XDocument doc = null;

            // True here means the existing file is reused. It stays true only when the file
            // exists, has content and carries a Project Identifier equal to _Identifier; every
            // other case builds a new document.
            bool IsCreateNew = true;

            //判斷檔案是否存在
            if (GlobalSetting.eBookIsolatedStorage.FileExists(fn))
            {
                string pfn = null;
                //讀取檔案
                pfn = IsolatedStorageFileIO.GetFileContent(GlobalSetting.eBookIsolatedStorage, fn);

                // A file that exists but is empty is treated like a missing one, and a new
                // document is built.
                if (!string.IsNullOrEmpty(pfn))
                {
                    newdoc = XDocument.Parse(pfn);

                    XElement eleProject = newdoc.Element("Dorsatro.EzSTEP").Element("Project");

                    // A file without an Identifier counts as "0". For example, a project whose
                    // _Identifier is "" does not match it, so the file's content is replaced by a
                    // new document.
                    string intIdentifier = eleProject.Attribute("Identifier") != null ? eleProject.Attribute("Identifier").Value : "0";

                    //確判與檔案是否為同一個檔案
                    if (intIdentifier != _Identifier)
                    {
                        IsCreateNew = false;
                    }

                }
                else
                {

                    IsCreateNew = false;
                }


            }
            else
            {
                IsCreateNew = false;
            }
            //新建 XML
            if (IsCreateNew == false)
            {

                //新增這一份內容
                //建構基本資料的 XML Document
                newdoc = new XDocument(
                    new XComment("User Settings"),
                    new XElement("Dorsatro.EzSTEP",
                            new XElement("Project",
                                new XAttribute("Identifier", _Identifier),
                                    new XElement("ProjectMetadata",
                                                                        new XAttribute("Name", _projectMetaData.Name),
                                                                new XElement("User",
                                                                    new XAttribute("Name", PlayFunction.LoginUserName),
                                                                    new XElement("Profile",
                                                                                    new XAttribute("Name", PlayFunction.ProfileName),
                                                                                    new XAttribute("NoticeLoadLastReadingIndex", Config.NoticeLoadLastReadingIndex),
                                                                                    new XAttribute("LastReadingIndex", _currentSlilceIndex),
                                                                                    new XAttribute("OperationMode", PlayFunction.OpMode.ToString()),
                                                                                    new XAttribute("SinglePageLayoutState", PlayFunction.SinglePageLayoutState.ToString()),
                                                                                    new XAttribute("DoublePageLayoutState", PlayFunction.DoublePageLayoutState.ToString()),
                                                                                    new XAttribute("ScaleX", PlayFunction.CalvaVo.EnvironmentSetting.ScaleX.ToString()),
                                                                                    new XAttribute("ScaleY", PlayFunction.CalvaVo.EnvironmentSetting.ScaleY.ToString())
                                                                                        ))))));


            }



            // A newly built document already holds the login user with one profile named
            // PlayFunction.ProfileName. GetXmlUser therefore finds that user, and GetXmlProfile
            // replaces the profile with the full one.
            doc = GetXmlUser(newdoc,bookmarkList);



            return doc;
        }



        /// <summary>
        /// Ensures the login user exists under ProjectMetadata, keeps every other user, and
        /// rebuilds the login user's profiles through GetXmlProfile before putting the users back.
        /// </summary>
        private XDocument GetXmlUser(XDocument doc, IEnumerable<BookMarkObject> bookmarkList)
        {
            IEnumerable<XElement> users;
            XDocument curdoc = null;

            //user element
            XElement newUser = new XElement("User",
                                                new XAttribute("Name", PlayFunction.LoginUserName),
                                                    new XElement("Profile",
                                                                    new XAttribute("Name", PlayFunction.ProfileName),

                                                                    new XAttribute("NoticeLoadLastReadingIndex", Config.NoticeLoadLastReadingIndex),
                                                                    new XAttribute("LastReadingIndex", "0"),
                                                                    new XAttribute("OperationMode", PlayFunction.OpMode.ToString()),
                                                                    new XAttribute("SinglePageLayoutState", PlayFunction.SinglePageLayoutState.ToString()),
                                                                    new XAttribute("DoublePageLayoutState", PlayFunction.DoublePageLayoutState.ToString()),
                                                                    new XAttribute("ScaleX", PlayFunction.CalvaVo.EnvironmentSetting.ScaleX.ToString()),
                                                                    new XAttribute("ScaleY", PlayFunction.CalvaVo.EnvironmentSetting.ScaleY.ToString())
                                                                    ));

            // Collects the users to write back. Existing users are copied into it in document
            // order, and a new login user is added last when none matched.
            List<XElement> newUsers = new List<XElement>();

            // The users live under Project/ProjectMetadata, not under a separate User branch as in
            // the stream format.
            users = doc.Element("Dorsatro.EzSTEP").Element("Project").Element("ProjectMetadata").Elements("User");

            bool isAdd = false;
            //尋找舊資料中的 user節點
            if (users != null)
            {
                foreach (XElement user in users)
                {

                    // Every existing user is copied, so none is dropped when the metadata node is
                    // cleared. A match marks the current login as already present.
                    newUsers.Add(user);
                    // Users are matched by plain login name here, unlike the hashed name written
                    // by SaveSetting(Stream).
                    if (user.Attribute("Name").Value == PlayFunction.LoginUserName)
                    {
                        isAdd = true;
                    }

                }

            }
            //找不到，可能是新登入使用者，加入 名單中
            if (!isAdd)
            {
                // newUser starts with a profile whose LastReadingIndex is "0". GetXmlProfile drops
                // that profile, because it shares the current ProfileName, and adds the full one
                // in its place.
                newUsers.Add(newUser);
            }


            users = doc.Element("Dorsatro.EzSTEP").Element("Project").Element("ProjectMetadata").Elements("User");
            //再掃描一次，找到 目前 login user 的node , 並取代為 current

            curdoc = doc;

            // RemoveNodes removes the User children but keeps ProjectMetadata's Name attribute.
            // The removed users, now without a parent, are added back from newUsers after their
            // profiles are rewritten.
            curdoc.Element("Dorsatro.EzSTEP").Element("Project").Element("ProjectMetadata").RemoveNodes();

            // Must run before the users are added back, because it moves the login user to the end
            // of the list and rebuilds that user's profiles.
            newUsers = GetXmlProfile(newUsers, bookmarkList);
            foreach (XElement x in newUsers)
            {
                curdoc.Element("Dorsatro.EzSTEP").Element("Project").Element("ProjectMetadata").Add(x);
            }


            return curdoc;
        }

        /// <summary>
        /// Rebuilds the login user's profiles. Profiles with other names are kept, the one named
        /// PlayFunction.ProfileName is replaced by a new element holding the current reading
        /// position, layout, scale, update time and content, and the user is moved to the end of
        /// the list.
        /// </summary>
        private List<XElement> GetXmlProfile(List<XElement> users, IEnumerable<BookMarkObject> bookmarkList)
        {
            XElement loginUser = null;
            XElement curUser = null;
            //profile element
            XElement newProfile = new XElement("Profile",
                                                               new XAttribute("Name", PlayFunction.ProfileName),

                                                               new XAttribute("NoticeLoadLastReadingIndex", Config.NoticeLoadLastReadingIndex),
                                                               new XAttribute("LastReadingIndex", _currentSlilceIndex.ToString()),
                                                               new XAttribute("OperationMode", PlayFunction.OpMode.ToString()),
                                                               new XAttribute("SinglePageLayoutState", PlayFunction.SinglePageLayoutState.ToString()),
                                                               new XAttribute("DoublePageLayoutState", PlayFunction.DoublePageLayoutState.ToString()),
                                                               new XAttribute("ScaleX", PlayFunction.CalvaVo.EnvironmentSetting.ScaleX.ToString()),
                                                               new XAttribute("ScaleY", PlayFunction.CalvaVo.EnvironmentSetting.ScaleY.ToString()),
                                                               new XAttribute("UpdateTime", DateTime.Now.ToString()) 
                                                   );

            // Other profiles of the login user are collected here, and the new profile is appended
            // after them.
            List<XElement> newProfiles = new List<XElement>();

            IEnumerable<XElement> profiles;
            //尋找舊資料中的 profile節點
            foreach (XElement user in users)
            {
                // Finds the login user by name. GetXmlUser has already made sure one exists, so
                // loginUser is set before it is used below.
                if (user.Attribute("Name").Value == PlayFunction.LoginUserName)
                {
                    loginUser = user;
                    profiles = user.Elements("Profile");

                    foreach (XElement currentProfile in profiles)
                    {
                        // For example, a user with profiles A and B, saving under B, keeps A and
                        // receives a new B after it, giving A followed by the new B.
                        if (currentProfile.Attribute("Name").Value != PlayFunction.ProfileName)
                        {
                            newProfiles.Add(currentProfile);
                        }
                    }
                }

            }

            //profile重新放入 splist與定格書畫
            newProfile.Add(StoreProcedureSlices());

            //add bookmarklist
            if (bookmarkList != null)
            {
                // A null bookmark list leaves out the BookMarkList element. Loaders then find no
                // bookmarks in the profile.
                newProfile.Add(StoreBookMarks(bookmarkList));
            }

            // Always added, as an empty MyFavorite element when PlayFunction.MyFavoriteElemenmts
            // is null. LoadSetting(string) reads it back from the same element name.
            newProfile.Add(StoreFavorites());

            // The toolbar state comes from PlayFunction.toolBarSetting, so this needs a toolbar
            // setting to have been loaded first, for example by loadDefaultToolBar or
            // LoadSetting(string).
            newProfile.Add(PlayFunction.toolBarSetting.GetToolBarSetting());

            // Drawing boards are stored per profile. LoadSetting(string) requires a
            // DrawingBoardList element when it reads the profile back.
            XElement newBoardList = PlayFunction.DrawingBoardCollection.SaveUserSettings();

            newProfile.Add(newBoardList);


            // The new profile always comes last among the user's profiles.
            newProfiles.Add(newProfile);
            //user element remove profile中的節點
            curUser = loginUser;
            // Clears every existing profile element of the user before the kept ones and the new
            // one are added back in order.
            curUser.RemoveNodes();

            foreach (XElement p in newProfiles)
            {
                curUser.Add(p);
            }

            //將user重新放回 xml document

            users.Remove(loginUser);
            // The login user is moved to the end of the list. For example, users A, me, B are
            // written back as A, B, me.
            users.Add(curUser);

            return users;

        }

        /// <summary>
        /// 製作儲存反亮書畫書況記錄，並產生節點
        /// </summary>
        /// <returns></returns>
        private XElement StoreProcedureSlices()
        {
            // Gathers the SaveUserSettings element of every slice, in list order, under one
            // ProcedureSliceList. LoadSetting(string) reads it back by position.
            XElement eleProcedureSliceList = new XElement("ProcedureSliceList");

            XElement value;
            List<XElement> _values = new List<XElement>();

            // Each entry is cast to GeneralProcedureSlice, as everywhere else in this class.
            foreach (GeneralProcedureSlice gps in _procedureList.ProcedureSlice)
            {
                value = gps.SaveUserSettings();

                _values.Add(value);
            }


            foreach (XElement x in _values)
            {
                eleProcedureSliceList.Add(x);
            }


            return eleProcedureSliceList;

        }

        /// <summary>
        /// 搜容書籤物件
        /// </summary>
        /// <param name="bookmarkList"></param>
        /// <returns></returns>
        private XElement StoreBookMarks(IEnumerable<BookMarkObject> bookmarkList)
        {
            // Wraps each bookmark's SaveObject element, in enumeration order, into a BookMarkList
            // element.
            XElement bookmarks = new XElement("BookMarkList");

            XElement value;
            List<XElement> _values = new List<XElement>();

            foreach (BookMarkObject b in bookmarkList)
            {

                value = b.SaveObject();

                _values.Add(value);
            }


            foreach (XElement x in _values)
            {
                bookmarks.Add(x);
            }


            return bookmarks;

        }

        private XElement StoreFavorites()
        {
            // Copies the favorite elements held in PlayFunction.MyFavoriteElemenmts into a
            // MyFavorite element, which is empty when there are none.
            XElement myfavorites = new XElement("MyFavorite");

            if (PlayFunction.MyFavoriteElemenmts != null)
            {
                foreach (XElement h in PlayFunction.MyFavoriteElemenmts)
                {
                    myfavorites.Add(h);
                }
            }
            return myfavorites;
        }




        /// <summary>
        /// 讀取使用者資料
        /// </summary>
        /// <param name="openFilestream"></param>
        public virtual void LoadSetting(Stream openFilestream)
        {
            // Reads the stream format written by SaveSetting(Stream) and restores each slice's
            // whiteboard objects by position.
            XDocument doc = XDocument.Load(openFilestream);

            XElement eleUser = doc.Element("Dorsatro.EzSTEP").Element("User");

            string username = eleUser.Attribute("Name").Value;

            // The stored User Name must equal the MD5Core hash of the current login name. If it is
            // empty or differs, a localized message is shown and no page is changed.
            if (string.IsNullOrEmpty(username) || username != MD5Core.GetHashString(PlayFunction.LoginUserName))
            {

                MessageBox.Show(Localization.UserInforErrinFileChecking);
                return;
            }
            else
            {
                // 清除還沒載入的繪圖
                List<ISaveable> savelist = new List<ISaveable>();

                // First collects every ISaveable child from every slice's canvas into one list, so
                // that nothing is removed while a Children collection is being enumerated.
                foreach (IProcedureSlice ips in ProcedureList.ProcedureSlice)
                {
                    GeneralProcedureSlice gps = (GeneralProcedureSlice)ips;

                    Canvas canward = gps.Motherboard as Canvas;

                    if (canward != null)
                    {
                        foreach (UIElement ele in canward.Children)
                        {
                            if (ele is ISaveable)
                            {
                                savelist.Add((ele as ISaveable));
                            }
                        }
                    }
                }

                // Then removes the collected objects from each canvas, clearing the reader-made
                // objects before the saved ones are loaded.
                foreach (IProcedureSlice ips in ProcedureList.ProcedureSlice)
                {
                    GeneralProcedureSlice gps = (GeneralProcedureSlice)ips;

                    Canvas canward = gps.Motherboard as Canvas;

                    if (canward != null)
                    {
                        if (savelist.Count > 0)
                        {
                            foreach (ISaveable iso in savelist)
                            {

                                canward.Children.Remove(iso as UIElement);
                            }
                        }
                    }



                }

                int i = 0;
                // Follows the User/Profile/ProcedureSliceList path written by SaveSetting(Stream).
                // A file missing any of these elements throws here.
                XElement eleUserStore = doc.Element("Dorsatro.EzSTEP").Element("User").Element("Profile").Element("ProcedureSliceList");
                var els = eleUserStore.Elements("ProcedureSlice");

                if (els == null)
                { return; }

                // For each slice at position i, the inner loop walks all saved ProcedureSlice
                // elements and loads only the one at position j == i. So saved entry 3 goes to
                // slice 3, extra saved entries are ignored, and slices beyond the saved count get
                // nothing loaded.
                foreach (IProcedureSlice ps in _procedureList.ProcedureSlice)
                {
                    int j = 0;
                    foreach (var el in els)
                    {
                        if (i == j)
                        {
                            // The matching element must hold a WhiteboardObjectList child. Its
                            // WhiteboardObject children are handed to the slice's
                            // DefaultMotherboard.
                            var iels = el.Element("WhiteboardObjectList").Elements("WhiteboardObject");
                            if (iels != null)
                            {
                                (ps.Motherboard as DefaultMotherboard).LoadObjectsFromXML(iels);
                            }
                        }
                        j++;
                    }

                    i++;
                }
            }
        }

        public void loadDefaultToolBar()
        {
           
            // Picks the toolbar ID from the launch mode and loads that toolbar's definition from
            // the GlobalSetting section of PlayFunction.DocConfig. It is the fallback whenever no
            // saved profile applies.
            XDocument docConfig = PlayFunction.DocConfig;

            //從新由AIC檔案讀取
            PlayFunction.currentToolBarSettingCount = 1;

            // Learning mode uses "SL" and Operating mode uses "SO"; any other mode uses
            // Config.ToolbarLayout.
            if (Config.SelectedLaunchMode == LaunchMode.Learning)
            {
                PlayFunction.ToolBarID = "SL";
               }
            else if(Config.SelectedLaunchMode == LaunchMode.Operating)
            {
                PlayFunction.ToolBarID = "SO";
            }
            else
            {
                PlayFunction.ToolBarID = Config.ToolbarLayout;
            }
            
               // current login not found , read default

                XElement eleSetting = null;
                XElement ele = null;

                // A new ToolBarSetting is created for each Toolbar whose Name matches, so the last
                // match wins. If none matches, PlayFunction.toolBarSetting keeps whatever it held
                // before.
                foreach (XElement eletool in docConfig.Element("GlobalSetting").Elements("Toolbar"))
                {
                    ele = eletool;
                    if (ele.Attribute("Name").Value == PlayFunction.ToolBarID)
                    {
                        eleSetting = ele;


                        PlayFunction.toolBarSetting = new eBook.Buttons.ToolBarSetting();
                        PlayFunction.toolBarSetting.LoadToolBarSetting(eleSetting);
                    }
                }


        }

        /// <summary>
        /// 讀取使用者資料
        /// </summary>
        /// <param name="filename"></param>
        public virtual void LoadSetting(string filename)
        {
            // Restores a reader's saved profile: the toolbar, each page's objects, the favorites
            // and the drawing boards. The file is first checked against this book's identity, and
            // the default toolbar is used whenever that check fails or no profile applies.
            XDocument doc = null;
            
            // 取得設定圖書的 XML
            doc = PlayFunction.GetProfileDocument(filename);

            // A missing profile document skips the identity checks. The profile element is then
            // looked up by filename further down.
            if (doc != null)
            {
                bool checkIdentiler = false;

                //舊資料檢查可能為空值
                string inIdentifier = doc.Element("Dorsatro.EzSTEP").Element("Project").Attribute("Identifier") != null ? doc.Element("Dorsatro.EzSTEP").Element("Project").Attribute("Identifier").Value : "";

                // With an identifier the check compares identifiers; without one it compares the
                // project name in the file's metadata.
                if (!string.IsNullOrEmpty(_Identifier))
                {
                    checkIdentiler = true;
                }
                else
                {
                    checkIdentiler = false;
                }

                if (!checkIdentiler)
                {
                    // Used only when _Identifier is empty. ProjectMetadata and its Name attribute
                    // must be present.
                    XElement prjElem = doc.Element("Dorsatro.EzSTEP").Element("Project").Element("ProjectMetadata");
                    string projName = prjElem.Attribute("Name").Value;
                    //新版的辨識
                    if (projName != _projectMetaData.Name)
                    {
                        loadDefaultToolBar();
                        return; //還是會讀取到，原始工具列設定
                    }

                }
                else
                {

                    // The project has an identifier but the file has none, so the file is treated
                    // as belonging to another book.
                    if (string.IsNullOrEmpty(inIdentifier))
                    {
                        //書況沒有設定？？錯誤判斷
                        loadDefaultToolBar();
                        return;
                    }


                    // For example, an _Identifier of "12" and a file Identifier of "7" load the
                    // default toolbar and leave all pages untouched.
                    if (_Identifier != inIdentifier)
                    {
                        loadDefaultToolBar();
                        return; //還是會讀取到，原始工具列設定
                    }
                }

            }


            // ele is reused later for the profile's ProcedureSliceList.
            XElement ele = null, eleProfile = null;

            // Learning and Operating launch modes ignore any saved profile. They get the default
            // toolbar, and no page objects are restored.
            if (Config.SelectedLaunchMode == LaunchMode.Learning || Config.SelectedLaunchMode == LaunchMode.Operating) //小休與操作
            {                // current login not found , read default
                eleProfile = null;
            }
            
            else
            {
                // Looked up by filename through PlayFunction. A null result falls back to the
                // default toolbar below.
                eleProfile = PlayFunction.GetProfileElement(filename);
            }

            // Without a profile, only the toolbar is reset; page objects, favorites and drawing
            // boards are left as they are.
            if (eleProfile == null)
            {
                // current login not found , read default

                loadDefaultToolBar();
            }
            else
            {


                // The profile must contain a Toolbar element, since its attribute is read on the
                // next line.
                XElement eleToolbar = eleProfile.Element("Toolbar");

                // A profile Toolbar without a ToolBarID attribute uses Config.ToolbarLayout.
                PlayFunction.ToolBarID = eleToolbar.Attribute("ToolBarID") != null ? eleToolbar.Attribute("ToolBarID").Value : Config.ToolbarLayout;

                XDocument docConfig;

                XElement eleSetting = eleToolbar;

                // The ID "-1" keeps the profile's own Toolbar element as the setting. Any other ID
                // is looked up in the config, and if nothing matches, the profile's element is
                // used.
                if (PlayFunction.ToolBarID != "-1")
                {
                    docConfig = PlayFunction.DocConfig;

                    // When more than one config Toolbar has the same Name, the last one found
                    // wins.
                    foreach (XElement eletool in docConfig.Element("GlobalSetting").Elements("Toolbar"))
                    {
                        if (eletool.Attribute("Name").Value == PlayFunction.ToolBarID)
                        {
                            eleSetting = eletool;
                        }
                    }
                }


                // An existing toolbar setting object is reused; one is created only when none
                // exists yet.
                if (eleSetting != null)
                {
                    if (PlayFunction.toolBarSetting == null) PlayFunction.toolBarSetting = new eBook.Buttons.ToolBarSetting();

                    PlayFunction.toolBarSetting.LoadToolBarSetting(eleSetting);
                }


                #region Step 1.記錄進入本 function 時，每一頁面面板上的物件，並紀錄起來。



                // Collects every ISaveable child of every canvas first, so that removal does not
                // change a Children collection while it is being enumerated.
                List<ISaveable> savelist = new List<ISaveable>();

                foreach (IProcedureSlice ips in ProcedureList.ProcedureSlice)
                {
                    GeneralProcedureSlice gps = (GeneralProcedureSlice)ips;

                    Canvas canward = gps.Motherboard as Canvas;

                    if (canward != null)
                    {
                        foreach (UIElement ele1 in canward.Children)
                        {
                            if (ele1 is ISaveable)
                            {
                                savelist.Add((ele1 as ISaveable));
                            }
                        }
                    }
                }

                #endregion Step1.記錄進入本 function 時，每一頁面面板上的物件，並紀錄起來。

                #region Step 2.將各面板上已經存在的物件，移除之。

                // Each collected object is removed from the canvases, so pages start empty of
                // reader objects before the saved ones are loaded.
                foreach (IProcedureSlice ips in ProcedureList.ProcedureSlice)
                {
                    GeneralProcedureSlice gps = (GeneralProcedureSlice)ips;

                    Canvas canward = gps.Motherboard as Canvas;

                    if (canward != null)
                    {
                        if (savelist.Count > 0)
                        {
                            foreach (ISaveable iso in savelist)
                            {
                                // WhiteboardObjectBaseV2 objects have Delete called before they
                                // are removed, as ClearWhiteboardObjects also does.
                                if (iso is WhiteboardObjectBaseV2)
                                {
                                    (iso as WhiteboardObjectBaseV2).Delete();
                                }

                                canward.Children.Remove(iso as UIElement);
                            }
                        }
                    }

                }
                #endregion Step2.將各面板上已經存在的物件，移除之。

                int i = 0;

                #region Step 3.再將 XML 上的物件取出，並加入到各面板中。

                #region 3-1.各面板上的物件取出，加入到各面板中。

                // The profile must hold a ProcedureSliceList, because its children are read on the
                // next line.
                ele = eleProfile.Element("ProcedureSliceList");

                var els = ele.Elements("ProcedureSlice");

                if (els != null)
                {
                    // Pairs slices and saved elements by position up to the shorter count. For
                    // example, 10 slices and 8 saved elements load pages 0 to 7 and leave pages 8
                    // and 9 empty.
                    for (int ii = 0; ii < _procedureList.ProcedureSlice.Count && ii <els.Count();ii++)
                    {
                        XElement el2 = els.ElementAt(ii);

                        var iels = el2.Element("WhiteboardObjectList").Elements("WhiteboardObject");

                        if (iels != null)
                        {
                            (_procedureList.ProcedureSlice.ElementAt(ii).Motherboard as DefaultMotherboard).LoadObjectsFromXML(iels);
                        }
                    }
                }
                #endregion 3-1.各面板上的物件取出，加入到各面板中。




                #endregion Step3.在將 XML 上的物件取出，並加入到各面板中。


                // When the full-book page mode is on, every whiteboard object across
                // PlayFunction.PlayController.Project's slices has its left and right board and
                // its location set up again after the objects are loaded.
                if (Config.OverPage) //全書頁算法
                {



                    foreach (IProcedureSlice IPS in PlayFunction.PlayController.Project.ProcedureList.ProcedureSlice)
                    {

                        foreach (UIElement UI in ((IPS.Motherboard as Canvas).Children))
                        {
                            if ((UI as WhiteboardObjectBaseV2) != null)
                            {
                                (UI as WhiteboardObjectBaseV2).InitialLeftRightMotherBoard();
                                (UI as WhiteboardObjectBaseV2).InitialLocation();
                            }

                        }

                    }

                    // Listeners of OnBookSheetIndexChanged are told once, after all objects have
                    // been set up again.
                    if (PlayFunction.OnBookSheetIndexChanged != null)
                        PlayFunction.OnBookSheetIndexChanged(this, EventArgs.Empty);

                }



                //記錄我的最愛
                if (eleProfile.Element("MyFavorite") != null)
                {
                
                    // Replaced only when the profile holds a MyFavorite element; otherwise the
                    // previous favorites stay.
                    PlayFunction.MyFavoriteElemenmts = eleProfile.Element("MyFavorite").Elements("HypperLink");
                }


                                //載入繪圖

                eleSetting = eleProfile.Element("DrawingBoardList");

                // eleSetting is reused here for the profile's DrawingBoardList, which must be
                // present. Its DrawingBoard children go to PlayFunction.DrawingBoardCollection.
                var drawnode = eleSetting.Elements("DrawingBoard");

                if (drawnode != null)
                {

                    PlayFunction.DrawingBoardCollection.LoadObjectsFromXML(drawnode);


                }//end if drawnode


            }//end of eleProfile not null
        }//end of method


        /// <summary>///////////////////////////////////載入背景音樂
        /// Get background music setting
        /// </summary>
        public void LoadBackgroundMusicSetting(XDocument doc)
        {
            // Each of the three music attributes on Project is optional. An absent one leaves its
            // field at its earlier or default value.
            XElement eleProj = doc.Element("Dorsatro.EzSTEP").Element("Project");
            //Determine whether a background music is exist
            if (eleProj.Attribute("BackgroundMusicFileName") != null)
            {
                _backgroundMusicFileName = eleProj.Attribute("BackgroundMusicFileName").Value;
            }
            if (eleProj.Attribute("BackgroundMusicVolume") != null)
            {
                // double.Parse uses the current culture and throws on text it cannot read, unlike
                // the TryParse used for ErrorCount.
                _backgroundMusicVolume = double.Parse(eleProj.Attribute("BackgroundMusicVolume").Value);
            }
            if (eleProj.Attribute("AutoplayBackgroundMusic") != null)
            {
                // For example, "1", "True" and "TRUE" turn autoplay on, while "yes" or "0" turn it
                // off.
                AutoplayBackgroundMusic = eleProj.Attribute("AutoplayBackgroundMusic").Value == "1" || eleProj.Attribute("AutoplayBackgroundMusic").Value.ToLower() == "true";
            }
        }

        /// <summary>
        /// Stores the page a click came from. It relies on the sender's ToString giving an integer,
        /// because int.Parse throws otherwise.
        /// </summary>
        private void GetCurrentClickedPageSliceIndex(object sender, EventArgs e)
        {
            if (sender != null)
            {
                
                   // A null sender leaves ClickedPage unchanged.
                   _ClickedPage = int.Parse(sender.ToString());
            }



        }

        /// <summary>
        /// 目前用來處理有八頁 的項目 ， 六頁以下 並為有效， 除非 定義在 Read_Config 中，
        /// 次方法 與 在 function 中的 renewmoeplayer很相近。
        /// </summary>
        public void InsertLastPage()
        {
            //封面封底設定在 Read_Config 中，File location。 ， 第一頁 在編輯器中 都為 封面頁..


           //當為全書頁時需要做的展開。

            //1. 計算其總頁數是否到達齊數，奇數頁時配對後將插入一頁

            if (_procedureList.ProcedureSlice.Count % 2 == 1 && PlayFunction.OpMode == OperationMode.Presentation &&_projectType == "Presentation"||_sliceCount==2 && PlayFunction.OpMode == OperationMode.Presentation &&Config.SinglePageTurn=="1")
            {            
                // The condition groups as (odd slice count and Presentation mode and project type
                // "Presentation") or (_sliceCount 2 and Presentation mode and single page turn
                // "1"). When it holds, the project XML is read again from _XML_Filename to build
                // an extra slice.
                XDocument doc = XDocument.Load(_XML_Filename);
                XElement eleProcedureSliceList = doc.Element("Dorsatro.EzSTEP").Element("Project").Element("ProcedureSliceList");
                var eles = eleProcedureSliceList.Elements("ProcedureSlice");

                IProcedureSlice tp_ps = null;

                // Only the first element that builds a slice is used, because the method returns
                // after inserting it.
                foreach (var el in eles)
                {
                    tp_ps = GetSingleProcedureFromXML(el);

                    if (tp_ps != null)
                    {
                        List<UIElement> tp = new List<UIElement>();
                        // Its ISection children are collected first and removed afterwards, so the
                        // copy keeps the board but not those children, and the Children collection
                        // is not changed while it is enumerated.
                        foreach (UIElement uie in ((tp_ps.Motherboard as Canvas).Children))
                        {
                            ISection isc = uie as ISection;

                            if (isc != null)
                            {
                                tp.Add(uie);
                            }
                        }


                        if (tp.Count > 0)
                        {
                            foreach (UIElement uie in tp)
                            {
                                (tp_ps.Motherboard as Canvas).Children.Remove(uie);
                            }
                        }



                        (tp_ps as GeneralProcedureSlice).IsFake = true;

                        //2. 需插入一頁 並轉為 合體頁
                        //設定為合體頁， motherboard
                        _procedureList.ProcedureSlice.Insert(_procedureList.ProcedureSlice.Count-1, tp_ps);

                        //插入一頁 設定成封面內頁
                        string colorstr = "";
                        // The background image of the inserted page depends on
                        // Config.ProjectVersion, with "1" selecting the PNG resource and any other
                        // value the JPG one.
                        if (Config.ProjectVersion == "1")
                        {
                            colorstr = "/eBook;component/Images/封底內頁.png";
                        }
                        else
                        {
                            colorstr = "/eBook;component/Images/封底內頁-normal.jpg";
                        }


                        BitmapImage bmpImage = new BitmapImage(new Uri(colorstr, UriKind.Relative));
                        (tp_ps.Motherboard as DefaultMotherboard).ChangeBackgroundImage(bmpImage);

                        // The fake page now sits just before the last page. For example, 7 slices
                        // become 8, the new one at position 6, and renumbering gives it SliceIndex
                        // 6 and moves the old last page to 7.
                        SortSliceIndex();
                        GetSerialNumberInfo();
                        // Returning here keeps a second element from adding another fake page.
                        return;
                    }
                }
                
            }          
          
            
        }//end of mehtod

        /// <summary>
        /// Builds a fake page from the first element that parses, when the count is even in
        /// Presentation mode or the two-page single-turn case applies, and returns it without
        /// adding it to the list. The caller decides where to insert it; null comes back when
        /// nothing was built.
        /// </summary>
        public IProcedureSlice InsertLastPage(IEnumerable<XElement> eles)
        {
            IProcedureSlice tp_ps = null;

            //1. 計算其總頁數是否到達齊數，奇數頁時配對後將插入一頁


            if (_procedureList.ProcedureSlice.Count % 2 == 0 && PlayFunction.OpMode == OperationMode.Presentation || _sliceCount == 2 && PlayFunction.OpMode == OperationMode.Presentation && Config.SinglePageTurn == "1")
            {
                // The XML is not reloaded here; the caller supplies the slice elements.
                foreach (var el in eles)
                {
                    tp_ps = GetSingleProcedureFromXML(el);

                    if (tp_ps != null)
                    {
                        List<UIElement> tp = new List<UIElement>();
                        foreach (UIElement uie in ((tp_ps.Motherboard as Canvas).Children))
                        {
                            ISection isc = uie as ISection;

                            if (isc != null)
                            {
                                tp.Add(uie);
                            }
                        }


                        if (tp.Count > 0)
                        {
                            foreach (UIElement uie in tp)
                            {
                               (tp_ps.Motherboard as Canvas).Children.Remove(uie);
                            }
                        }



                        (tp_ps as GeneralProcedureSlice).IsFake = true;    


                        string colorstr = "";
                        if (Config.ProjectVersion == "1")
                        {
                            colorstr = "/eBook;component/Images/封底內頁.png";
                        }
                        else
                        {
                            colorstr = "/eBook;component/Images/封底內頁-normal.jpg";
                        }


                        BitmapImage bmpImage = new BitmapImage(new Uri(colorstr, UriKind.Relative));
                        (tp_ps.Motherboard as DefaultMotherboard).ChangeBackgroundImage(bmpImage);

                        (tp_ps as GeneralProcedureSlice).SliceIndex = _lastSliceIndex - 2;
                    // The fake page's index is set relative to the current last index. For
                    // example, with _lastSliceIndex 7 it gets SliceIndex 5.
                    break;
                    
                    }
                }
            }
        
            // Renumbers and refreshes the bounds of the list as it is, whether or not a page was
            // built; the returned page is not in the list, so it keeps the index set above.
            SortSliceIndex();
            GetSerialNumberInfo();
            return tp_ps;


        }


        /// <summary>
        /// Takes the first page marked IsFake out of the list, then renumbers the rest and
        /// refreshes the bounds, pulling CurrentSliceIndex back if it now lies past the end.
        /// </summary>
        public void RemoveLastPage()
        {
            IProcedureSlice fakeprocess = null;

            foreach (IProcedureSlice ips in _procedureList.ProcedureSlice)
            {
                if ((ips as GeneralProcedureSlice).IsFake)
                {
                    fakeprocess = ips;
                    break;
                }
            }


            // For example, 8 slices with the fake page at 6 become 7: the old last page moves to
            // position 6, and a current index of 7 is clamped to 6.
            _procedureList.ProcedureSlice.Remove(fakeprocess);

            SortSliceIndex();

            GetSerialNumberInfo();

        }

        /// <summary>
        /// 排序整個 ProcedureSlice
        /// </summary>
        private void SortSliceIndex()
        {

            // Gives every slice, and its DefaultMotherboard, a SliceIndex equal to its position,
            // and attaches the click handler that fills ClickedPage.
            if (_procedureList.ProcedureSlice.Count > 0)
            {
                int index = 0;
                foreach (IProcedureSlice ips in _procedureList.ProcedureSlice)
                {
                    (ips as GeneralProcedureSlice).SliceIndex = index;
                    ((DefaultMotherboard)((ips as GeneralProcedureSlice).Motherboard)).SliceIndex = index;
                    ((DefaultMotherboard)((ips as GeneralProcedureSlice).Motherboard)).MotherboardClickedEvent += new EventHandler(GetCurrentClickedPageSliceIndex);
                    index++;
                }
            }
        }


      

        /// <summary>
        /// Resets the first, last and count values from the list's real size. The current index is
        /// changed only when it falls outside the new range.
        /// </summary>
        private void GetSerialNumberInfo()
        {
            _lastSliceIndex = _procedureList.ProcedureSlice.Count - 1;
            _sliceCount = _procedureList.ProcedureSlice.Count;
            _firstSliceIndex = 0;
		   // Goes through the CurrentSliceIndex setter, so CurrentProcedure is updated and
		   // SliceIndexChanged fires, but only when a clamp is needed.
		   if(_currentSlilceIndex<0)
			{
				CurrentSliceIndex=0; 
			}  
		  // For example, when a list shrinks from 8 to 7 while on page 7, the current index moves
		  // to 6 and listeners are told.
		  if (_currentSlilceIndex>_lastSliceIndex)
			{
				CurrentSliceIndex=_lastSliceIndex;
			}
        }

        #region Notes
        /// <summary>
        /// Takes every object the reader put on a page (the saveable children of the
        /// motherboards) off all pages.
        /// </summary>
        public void ClearAllWhiteboardObjects()
        {
            // Empty entries are skipped. Each remaining page loses its ISaveable children, but not
            // the other children of its canvas.
            foreach (IProcedureSlice ips in ProcedureList.ProcedureSlice)
            {
                if (ips != null) ClearWhiteboardObjects(ips.Motherboard as Canvas);
            }
        }

        private static void ClearWhiteboardObjects(Canvas motherboard)
        {
            if (motherboard == null) return;
            // ToList takes a snapshot of the saveable children first, since removing from Children
            // while enumerating it directly would break the enumeration.
            foreach (UIElement ele in motherboard.Children.Where(c => c is ISaveable).ToList())
            {
                // WhiteboardObjectBaseV2 objects have Delete called before they are removed from
                // the canvas.
                if (ele is WhiteboardObjectBaseV2)
                    (ele as WhiteboardObjectBaseV2).Delete();
                motherboard.Children.Remove(ele);
            }
        }

        /// <summary>
        /// Puts the objects of a note (the ProcedureSliceList that NoteUtility writes: one
        /// ProcedureSlice per page, its UserCreateObjectList holding the objects under the note
        /// formatter names, which the motherboard turns back into its own objects) on their pages;
        /// withPageCleared first takes the reader's objects off each page the note names.
        /// </summary>
        private void LoadNote(string note, bool withPageCleared)
        {
            // A null or empty note does nothing. Any other text must parse as XML, or
            // XElement.Parse throws.
            if (string.IsNullOrEmpty(note)) return;
            // DescendantsAndSelf also accepts a note whose root is itself a ProcedureSlice, as
            // well as one that wraps several.
            foreach (XElement slice in XElement.Parse(note).DescendantsAndSelf("ProcedureSlice"))
            {
                int page;
                if (slice.Attribute("page") == null || !int.TryParse(slice.Attribute("page").Value, out page)) continue;
                // For example, with 3 slices page "2" is loaded, while "3", "-1" or a slot holding
                // null are skipped without error.
                if (page < 0 || page >= ProcedureList.ProcedureSlice.Count || ProcedureList.ProcedureSlice[page] == null) continue;
                DefaultMotherboard motherboard = ProcedureList.ProcedureSlice[page].Motherboard as DefaultMotherboard;
                if (motherboard == null) continue;
                // Only pages the note names are cleared; pages it does not mention keep their
                // objects.
                if (withPageCleared) ClearWhiteboardObjects(motherboard);
                // Each ProcedureSlice element is passed to the motherboard on its own, so it loads
                // only that page's objects.
                motherboard.LoadObjectsFromNoteXML(new[] { slice });
            }
        }

        public void InsertNote(string note)
        {
            // Adds the note's objects on top of whatever the reader already placed on those pages.
            LoadNote(note, false);
        }

        /// <summary>
        /// A note of some pages replaces the reader's objects on those pages.
        /// </summary>
        public void InsertSliceNote(string note)
        {
            // Clears each named page just before loading its objects, so the reader's other pages
            // stay untouched.
            LoadNote(note, true);
        }

        /// <summary>
        /// A note of the whole book replaces the reader's objects on every page.
        /// </summary>
        public void UpdateAllNote(string note)
        {
            // Every page is cleared first, so pages the note does not name end up with no reader
            // objects.
            ClearAllWhiteboardObjects();
            LoadNote(note, false);
        }
        #endregion

        #region Exams
        /// <summary>
        /// An exam whose score is the sum of its interaction groups' points.
        /// </summary>
        public bool IsGroupExam
        {
            // Reads BookInfoList.BookInfo.ExamInfo rather than this project. A GroupCount of 0
            // makes it false even when IsExam is true.
            get { return BookInfoList.BookInfo.ExamInfo.IsExam && BookInfoList.BookInfo.ExamInfo.GroupCount > 0; }
        }

        /// <summary>
        /// Slices whose answers are graded: those with interaction groups or an exam finish button.
        /// </summary>
        public List<GeneralProcedureSlice> SlicesWithExam
        {
            // Computed again into a new list on every get. Entries that are not
            // GeneralProcedureSlice are skipped by OfType.
            get { return ProcedureList.ProcedureSlice.OfType<GeneralProcedureSlice>().Where(s => s.InteractionObjectGroupList.Count > 0 || s.IsContainExamFinishButton()).ToList(); }
        }

        /// <summary>
        /// True when the reader has answered every practice slice: those holding an item to
        /// operate (GeneralProcedureSlice.IsContainOperationItem).
        /// </summary>
        public bool IsAllPracticeSlideOperated()
        {
            // All over an empty set is true, so a book with no practice slices counts as fully
            // operated. A slice counts as answered when its SliceIndex is in
            // PlayFunction.AnsweredSliceIndexList.
            return ProcedureList.ProcedureSlice.OfType<GeneralProcedureSlice>().Where(s => s.IsContainOperationItem()).All(s => PlayFunction.AnsweredSliceIndexList.Contains(s.SliceIndex));
        }

        public float GetTotalGrades()
        {
            // Adds up GetGrades over all slices; a book with no GeneralProcedureSlice gives 0.
            return ProcedureList.ProcedureSlice.OfType<GeneralProcedureSlice>().Sum(s => s.GetGrades());
        }

        /// <summary>
        /// The slices of the current section: from the one after the last slice that finishes a
        /// section (it holds an exam finish button) up to the current slice.
        /// </summary>
        private List<GeneralProcedureSlice> CurrentSectionSlices()
        {
            List<GeneralProcedureSlice> section = new List<GeneralProcedureSlice>();
            // Walks back from the current index, capped at the last position. For example, with
            // slice 2 marked IsSectionFinish and current index 5, the result is slices 3, 4 and 5;
            // with current index 2, slice 2 itself is included and the walk goes on to 1 and 0.
            for (int i = Math.Min(_currentSlilceIndex, ProcedureList.ProcedureSlice.Count - 1); i >= 0; i--)
            {
                GeneralProcedureSlice gps = ProcedureList.ProcedureSlice[i] as GeneralProcedureSlice;
                if (gps == null) continue;
                // The current slice is always kept, even when it finishes a section. An earlier
                // finishing slice ends the walk and is left out.
                if (i < _currentSlilceIndex && gps.IsSectionFinish) break;
                section.Insert(0, gps);
            }
            return section;
        }

        public float GetSectionGrade()
        {
            // Sums GetGrades over the slices returned by CurrentSectionSlices; an empty section
            // gives 0.
            return CurrentSectionSlices().Sum(s => s.GetGrades());
        }

        /// <summary>
        /// One PageResult per interaction group of the current section.
        /// </summary>
        public XElement GetSectionGradeXML()
        {
            // Each slice's analysis elements are added in page order under one SectionGrade
            // element.
            return new XElement("SectionGrade", CurrentSectionSlices().SelectMany(s => s.GetGradesAnalyzeXml()));
        }

        /// <summary>
        /// The groups of every slice, as the exam record carries them.
        /// </summary>
        public XElement GetInteractionGroupXml()
        {
            // Every group of every slice, in page order and then in list order, is turned into XML
            // through its ToXElement.
            return new XElement("InteractionObjectGroupList",
                ProcedureList.ProcedureSlice.OfType<GeneralProcedureSlice>().SelectMany(s => s.InteractionObjectGroupList).Select(g => g.ToXElement()));
        }

        /// <summary>
        /// The pages with wrongly answered groups: slice index to the names of those groups.
        /// </summary>
        public Dictionary<int, string> GetAllErrorGroupItem()
        {
            Dictionary<int, string> errorGroups = new Dictionary<int, string>();
            foreach (GeneralProcedureSlice gps in ProcedureList.ProcedureSlice.OfType<GeneralProcedureSlice>())
            {
                // A group counts as wrong when GetCurrentAnswerState returns false.
                List<string> names = gps.InteractionObjectGroupList.Where(g => !g.GetCurrentAnswerState()).Select(g => g.Name).ToList();
                // For example, slice 4 with wrong groups "A" and "B" gives the entry 4 to "A, B".
                // Pages with no wrong group get no entry.
                if (names.Count > 0)
                    errorGroups[gps.SliceIndex] = string.Join(", ", names.ToArray());
            }
            return errorGroups;
        }
        #endregion

        /// <summary>
        /// 判斷試用時間
        /// </summary>
        /// <returns></returns>
        public bool CheckTrial()
        {
            // Expired only when CanCheckExpire is "1", EndTrail is not empty and the current tick
            // count has reached EndTrail. Every other case returns false.
            bool isTimeout = false;

             string tickstr = DateTime.Now.Ticks.ToString();

             long dateticks = long.Parse(tickstr);

                    if (_CanCheckExpire == "1")
                    {
                        //有試用日
                        if (!string.IsNullOrEmpty(_EndTrail))
                        {
                            // EndTrail must parse as a long tick count, because long.Parse throws
                            // otherwise.
                            long endtick = long.Parse(_EndTrail);

                            // The comparison is strict, so a current tick count equal to endtick
                            // already counts as expired.
                            if (dateticks < endtick)
                            {
                            }
                            else
                            {
                                //已到期
                                isTimeout = true;

                               
                            }
                        }
                    }

            return isTimeout;
        }


        /// <summary>
        /// 判斷試用時間
        /// </summary>
        /// <returns></returns>
        public double CalcTrial()
        {
            //以正式版，只有設定試用期時會到試用模式。

            string tickstr = DateTime.Now.Ticks.ToString();

            // Returns the remaining trial time in days, -1 once the trial has ended, 0 when the
            // check is on but EndTrail is empty, and 99999 when the check is off.
            double rtnday = 0;

            long dateticks = long.Parse(tickstr);

            long timediff = 0;

            if (_CanCheckExpire == "1")
            {

                //判斷書況是否可以過期檢查
                if (!string.IsNullOrEmpty(_EndTrail))
                {

                    long endtick = long.Parse(_EndTrail);

                    // The difference is in ticks of 100 nanoseconds. For example, 36,000,000,000
                    // ticks is one hour, which TotalDays gives as about 0.0417.
                    timediff = endtick - dateticks;
                    
                    TimeSpan ts = new TimeSpan(timediff);

                    if (timediff <= 0)//小於代表超過時間
                    {
                        // A difference of zero or less means the end has been reached, which
                        // matches CheckTrial's rule.
                        rtnday = -1;
                    }
                    else
                    {
                        double tp = ts.TotalDays;
                        rtnday = tp;
                    }

                }

            }
            else
            {
                //離線版判斷，因為沒有所謂的試用期，可寫指定為很大量
                rtnday = 99999;

            }



            // Callers can tell the cases apart by value: a negative result means expired, and
            // 99999 means no trial applies.
            return rtnday;

        }

    }
}
