/*
 * Keeps one shared dictionary of note resources, mapping each file name to its bytes. The instance
 * is created on first access to NoteLoader. Initial fills the dictionary from base64 entries in
 * the note XML, AddSource inserts or replaces single entries, and GetSource returns a stored entry
 * or null. Image objects use it as a fallback when loading a picture from its usual source fails.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace eBook
{
    public class NoteSourceLoader
    {
        private static NoteSourceLoader _LoadNote = null;

        private Dictionary<string, byte[]> _NoteSourceDictionary;

        public static NoteSourceLoader NoteLoader
        {
            get
            {
                if (_LoadNote == null)
                {
                    _LoadNote = new NoteSourceLoader();
                }
                return _LoadNote;
            }
        }
        
        public Dictionary<string, byte[]> NoteSourceDictionary
        {
            get
            {
                return _NoteSourceDictionary;
            }
            set
            {
                _NoteSourceDictionary = value;
            }
        }

        /// <summary>
        /// The constructor is private, so NoteLoader is the only way to reach an instance.
        /// </summary>
        private NoteSourceLoader()
        {
            NoteSourceDictionary = new Dictionary<string, byte[]>();
        }
        /// <summary>
        /// 初始化筆記檔的檔案集合
        /// </summary>
        /// <param name="SourceDataList"></param>
        public void Initial(XElement SourceDataList)
        {
            // A null list is ignored. Existing entries are not cleared, so a second call adds to
            // what is already stored.
            if (SourceDataList != null)
            {
                foreach (XElement el in SourceDataList.Elements("SourceData"))
                {
                    // Each SourceData element needs both attributes. Because Dictionary.Add throws
                    // on a key that already exists, a repeated file name stops the loop, unlike
                    // AddSource, which overwrites.
                    string xFileName = el.Attribute("XFileName").Value;
                    string xFileNameBase64 = el.Attribute("XFileNameBase64").Value;
                    byte[] XFile = Convert.FromBase64String(xFileNameBase64);
                    NoteSourceDictionary.Add(xFileName, XFile);
                }
            }
        }
        /// <summary>
        /// 由名稱取得筆記Source
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public byte[] GetSource(string name)
        {
            // A name that is not stored returns null rather than throwing, and callers such as the
            // photo fallback test for that null.
            if (NoteSourceDictionary.ContainsKey(name))
            {
                return NoteSourceDictionary[name];
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// 添加一新檔案到字典集合裡
        /// </summary>
        /// <param name="XFileName"></param>
        /// <param name="imgByte"></param>
        public void AddSource(string XFileName, byte[] imgByte)
        {
            // Insert or overwrite, so the last bytes added under a name win.
            if (!NoteSourceDictionary.ContainsKey(XFileName))
            {
                NoteSourceDictionary.Add(XFileName, imgByte);
            }
            else
            {
                NoteSourceDictionary[XFileName] = imgByte;
            }
        }
    }
}
