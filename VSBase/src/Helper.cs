/*
 * A static toolbox for a WPF client. It covers string helpers, a per-user weak-password reminder
 * flag kept in a local JSON file, XML and binary serialization, file MD5, image loading and
 * thumbnails, focusing Explorer windows, visual-tree searches, folder emptying, HTTP calls and
 * JSON conversion, plus a great-circle distance. Most methods stand alone and need no call order.
 * The shared state is one HttpClient whose default headers the static constructor sets before any
 * use, and a lazily filled DPI cache. The two thumbnail methods share GetThumbnailSize, and ToJson
 * adds user and business-type fields to outgoing request messages.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Net;
using System.Net.Http;
using System.Drawing;
using System.Security.Cryptography;
using System.Drawing.Imaging;
using System.Management;
using System.Windows.Media;
using System.Runtime.Serialization.Formatters.Binary;
using SHDocVw;
using System.ComponentModel;
using System.Windows.Controls;
using System.IO.Compression;
using System.Reflection;
using System.Windows.Documents;
using System.Linq;
using Newtonsoft.Json.Linq;
using System.Net.Http.Headers;

namespace VSBase
{
    /// <summary>
    /// All members are static, so every caller shares the HTTP client, the compiled regex and the
    /// cached DPI value.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// Matches a literal backslash, a 'u' and exactly four hex digits. The digits are group 1,
        /// which Decode turns into one character.
        /// </summary>
        private static Regex reUnicode = new Regex(@"\\u([0-9a-fA-F]{4})", RegexOptions.Compiled);
        /// <summary>
        /// Zero means the DPI has not been read yet. SysDPI fills it on first access and keeps it
        /// afterwards.
        /// </summary>
        private static int _systemDPI = 0;
        /// <summary>
        /// One client is used by every request in this class, so the default headers added in the
        /// static constructor go out with every GET and POST.
        /// </summary>
        private static HttpClient http = new HttpClient();
        static Helper()
        {
            // No automatic decompression is configured on this client. Servers that honour this
            // header send compressed bodies, and HttpPost and HttpRQ decode gzip (and, for GET,
            // deflate) by hand.
            http.DefaultRequestHeaders.Add("Accept-Encoding", "gzip, deflate");
            http.DefaultRequestHeaders.Add("Accept", "*/*");
        }
        public static string Decode(this string s)
        {
            return reUnicode.Replace(s, m =>
            {
                short c;
                // HexNumber parsing of four digits always fits a short, with values above 7FFF
                // wrapping to negative. The cast to char restores the same 16-bit code unit, so
                // FFFF becomes U+FFFF. The m.Value fallback keeps the match unchanged if parsing
                // fails.
                if (short.TryParse(m.Groups[1].Value, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out c))
                    return "" + (char)c;
                return m.Value;
            });
        }

        /// <summary>
        /// Copies s into unmanaged memory as a null-terminated ANSI string and returns the pointer.
        /// The caller owns that block and must release it with Marshal.FreeHGlobal. A null s gives
        /// IntPtr.Zero.
        /// </summary>
        public static IntPtr ToBase64Str(this string s, bool convert2=true,bool convert4=true)
        {
            IntPtr nativeUtf8 = Marshal.StringToHGlobalAnsi(s);
            Marshal.PtrToStringAnsi(nativeUtf8);
           
            return nativeUtf8;
        }

        /// <summary>
        /// True when any character falls in the CJK Unified Ideographs range U+4E00 to U+9FA5.
        /// Other CJK blocks and punctuation do not count.
        /// </summary>
        public static bool HasChinese(this string str)
        {
            return Regex.IsMatch(str, @"[\u4e00-\u9fa5]");
        }

        /// <summary>
        /// Returns true when the password is weak, meaning it fails the pattern: at least one
        /// digit, one lowercase and one uppercase letter, and at least 8 characters. Without an end
        /// anchor, the 30 limit only bounds the matched prefix, so longer passwords still pass.
        /// "Abcdefg1" returns false and "abcdefg1" returns true.
        /// </summary>
        public static bool passwordTest(string pwd)
        {
            //必须为小写、大写和数字类型，8~30位。
            Regex pwdRegex = new Regex(@"^(?=.*\d)(?=.*[a-z])(?=.*[A-Z]).{8,30}");
            // The result is negated, so callers get "needs reminder" rather than "is strong".
            return !pwdRegex.IsMatch(pwd);
        }

        /// <summary>
        /// 检查用户是否还需要弱密码提醒
        /// </summary>
        /// <param name="username"></param>
        /// <param name="tip">是否提示</param>
        /// <returns></returns>
        public static bool IsPassWordTip(string username,bool? tip)
        {
            // The file name is relative, so it resolves against the process's current working
            // directory. If the file is absent, the user is recorded and true is returned.
            if (!File.Exists("ueserlocal"))
            {

                // A null tip defaults to true, so a newly seen user is reminded.
                var users = new List<UserLocal>() { new UserLocal { UserName = username, IsNextTip = tip ?? true } };
                File.WriteAllText("ueserlocal", JsonConvert.SerializeObject(users));
                return true;
            }
            // The file holds a JSON array of UserLocal entries keyed by UserName. Lookup is an
            // exact, case-sensitive match, and the first duplicate wins.
            var content = File.ReadAllText("ueserlocal");
            try
            {
                var contents = JsonConvert.DeserializeObject<List<UserLocal>>(content);
                // If the JSON text is "null", DeserializeObject returns null and Find throws. The
                // catch block then rewrites the file with only this user.
                var user = contents.Find(d => d.UserName == username);
                if(user == null)
                {    
                    contents.Add(new UserLocal { UserName = username, IsNextTip = tip ?? true });
                    File.WriteAllText("ueserlocal", JsonConvert.SerializeObject(contents));
                    return true;
                }
                else{
                    // When the caller passes a decision, it is stored and true is returned, even
                    // if tip is false. Only a null tip reads back the stored flag.
                    if (tip != null)
                    {
                        user.IsNextTip = (bool)tip;
                        File.WriteAllText("ueserlocal", JsonConvert.SerializeObject(contents)); return true;
                    }
                    return user.IsNextTip;
                }
            }
            catch (Exception ex)//文件格式错误，覆盖写入新数据
            {
                // Any parse or read failure rewrites the file so it holds only the current user.
                // Entries for other users are lost.
                var users = new List<UserLocal>() { new UserLocal { UserName = username, IsNextTip = tip ?? true } };

                File.WriteAllText("ueserlocal", JsonConvert.SerializeObject(users)); return true;

            }

        }

        #region 序列化
        /// <summary>
        /// xml文件反序列化为类实体对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="xmlFile"></param>
        /// <returns></returns>
        public static T DeserializeXml<T>(string xmlFile) where T : class
        {
            // A null or blank path returns null without touching the disk. Any other failure
            // rethrows the original exception.
            if (string.IsNullOrWhiteSpace(xmlFile))
            {
                return default(T);
            }
            try
            {
                // FromTypes builds a serializer for T only. The XML root must match T's XML root
                // name, or Deserialize throws InvalidOperationException.
                XmlSerializer xs = XmlSerializer.FromTypes(new Type[] { typeof(T) })[0];
                using (var ms = new MemoryStream())
                {
                    using (var sw = new StreamWriter(ms, Encoding.UTF8))
                    {
                        // The file is read as UTF-8 text and written back as UTF-8 into memory.
                        // Position is reset to 0 before deserializing so the serializer reads from
                        // the start.
                        using (var sr = new StreamReader(xmlFile, Encoding.UTF8))
                        {
                            sw.Write(sr.ReadToEnd());
                            sw.Flush();
                            ms.Position = 0;
                            return xs.Deserialize(ms) as T;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// 将实体对象序列化为XML文档
        /// </summary>
        /// <param name="obj">对象实体</param>
        /// <param name="xmlFile">保存XML路径</param>
        public static void SerializeToXml(object obj, string xmlFile)
        {
            // A null object returns silently and leaves any existing file untouched.
            if (obj == null)
                return;

            XmlSerializer xs = XmlSerializer.FromTypes(new Type[] { obj.GetType() })[0];

            // File.Create truncates an existing file, and the serializer is built from the runtime
            // type, so subclasses keep their own members. The UTF-8 writer also emits a byte-order
            // mark.
            using (var xmlStream = File.Create(xmlFile))
            {
                using (var sw = new StreamWriter(xmlStream, Encoding.UTF8))
                {
                    xs.Serialize(sw, obj);
                    return;
                }
            }
        }
        #endregion

        #region 获取MD5文件摘要
        /// <summary>
        /// 获取本地文件的MD5值
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string GetMD5HashFromFile(string fileName)
        {
            try
            {
                // Reads the whole file through MD5 and renders the 16-byte digest as 32 lowercase
                // hex characters.
                FileStream file = new FileStream(fileName, System.IO.FileMode.Open, FileAccess.Read);
                System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
                byte[] retVal = md5.ComputeHash(file);
                file.Close();

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < retVal.Length; i++)
                {
                    // "x2" pads each byte to two lowercase digits, so 0x0A becomes "0a" rather
                    // than "a".
                    sb.Append(retVal[i].ToString("x2"));
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                // Every failure, such as a missing file or denied access, is rethrown as a plain
                // Exception whose message carries the original text.
                throw new Exception("GetMD5HashFromFile() fail, error:" + ex.Message);
            }
        }
        #endregion

        #region 序列化传输
        /// <summary>
        /// 将对象序列化为字节
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static byte[] SerializeToBytes(object obj)
        {
            // Produces BinaryFormatter bytes, which only DeserializeFromBytes or another
            // BinaryFormatter can read back. The object graph must be marked [Serializable] or
            // Serialize throws.
            MemoryStream ms = new MemoryStream();
            try
            {
                System.Runtime.Serialization.IFormatter myBin = new BinaryFormatter();
                myBin.Serialize(ms, obj);
                return ms.ToArray();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                ms.Close();
            }
        }

        /// <summary>
        /// 字节反序列化为对象
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        //把字节反序列化为对象
        public static object DeserializeFromBytes(byte[] bytes)
        {
            // Copies the bytes into a fresh stream and rewinds before deserializing. Without the
            // Seek, the formatter would start at the end and fail. A null array throws before the
            // try block.
            object obj = null;
            MemoryStream stream = new MemoryStream();
            stream.Write(bytes, 0, bytes.Length);
            try
            {
                stream.Seek(0, SeekOrigin.Begin);
                BinaryFormatter bf = new BinaryFormatter();
                obj = bf.Deserialize(stream);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                stream.Close();
            }

            return obj;
        }
        #endregion

        #region 获取硬件信息(MAC)
        /// <summary>
        /// 获取本地MAC信息
        /// </summary>
        /// <returns></returns>
        public static List<string> GetLocalMAC()
        {
            // One entry per interface, including loopback and tunnel adapters. Each is formatted
            // as uppercase hex with no separators, such as "001122AABBCC". Interfaces without a
            // hardware address add an empty string.
            NetworkInterface[] nicArr = NetworkInterface.GetAllNetworkInterfaces();
            List<string> nicMac = new List<string>();
            foreach (NetworkInterface ni in nicArr)
            {
                nicMac.Add(ni.GetPhysicalAddress().ToString());
            }
            return nicMac;
        }

        #endregion

        /// <summary>
        /// Reads the whole file into memory. On any failure it logs the exception and returns null
        /// instead of throwing.
        /// </summary>
        public static byte[] GetBytesOfFile(string imageFile)
        {
            byte[] bytes = null;
            try
            {
                using (FileStream fs = new FileStream(imageFile, FileMode.Open, FileAccess.Read))
                {
                    using (BinaryReader br = new BinaryReader(fs))
                    {
                        bytes = br.ReadBytes((int)fs.Length);
                    }
                }
                return bytes;
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
                return null;
            }
        }


        /// <summary>
        /// Decodes image bytes into a frozen BitmapImage, optionally downscaled to
        /// decodePixelWidth. It logs and returns null on bad data.
        /// </summary>
        public static BitmapImage GetImageByBytes(byte[] bytes , int decodePixelWidth)
        {
            try
            {
                int sourcePxWidth = 0;
                // A first decode runs only to learn the source pixel width. It happens only when a
                // target width was asked for.
                if(decodePixelWidth>0)
                {
                    var stream = new MemoryStream(bytes); var bitmapsource = new BitmapImage() { CacheOption = BitmapCacheOption.OnLoad };
                    bitmapsource.BeginInit(); bitmapsource.StreamSource = stream; bitmapsource.EndInit(); bitmapsource.Freeze();
                    sourcePxWidth = bitmapsource.PixelWidth;
                }
                var mStream = new MemoryStream(bytes);
                var bitmap = new BitmapImage();
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                   
                    bitmap.BeginInit();
                bitmap.StreamSource = mStream;

                //给DecodePixelWidth属性赋值
                if (decodePixelWidth > 0 && decodePixelWidth < sourcePxWidth)
                {
                    // Applied only when the request is smaller than the source, so images are
                    // never upscaled. With a 2000 px source, a request of 400 decodes at 400 px
                    // wide with height scaled to match, while a request of 3000 decodes at full
                    // size.
                    bitmap.DecodePixelWidth = decodePixelWidth;
                }
                bitmap.EndInit();
             
                // OnLoad caching has already pulled all pixels into memory during EndInit.
                // Freezing makes the bitmap read-only and usable from other threads.
                bitmap.Freeze();
                return bitmap;
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
                return null;
            }
        }


        #region 获取图片
       

        /// <summary>
        /// 既定条件最大边的长度，如32X20的图片成为(40,25)
        /// </summary>
        private static System.Drawing.Size GetThumbnailSize(System.Drawing.Image original, double maxPixels = 116)
        {
            //原始图片的宽、高
            var originalWidth = (double)original.Width;
            // Scales so the longer side equals maxPixels while keeping the aspect ratio. A square
            // uses the height branch, which gives the same result.
            var originalHeight = (double)original.Height;


            double excursionRatio;
            //为了保证长与高的比例保持不变，宽于高的(以宽为既定值为标准,反之亦然)  
            if (originalWidth > originalHeight)
            {
                // With the default 116, a 400x300 image gives ratio 0.29 and a 116x87 thumbnail.
                // Small images are enlarged too, so 50x20 gives 116x46.
                excursionRatio = maxPixels / originalWidth;
            }
            else
            {
                excursionRatio = maxPixels / originalHeight;
            }

            double pixWidth = (double)(originalWidth * excursionRatio);
            double pixHeight = (double)(originalHeight * excursionRatio);
            // The cast truncates rather than rounds, so 46.4 becomes 46.
            return new System.Drawing.Size((int)pixWidth, (int)pixHeight);
        }

        /// <summary>
        /// Caches a thumbnail beside the source as file + ".thum" and returns that path. An
        /// existing .thum file is reused even if the source has changed. The path is returned even
        /// when the source is missing and no thumbnail exists.
        /// </summary>
        public static string GetThumbnailImageFile(string file)
        {
            string thu = file + ".thum";
            if (!File.Exists(thu)&&File.Exists(file))
            {
                System.Drawing.Image image = System.Drawing.Image.FromFile(file);
                //计算临时图片的宽和高
                System.Drawing.Size pixSize = GetThumbnailSize(image);
                // The size comes from GetThumbnailSize with its default 116-pixel longest side.
                System.Drawing.Image tempImage = image.GetThumbnailImage(pixSize.Width, pixSize.Height, null,
                       IntPtr.Zero);
                tempImage.Save(thu);

                image.Dispose();
                tempImage.Dispose();
            }
            return thu;
        }

        /// <summary>
        /// Loads the whole file into memory and decodes it from a MemoryStream, so the file handle
        /// is released when the using block ends. A missing file returns null.
        /// </summary>
        public static BitmapImage ParseImageFile(string imageFile)
        {
            if (File.Exists(imageFile))
            {
                BitmapImage bitmap = new BitmapImage();
                using (BinaryReader br = new BinaryReader(File.Open(imageFile, FileMode.Open, FileAccess.Read)))
                {
                    var finfo = new FileInfo(imageFile);
                    var temp = br.ReadBytes((int)finfo.Length);
                    br.Close();
                    bitmap.BeginInit();
                    bitmap.StreamSource = new MemoryStream(temp);
                    bitmap.EndInit();
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                }
                return bitmap;
            }
            return null;
        }

        /// <summary>
        /// Returns PNG bytes of a thumbnail whose longer side is 116 pixels. Unreadable image data
        /// makes Image.FromStream throw ArgumentException to the caller.
        /// </summary>
        public static byte[] CreateThumbnail(byte[] imageData)
        {
            using (var imageStream = new MemoryStream())
            {
                imageStream.Write(imageData, 0, imageData.Length);
                imageStream.Position = 0;
                using (var image = System.Drawing.Image.FromStream(imageStream))
                {
                    //计算临时图片的宽和高
                    System.Drawing.Size pixSize = GetThumbnailSize(image);
                    using (var tempImage = image.GetThumbnailImage(pixSize.Width, pixSize.Height, null,
                            IntPtr.Zero))
                    {
                        using (var thumbnailStream = new MemoryStream())
                        {
                            try
                            {
                                // If Save throws ArgumentNullException, the method still returns
                                // whatever the stream holds, which may be an empty array.
                                tempImage.Save(thumbnailStream, ImageFormat.Png);
                            }
                            catch (ArgumentNullException) { }
                            return thumbnailStream.ToArray();
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// 资源管理器中跳转到指定文件
        /// </summary>
        /// <param name="filePath"></param>
        public static void ExploreFile(string filePath)
        {
            // Enumerates the open shell windows through the COM class whose instance is cast to
            // ShellWindows. If one is already showing the file's folder, it is brought to the
            // front. Otherwise Explorer opens with the file selected.
            ShellWindows m_shlWindows = (ShellWindows)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("9BA05972-F6A8-11CF-A442-00A0C90A8F39")));
            string folder = Path.GetDirectoryName(filePath);
            bool exist = false;

            string folderPath = folder.Replace('\\', '/').ToLower();
            foreach (InternetExplorer ie in m_shlWindows)
            {
                // This is a substring test, so a window on "c:/data2" also matches "c:/data". The
                // first match ends the search.
                if (ie.LocationURL.ToLower().Contains(folderPath))
                {
                    Win32API.SetForegroundWindow((IntPtr)ie.HWND);
                    exist = true;
                    break;
                }
            }
            if (!exist)
            {
                // The /select switch opens the parent folder with the file highlighted. Only this
                // branch selects the file, and a reused window keeps its current selection.
                System.Diagnostics.Process.Start("Explorer.exe", "/select," + filePath);//打开并选中目标
            }
        }

        #region ffmpeg
        /// <summary>
        /// 获取FFmpeg视频转换工具的路径
        /// </summary>
        /// <returns></returns>
        public static string GetFfmpegPath()
        {
            // Builds a fixed path under the application base directory without checking that the
            // executable exists.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "libs\\plugins\\platformSDK\\selvero\\" + "mp4complex.exe");
        }

        /// <summary>
        /// 获取转换后的视频存放路径
        /// </summary>
        /// <returns></returns>
        public static string GetFolderVideoConverted()
        {
            // Uses the user's Documents folder and creates the subfolder on demand. The trailing
            // backslash lets callers append a file name directly.
            var userAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\VSS Client\\videoConverted\\";
            if (!Directory.Exists(userAppDataPath))
                Directory.CreateDirectory(userAppDataPath);

            return userAppDataPath;
        }
        #endregion

        #region 文件夹打开
        /// <summary>
        /// Returns null only for Cancel. Any other dialog result returns the chosen path with
        /// surrounding whitespace removed.
        /// </summary>
        public static string SelectedFolder()
        {
            System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                return null;

            return dlg.SelectedPath.Trim();
        }


        /// <summary>
        /// 资源管理器中浏览文件夹
        /// </summary>
        /// <param name="path"></param>
        public static void ExplorePath(string path)
        {
            // Works like ExploreFile but targets the folder itself.
            ShellWindows m_shlWindows = (ShellWindows)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("9BA05972-F6A8-11CF-A442-00A0C90A8F39")));
            bool exist = false;
            //遍历已打开的窗口
            foreach (InternetExplorer ie in m_shlWindows)
            {
                // Unlike ExploreFile, this match is case-sensitive, so a window whose URL differs
                // only in letter case is missed and a new Explorer window opens.
                if (ie.LocationURL.Contains(path.Replace('\\', '/')))
                {
                    Win32API.SetForegroundWindow((IntPtr)ie.HWND);
                    exist = true;
                    break;
                }
            }
            if (!exist)
            {
                System.Diagnostics.Process.Start("explorer.exe", path);
            }
        }
        #endregion

        #region 本地文件操作
        /// <summary>
        /// 创建文件目录
        /// </summary>
        /// <param name="path"></param>
        public static void CreateDirectory(string path)
        {
            // Expects a file path and creates its parent folder, including any missing
            // intermediate folders. "D:\a\b\c.txt" creates D:\a\b.
            string folder = Path.GetDirectoryName(path);
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
        }
        #endregion

        #region 获取描述
        /// <summary>
        /// 获取描述
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string GetEnumDesc<T>(T obj)
        {
            try
            {
                // Enum.GetName returns null for a value with no named member, such as a
                // combination of flags. GetField(null) then throws and the method returns "".
                var field = typeof(T).GetField(Enum.GetName(typeof(T), obj));
                // Members without a DescriptionAttribute also yield "".
                return (Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) as DescriptionAttribute)?.Description ?? "";
            }
            catch (Exception)
            {
                return "";
            }
        }
        #endregion

        /// <summary>
        ///  获取系统DPI
        /// </summary>
        public static int SysDPI
        {
            get
            {
                // Both out arguments write to the same field, so the value kept is the last
                // assignment: the Y DPI of the last monitor WMI lists. A result of 0 keeps the
                // sentinel and repeats the query on the next read.
                if (_systemDPI == 0) GetDpi(out _systemDPI, out _systemDPI);
                return _systemDPI;
            }
        }

        /// <summary>       
        /// 呼出虚拟键盘        
        /// </summary>
        public static void CallTabTip()
        {
            // Fixed install path of the Windows touch keyboard. Nothing happens if it is not
            // there.
            string tabTipPath = @"C:\Program Files\Common Files\Microsoft Shared\ink\TabTip.exe";
            if (File.Exists(tabTipPath))
            {
                Process.Start(tabTipPath);
            }
        }

        /// <summary>
        /// Starts at 96 in both axes. With no monitor instances, 96 is returned. With several
        /// monitors, the last one enumerated wins.
        /// </summary>
        private static void GetDpi(out int dpiX, out int dpiY)
        {
            dpiX = 96;
            dpiY = 96;
            try
            {
                using (ManagementClass mc = new ManagementClass("Win32_DesktopMonitor"))
                {
                    using (ManagementObjectCollection moc = mc.GetInstances())
                    {
                        foreach (ManagementObject mo in moc)
                        {
                            // A null property value throws on ToString, and the catch rethrows it
                            // to the SysDPI caller.
                            dpiX = int.Parse(mo.Properties["PixelsPerXLogicalInch"].Value.ToString());
                            dpiY = int.Parse(mo.Properties["PixelsPerYLogicalInch"].Value.ToString());
                        }
                    }
                }
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// 获取父级容器
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static T GetParentObject<T>(DependencyObject obj, string name = "") where T : FrameworkElement
        {
            // Walks up the visual tree starting at the parent, so obj itself is never returned. It
            // returns the nearest ancestor of type T whose Name equals name, or the nearest T of
            // any name when name is empty. It returns null at the root.
            DependencyObject parent = VisualTreeHelper.GetParent(obj);
            while (parent != null)
            {
                if (parent is T && (((T)parent).Name == name | string.IsNullOrEmpty(name)))
                {
                    return (T)parent;
                }

                parent = VisualTreeHelper.GetParent(parent);
            }

            return null;
        }

        /// <summary>
        /// 根据容器Name获取子级控件  调用示例 Grid g = Helper.GetChildObject<Grid>(parent w, "cellsGrid");
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static T GetChildObject<T>(DependencyObject obj, string name = "") where T : FrameworkElement
        {
            // Depth-first, pre-order search: each child is tested, then its whole subtree, before
            // the next sibling. It returns the first T matching the name rules of GetParentObject,
            // or null.
            DependencyObject child = null;
            T grandChild = null;
            for (int i = 0; i <= VisualTreeHelper.GetChildrenCount(obj) - 1; i++)
            {
                child = VisualTreeHelper.GetChild(obj, i);

                if (child is T && (((T)child).Name == name | string.IsNullOrEmpty(name)))
                {
                    return (T)child;
                }
                else
                {
                    // The recursion runs for every non-matching child, so deep trees cost one call
                    // per visual.
                    grandChild = GetChildObject<T>(child, name);
                    if (grandChild != null)
                        return grandChild;
                }
            }
            return null;
        }


        /// <summary>
        /// 系统空闲时间嘀嗒数
        /// </summary>
        /// <returns></returns>
        public static long GetIdleTick()
        {
            // cbSize must hold the struct size before the call, as the Win32 API requires. A
            // failed call returns 0, which reads as "no idle time".
            LASTINPUTINFO vLastInputInfo = new LASTINPUTINFO();
            vLastInputInfo.cbSize = Marshal.SizeOf(vLastInputInfo);
            if (!Win32API.GetLastInputInfo(ref vLastInputInfo))
                return 0;
            // Both values are tick counts in milliseconds, so the difference is the time since the
            // last keyboard or mouse input.
            return Environment.TickCount - vLastInputInfo.dwTime;
        }

        /// <summary>
        /// Searches descendants by Name only, and type is not checked. resElement is left unchanged
        /// when nothing matches, so callers should set it to null first.
        /// </summary>
        public static void FindChildByType(DependencyObject relate, string name, ref FrameworkElement resElement)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(relate); i++)
            {
                var child = VisualTreeHelper.GetChild(relate, i) as FrameworkElement;
                if (child.Name == name)
                {
                    resElement = child;
                    return;
                }
                FindChildByType(child, name, ref resElement);
            }
        }
        #region 文件操作
        /// <summary>
        /// 清空文件夹
        /// </summary>
        /// <param name="dir"></param>
        public static void ClearFolder(string dir)
        {
            // Empties dir but keeps dir itself. Each entry is wrapped in an empty catch, so files
            // that are locked or denied stay behind silently.
            foreach (string d in Directory.GetFileSystemEntries(dir))
            {
                if (File.Exists(d))
                {
                    try
                    {
                        FileInfo fi = new FileInfo(d);
                        // The attribute text lists all flags, such as "ReadOnly, Archive", so the
                        // substring test finds ReadOnly among others. Clearing it lets File.Delete
                        // remove the file.
                        if (fi.Attributes.ToString().IndexOf("ReadOnly") != -1)
                            fi.Attributes = FileAttributes.Normal;
                        File.Delete(d);//直接删除其中的文件                       
                    }
                    catch
                    { }
                }
                else
                {
                    try
                    {
                        DirectoryInfo d1 = new DirectoryInfo(d);
                        if (d1.GetFileSystemInfos().Length != 0)
                        {
                            ClearFolder(d1.FullName);////递归删除子文件夹
                        }
                        // Directory.Delete without recursion needs an empty folder, which is why
                        // non-empty subfolders are cleared first.
                        Directory.Delete(d);
                    }
                    catch
                    { }
                }
            }
        }

        /// <summary>
        /// 删除文件夹
        /// </summary>
        /// <param name="dir"></param>
        public static void DeleteFolder(string dir)
        {
            // Also keeps dir itself and removes only its contents. Unlike ClearFolder, failures on
            // top-level files and folders propagate to the caller.
            foreach (string d in Directory.GetFileSystemEntries(dir))
            {
                if (File.Exists(d))
                {
                    FileInfo fi = new FileInfo(d);
                    if (fi.Attributes.ToString().IndexOf("ReadOnly") != -1)
                        fi.Attributes = FileAttributes.Normal;
                    File.Delete(d);//直接删除其中的文件                       
                }
                else
                {
                    // ClearFolder ignores its own failures. Anything left behind makes the
                    // following Directory.Delete throw IOException here.
                    ClearFolder(d);////递归删除子文件夹
                    Directory.Delete(d);
                }
            }
        }
        #endregion

        #region RESTful
        /// <summary>
        /// RESTful服务 GET请求
        /// </summary>
        /// <param name="requestUrl"></param>
        /// <returns></returns>
        public static int HttpRQ(out string result, string requestUrl)
        {
            // GET variant: no form parameters and isPost false.
            return HttpRQ(out result, requestUrl, null, false);
        }

        /// <summary>
        /// POSTs data as a JSON body and returns 0 with the body in result, or -1 after logging any
        /// exception. HTTP error statuses still return 0 with whatever body the server sent.
        /// </summary>
        public static int HttpPost(out string result, string requestUrl, object data)
        {
            var postString = JsonConvert.SerializeObject(data);
            result = "";
            try
            {
                var content = new StringContent(postString, Encoding.UTF8, "application/json");
                // .Result blocks the calling thread until the response arrives, and failures
                // surface wrapped in AggregateException, caught below.
                var response = http.PostAsync(requestUrl, content).Result;
                Stream stream = response.Content.ReadAsStreamAsync().Result;
                System.Collections.Generic.IEnumerable<string> contentEncoding;
                // Only gzip is decoded in this branch. A Content-Encoding header naming anything
                // else leaves result as "".
                if(response.Content.Headers.TryGetValues("Content-Encoding", out contentEncoding))
                {
                    if (contentEncoding.Count() > 0 && contentEncoding.First()=="gzip")
                    {
                        var gzipStream = new GZipStream(stream, CompressionMode.Decompress);
                        using (StreamReader reader = new StreamReader(gzipStream))
                        {
                            result = reader.ReadToEnd();
                        }

                    }
                }
                else
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        result = reader.ReadToEnd();
                    }
                }
                
                return 0;
            }
            catch (Exception ex)
            {
                Log.Logger.Verbose(string.Format("url:{0} params:{1}", requestUrl, postString));
                Log.Logger.APILog(TraceEventType.Critical,"HttpPost", string.Format("url:{0} Response:{1}", requestUrl, ex.Message));
                Log.Logger.Exp(ex);
                return -1;
            }
        }

        /// <summary>
        /// 调用RESTful服务
        /// </summary>
        /// <param name="requestUrl"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static int HttpRQ(out string result, string requestUrl, Dictionary<string, string> parameters,bool isPost=true)
        {
            // Sends a form-encoded POST of parameters, or a plain GET when isPost is false. It
            // returns 0 with the body in result, or -1 with result null.
            result = null;
            string postString = null;
            try
            {


                Log.Logger.APILog(TraceEventType.Verbose, "HttpPost", string.Format("url:{0} params:{1}", requestUrl, postString));

                // A null dictionary becomes an empty form body.
                HttpContent httpContent = new FormUrlEncodedContent(parameters ?? new Dictionary<string, string>());
                httpContent.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                if (isPost)
                {
                    var response = http.PostAsync(requestUrl, httpContent).Result;
                    Stream stream = response.Content.ReadAsStreamAsync().Result;
                    System.Collections.Generic.IEnumerable<string> contentEncoding;
                    if (response.Content.Headers.TryGetValues("Content-Encoding", out contentEncoding))
                    {
                        if (contentEncoding.Count() > 0 && contentEncoding.First() == "gzip")
                        {
                            var gzipStream = new GZipStream(stream, CompressionMode.Decompress);
                            using (StreamReader reader = new StreamReader(gzipStream))
                            {
                                result = reader.ReadToEnd();
                            }

                        }
                    }
                    else
                    {
                        using (StreamReader reader = new StreamReader(stream))
                        {
                            result = reader.ReadToEnd();
                        }
                    }
                }
                else
                { 
          
                    // The GET branch decodes gzip or deflate based on the parsed Content-Encoding
                    // values. Any other response is read as text using the charset the server
                    // declared.
                    var requestResult= http.GetAsync(requestUrl).Result;
                    var getEncoding = requestResult.Content.Headers.ContentEncoding;
                    if (getEncoding.Contains("gzip") || getEncoding.Contains("deflate"))
                    {
                        Stream getStream = requestResult.Content.ReadAsStreamAsync().Result;
                        if (getEncoding.Contains("gzip"))
                            getStream = new GZipStream(getStream, CompressionMode.Decompress);
                        else
                            getStream = new DeflateStream(getStream, CompressionMode.Decompress);
                        using (StreamReader reader = new StreamReader(getStream))
                        {
                            result = reader.ReadToEnd();
                        }
                    }
                    else
                        result = requestResult.Content.ReadAsStringAsync().Result;
 
                }


                return 0;
            }
            catch (WebException webex)
            {
                Log.Logger.APILog(TraceEventType.Critical, "HttpPost", string.Format("url:{0} Response:{1}", requestUrl, webex.Message));
                Log.Logger.Exp(webex);

                if (webex.Response != null)
                {
                    var errorRes = ((HttpWebResponse)webex.Response).StatusCode;
                }

                return -1;
            }
            catch (Exception ex)
            {
                Log.Logger.Verbose(string.Format("url:{0} params:{1}", requestUrl, postString));
                Log.Logger.APILog(TraceEventType.Critical, "HttpPost", string.Format("url:{0} Response:{1}", requestUrl, ex.Message));
                Log.Logger.Exp(ex);
                return -1;
            }
        }

        /// <summary>
        /// Throws for malformed JSON. A string argument binds here rather than to the object
        /// overload below.
        /// </summary>
        public static T ParseJson<T>(string jsonString)
        {
            return JsonConvert.DeserializeObject<T>(jsonString);
        }

        /// <summary>
        /// Takes any object, uses its ToString text as JSON, and returns default(T) for null. A
        /// JToken or a raw JSON string both work this way.
        /// </summary>
        public static T ParseJson<T>(this object jsonString)
        {
            if (jsonString == null)
                return default(T);
            return JsonConvert.DeserializeObject<T>(jsonString.ToString());
        }

        /// <summary>
        /// Serializes indented with null members omitted. When userName is given, the JSON is
        /// reparsed and request.payload gets "username" plus a "bussType" chosen from
        /// request.action and other payload fields.
        /// </summary>
        public static string ToJson(this object jsonObj,string userName = null)
        {
            var setting = new Newtonsoft.Json.JsonSerializerSettings() { NullValueHandling = NullValueHandling.Ignore };
            var json_result= JsonConvert.SerializeObject(jsonObj, Formatting.Indented, setting);

            if(userName != null)
            {
                //msg请求添加认证字段
                Log.Logger.Verbose("TODO V1.8添加用户请求信息--开始添加");
                // The reparse works on the already serialized text, so the null members dropped
                // above stay absent in the final output.
                var json_json = JsonConvert.DeserializeObject(json_result) as JObject;

                if (json_json == null)
                    Log.Logger.Verbose("TODO V1.8添加用户请求信息--失败--未能读取Json字符串" );
                
                // JObject.Add throws if the property already exists, so the payload must not
                // already carry username or bussType.
                if (json_json.ContainsKey("request") && ((JObject)json_json["request"]).ContainsKey("payload"))
                {
                    ((JObject)json_json["request"]["payload"])?.Add("username", userName);
                    // The action token is compared as text, so a numeric 3000 and the string
                    // "3000" both match. Unlisted actions get only the username.
                    if(((JObject)json_json["request"]).ContainsKey("action"))
                    switch (json_json["request"]["action"].ToString())
                        {
                        case "3000":
                               ((JObject)json_json["request"]["payload"])?.Add("bussType", "1");
                            
                                break;
                        // workMode "0" maps to "2" and "1" maps to "3". Any other value or a
                        // missing key adds no bussType. For example,
                        // {"request":{"action":"3001","payload":{"workMode":0}}} gains username
                        // and bussType "2".
                        case "3001":
                                if (((JObject)json_json["request"]["payload"]).ContainsKey("workMode") && json_json["request"]["payload"]["workMode"].ToString() == "0")
                                    ((JObject)json_json["request"]["payload"])?.Add("bussType", "2");
                                else if (((JObject)json_json["request"]["payload"]).ContainsKey("workMode") && json_json["request"]["payload"]["workMode"].ToString() == "1")
                                    ((JObject)json_json["request"]["payload"])?.Add("bussType", "3");
                            break;
                        // Maps fileType text to a business category. Each comparison uses the
                        // ToString of an AnalyzeTaskType member, except the last, which compares
                        // with the literal "9".
                        case "3002":
                            if (((JObject)json_json["request"]["payload"]).ContainsKey("fileType") && json_json["request"]["payload"]["fileType"].ToString() == AnalyzeTaskType.TargetImage.ToString())
                                ((JObject)json_json["request"]["payload"])?.Add("bussType", BussCategory.RecognizeTarget.ToString());
                            else if (((JObject)json_json["request"]["payload"]).ContainsKey("fileType") && json_json["request"]["payload"]["fileType"].ToString() == AnalyzeTaskType.VideoStructuralAnalyze.ToString())
                                ((JObject)json_json["request"]["payload"])?.Add("bussType", BussCategory.StructuralVideoAnalyze.ToString());
                            else if (((JObject)json_json["request"]["payload"]).ContainsKey("fileType") && json_json["request"]["payload"]["fileType"].ToString() == AnalyzeTaskType.HumanTargetDetect.ToString())
                                ((JObject)json_json["request"]["payload"])?.Add("bussType", BussCategory.HumanTargetDetectResult.ToString());
                            //疫情
                            else if (((JObject)json_json["request"]["payload"]).ContainsKey("fileType") && json_json["request"]["payload"]["fileType"].ToString() == "9")
                                ((JObject)json_json["request"]["payload"])?.Add("bussType", BussCategory.VirusResult.ToString());
                            break;
                        // isAsyncPlay picks the category and is then removed from the payload, so
                        // the server never sees it. Value<bool>() throws if the token is not a
                        // boolean.
                        case "3003":
                            if(((JObject)json_json["request"]["payload"]).ContainsKey("isAsyncPlay") && json_json["request"]["payload"]["isAsyncPlay"].Value<bool>())
                            {
                                ((JObject)json_json["request"]["payload"])?.Add("bussType", BussCategory.AsynTimeQueueFind.ToString());
                                ((JObject)json_json["request"]["payload"])?.Remove("isAsyncPlay");
                            }
                            else if (((JObject)json_json["request"]["payload"]).ContainsKey("isAsyncPlay") && !json_json["request"]["payload"]["isAsyncPlay"].Value<bool>())
                            {
                                ((JObject)json_json["request"]["payload"])?.Add("bussType", BussCategory.AsynTimeQueueStart.ToString());
                                ((JObject)json_json["request"]["payload"])?.Remove("isAsyncPlay");
                            }
                            break;
                        case ConstHelper.CMSG_MCTD_INFOFIND_REQ:
                            if (((JObject)json_json["request"]["payload"]).ContainsKey("fileType") && json_json["request"]["payload"]["fileType"].ToString() == AnalyzeTaskType.HumanTargetDetect.ToString())
                                ((JObject)json_json["request"]["payload"])?.Add("bussType", BussCategory.HumanTargetDetectInfo.ToString());
                            else if (((JObject)json_json["request"]["payload"]).ContainsKey("fileType") && json_json["request"]["payload"]["fileType"].ToString() == AnalyzeTaskType.VideoStructuralAnalyze.ToString())
                                ((JObject)json_json["request"]["payload"])?.Add("bussType", BussCategory.StructuralVideoAnalyze.ToString());
                            break;
                        case ConstHelper.CMSG_CMD_MAP_AREA_OP_REQ:
                            ((JObject)json_json["request"]["payload"])?.Add("bussType", BussCategory.CMSG_CMD_MAP_AREA_OP_REQ.ToString());
                            break;
                        // The nested switch maps payload.action codes 1, 2, 3, 5, 6, 7, 8 and 9 to
                        // the play categories. Other codes add no bussType.
                        case ConstHelper.CMSG_CMD_PLAY_REQ:
                            if (((JObject)json_json["request"]["payload"]).ContainsKey("action"))
                            switch (json_json["request"]["payload"]["action"].ToString())
                            {
                                case "1":
                                    ((JObject)json_json["request"]["payload"])?.Add("bussType", BussCategory.CMSG_CMD_PLAY_STOP_REQ.ToString());
                                break;
                                case "2":
                                    ((JObject)json_json["request"]["payload"])?.Add("bussType", BussCategory.CMSG_CMD_PLAY_PAUSE_REQ.ToString());
                                break;
                                case "6":
                                    ((JObject)json_json["request"]["payload"])?.Add("bussType", BussCategory.CMSG_CMD_PLAY_SEEK_REQ.ToString());
                                break;
                                case "5":
                                    ((JObject)json_json["request"]["payload"])?.Add("bussType", BussCategory.CMSG_CMD_PLAY_RATIO_REQ.ToString());
                                break;                         
                                case "8":
                                    ((JObject)json_json["request"]["payload"])?.Add("bussType", BussCategory.CMSG_CMD_PLAY_GET_STATUS_REQ.ToString());
                                break;
                                case "7":
                                    ((JObject)json_json["request"]["payload"])?.Add("bussType", BussCategory.CMSG_CMD_PLAY_FINDBEGIN_REQ.ToString());
                                break;                             
                                case "9":
                                    ((JObject)json_json["request"]["payload"])?.Add("bussType", BussCategory.CMSG_CMD_PLAY_FINDEND_REQ.ToString());
                                break;
                                case "3":
                                    ((JObject)json_json["request"]["payload"])?.Add("bussType", BussCategory.CMSG_CMD_PLAY_ZOOMULTI_REQ.ToString());
                                break;
                            }

                            
                            break;
                        case "3007":
                            ((JObject)json_json["request"]["payload"])?.Add("bussType", BussCategory.CameraMovingDetect.ToString());
                            break;
                        case "3008":
                            ((JObject)json_json["request"]["payload"])?.Add("bussType", BussCategory.EditClosePolicy.ToString());
                            break;
                        case "3009":
                            // The presence of SYNC_PLAY_OPT_PAUSE wins regardless of its value.
                            // Only without it does payload.action pick the time-range category.
                            if (((JObject)json_json["request"]["payload"]).ContainsKey("SYNC_PLAY_OPT_PAUSE"))
                                ((JObject)json_json["request"]["payload"])?.Add("bussType", BussCategory.AsynTimeQueueStart.ToString());
                            else if (((JObject)json_json["request"]["payload"]).ContainsKey("action") && json_json["request"]["payload"]["action"].ToString() == "1")
                                ((JObject)json_json["request"]["payload"])?.Add("bussType", BussCategory.AsyncOpt2day.ToString());
                            else if (((JObject)json_json["request"]["payload"]).ContainsKey("action") && json_json["request"]["payload"]["action"].ToString() == "2")
                                ((JObject)json_json["request"]["payload"])?.Add("bussType", BussCategory.AsyncOpt3day.ToString());
                            else if (((JObject)json_json["request"]["payload"]).ContainsKey("action") && json_json["request"]["payload"]["action"].ToString() == "6")
                                ((JObject)json_json["request"]["payload"])?.Add("bussType", BussCategory.AsyncOpt1Month.ToString());
                            else if (((JObject)json_json["request"]["payload"]).ContainsKey("action") && json_json["request"]["payload"]["action"].ToString() == "5")
                                ((JObject)json_json["request"]["payload"])?.Add("bussType", BussCategory.AsyncOpt3Month.ToString());
                            else if (((JObject)json_json["request"]["payload"]).ContainsKey("action") && json_json["request"]["payload"]["action"].ToString() == "8")
                                ((JObject)json_json["request"]["payload"])?.Add("bussType", BussCategory.AsyncOpt1Year.ToString());
                            else if (((JObject)json_json["request"]["payload"]).ContainsKey("action") && json_json["request"]["payload"]["action"].ToString() == "7")
                                ((JObject)json_json["request"]["payload"])?.Add("bussType", BussCategory.AsyncOpt2Month.ToString());
                            else if (((JObject)json_json["request"]["payload"]).ContainsKey("action") && json_json["request"]["payload"]["action"].ToString() == "9")
                                ((JObject)json_json["request"]["payload"])?.Add("bussType", BussCategory.AsyncOpt3Year.ToString());
                            else if (((JObject)json_json["request"]["payload"]).ContainsKey("action") && json_json["request"]["payload"]["action"].ToString() == "3")
                                ((JObject)json_json["request"]["payload"])?.Add("bussType", BussCategory.AsyncOpt2Year.ToString());
                            break;
                        default:
                            break;
                    }
                }
                else
                    Log.Logger.Verbose("TODO V1.8添加用户请求信息--失败--未包含 request.payload 字段" );
                Log.Logger.Verbose("TODO V1.8添加用户请求信息--完成");
                // Re-serialized with the same settings, so indentation and null handling match the
                // plain branch.
                return JsonConvert.SerializeObject(json_json, Formatting.Indented, setting);
            }
            else
            {
                return json_result;
            }
        }

        /// <summary>
        /// Great-circle distance in meters between two points given in degrees, using the haversine
        /// form on a sphere of EARTH_RADIUS. Two equator points one degree of longitude apart give
        /// about 111319 m.
        /// </summary>
        public static double GetDistance(double lat1, double lng1, double lat2, double lng2)
        {
            double radLat1 = Rad(lat1);
            double radLng1 = Rad(lng1);
            double radLat2 = Rad(lat2);
            double radLng2 = Rad(lng2);
            double a = radLat1 - radLat2;
            double b = radLng1 - radLng2;
            // Tracing that example: a is 0 and b is about 0.017453. sin(b/2) is about 0.0087265,
            // so asin of the square root is about 0.0087266. Times 2 and times 6378137 gives about
            // 111319.5.
            double result = 2 * Math.Asin(Math.Sqrt(Math.Pow(Math.Sin(a / 2), 2) + Math.Cos(radLat1) * Math.Cos(radLat2) * Math.Pow(Math.Sin(b / 2), 2))) * EARTH_RADIUS;
            return result;
        }

        /// <summary> 
        /// 根据纬度计算弧度
        /// </summary>
        /// <param name="d"></param>       
        /// <returns></returns>    
        private static double Rad(double d)
        {
            // Converts degrees to radians for both latitude and longitude, so 180 becomes π.
            return d * Math.PI / 180d;
        }
        #endregion

        /// <summary>
        /// 地球半径（米）
        /// </summary>
        const double EARTH_RADIUS = 6378137;
    }
}
