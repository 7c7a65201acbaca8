/*
 * Resolves local paths and relative or absolute URIs against Config.LocalStartupFolderPath, reads
 * text files, saves XML through a save dialog, and copies files. In the browser a copy is handed
 * to a host-page script function named CopyFile. TryToCopyToResourceFolder builds a GUID-named
 * target in the book's resource folder, calls CopyFile, and falls back to the source path when the
 * copy reports "f".
 */
using System;
using System.IO;
using System.Xml.Linq;
using System.IO.IsolatedStorage;
using eBook.Control;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;

namespace eBook.Utility
{
    public static class IO
    {
        public static string GetLocalFolderPath(string uri)
        {
            string strTargetLocalFolderPath = "";
            if (uri.ToLower().Contains("file:///"))
            {
                Uri imagedest = new Uri(uri);
                strTargetLocalFolderPath = imagedest.LocalPath;
            }
            else
                strTargetLocalFolderPath = uri;

            return strTargetLocalFolderPath;
        }

        public static string CopyFile(string filefrom, string fileto)
        {
            string result = "";

            #region 將檔案複製到localhost
            filefrom = GetLocalFolderPath(filefrom);
            fileto = GetLocalFolderPath(fileto);



            // Only the in-browser branch copies anything. Out of browser the result stays an empty
            // string, with or without elevated permissions.
            if (!Application.Current.IsRunningOutOfBrowser)
            {

                try
                {
                    // The script's return value is passed through unchanged;
                    // TryToCopyToResourceFolder treats "f" as failure. A script error shows a
                    // message and sets the result to "f".
                    result = (String)((ScriptObject)HtmlPage.Window).Invoke("CopyFile", filefrom, fileto);
                }
                catch (Exception err)
                {

                    MessageBox.Show("IO.CopyFile失敗, " + err.Message);
                    result = "f";

                }
            }
            else if (Application.Current.HasElevatedPermissions)
            {
            }

            #endregion

            return result;
        }


        public static string GetContentString(this FileInfo fileinfo)
        {
            if (fileinfo != null)
            {
                // Disposing the reader also closes the stream from OpenRead. A null FileInfo
                // yields an empty string rather than an exception.
                using (StreamReader reader = new StreamReader(fileinfo.OpenRead()))
                {
                    return reader.ReadToEnd();
                }
            }
            return string.Empty;
        }

        #region document related

        public static XDocument XDocBuilder(this XElement content)
        {
            XDocument xDoc = new XDocument(new XDeclaration("1.0", "utf-8", "yes"), XElement.Parse(content.ToString()));
            return xDoc;
        }

        public static void ExportAsXMLFile(this XElement content)
        {
            XDocument xDoc = new XDocument(new XDeclaration("1.0", "utf-8", "yes"), XElement.Parse(content.ToString()));


            // XDocument.ToString omits the declaration, so it is prepended here to keep the utf-8
            // header in the saved text.
            string result = xDoc.Declaration.ToString() + xDoc.ToString();


            SaveFileDialog dialog = new SaveFileDialog();

            dialog.DefaultExt = ".xml";

            dialog.Filter = "XML Files|*.xml|All Files|*.*";
            dialog.FilterIndex = 1;

            try
            {
                bool? dialogResult = dialog.ShowDialog();
                // Cancelling the dialog returns silently. Any exception from showing the dialog,
                // encoding or writing is caught below and shown as the localized retry message.
                if (dialogResult != true)
                    return;


                byte[] data = result.ToByteArray();


                using (Stream saveStream = dialog.OpenFile())
                {
                    saveStream.Write(data, 0, data.Length);
                    saveStream.Close();
                }
            }
            catch (Exception)
            {
                MessageBox.Show(Resources.Localization.TryAgain);
            }
        }

        #endregion

        #region relative path related

        public static string TryToGetRelatedUri(string strTargetUri)
        {
            return TryToGetRelatedUri(Config.LocalStartupFolderPath, strTargetUri);
        }

