/*
 * Collects user-created annotations from the pages of the current project into XML and sends that
 * XML either to a SOAP upload service or to a browser script function. Each page slice's
 * motherboard children, and the children of any ImageSection among them, pass through
 * AddXMLToContainerThatSaveable. That method keeps only user-drawn or non-empty objects, renames
 * their saved XML to UserCreateObject and tags it with a formatter type. StartUploadNote adds
 * login data and book metadata, then posts the result asynchronously and reports the outcome in a
 * message box. StartUploadNoteByMeetingHub also embeds every loaded note source as Base64 and
 * hands the XML string to the page's uploadNoteXml function.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using eBook.ServiceMeetingUploadNote;
using System.ServiceModel;
using System.Diagnostics;
using eBook.Model;
using eBook.Model.ObjectV2;
using eBook;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Browser;

namespace eBook.Utility.Book
{
    /// <summary>
    /// 筆記上傳功能
    /// </summary>
    public class NoteUtility
    {
        #region Instance
        /// <summary>
        /// Created on the first read of Instance and then reused for every later call.
        /// </summary>
        private static NoteUtility _instance;
        public static NoteUtility Instance
        {
            get
            {
                if (_instance == null) 
                {
                    _instance = new NoteUtility();
                }
                return _instance;
            }
        }
        #endregion Instance

        public void SendNote(string SourceURL, XElement upXML)
        {
            // A new client is built on every call. An https SourceURL selects transport security,
            // and any other scheme selects none.
            EndpointAddress endpointAddress = new EndpointAddress(SourceURL);
            BasicHttpBinding binding = new BasicHttpBinding(string.Equals(endpointAddress.Uri.Scheme, "https", StringComparison.OrdinalIgnoreCase) ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None);
            NoteUploadServiceSoapClient client = new NoteUploadServiceSoapClient(binding, endpointAddress);
            // The handler is attached before the async call starts so the completion event cannot
            // be missed. The method returns at once, and the outcome arrives later in
            // m_SaveNoteForSilverlightCompleted.
            client.SaveNoteForSilverlightCompleted += m_SaveNoteForSilverlightCompleted;
            client.SaveNoteForSilverlightAsync(upXML);
        }

        private void m_SaveNoteForSilverlightCompleted(object sender, SaveNoteForSilverlightCompletedEventArgs e)
        {
            // On error the exception is logged and a failure box is shown, and Result is never
            // read, because reading Result on a failed async call rethrows the error.
            if (e.Error != null)
            {
                Utilities.Log(e.Error.ToString());
                System.Windows.MessageBox.Show("上傳失敗");
                return;
            }
            string sResult = e.Result.ToString();
            System.Windows.MessageBox.Show("上傳成功");
        }

        /// <summary>
        /// 把可存檔的object加入到Container XElement
        /// </summary>
        /// <param name="obj">可存檔的物件物件</param>
        /// <param name="Container">要放物件的XElement</param>
        /// <param name="parameter">參數</param>
        public void AddXMLToContainerThatSaveable(object obj, object mb, XElement Container, Object parameter)
        {
            // A null obj or Container adds nothing. The type checks run in order and the first
            // match wins, so the specific types must stay ahead of the generic ISaveable branch or
            // they would lose their fixed formatter names.
            if (Container == null || obj == null) return;
            XElement xe = null;
            // 筆尖工具
            if (obj is BrushObjectV2)
            {
                BrushObjectV2 bo = obj as BrushObjectV2;
                // 使用者手寫
                if (bo.IsUserDrawing)
                {
                    // Only objects drawn by the user are saved; anything else leaves xe null, and
                    // nothing reaches Container.
                    xe = bo.SaveObject();

                    if (xe != null)
                    {
                        xe.Name = "UserCreateObject";
                        Data.AddAttribute(xe, "FormatterType", "Dorsatro.AddIns.Whiteboard.BrushObjectFormatter", true);
                    }
                }
            }
            // 便利貼
            else if (obj is TextObjectV3)
            {
                TextObjectV3 tobj = obj as TextObjectV3;
                if (tobj.IsUserDrawing)
                {
                    xe = tobj.SaveObject();

                    if (xe != null)
                    {
                        // The draw mode maps to stickyDraw, and every other mode maps to
                        // stickyText.
                        string stickyViewType = ((TextObjectV3)obj).DrawingMode == TextObjectV3.DrawingModes.draw ? "stickyDraw" : "stickyText";
                        xe.Name = "UserCreateObject";
                        Data.AddAttribute(xe, "FormatterType", "Dorsatro.AddIns.Whiteboard.StickyObjectFormatter", true);
                        Data.AddAttribute(xe, "StickyViewType", stickyViewType, true);
                        // Only text-mode sticky notes carry their text in a Contents attribute;
                        // drawn notes rely on whatever SaveObject wrote.
                        if (tobj.DrawingMode == TextObjectV3.DrawingModes.text)
                        {
                            Data.AddAttribute(xe, "Contents", tobj.Content, true);
                        }
                    }
                }
            }
            // 文字筆記本
            else if (obj is TextObjectV3O)
            {
                TextObjectV3O TO3 = obj as TextObjectV3O;
                // This object type has no IsUserDrawing check; it is saved when it holds rich
                // text, and is then tagged as a sticky object.
                if (!string.IsNullOrEmpty(TO3.Rtf))
                {
                    xe = TO3.SaveObject();
                    if (xe != null)
                    {
                        xe.Name = "UserCreateObject";
                        Data.AddAttribute(xe, "FormatterType", "Dorsatro.AddIns.Whiteboard.StickyObjectFormatter", true);
                    }
                }
                // If Contents is also non-empty, the object is saved a second time and this
                // element replaces the first one in xe, so it ends up tagged
                // EditTextObjectFormatter. Only one element per object reaches Container.
                if (!string.IsNullOrEmpty(TO3.Contents))
                {

                    xe = TO3.SaveObject();

                    if (xe != null)
                    {
                        xe.Name = "UserCreateObject";
                        Data.AddAttribute(xe, "FormatterType", "Dorsatro.AddIns.Whiteboard.EditTextObjectFormatter", true);
                    }
                }
            }
            // 照片
            else if (obj is PhotoObject)
            {
                PhotoObject po = obj as PhotoObject;
                if (po.IsUserDrawing)
                {
                    xe = po.SaveObject();

                    if (xe != null)
                    {
                        xe.Name = "UserCreateObject";
                        Data.AddAttribute(xe, "FormatterType", "Dorsatro.AddIns.Whiteboard.PhotoObjectFormatter", true);
                    }
                }
            }
            // 語音
            else if (obj is AudioMemoObject)
            {
                AudioMemoObject aobj = obj as AudioMemoObject;
                if (aobj.IsUserDrawing)
                {
                    xe = aobj.SaveObject();

                    if (xe != null)
                    {
                        xe.Name = "UserCreateObject";
                        Data.AddAttribute(xe, "FormatterType", "Dorsatro.AddIns.Whiteboard.AudioMemoObjectFormatter", true);
                    }
                }
            }
            // 網站特效
            else if (obj is WebSearchObjectV2)
            {
                WebSearchObjectV2 aobj = obj as WebSearchObjectV2;
                if (aobj.IsUserDrawing)
                {
                    xe = aobj.SaveObject();

                    if (xe != null)
                    {
                        xe.Name = "UserCreateObject";
                        Data.AddAttribute(xe, "FormatterType", "Dorsatro.AddIns.Whiteboard.WebSearchObjectFormatter", true);
                    }
                }
            }
            // Other ISaveable UserCreateObject
            else if (obj is ISaveable)
            {
                // Fallback for everything else: an ISaveable object is saved only when it also
                // derives from WhiteboardObjectBaseV2 and was drawn by the user. Other ISaveable
                // objects add nothing.
                if (obj is WhiteboardObjectBaseV2)
                {
                    WhiteboardObjectBaseV2 bsv2 = obj as WhiteboardObjectBaseV2;
                    if (bsv2.IsUserDrawing)
                    {
                        ISaveable isv = obj as ISaveable;
                        // An exception from SaveObject is logged and swallowed, so one failing
                        // object does not stop the rest of the page from being collected. In that
                        // case xe stays null and nothing is added.
                        try
                        {
                            xe = isv.SaveObject();

                            if (xe != null)
                            {
                                xe.Name = "UserCreateObject";
                                // A FormatterType that SaveObject wrote itself is kept; the
                                // object's FormatterType property only fills in when the attribute
                                // is missing.
                                if (xe.Attribute("FormatterType") == null)
                                {
                                    Data.AddAttribute(xe, "FormatterType", bsv2.FormatterType, true);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Utilities.Log(ex.ToString());
                        }
                    }
                }
            }
            // At most one element is added per call, whichever branch produced it.
            if (xe != null) Container.Add(xe);
        }

        /// <summary>
        /// 取得指定之記筆記
        /// </summary>
        /// <returns>筆記XML</returns>
        public XElement GetSpecifiedAddedNoteXML(List<int> pagelist)
        {
            // Slices are chosen by matching their SliceIndex against pagelist, and each output
            // ProcedureSlice carries that SliceIndex as its page attribute. The returned element
            // is the ProcedureSliceList, which is also attached to a Note root.
            string RootName = "Note";
            bool bSaveContent = true;
            bool bSaveUserData = true;

            if (string.IsNullOrEmpty(RootName)) RootName = "Note";
            XElement _AddedNoteXML = new XElement(RootName);


            var xNoteSource = NoteSourceLoader.NoteLoader.NoteSourceDictionary;
            XElement SourceDataList = new XElement("SourceDataList");
            // Each loaded note source becomes a SourceData element with its key as the file name
            // and its bytes encoded as Base64.
            foreach (KeyValuePair<string, byte[]> kvp in xNoteSource)
            {
                XElement SourceData = new XElement("SourceData");
                SourceData.SetAttributeValue("XFileName", kvp.Key);
                SourceData.SetAttributeValue("XFileNameBase64", Convert.ToBase64String(kvp.Value));

                SourceDataList.Add(SourceData);
            }

            XElement RootProcedureSliceList = new XElement("ProcedureSliceList");
            _AddedNoteXML.Add(RootProcedureSliceList);

            // A current project that is not a DefaultProject is handled like no project, and the
            // slice list stays empty.
            DefaultProject project = BookUtility.Instance.GetCurrentProject() as DefaultProject;

            if (project != null)
            {
                //此處範圍已經有限制

                var r = project.ProcedureList.ProcedureSlice.Where(i => pagelist.Contains((i as GeneralProcedureSlice).SliceIndex))
                    .Select(i => i as GeneralProcedureSlice);

                // r is list of GeneralProcedureSlice 
                var filter_source = r.ToList();


                // Slices come out in ProcedureSlice order, not pagelist order. A page listed twice
                // still yields one slice, and listed pages with no matching slice are skipped. For
                // example, pagelist {2, 0} over slices with SliceIndex 0, 1, 2 yields page 0, then
                // page 2.
                for (int i = 0; i < filter_source.Count; i++)
                {
                    var slice = filter_source[i];

                    XElement xeSlice = new XElement("ProcedureSlice",
                        new XAttribute("page", slice.SliceIndex));
                    RootProcedureSliceList.Add(xeSlice);

                    // 加入 UserCreateObject
                    XElement XeUserCreateList = new XElement("UserCreateObjectList");
                    xeSlice.Add(XeUserCreateList);

                    DefaultMotherboard mb = slice.Motherboard as DefaultMotherboard;

                    // Each top-level child is offered first. An ImageSection is then walked one
                    // level deep, so items placed inside it land in the same page list, with the
                    // section passed as the last argument.
                    foreach (UIElement uie in mb.Children)
                    {
                        AddXMLToContainerThatSaveable(uie, mb, XeUserCreateList, null);

                        if (uie is ImageSection)
                        {
                            ImageSection iSec = uie as ImageSection;
                            foreach (UIElement uieChild in iSec.Children)
                            {
                                AddXMLToContainerThatSaveable(uieChild, mb, XeUserCreateList, iSec);
                            }
                        }
                    }
                }


            }

            return  RootProcedureSliceList;

        }

        /// <summary>
        /// 取得所有新增的筆記
        /// </summary>
        /// <returns>筆記XML</returns>
        public XElement GetAddedNoteXML()
        {
            // Asks for every page by passing the positions 0 to Count-1, which
            // GetSpecifiedAddedNoteXML matches against each slice's SliceIndex. With no current
            // project it returns an empty Note element; otherwise it returns the
            // ProcedureSliceList that the specified call produces.
            string RootName = "Note";
            bool bSaveContent = true;
            bool bSaveUserData = true;

            
            XElement _AddedNoteXML = new XElement(RootName);
            
            XElement RootProcedureSliceList = new XElement("ProcedureSliceList");

            DefaultProject project = BookUtility.Instance.GetCurrentProject() as DefaultProject;

            if (project != null)
            {
                List<int> indexlist = new List<int>();
                 // project.ProcedureList.ProcedureSlice is list of GeneralProcedureSlice 
                for (int i = 0; i < project.ProcedureList.ProcedureSlice.Count; i++)
                {
                    indexlist.Add(i);
                }
                _AddedNoteXML = GetSpecifiedAddedNoteXML(indexlist);
            }

            return _AddedNoteXML;
        }//End func GetAddedNoteXML

        /// <summary>
        /// 上傳筆記至網路服務
        /// </summary>
        /// <param name="notename">顯示筆記標題</param>
        public void StartUploadNote(string notename)
        {
            // Walks every slice the same way GetSpecifiedAddedNoteXML does, but here each
            // ProcedureSlice's page attribute is the slice's position in the list rather than its
            // SliceIndex.
            string RootName = "Note";
            bool bSaveContent = true;
            bool bSaveUserData = true;

            if (string.IsNullOrEmpty(RootName)) RootName = "Note";
            XElement _AddedNoteXML = new XElement(RootName);

            XElement RootProcedureSliceList = new XElement("ProcedureSliceList");
            _AddedNoteXML.Add(RootProcedureSliceList);

            DefaultProject project = BookUtility.Instance.GetCurrentProject() as DefaultProject;

            if (project != null)
            {
                // project.ProcedureList.ProcedureSlice is list of GeneralProcedureSlice 
                for (int i = 0; i < project.ProcedureList.ProcedureSlice.Count; i++)
                {
                    var slice = project.ProcedureList.ProcedureSlice[i] as GeneralProcedureSlice;

                    XElement xeSlice = new XElement("ProcedureSlice",
                        new XAttribute("page", i));
                    RootProcedureSliceList.Add(xeSlice);

                    // 加入 UserCreateObject
                    XElement XeUserCreateList = new XElement("UserCreateObjectList");
                    xeSlice.Add(XeUserCreateList);

                    DefaultMotherboard mb = slice.Motherboard as DefaultMotherboard;

                    // Direct children are collected first, and the contents of any ImageSection
                    // follow right after their section, so document order matches the order of the
                    // motherboard children.
                    foreach (UIElement uie in mb.Children)
                    {
                        AddXMLToContainerThatSaveable(uie, mb, XeUserCreateList, null);

                        if (uie is ImageSection)
                        {
                            ImageSection iSec = uie as ImageSection;
                            foreach (UIElement uieChild in iSec.Children)
                            {
                                AddXMLToContainerThatSaveable(uieChild, mb, XeUserCreateList, iSec);
                            }
                        }
                    }
                }
            }


            // UserData carries the practicing user's ID and the password after it passes through
            // MD5Core.GetHashString, not the plain value.
            if (bSaveUserData)
            {
                XElement xeUserData = new XElement("UserData",
                    new XElement("LoginID", PlayFunction.PracticingUserID),
                    new XElement("PassWord", MD5Core.GetHashString(PlayFunction.PracticingUserPw)));
                _AddedNoteXML.Add(xeUserData);
            }

            //  如果有要提筆記的資料，就可以把Note 資訊加到XML裡面去
            if (bSaveContent)
            {
                Random rand = new Random();
                // The timestamp is local time, ordered from year down to seconds, with underscores
                // between every field.
                string strDateTime = DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss");
                // Book metadata names the device as pc, takes the identifier from the current
                // project and uses notename as the file name shown for the note.
                XElement xeBook = new XElement("Book",
                    new XElement("Device", "pc"),
                    new XElement("Identifier", project.Identifier),
                    new XElement("FileName", notename),
                    new XElement("Date", strDateTime));

                _AddedNoteXML.Add(xeBook);
            }

            Debug.WriteLine(_AddedNoteXML.ToString());
            // SendNote posts to Config.NoteUploadWebserviceURL and returns before the upload ends;
            // success or failure is shown later by the completion handler.
            if (_AddedNoteXML != null) SendNote(Config.NoteUploadWebserviceURL ,_AddedNoteXML);
        }//End func StartUploadNote

        /// <summary>
        /// 上傳筆記，傳Binary過去給js
        /// </summary>
        /// <param name="notename">顯示筆記標題</param>
        public void StartUploadNoteByMeetingHub(string notename)
        {
            // Unlike StartUploadNote, no UserData or Book element is added. The note sources and
            // pages go into the XML, and the project identifier travels as a separate argument to
            // the script call.
            string RootName = "Note";

            if (string.IsNullOrEmpty(RootName)) RootName = "Note";
            XElement _AddedNoteXML = new XElement(RootName);

            var xNoteSource = NoteSourceLoader.NoteLoader.NoteSourceDictionary;
            XElement SourceDataList = new XElement("SourceDataList");
            foreach (KeyValuePair<string, byte[]> kvp in xNoteSource)
            {
                XElement SourceData = new XElement("SourceData");
                SourceData.SetAttributeValue("XFileName", kvp.Key);
                SourceData.SetAttributeValue("XFileNameBase64", Convert.ToBase64String(kvp.Value));

                SourceDataList.Add(SourceData);
            }
            // SourceDataList is added before ProcedureSliceList, so it comes first under the Note
            // root.
            _AddedNoteXML.Add(SourceDataList);
            //所有閱覽過的參考XML檔，使用Base64編碼保存於 〈SourceDataList〉 中。
            XElement RootProcedureSliceList = new XElement("ProcedureSliceList");
            _AddedNoteXML.Add(RootProcedureSliceList);

            DefaultProject project = BookUtility.Instance.GetCurrentProject() as DefaultProject;

            if (project != null)
            {
                // project.ProcedureList.ProcedureSlice is list of GeneralProcedureSlice 
                for (int i = 0; i < project.ProcedureList.ProcedureSlice.Count; i++)
                {
                    var slice = project.ProcedureList.ProcedureSlice[i] as GeneralProcedureSlice;

                    XElement xeSlice = new XElement("ProcedureSlice",
                        new XAttribute("page", i));
                    RootProcedureSliceList.Add(xeSlice);

                    // 加入 UserCreateObject
                    XElement XeUserCreateList = new XElement("UserCreateObjectList");
                    xeSlice.Add(XeUserCreateList);

                    DefaultMotherboard mb = slice.Motherboard as DefaultMotherboard;

                    foreach (UIElement uie in mb.Children)
                    {
                        AddXMLToContainerThatSaveable(uie, mb, XeUserCreateList, null);

                        if (uie is ImageSection)
                        {
                            ImageSection iSec = uie as ImageSection;
                            foreach (UIElement uieChild in iSec.Children)
                            {
                                AddXMLToContainerThatSaveable(uieChild, mb, XeUserCreateList, iSec);
                            }
                        }
                    }
                }
            }


            // The full XML is logged before it leaves the application.
            Utilities.Log(_AddedNoteXML.ToString());
            ////如果要上傳的話，上傳字串傳送
            if (_AddedNoteXML != null)
            {
                // Calls the hosting page's global JavaScript function uploadNoteXml with the
                // serialized XML and project.Identifier. The upload itself happens in script, and
                // its return value is cast to ScriptObject.
                ScriptObject so = HtmlPage.Window.Invoke("uploadNoteXml", _AddedNoteXML.ToString(), project.Identifier) as ScriptObject;
            }
        }//End func StartUploadNoteByMeetingHub
    }//End class NoteUtility
}
