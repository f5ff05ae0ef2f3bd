/*
 * Builds and extracts zip archives on disk with SharpZipLib and compresses strings with BZip2 into
 * Base64 text. Zip, ZipFile and UnZip all take the shared lockObject, so within the process only
 * one of them runs at a time; the string methods and ValidZipFile do not take it. The file methods
 * report failure by logging the exception through Log.Log2File with the static LogPath and
 * returning false, whereas the string methods log and then rethrow. ZipString and UnZipString are
 * inverses: UTF-8 bytes to BZip2 to Base64, and back.
 */
using System;
using System.Linq;
using System.Text;

using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.BZip2;

namespace CaldaRen
{
    /// <summary>
    /// 压缩与解压工具类
    /// </summary>
    public class ZipOperate
    {
        /// <summary>
        /// Shared by the three locked methods, so within one process two archives cannot be written
        /// or extracted at the same time, even at unrelated paths.
        /// </summary>
        private static object lockObject = new object();


        /// <summary>
        /// 压缩多个文件成一个压缩包
        /// </summary>
        /// <param name="zipFilePath">压缩文件包路径</param>
        /// <param name="zipDir">要压缩的文件路径</param>
        /// <param name="zipLevel">压缩级别</param>
        /// <param name="password">密码</param>
        public static bool Zip(string zipFilePath, string zipDir, int zipLevel, string password = null)
        {
            lock (lockObject)
            {
                try
                {
                    // GetFiles with no pattern lists only the files directly in zipDir; subfolders
                    // and their contents are left out.
                    string[] filenames = Directory.GetFiles(zipDir);

                    //压缩文件为空时默认不压缩
                    if (filenames.Length < 1)
                    {
                        // This return happens before File.Create, so no empty archive file is
                        // created.
                        return false;
                    }

                    using (ZipOutputStream zipOutStream =
                        new ZipOutputStream(File.Create(zipFilePath)))
                    {
                        //压缩级别0-9
                        zipOutStream.SetLevel(zipLevel);
                        // A null password, the default, leaves the entries unencrypted.
                        zipOutStream.Password = password;
                        foreach (string file in filenames)
                        {
                            // Entries are named by file name alone, so the archive has no folder
                            // structure.
                            ZipEntry entry = new ZipEntry(Path.GetFileName(file));
                            // The entry time is the moment of zipping, not the source file's own
                            // timestamp.
                            entry.DateTime = DateTime.Now;

                            zipOutStream.PutNextEntry(entry);

                            //压缩文件
                            using (FileStream fs = File.OpenRead(file))
                            {
                                int sourceBytes;
                                var buffer = new byte[4 * 1024]; // 缓冲区大小
                                do
                                {
                                    sourceBytes = fs.Read(buffer, 0, buffer.Length);
                                    // The last pass writes zero bytes, which is harmless; the loop
                                    // stops once Read returns 0 at end of file.
                                    zipOutStream.Write(buffer, 0, sourceBytes);
                                } while (sourceBytes > 0);
                            }
                        }
                        // Finish writes the central directory that readers need to list the
                        // entries, so it must come after the last entry's data.
                        zipOutStream.Finish();
                        zipOutStream.Close();

                        return true;
                    }


                }
                catch (Exception ex)
                {
                    // Any failure, including a missing directory, a locked file or an unwritable
                    // archive path, is logged and turned into false, and a partly written archive
                    // may remain on disk.
                    Log.Log2File(DateTime.Now, ex.ToString(), "EXCEPTION", LogPath);
                    return false;
                }
            }
        }