        public static string TryToGetRelatedUri(string strUriBase, string strTargetUri)
        {
            string relativeHref = "";


            try
            {
                // The base is the directory part of strUriBase, with a trailing slash added if
                // missing. Without the slash, relative resolution would treat the last folder as a
                // file name and drop it.
                Uri baseUri = new Uri(Path.GetDirectoryName(strUriBase).Substring(Path.GetDirectoryName(strUriBase).Length - 1, 1) == "/" ? Path.GetDirectoryName(strUriBase) : Path.GetDirectoryName(strUriBase) + "/");
                Uri targetUri = new Uri(strTargetUri);

                relativeHref = HttpUtility.UrlDecode(baseUri.MakeRelativeUri(targetUri).ToString());
            }
            catch (Exception)
            {
                //base problems while creating new Uri, for example
                relativeHref = strTargetUri;
            }


            return relativeHref;
        }

        public static Uri TryToGetAbsluteUri(string strTargetUri)
        {
            return TryToGetAbsluteUri(strTargetUri, Config.LocalStartupFolderPath);
        }

        public static Uri TryToGetAbsluteUri(string strTargetUri, string strUriBase)
        {
            Uri absoluteUri = null;

            try
            {
                Uri baseUri = new Uri(Path.GetDirectoryName(strUriBase).Substring(Path.GetDirectoryName(strUriBase).Length - 1, 1) == "/" ? Path.GetDirectoryName(strUriBase) : Path.GetDirectoryName(strUriBase) + "/");

                Uri targetUri = new Uri(strTargetUri, UriKind.RelativeOrAbsolute);


                if (targetUri.IsAbsoluteUri)
                {
                    absoluteUri = new Uri(strTargetUri);
                }
                else
                {
                    absoluteUri = new Uri(HttpUtility.UrlDecode(baseUri.ToString() + targetUri.ToString()));
                }
            }
            catch (Exception)
            {
                // On failure the target is parsed on its own as an absolute URI.
                return new Uri(strTargetUri);
            }


            return absoluteUri;
        }


        public static string TryToGetAbsluteUriString(string strTargetUri)
        {
            return TryToGetAbsluteUriString(strTargetUri, Config.LocalStartupFolderPath);
        }

        public static string TryToGetAbsluteUriString(string strTargetUri, string strUriBase)
        {
            return TryToGetAbsluteUri(strTargetUri, strUriBase).ToString();
        }


        public static string TryToGetAbsluteLocalString(string strTargetUri)
        {
            return TryToGetAbsluteLocalString(strTargetUri, Config.LocalStartupFolderPath);
        }

        public static string TryToGetAbsluteLocalString(string strTargetUri, string strUriBase)
        {
            // LocalPath gives the platform file path of the resolved URI, for example
            // "C:\book\res\a.png".
            return TryToGetAbsluteUri(strTargetUri, strUriBase).LocalPath;
        }

        #endregion



        #region resource related
        public static string TryToCopyToResourceFolder(string filefrom)
        {
            var basefolderpath = Config.LocalStartupFolderPath;
            var fileto = "";
            #region copy the file to Resource folder

            // A copy happens only in Ie mode when launched from a local file. In Ie mode from any
            // other source, fileto stays empty and an empty string is returned. Outside Ie mode
            // the source path is returned untouched.
            if (Config.ApplicationExecutingMode == SilverlightExecutingMode.Ie)
            {
                var extension = Path.GetExtension(filefrom);

                var folderpath = Path.Combine(basefolderpath, Config.BookSourcePathName) + @"\";
                var newName = Guid.NewGuid().ToString();
                // The copy gets a fresh GUID name that keeps the source extension, so "photo.png"
                // becomes "<guid>.png" and repeated inserts of one file get distinct names.
                if (!string.IsNullOrEmpty(extension)) newName += extension;

                if (Config.ApplicationRunningOn == LaunchFrom.LocalFile)
                {
                    fileto = folderpath + newName;
                    var ss = IO.CopyFile(filefrom, fileto);
                    if (ss == "f")
                        fileto = filefrom;
                }

            }
            else
                fileto = filefrom;

            #endregion

            return fileto;
        }

        #endregion
    }
}
