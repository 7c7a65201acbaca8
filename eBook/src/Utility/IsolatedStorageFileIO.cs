/*
 * Extension methods on IsolatedStorageFile that copy files or streams into the store under GUID
 * names, read and write text files, and raise the quota. When a save throws
 * IsolatedStorageException, the partly written file is deleted and a
 * ChildWindowIncreaseIsoStorageIntro window is shown. On close, the free space is compared with
 * the amount measured after the delete. The file-save methods then show a message. SaveTxtToFile
 * instead retries the write when more space is free. The window does not block, so the failing
 * call has already returned by the time any of this happens.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows;
using eBook.Control;
using System.Windows.Controls;

namespace eBook.Utility
{
    public static class IsolatedStorageFileIO
    {
        public static long isoMaxSize = 1073741824;//=1GB
        public static long storageUnit = 1048576;//=1MB

        public static void IncreaseQuota(this IsolatedStorageFile isolatedStorage, int sizeinMB)
        {
            // storageUnit is a long, so the product is computed in 64 bits. For example, sizeinMB
            // 5 adds 5242880 bytes to the current Quota.
            long qSize = storageUnit * sizeinMB;
            isolatedStorage.IncreaseQuotaTo(isolatedStorage.Quota + qSize);
        }

        public static void Increase1MBQuota(this IsolatedStorageFile iso)
        {
            iso.IncreaseQuotaTo(iso.Quota + storageUnit);
        }

        private static void ShowGuidToIncreaseIsolatedStorageSize(string writtingfilename)
        {
            // Opens the application's user store itself, whatever store the failing call used.
            IsolatedStorageFile iso = IsolatedStorageFile.GetUserStoreForApplication();

            //以目前最低門檻,直接永久刪除已經寫入的檔案
            System.Diagnostics.Debug.WriteLine("iso.AvailableFreeSpace - b4: " + iso.AvailableFreeSpace);
            // Removes the partly written file, so no broken copy stays under that name.
            if (iso.FileExists(writtingfilename))
                iso.DeleteFile(writtingfilename);

            // Measured after the delete, so only space gained while the window is open counts as a
            // raised quota.
            long spaceBefore = iso.AvailableFreeSpace;
            ChildWindowIncreaseIsoStorageIntro frmIntro = new ChildWindowIncreaseIsoStorageIntro();
            frmIntro.IsolateStorageOriginalSize = iso.AvailableFreeSpace;
            //向用戶詢問是否特許增加Isolated Storage儲存空間
            frmIntro.Closed += (s, e) =>
                {
                    System.Diagnostics.Debug.WriteLine("iso.AvailableFreeSpace - after: " + iso.AvailableFreeSpace);
                    // More free space means the quota grew, so the user is asked to insert the
                    // attachment again. Otherwise the user is asked to repeat the operation.
                    MessageBox.Show(iso.AvailableFreeSpace > spaceBefore ? "請重新插入附件" : "請重新操作");
                };
            frmIntro.Show();
        }

        public static string SaveFileToIsolatedstorage(this IsolatedStorageFile iso, FileInfo file)
        {
            // A new GUID plus the source extension, dot included. For example, ".png" gives
            // "<guid>.png".
            string filename = Guid.NewGuid().ToString() + file.Extension;

            try
            {
                // Only IsolatedStorageException is caught here. Any other error reaches the
                // caller.
                iso.CopyToIsolateStorage(file, filename);
            }
            catch (IsolatedStorageException)
            {
                ShowGuidToIncreaseIsolatedStorageSize(filename);
                // An empty name tells the caller the save failed.
                filename = "";
            }

            return filename;
        }

        public static string SaveFileToIsolatedstorage(this IsolatedStorageFile iso, FileStream fs)
        {
            // A stream carries no extension, so the stored name is the bare GUID.
            string filename = Guid.NewGuid().ToString();

            try
            {
                iso.CopyToIsolateStorage(fs, filename);
            }
            catch (IsolatedStorageException)
            {
                ShowGuidToIncreaseIsolatedStorageSize(filename);
                filename = "";
            }

            return filename;
        }

        static void MessageShow(string m)
        {
            MessageBox.Show(m);
        }

        static bool CopyToIsolateStorage(this IsolatedStorageFile iso, FileInfo file, string fileName)
        {
            if (file != null)
            {
                // An empty name falls back to the source file's own name.
                if (fileName == "")
                    fileName = file.Name;

                using (FileStream fs = file.OpenRead())
                {
                    return CopyToIsolateStorage(iso, fs, fileName);
                }

            }
            else
                return false;
        }

        static bool CopyToIsolateStorage(this IsolatedStorageFile iso, FileStream fs, string fileName)
        {
            if (fs != null)
            {
                // Disposing here closes the caller's FileStream once the copy ends.
                using (Stream myFileStream = fs)
                {
                    // FileMode.Create replaces any existing file with the same name.
                    using (IsolatedStorageFileStream OutFile = new IsolatedStorageFileStream(fileName, FileMode.Create, iso))
                    {
                        while (true)
                        {
                            // Copies chunks of up to 100001 bytes until Read returns 0 at the end
                            // of the stream.
                            Byte[] Buffer = new Byte[100001];
                            int byteCount = myFileStream.Read(Buffer, 0, Buffer.Length);
                            if (byteCount > 0)
                            {
                                OutFile.Write(Buffer, 0, byteCount);
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }

                // The copy returns true once complete. A failure throws instead of returning
                // false.
                return true;
            }
            else
                return false;
        }

        public static string GetFileContent(this IsolatedStorageFile iso, string filePathName)
        {
            string content = string.Empty;
            IsolatedStorageFileStream isoStream;
            StreamReader stmReader;

            // Opening throws if the file does not exist, and nothing here catches that.
            isoStream = iso.OpenFile(filePathName, FileMode.Open, FileAccess.Read);
            stmReader = new StreamReader(isoStream);
            content = stmReader.ReadToEnd();
            stmReader.Close();
            isoStream.Close();
            isoStream.Dispose();
            return content;
        }

        public static void SaveTxtToFile(this IsolatedStorageFile iso, string fileName, string content)
        {
            // An empty name makes the method do nothing.
            if (fileName != string.Empty)
            {
                try
                {
                    using (IsolatedStorageFileStream isoStream = iso.OpenFile(fileName, FileMode.Create, FileAccess.Write))
                    {
                        //write property         
                        if (content != string.Empty)
                        {
                            byte[] bytes = content.ToByteArray();
                            isoStream.Write(bytes, 0, bytes.Length);
                            isoStream.Flush();
                        }

                        isoStream.Close();
                        isoStream.Dispose();
                    }
                }
                catch (IsolatedStorageException)
                {
                    // The quota prompt is created before the cleanup, then shown once the partial
                    // file is gone.
                    ChildWindowIncreaseIsoStorageIntro frmIntro = new ChildWindowIncreaseIsoStorageIntro();

                    System.Diagnostics.Debug.WriteLine("iso.AvailableFreeSpace - b4: " + iso.AvailableFreeSpace);
                    if (iso.FileExists(fileName))
                        iso.DeleteFile(fileName);

                    long spaceBefore = iso.AvailableFreeSpace;
                    frmIntro.IsolateStorageOriginalSize = iso.AvailableFreeSpace;
                    //Pop up board to see if user 授權/permit for increasing size for isolated harddrive  
                    frmIntro.Closed += (s, e) =>
                        {
                            System.Diagnostics.Debug.WriteLine("iso.AvailableFreeSpace - after: " + iso.AvailableFreeSpace);
                            // The retry only runs if the window freed space. If it still fails,
                            // the same prompt comes up again.
                            if (iso.AvailableFreeSpace > spaceBefore)
                            {
                                iso.SaveTxtToFile(fileName, content);
                            }
                        };
                    frmIntro.Show();
                }
                finally
                {

                    // Runs right after the first attempt, before any window closes. It does not
                    // mean a retry has finished.
                    System.Diagnostics.Debug.WriteLine("[ISO] Complete write context to file");
                }
            }
        }
    }

}
