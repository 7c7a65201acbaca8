/*
 * Extension methods over Silverlight isolated storage that raise the quota, copy files in under
 * GUID names, and read or write text. When a copy or text write throws IsolatedStorageException,
 * the partial file is deleted, free space is recorded, and ChildWindowIncreaseIsoStorageIntro
 * opens. Its Closed handler compares free space afterwards to decide what happens next. The window
 * does not block, so the save methods return before the user acts.
 */
using System;
using System.IO.IsolatedStorage;
using System.Windows;
using System.IO;
using System.Windows.Controls;
using System.Xml.Serialization;
using eBook.Control;
namespace eBook.Utility
{
    public static class IsolatedStorageFileIO
    {
        public static void IncreaseQuota(this IsolatedStorageFile isolatedStorage, int sizeinMB)
        {
            // The request is absolute, so the new quota is the current one plus sizeinMB
            // mebibytes; 5 adds 5,242,880 bytes.
            long storageUnit = 1048576;
            long increaseby = storageUnit * sizeinMB;
            isolatedStorage.IncreaseQuotaTo(isolatedStorage.Quota + increaseby);
        }
        /// <summary>
        /// Sizes in bytes: 1 GiB here and 1 MiB below.
        /// </summary>
        public static long isoMaxSize = 1073741824;//1G
        public static long storageUnit = 1048576;//1m
        public static void Increase1MBQuota(this IsolatedStorageFile iso)
        {
            iso.IncreaseQuotaTo(iso.Quota + 1048576L);
        }
        private static void ShowGuidToIncreaseIsolatedStorageSize(string writtingfilename)
        {

            IsolatedStorageFile iso = IsolatedStorageFile.GetUserStoreForApplication();
            System.Diagnostics.Debug.WriteLine("iso.AvailableFreeSpace - b4: " + iso.AvailableFreeSpace);

            // The partially written file is removed so that a retry starts clean and the measured
            // free space does not count it.
            if (iso.FileExists(writtingfilename)) { iso.DeleteFile(writtingfilename); }
            long spaceBefore = iso.AvailableFreeSpace;

            var intro = new ChildWindowIncreaseIsoStorageIntro();
            intro.IsolateStorageOriginalSize = iso.AvailableFreeSpace;
            intro.Closed += delegate(object s, EventArgs e)
            {
                System.Diagnostics.Debug.WriteLine("iso.AvailableFreeSpace - after: " + iso.AvailableFreeSpace);
                // If free space grew while the window was open, the quota was raised and the user
                // is asked to insert the attachment again. Otherwise the user is asked to repeat
                // the operation.
                if (iso.AvailableFreeSpace > spaceBefore)
                    MessageBox.Show("請重新插入附件");
                else
                    MessageBox.Show("請重新操作");
            };
            intro.Show();
        }
        public static string SaveFileToIsolatedstorage(this IsolatedStorageFile iso, FileInfo file)
        {
            // The stored name is a new GUID plus the source extension. An empty string is returned
            // when storage ran out, and only IsolatedStorageException is caught.
            string newName = Guid.NewGuid().ToString() + file.Extension;
            try
            {
                CopyToIsolateStorage(iso, file, newName);
            }
            catch (IsolatedStorageException)
            {
                ShowGuidToIncreaseIsolatedStorageSize(newName);
                newName = "";
            }
            return newName;
        }


        public static string SaveFileToIsolatedstorage(this IsolatedStorageFile iso, FileStream fs)
        {
            // Unlike the FileInfo overload, this name carries no extension.
            string newName = Guid.NewGuid().ToString();
            try
            {
                CopyToIsolateStorage(iso, fs, newName);
            }
            catch (IsolatedStorageException)
            {
                ShowGuidToIncreaseIsolatedStorageSize(newName);
                newName = "";
            }
            return newName;
        }


        private static void MessageShow(string m)
        {
            MessageBox.Show(m);
        }