        /// <summary>
        /// 压缩一个文件
        /// </summary>
        /// <param name="zipFilePath">压缩文件包路径</param>
        /// <param name="zipFile">要压缩的文件路径</param>
        /// <param name="zipLevel">压缩级别</param>
        /// <param name="password">密码</param>
        public static bool ZipFile(string zipFilePath, string zipFile, int zipLevel, string password = null)
        {
            lock (lockObject)
            {
                try
                {
                    using (ZipOutputStream zipOutStream =
                        new ZipOutputStream(File.Create(zipFilePath)))
                    {
                        //压缩级别0-9
                        zipOutStream.SetLevel(zipLevel);
                        zipOutStream.Password = password;

                        // Follows the same steps as Zip for a single file; the archive is created
                        // before the source is opened, so a missing source file still leaves an
                        // archive behind and returns a logged false.
                        ZipEntry entry = new ZipEntry(Path.GetFileName(zipFile));
                        entry.DateTime = DateTime.Now;

                        zipOutStream.PutNextEntry(entry);

                        //压缩文件
                        using (FileStream fs = File.OpenRead(zipFile))
                        {
                            int sourceBytes;
                            var buffer = new byte[4 * 1024]; // 缓冲区大小
                            do
                            {
                                sourceBytes = fs.Read(buffer, 0, buffer.Length);
                                zipOutStream.Write(buffer, 0, sourceBytes);
                            } while (sourceBytes > 0);
                        }

                        zipOutStream.Finish();
                        zipOutStream.Close();

                        return true;
                    }


                }
                catch (Exception ex)
                {
                    Log.Log2File(DateTime.Now, ex.ToString(), "EXCEPTION", LogPath);
                    return false;
                }
            }
        }

        /// <summary>
        /// 压缩一个字符串
        /// </summary>
        /// <param name="fileContent">文件内容</param>
        /// <param name="zipLevel">压缩级别</param>
        /// <returns>压缩内容，Base64编码</returns>
        public static string ZipString(string fileContent, int zipLevel)
        {
            try
            {
                string contentBase64 = string.Empty;

                // 压缩文件内容
                byte[] readFile = Encoding.UTF8.GetBytes(fileContent);
                using (MemoryStream mstream = new MemoryStream())
                {
                    using (BZip2OutputStream os = new BZip2OutputStream(mstream))
                    {
                        os.Write(readFile, 0, readFile.Length);
                        // Closing the BZip2 stream flushes its final block and also closes
                        // mstream, but MemoryStream.ToArray still returns the bytes after close.
                        os.Close();
                    }

                    // Base64 turns the binary output into plain text, and UnZipString reverses it.
                    contentBase64 = System.Convert.ToBase64String(mstream.ToArray());
                }
                return contentBase64;
            }
            catch (Exception ex)
            {
                Log.Log2File(DateTime.Now, ex.ToString(), "EXCEPTION", LogPath);
                // The exception is logged and passed on, so callers must handle it.
                throw ex;
            }
        }

