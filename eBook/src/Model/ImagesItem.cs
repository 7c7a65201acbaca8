/*
 * Holds a file name together with three object identifier strings. The constructor stores all four
 * through the read-write properties, which simply wrap the private fields.
 */
using System;
using System.Windows;
using System.Windows.Browser;
using eBook;


namespace eBook.Model
{
    public class ImagesItem
    {
        private String filename;
        private String additionalfileobjid;
        private String introobjid;
        private String setlobjid;

        /// <summary>
        /// Each argument, including null or an empty string, is stored as given, without any check.
        /// </summary>
        public ImagesItem(String filename, String addfiobjid, String introobjid, String setlobjid)
        {
            this.Filename = filename;
            this.AdditionalFileObjectID = addfiobjid;
            this.IntroductionObjectID = introobjid;
            this.SetLocationObjectID = setlobjid;
        }

        public String Filename { get => filename; set => filename = value; }
        public String AdditionalFileObjectID { get => additionalfileobjid; set => additionalfileobjid = value; }
        public String IntroductionObjectID { get => introobjid; set => introobjid = value; }
        public String SetLocationObjectID { get => setlobjid; set => setlobjid = value; }
    }
}