        private static bool CopyToIsolateStorage(this IsolatedStorageFile iso, FileInfo file, string fileName)
        {
            if (file != null)
            {
                // An empty name falls back to the source file's own name. A null FileInfo copies
                // nothing and returns false.
                if (fileName == "")
                    fileName = file.Name;

                using (var fromStream = file.OpenRead())
                {
                    return CopyToIsolateStorage(iso, fromStream, fileName);
                }
            }
            return false;
        }




        private static bool CopyToIsolateStorage(this IsolatedStorageFile iso, FileStream fs, string fileName)
        {
            if (fs != null)
            {
                //write the content from the file to a newly created file in IsolaedStorage
                using (Stream originalFile = fs)
                {
                    // FileMode.Create overwrites any existing file of that name.
                    using (IsolatedStorageFileStream isoFileStream = new IsolatedStorageFileStream(fileName, FileMode.Create, iso))
                    {
                        while (true)
                        {
                            byte[] data = new byte[100001];
                            // The loop reads 100,001-byte chunks until Read returns 0; a
                            // 250,000-byte source is written as 100,001, 100,001 and 49,998 bytes.
                            int byteCount = originalFile.Read(data, 0, data.Length);
                            if (byteCount > 0)
                            {
                                isoFileStream.Write(data, 0, byteCount);
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
                return true;
            }
            else
                return false;
        }

        public static string GetFileContent(this IsolatedStorageFile iso, string filePathName)
        {
            string content = string.Empty;

            // FileMode.Open makes a missing file throw, and nothing here catches it.
            IsolatedStorageFileStream isoFilestream = iso.OpenFile(filePathName, FileMode.Open, FileAccess.Read);

            StreamReader sr = new StreamReader(isoFilestream);
            content = sr.ReadToEnd();
            sr.Close();
            isoFilestream.Close();
            isoFilestream.Dispose();


            return content;

        }

        public static void SaveTxtToFile(this IsolatedStorageFile iso, string fileName, string content)
        {
            // An empty name skips the write entirely. FileMode.Create truncates an existing file,
            // so empty content leaves an empty file.
            if (fileName != string.Empty)
            {
                try
                {
                    using (IsolatedStorageFileStream isoFilestream = iso.OpenFile(fileName, FileMode.Create, FileAccess.Write))
                    {
                        if (content != string.Empty)
                        {
                            byte[] data = content.ToByteArray();
                            isoFilestream.Write(data, 0, data.Length);
                            isoFilestream.Flush();
                        }
                        isoFilestream.Close();
                        isoFilestream.Dispose();
                    }
                }
                catch (IsolatedStorageException)
                {
                    System.Diagnostics.Debug.WriteLine("iso.AvailableFreeSpace - b4: " + iso.AvailableFreeSpace);
                    if (iso.FileExists(fileName)) { 
                        iso.DeleteFile(fileName); 
                    }
                    long spaceBefore = iso.AvailableFreeSpace;

                

                    var intro = new ChildWindowIncreaseIsoStorageIntro();
                    intro.IsolateStorageOriginalSize = iso.AvailableFreeSpace;


                    // The handler captures iso, fileName and content. If free space grew, it
                    // retries the whole save, which can open the window again if the write still
                    // fails. If space did not grow, nothing is saved.
                    intro.Closed += delegate(object s, EventArgs e)
                    {
                        System.Diagnostics.Debug.WriteLine("iso.AvailableFreeSpace - after: " + iso.AvailableFreeSpace);
                        if (iso.AvailableFreeSpace > spaceBefore)
                        {
                            IsolatedStorageFileIO.SaveTxtToFile(iso, fileName, content);    
                        
                        }

                    };



                    intro.Show();
                }
                finally
                {
                    // This logs on every path, including after a failed write.
                    System.Diagnostics.Debug.WriteLine("[ISO] Complete write context to file");
                }
            }
        }

    }
}
