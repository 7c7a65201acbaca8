using System;
using System.IO;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Xml.Linq;
using eBook.Control;
using System.IO.IsolatedStorage;

namespace eBook.Utility
{
    public static class IO
    {
        public static string GetLocalFolderPath(String uri)
        {
            String str = "";
            if (uri.ToLower().Contains("file:///"))
            {
                Uri _uri = new Uri(uri);
                str = _uri.LocalPath;
            }
            else
                str = uri;
            return str;
        }

        public static string CopyFile(String filefrom, String fileto)
        {
            String s = "";
            filefrom = GetLocalFolderPath(filefrom);
            fileto = GetLocalFolderPath(fileto);

            // Only inside the browser does the page script do the copy. Its return value becomes
            // this method's result.
            if (!App.Current.IsRunningOutOfBrowser)
            {
                try 
                { 
                    // A result that is not a string makes the cast throw, which also ends up in
                    // the catch below.
                    s = (String)HtmlPage.Window.Invoke("CopyFile", filefrom, fileto); 
                }
                catch (Exception ex) 
                { 
                    MessageBox.Show("IO.CopyFile失敗, " + ex.Message); 
                    // "f" is the failure marker that TryToCopyToResourceFolder checks for.
                    s = "f";
                }
            }
            else if (App.Current.HasElevatedPermissions)
            {
            }

            // This is "f" when the page call threw, and empty when it was not made.
            return s;
        }

        public static string GetContentString(this FileInfo fileinfo)
        {
            if (fileinfo != null)
            {
                // Reads the whole file with StreamReader's default UTF-8 decoding. A null FileInfo
                // gives an empty string instead.
                using (StreamReader stmReader = new StreamReader(fileinfo.OpenRead()))
                    return stmReader.ReadToEnd();
            }
            else
                return string.Empty;
        }

        public static XDocument XDocBuilder(this XElement content)
        {
            // Parses a string copy of content, so the document gets a new element tree and content
            // keeps its own parent.
            XDocument SavedXDoc = new XDocument(new XDeclaration("1.0", "utf-8", "yes"), XElement.Parse(content.ToString()));
            return SavedXDoc;
        }

        public static void ExportAsXMLFile(this XElement content)
        {
            XDocument SavedXDoc = new XDocument(new XDeclaration("1.0", "utf-8", "yes"), XElement.Parse(content.ToString()));
            // XDocument.ToString leaves out the declaration, so it is added to the front by hand.
            String DeclartionStr = SavedXDoc.Declaration.ToString();
            String docStr = SavedXDoc.ToString();
            String strSavedAsXML = DeclartionStr + docStr;
            SaveFileDialog sf = new SaveFileDialog();
            sf.DefaultExt = ".xml";
            sf.Filter = "XML Files|*.xml|All Files|*.*";
            sf.FilterIndex = 1;

            try
            {
                // Silverlight only lets this dialog open from a user-started event. Any exception
                // from showing it, or from writing the file, ends in the try-again message.
                if (sf.ShowDialog() == true)
                {
                    // ToByteArray produces UTF-8, which matches the declared encoding.
                    byte[] bytes = strSavedAsXML.ToByteArray();
                    using (System.IO.Stream fs = sf.OpenFile())
                    {
                        fs.Write(bytes, 0, bytes.Length);
                        fs.Close();
                    }
                }
            }
            catch (Exception)
            {
                MessageBox.Show(eBook.Resources.Localization.TryAgain);
            }
        }   

        /// <summary>
        /// 將絕對路徑轉換成相對路徑
        /// </summary>
        /// <param name="strTargetUri"> 目標檔案的路徑(絕對路徑)</param>
        /// <returns></returns>
        public static string TryToGetRelatedUri(string strTargetUri)
        {
            // Uses the app's startup folder as the base.
            return TryToGetRelatedUri(Config.LocalStartupFolderPath, strTargetUri);
        }

        /// <summary>
        /// 將絕對路徑轉換成相對路徑
        /// </summary>
        /// <param name="strUriBase"></param>
        /// <param name="strTargetUri"></param>
        /// <returns></returns>
        public static string TryToGetRelatedUri(string strUriBase, string strTargetUri)
        {
            String targerUriPath = "";
            try
            {
                // Takes the base's directory and adds "/" unless it already ends with one. Without
                // the trailing slash, MakeRelativeUri would treat the last folder as a file. If
                // the directory name is empty or null, Substring or the call throws, and the catch
                // handles it.
                Uri baseUri = new Uri(Path.GetDirectoryName(strUriBase).Substring(Path.GetDirectoryName(strUriBase).Length - 1, 1) == @"/" ? Path.GetDirectoryName(strUriBase) : Path.GetDirectoryName(strUriBase) + "/");
                Uri targerUri = new Uri(strTargetUri);
                targerUriPath = HttpUtility.UrlDecode(baseUri.MakeRelativeUri(targerUri).ToString());
            }
            catch (Exception ex)
            {
                // On any failure the target comes back unchanged, and the error is logged.
                targerUriPath = strTargetUri;
                //Logo127 Logging
                eBook.Utility.Utilities.Log(ex.Message + ex.StackTrace);
            }

            return targerUriPath;
        }

