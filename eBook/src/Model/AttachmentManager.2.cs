/*
 * Keeps a list of attachment records, each a filename, an owner and a Preserve flag, mirrored in
 * an XML file in the eBook isolated storage. The constructor loads that file, or writes an empty
 * one when it is missing. AddFileIntoList and ChangeState change only the in-memory list, so
 * SaveFile must be called afterwards to persist them. SyncIsolate then deletes from storage every
 * listed file whose Preserve value is not "Y".
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.IO.IsolatedStorage;
using System.IO;

namespace eBook.Model
{
    public class AttachmentManager
    {
        /// <summary>
        /// Name of the list file in isolated storage, shared by the constructor, LoadFile and
        /// SaveFile.
        /// </summary>
        private string _XmlFilename = "AttachmentList.xml";
        private List<AttachmentInfo> _AttachmentInfoList = null;


        public AttachmentManager()
        {
            _AttachmentInfoList = new List<AttachmentInfo>();

            if (GlobalSetting.eBookIsolatedStorage.FileExists(_XmlFilename))
            {
                LoadFile(_XmlFilename);
            }
            else
            {
                // A missing file is created holding only the empty root, so the list stays empty
                // and the next load finds a valid document.
                XDocument doc = new XDocument(new XComment("AttachmentFileList"),
                                                      new XElement("AttachmentFileList"));
                Utility.IsolatedStorageFileIO.SaveTxtToFile(GlobalSetting.eBookIsolatedStorage, _XmlFilename, doc.ToString());
            }
        }

        private void LoadFile(string filename)
        {
            if (GlobalSetting.eBookIsolatedStorage.FileExists(filename))
            {
                string content = Utility.IsolatedStorageFileIO.GetFileContent(GlobalSetting.eBookIsolatedStorage, filename);
                XDocument doc = XDocument.Parse(content);

                
                // Each FileInfo element under the AttachmentFileList root becomes one record; if
                // the root is absent, Element returns null and the chained Elements call throws.
                IEnumerable<XElement> fileList = doc.Element("AttachmentFileList").Elements("FileInfo");
                if (fileList != null)
                {
                    foreach (var file in fileList)
                    {
                        // All three attributes must be present, since reading Value on a missing
                        // attribute throws.
                        string _filename = file.Attribute("Filename").Value;
                        string _owner = file.Attribute("Owner").Value;
                        string _preserve = file.Attribute("Preserve").Value; 

                        AttachmentInfo ai = new AttachmentInfo();
                        ai.Filename = _filename;
                        ai.Owner = _owner;
                        ai.Preserve = _preserve;

                        _AttachmentInfoList.Add(ai); 
                    }
                }
            }
        }

        public void SaveFile()
        {
            // Rewrites the whole file from the list in the same layout LoadFile reads, so records
            // removed from memory also vanish from storage.
            XElement root = new XElement("AttachmentFileList");
            XDocument doc = new XDocument(new XComment("AttachmentFileList"), root);

            foreach (AttachmentInfo ai in _AttachmentInfoList)
            {
                XElement xe = new XElement("FileInfo");

                xe.Add(new XAttribute("Filename", ai.Filename));
                xe.Add(new XAttribute("Owner", ai.Owner));
                xe.Add(new XAttribute("Preserve", ai.Preserve));

                root.Add(xe);
            }

            Utility.IsolatedStorageFileIO.SaveTxtToFile(GlobalSetting.eBookIsolatedStorage, _XmlFilename, doc.ToString());

        }

        /// <summary>
        /// Duplicates are keyed on the filename and owner pair; a new record gets an empty
        /// Preserve, which SyncIsolate treats as deletable.
        /// </summary>
        public void AddFileIntoList(string filename, string owner)
        {
            AttachmentInfo ai = new AttachmentInfo();
            if (!ExistOfList(filename, owner))
            {
                ai.Filename = filename;
                ai.Owner = owner;
                ai.Preserve = "";

                _AttachmentInfoList.Add(ai);
            } 
        }

        /// <summary>
        /// Linear scan comparing filename and owner with ordinal string equality, stopping at the
        /// first match.
        /// </summary>
        public bool ExistOfList(string filename, string owner)
        {
            bool exist = false;
            foreach (AttachmentInfo ai in _AttachmentInfoList)
            {
                if (ai.Filename == filename && ai.Owner == owner)
                {
                    exist = true;
                    break;
                }
            }

            return exist;
        }

        /// <summary>
        /// Sets Preserve on the first record matching filename and owner and writes it back at the
        /// index the loop counted; if nothing matches, the list is left unchanged.
        /// </summary>
        public void ChangeState(string filename, string owner, string preserve)
        {
            AttachmentInfo ai = new AttachmentInfo();
            bool exist = false;

            int index = 0;
            foreach (AttachmentInfo item in _AttachmentInfoList)
            {
                if (item.Filename == filename && item.Owner == owner)
                {
                    exist = true;
                    ai = item;
                    ai.Preserve = preserve;
                    break;
                }

                index++;
            }

            if (exist)
            {
                _AttachmentInfoList[index] = ai;
            }
        }

        /// <summary>
        /// Deletes from isolated storage each listed file whose Preserve is anything but exactly
        /// "Y", including the empty value AddFileIntoList assigns; the records themselves stay in
        /// the list.
        /// </summary>
        public void SyncIsolate()
        {
            foreach (AttachmentInfo ai in _AttachmentInfoList)
            {
                if (ai.Preserve != "Y")
                {
                    GlobalSetting.eBookIsolatedStorage.DeleteFile(ai.Filename);
                }
            }
        }
    }
}