        /// <summary>
        /// 解压文件
        /// </summary>
        /// <param name="zipFilePath">压缩包路径</param>
        /// <param name="zipDir">解压到的目录</param>
        public static bool UnZip(string zipFilePath, string zipDir, string password = null)
        {
            lock (lockObject)
            {
                try
                {
                    if (!File.Exists(zipFilePath))
                    {
                        return false;
                    }
                    //目录结尾如果没有"\"则自动加上
                    if (zipDir.Length == 0)
                    {
                        return false;
                    }
                    // Making the directory end in a backslash ensures the baseDir prefix check
                    // below matches only paths inside it.
                    if (zipDir.Substring(zipDir.Length - 1, 1) != @"\")
                    {
                        zipDir = zipDir + @"\";
                    }
                    //自动创建解压的目录
                    if (!Directory.Exists(zipDir))
                    {
                        Directory.CreateDirectory(zipDir);
                    }

                    using (var zipIn = new ZipInputStream(File.OpenRead(zipFilePath)))
                    {
                        zipIn.Password = password;

                        ZipEntry theEntry = null;
                        string fileName = "";
                        // baseDir is the fully resolved target with its trailing backslash, e.g.
                        // C:\out\.
                        string baseDir = Path.GetFullPath(zipDir);

                        while ((theEntry = zipIn.GetNextEntry()) != null)
                        {
                            // GetFullPath collapses .. segments, so each entry's real destination
                            // is known before anything is written.
                            fileName = Path.GetFullPath(Path.Combine(zipDir, theEntry.Name));

                            //只解压到目标目录之内
                            if (!fileName.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
                            {
                                // Example: with baseDir C:\out\, an entry named ..\a.txt resolves
                                // to C:\a.txt and is skipped, and a path such as C:\out2\b.txt
                                // also fails the prefix check because of the trailing backslash.
                                continue;
                            }

                            if (theEntry.IsFile)//说明要解压的是文件
                            {
                                //检查给定的目录下是否存在名为theEntry的解压路径，不存在自动创建文件夹
                                string entryDir = Path.GetDirectoryName(fileName);
                                // Entry names may contain folders that have no directory entry of
                                // their own, so the parent folder is created on demand.
                                if (!string.IsNullOrEmpty(entryDir) && !Directory.Exists(entryDir))
                                {
                                    Directory.CreateDirectory(entryDir);
                                }

                                //要解压的内容
                                using (FileStream streamWriter = File.Create(fileName))
                                {
                                    int size = 0;
                                    // Data is copied in 1 MB chunks until Read returns 0 at the
                                    // end of the current entry.
                                    byte[] data = new byte[1024 * 1024];

                                    while (true)
                                    {
                                        size = zipIn.Read(data, 0, data.Length);
                                        if (size == 0)
                                        {
                                            break;
                                        }
                                        streamWriter.Write(data, 0, size);
                                    }
                                }

                                // Restores the entry's stored timestamp after the file stream is
                                // closed, so the write itself does not replace it.
                                File.SetLastWriteTime(fileName, theEntry.DateTime);
                            }
                            else if (theEntry.IsDirectory && !Directory.Exists(fileName))
                            {
                                //当为文件夹时如果不存在则创建文件夹
                                Directory.CreateDirectory(fileName);
                            }
                        }

                        zipIn.Close();

                        return true;
                    }
                }
                catch (Exception ex)
                {
                    // A missing archive or an empty zipDir returns false without logging; other
                    // failures, such as a corrupt entry, are logged and return false, and any
                    // files already extracted stay in place.
                    Log.Log2File(DateTime.Now, ex.ToString(), "EXCEPTION", LogPath);
                    return false;
                }
            }
        }

        /// <summary>
        /// Base64解压文件
        /// </summary>
        /// <param name="zipContent">压缩内容，Base64编码</param>
        /// <returns>原内容</returns>
        public static string UnZipString(string zipContent)
        {
            try
            {
                string fileContent = string.Empty;

                // Invalid Base64 throws here and goes to the catch, which logs and rethrows.
                byte[] fileByte = System.Convert.FromBase64String(zipContent);

                using (Stream mstream = new MemoryStream(fileByte))
                {
                    using (BZip2InputStream stream = new BZip2InputStream(mstream))
                    {
                        // The text is decoded as UTF-8, matching the encoding ZipString used.
                        using (StreamReader reader = new StreamReader(stream, Encoding.UTF8))
                        {
                            fileContent = reader.ReadToEnd();
                        }

                        stream.Close();
                    }
                }

                return fileContent;
            }
            catch (Exception ex)
            {
                Log.Log2File(DateTime.Now, ex.ToString(), "EXCEPTION", LogPath);
                throw ex;
            }
        }

        /// <summary>
        /// 检查压缩文件是否有效
        /// </summary>
        /// <param name="zipFilePath">压缩包路径</param>
        /// <returns>True,可用，False，不可以用</returns>
        public static bool ValidZipFile(string zipFilePath, string password=null)
        {
            // A file counts as valid when one full pass reads every file entry's data without an
            // exception; the bytes go into a scratch buffer and are discarded.
            try
            {
                string filename = "";
                int size = 0;
                byte[] data = null;
                using (var s = new ZipInputStream(File.OpenRead(zipFilePath.Trim())))
                {
                    s.Password = password;
                    ZipEntry theEntry = null;
                    while ((theEntry = s.GetNextEntry()) != null)
                    {
                        filename = Path.GetFileName(theEntry.Name);
                        // Names ending in a path separator give an empty file name, so directory
                        // entries are skipped without reading.
                        if (filename != String.Empty)
                        {
                            size = 2048;
                            data = new byte[2048];
                            while (true)
                            {
                                size = s.Read(data, 0, data.Length);
                                if (size <= 0)
                                {
                                    break;
                                }
                            }
                        }
                    }

                    s.Close();

                    return true;
                }
            }
            catch (Exception)
            {
                // Any failure, including a missing file, returns false here without logging.
                return false;
            }
        }

        /// <summary>
        /// Every Log.Log2File call in this class receives this value as its destination; it starts
        /// as an empty string.
        /// </summary>
        public static string LogPath = "";
    }



}
