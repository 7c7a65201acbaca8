/*
 * Keeps an in-memory list of attachment records (filename, owner, preserve flag) mirrored to an
 * XML file in the app's isolated storage. The constructor either loads the saved FileInfo entries
 * or writes an empty AttachmentFileList document. AddFileIntoList and ChangeState only touch
 * memory, so nothing reaches disk until SaveFile rewrites the whole XML. SyncIsolate then deletes
 * every listed file whose flag isn't "Y".
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;
using eBook.Utility;
using System.IO.IsolatedStorage;
using System.Windows.Resources;

namespace eBook.Model
{
    public class AttachmentManager
    {
        private string _XmlFilename = "AttachmentList.xml";
        /// <summary>
        /// One record per distinct filename and owner pair, kept in insertion order.
        /// </summary>
        System.Collections.Generic.List<AttachmentInfo> _AttachmentInfoList = null;

        public AttachmentManager()
        {
            _AttachmentInfoList = new List<AttachmentInfo>();

            if (GlobalSetting.eBookIsolatedStorage.FileExists(_XmlFilename))
            {
                LoadFile(_XmlFilename);
            }
            else
            {
            // 建立 XML 檔
                XDocument doc = new XDocument(
                        new XComment("AttachmentFileList"),
                        new XElement("AttachmentFileList")
                        );
                // Writing an empty root now means later loads always find the AttachmentFileList
                // element.
                IsolatedStorageFileIO.SaveTxtToFile(GlobalSetting.eBookIsolatedStorage, _XmlFilename, doc.ToString());
            }
        }
        /// <summary>
        /// Appends to the list without clearing it, so it is called only once, from the
        /// constructor.
        /// </summary>
        private void LoadFile(string filename)
        {
            if (GlobalSetting.eBookIsolatedStorage.FileExists(filename))
            {
                string content = IsolatedStorageFileIO.GetFileContent(GlobalSetting.eBookIsolatedStorage, filename);
                var list = from page in XDocument.Parse(content).Element("AttachmentFileList").Elements("FileInfo") select page;
	            
                if (list != null)   // 有 XML 檔案時
                {
                    foreach (var g in list)                      // 逐一匯入資料
                    {
                        // A FileInfo element missing any of these three attributes makes Value
                        // throw, and the load stops there.
                        string xFile    = g.Attribute("Filename").Value;
                        string xOwner   = g.Attribute("Owner").Value;
                        string xPreserve= g.Attribute("Preserve").Value;

                        // AttachmentInfo is a value type, so the item is filled in locally and
                        // then added to the list.
                        AttachmentInfo item = default(AttachmentInfo);
                        item.Filename = xFile;
                        item.Owner   = xOwner;
                        item.Preserve = xPreserve;
                        _AttachmentInfoList.Add(item);
                    }
                }
            }
        }
        /// <summary>
        /// Rewrites the file from scratch, so the disk always matches the current list.
        /// </summary>
        public void SaveFile()
        {
            XElement root = new XElement("AttachmentFileList");
            XDocument doc = new XDocument(
                    new XComment("AttachmentFileList"),
                    root
                    );
            
            foreach (AttachmentInfo info in _AttachmentInfoList)
            {
                XElement fileinfo = new XElement("FileInfo");
                fileinfo.Add(new XAttribute("Filename", info.Filename));
                fileinfo.Add(new XAttribute("Owner", info.Owner));
                fileinfo.Add(new XAttribute("Preserve", info.Preserve));
                root.Add(fileinfo);
            }
            IsolatedStorageFileIO.SaveTxtToFile(GlobalSetting.eBookIsolatedStorage, _XmlFilename, doc.ToString());
        }

        /// <summary>
        /// New entries start with an empty Preserve, so SyncIsolate deletes them unless ChangeState
        /// sets "Y". A duplicate pair is ignored.
        /// </summary>
        public void AddFileIntoList(string filename, string owner)
        {
            AttachmentInfo info;
            info.Filename = "";
            info.Owner = "";
            info.Preserve = "";

            if (ExistOfList(filename, owner) == false)
            {
                info.Filename = filename;
                info.Owner = owner;
                info.Preserve = "";

                _AttachmentInfoList.Add(info);
            }
        }
        /// <summary>
        /// A linear scan with exact, case-sensitive matching on both filename and owner.
        /// </summary>
        public bool ExistOfList(string filename, string owner)
        {
            bool Existed = false;
            foreach (AttachmentInfo info in _AttachmentInfoList)
            {
                if (info.Filename == filename && info.Owner == owner)
                {
                    Existed = true;
                    break;
                }
            }
            return Existed;
        }
        /// <summary>
        /// Does nothing when the pair is not in the list.
        /// </summary>
        public void ChangeState(string filename, string owner, string preserve)
        {
            int idx = 0;
            AttachmentInfo info;
            info.Filename = "";
            info.Owner = "";
            info.Preserve = "";
            bool Existed = false;

            // idx counts the entries skipped before the match, so it ends up as the matching
            // item's index.
            foreach (AttachmentInfo info0 in _AttachmentInfoList)
            {
                if (info0.Filename == filename && info0.Owner == owner)
                {
                    Existed = true;
                    info = info0;
                    info.Preserve = preserve;
                    break;
                }
                idx = idx + 1;
            }
            if (Existed == true)
            {
                // The foreach yields copies of the structs, so the changed copy must be stored
                // back by index or the change is lost.
                _AttachmentInfoList[idx] = info;
            }
        }
        public void SyncIsolate()
        {
            foreach (AttachmentInfo info in _AttachmentInfoList)
            {
                // The check is case-sensitive. For example, ChangeState("a.jpg", "bob", "Y") keeps
                // that file, while "y" or "" gets it deleted.
                if (info.Preserve != "Y")
                {
                    GlobalSetting.eBookIsolatedStorage.DeleteFile(info.Filename);
                }
            }
        }
    }
}