        /// <summary>
        /// 將相對路徑轉換成絕對路徑
        /// </summary>
        /// <param name="strTargetUri">目標檔案的路徑(相對路徑)</param>
        /// <returns></returns>
        public static Uri TryToGetAbsluteUri(string strTargetUri)
        {
            return TryToGetAbsluteUri(strTargetUri, Config.LocalStartupFolderPath);
        }

        /// <summary>
        /// 將相對路徑轉換成絕對路徑
        /// </summary>
        /// <param name="strTargetUri"></param>
        /// <param name="strUriBase"></param>
        /// <returns></returns>
        public static Uri TryToGetAbsluteUri(string strTargetUri, string strUriBase)
        {
            Uri targerUri = null;
            try
            {
                Uri baseUri = new Uri(Path.GetDirectoryName(strUriBase).Substring(Path.GetDirectoryName(strUriBase).Length - 1, 1) == @"/" ? Path.GetDirectoryName(strUriBase) : Path.GetDirectoryName(strUriBase) + "/");
                Uri tempUri = new Uri(strTargetUri, UriKind.RelativeOrAbsolute);
                targerUri = tempUri.IsAbsoluteUri ? new Uri(strTargetUri) : new Uri(HttpUtility.UrlDecode(baseUri.ToString() + tempUri.ToString()));
            }
            catch (Exception)
            {
                // This fallback parses the target as an absolute URI. A relative target makes it
                // throw, and that exception reaches the caller.
                return new Uri(strTargetUri);
            }

            return targerUri;
        }

        public static string TryToGetAbsluteUriString(string strTargetUri)
        {
            return TryToGetAbsluteUriString(strTargetUri, Config.LocalStartupFolderPath);
        }

        public static string TryToGetAbsluteUriString(string strTargetUri, string strUriBase)
        {
            // Uri.ToString gives the unescaped URI form. The LocalString overloads below return
            // LocalPath instead.
            return TryToGetAbsluteUri(strTargetUri, strUriBase).ToString();
        }

        public static string TryToGetAbsluteLocalString(string strTargetUri)
        {
            return TryToGetAbsluteLocalString(strTargetUri, Config.LocalStartupFolderPath);
        }

        public static string TryToGetAbsluteLocalString(string strTargetUri, string strUriBase)
        {
            return TryToGetAbsluteUri(strTargetUri, strUriBase).LocalPath;
        }

        /// <summary>
        /// 在IE模式下將本機檔案複製一份到本地端資料夾
        /// </summary>
        /// <param name="filefrom">原始檔案路徑</param>
        /// <returns>回傳檔案路徑</returns>
        public static string TryToCopyToResourceFolder(string filefrom)
        {
            String startupFolder = Config.LocalStartupFolderPath;
            String returingpath = "";

            // Outside IE mode, and for files not launched locally, the input path is returned
            // unchanged.
            if (Config.ApplicationExecutingMode == SilverlightExecutingMode.Ie)
            {
                String filesuffix = System.IO.Path.GetExtension(filefrom);

                // Ends with a backslash so the GUID file name can be appended directly.
                String sourcefilepath = Path.Combine(startupFolder, Config.BookSourcePathName) + @"\";
                // The copy keeps the source extension. For example, "x.pdf" becomes "<guid>.pdf",
                // and a file without an extension gets the bare GUID.
                String tempartFileName = Guid.NewGuid().ToString();
                if (!String.IsNullOrEmpty(filesuffix))
                    tempartFileName += filesuffix;

                //如果是本機檔案。需要拷貝本機檔案到指定的BookResources目錄下，如果是wcf or http檔則不用拷貝
                if (Config.ApplicationRunningOn == LaunchFrom.LocalFile)
                {
                    // The new path is kept unless CopyFile returns "f". An empty result, as when
                    // running out of the browser, still counts as success.
                    returingpath = sourcefilepath + tempartFileName;
                    //複製檔案
                    String copyresult = CopyFile(filefrom, returingpath);
                    //如果無法複製成功就回傳原始檔案路徑
                    if (copyresult == "f")
                        returingpath = filefrom;
                }
                else
                    returingpath = filefrom;
            }
            else
                returingpath = filefrom;

            return returingpath;

        }
    }
}
