/*
 * Tests ZipOperate archives and string compression, the DES, Hash, MD5 and SignUtil helpers, and
 * Log writing and rotation. Failures are reported as false, null or an empty string, sometimes
 * with a log entry. The signature test creates its own key with BouncyCastle and checks the
 * signature independently. Log's events and ZipOperate.LogPath are static and shared, so tests
 * undo their changes in finally blocks and filter messages by a unique marker.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using CaldaRen;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Xunit;

namespace CaldaRen.Tests
{
    public class FileAndCryptoTests
    {
        [Fact]
        public void Zip_FolderWithPasswordValidatesAndUnzips()
        {
            string dir = TestDir.New();
            string source = Path.Combine(dir, "source");
            Directory.CreateDirectory(source);
            File.WriteAllText(Path.Combine(source, "a.txt"), "alpha");
            File.WriteAllText(Path.Combine(source, "b.txt"), "beta");
            string zip = Path.Combine(dir, "folder.zip");

            // The archive validates only with the password it was made with, and the same password
            // is needed to extract it.
            Assert.True(ZipOperate.Zip(zip, source, 6, "pw"));
            Assert.True(ZipOperate.ValidZipFile(zip, "pw"));
            Assert.False(ZipOperate.ValidZipFile(zip, "wrong"));
            Assert.True(ZipOperate.UnZip(zip, Path.Combine(dir, "out"), "pw"));
            Assert.Equal("alpha", File.ReadAllText(Path.Combine(dir, "out", "a.txt")));
            Assert.Equal("beta", File.ReadAllText(Path.Combine(dir, "out", "b.txt")));
        }

        [Fact]
        public void Zip_SingleFileStringsAndFailures()
        {
            string dir = TestDir.New();
            string file = Path.Combine(dir, "one.txt");
            File.WriteAllText(file, "single");
            string zip = Path.Combine(dir, "one.zip");
            Assert.True(ZipOperate.ZipFile(zip, file, 9));
            // Spaces around the path are ignored.
            Assert.True(ZipOperate.ValidZipFile(" " + zip + " "));
            Assert.True(ZipOperate.UnZip(zip, Path.Combine(dir, "single")));
            Assert.Equal("single", File.ReadAllText(Path.Combine(dir, "single", "one.txt")));

            // A plain text file is not a valid archive, and unzipping a missing archive returns
            // false.
            Assert.False(ZipOperate.ValidZipFile(file));
            Assert.False(ZipOperate.UnZip(Path.Combine(dir, "missing.zip"), Path.Combine(dir, "x")));
            string empty = Path.Combine(dir, "empty");
            Directory.CreateDirectory(empty);
            // An empty folder gives false and leaves no archive file.
            Assert.False(ZipOperate.Zip(Path.Combine(dir, "empty.zip"), empty, 6));
            Assert.False(File.Exists(Path.Combine(dir, "empty.zip")));

            string log = Path.Combine(dir, "zip.log");
            // LogPath is static, so it is reset in finally to keep other tests from logging here.
            ZipOperate.LogPath = log;
            try
            {
                Assert.False(ZipOperate.Zip(Path.Combine(dir, "none.zip"), Path.Combine(dir, "no-such-folder"), 6));
                Assert.Contains("DirectoryNotFoundException", File.ReadAllText(log));
            }
            finally
            {
                ZipOperate.LogPath = "";
            }

            // The 500 repeated characters make the text compressible; the round trip keeps the
            // non-ASCII part intact.
            string text = "家具 furniture " + new string('x', 500);
            string packed = ZipOperate.ZipString(text, 9);
            Assert.True(packed.Length < text.Length);
            Assert.Equal(text, ZipOperate.UnZipString(packed));
        }

        [Fact]
        public void DesHashAndMd5()
        {
            string cipher = DES.Encrypt("hello 123", "key1");
            // The cipher text is uppercase hex.
            Assert.Matches("^[0-9A-F]+$", cipher);
            Assert.Equal("hello 123", DES.Decrypt(cipher, "key1"));
            // A wrong key or input that is not hex gives an empty string instead of throwing.
            Assert.Equal("", DES.Decrypt(cipher, "other"));
            Assert.Equal("", DES.Decrypt("zz", "key1"));

            string hash = Hash.HashEncoding("abc");
            // The output is 64 non-empty pieces separated by 'O', the same for equal input and
            // different for changed input.
            Assert.Equal(64, hash.Split(new[] { 'O' }, StringSplitOptions.RemoveEmptyEntries).Length);
            Assert.Equal(hash, Hash.HashEncoding("abc"));
            Assert.NotEqual(hash, Hash.HashEncoding("abd"));

            string dir = TestDir.New();
            string file = Path.Combine(dir, "abc.txt");
            File.WriteAllText(file, "abc");
            // This is the well-known MD5 of "abc" in lowercase hex; the second argument is the log
            // path, empty here.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5.GetMD5HashFromFile(file, ""));
            // A file another reader holds open, sharing reads only, still hashes.
            using (new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5.GetMD5HashFromFile(file, ""));
            }
            string log = Path.Combine(dir, "md5.log");
            // A missing file gives null and a log entry that starts with "[ERROR]".
            Assert.Null(MD5.GetMD5HashFromFile(Path.Combine(dir, "missing.txt"), log));
            Assert.StartsWith("[ERROR]", File.ReadAllText(log));
        }

        [Fact]
        public void SignUtil_SignsWithMd5AndRsa()
        {
            var generator = new RsaKeyPairGenerator();
            generator.Init(new KeyGenerationParameters(new SecureRandom(), 1024));
            AsymmetricCipherKeyPair pair = generator.GenerateKeyPair();
            // The private key is passed as base64 of its PKCS#8 PrivateKeyInfo encoding.
            string privateKey = Convert.ToBase64String(PrivateKeyInfoFactory.CreatePrivateKeyInfo(pair.Private).GetEncoded());

            string signature = SignUtil.Sign("content 内容", privateKey);
            // Verifying with MD5withRSA over the UTF-8 bytes shows that Sign signs the UTF-8
            // encoding of the text.
            ISigner verifier = SignerUtilities.GetSigner("MD5withRSA");
            verifier.Init(false, pair.Public);
            byte[] data = Encoding.UTF8.GetBytes("content 内容");
            verifier.BlockUpdate(data, 0, data.Length);
            Assert.True(verifier.VerifySignature(Convert.FromBase64String(signature)));

            // Bytes that are not a key give an empty string.
            Assert.Equal("", SignUtil.Sign("content", Convert.ToBase64String(new byte[] { 1, 2, 3 })));
        }

        [Fact]
        public void Log_WritesEntriesAndCallsBack()
        {
            string dir = TestDir.New();
            string log = Path.Combine(dir, "app.log");
            string marker = Guid.NewGuid().ToString("N");
            var shown = new List<string>();
            var crashed = new List<string>();
            // The handlers are static and may see messages from other tests, so only messages
            // carrying the marker are kept.
            Action<string, string, string> show = (type, info, stack) => { if (info.Contains(marker)) shown.Add(type + "|" + info + "|" + stack); };
            Log.SysCrashDelegate crash = (info, stack) => { if (info.Contains(marker)) crashed.Add(info); };
            Log.ShowMessage += show;
            Log.SaveCrashEventHandler += crash;
            try
            {
                // The entry is written as a header line with level and time, the formatted
                // message, a caller trace, and a blank line.
                Log.WriteLog(LogLevel.ERROR, new DateTime(2026, 1, 2, 3, 4, 5), log, "value {0} " + marker, "7");
                // This entry reaches neither the file nor the handlers, as the line count and the
                // single shown and crashed entries prove.
                Log.Log2File(DateTime.Now, "System.Threading.ThreadAbortException " + marker, "EXCEPTION", log);
            }
            finally
            {
                Log.ShowMessage -= show;
                Log.SaveCrashEventHandler -= crash;
            }

            string[] lines = File.ReadAllLines(log);
            Assert.Equal("[ERROR][2026/01/02 03:04:05]", lines[0]);
            Assert.Equal("value 7 " + marker, lines[1]);
            Assert.EndsWith("WriteLog()->Log2File()", lines[2]);
            Assert.Equal("", lines[3]);
            Assert.Equal(4, lines.Length);
            Assert.Single(shown);
            Assert.StartsWith("ERROR|value 7 " + marker + "|", shown[0]);
            // The crash handler receives the formatted message of the ERROR entry.
            Assert.Equal(new[] { "value 7 " + marker }, crashed);

            // A plain message is written as it is, braces included.
            Log.WriteLog(LogLevel.INFO, "{\"W\":600} " + marker);
            // The one-argument form writes to a default log in the application's base directory
            // and does not treat braces as format items.
            Assert.Contains("{\"W\":600} " + marker, File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "WoodFurnSystem.log"));
        }

        [Fact]
        public void Log_RotatesPastFiveMegabytes()
        {
            string dir = TestDir.New();
            string log = Path.Combine(dir, "big.log");
            // 5242881 is 5 × 1024 × 1024 + 1 bytes, just past the limit; the next write moves the
            // old file unchanged into LogBak and starts a new one.
            File.WriteAllBytes(log, new byte[5242881]);
            Log.Log2File(DateTime.Now, "after rotation", "INFO", log);

            string[] backups = Directory.GetFiles(Path.Combine(dir, "LogBak"));
            Assert.Single(backups);
            Assert.Equal(5242881, new FileInfo(backups[0]).Length);
            Assert.Equal("after rotation", File.ReadAllLines(log)[1]);
        }
    }
}
