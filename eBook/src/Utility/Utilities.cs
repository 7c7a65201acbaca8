/*
 * Static helpers for a browser-hosted app. They load images asynchronously with WebClient,
 * round-trip objects through DataContractSerializer and Base64, turn WriteableBitmap pixels into
 * Base64 JPEG text and back into a BitmapImage, fit sizes, and read the page location through the
 * HTML bridge. ToBase64 with a quality value chains Encode, which returns a rewound stream, into
 * ToByteArray and then Base64. Deserialize(string) decodes the Base64 and hands the bytes to the
 * byte overload, mirroring Serialize. Log calls a script function on the page, and the Stream
 * overload of LoadImageFromUrl reports through it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using FluxJpeg.Core;
using FluxJpeg.Core.Encoder;
using eBook.Control;

namespace eBook.Utility {
    public static class Utilities {
        /// <summary>
        /// 使用Extension Method為BitmapImage Class擴充一個LoadImageFromUrl來動態由遠端Server載入圖片
        /// </summary>
        /// <param name="bitmapImage">要動態加入圖片的影像</param>
        /// <param name="url">指向圖片的URL，可以是相對的或是絕對的URL</param>
        public static void LoadImageFromUrl(this BitmapImage bitmapImage,string url)
        {
            // The method returns before the download finishes; the handler sets the source later,
            // and on error the bitmap is left as it was with no report.
            var wc = new WebClient();
            wc.OpenReadCompleted += (sender, args) =>
            {
                if (args.Error == null)
                    bitmapImage.SetSource(args.Result);
            };

            // RelativeOrAbsolute lets the same call accept both relative and absolute URL strings.
            wc.OpenReadAsync(new Uri(url, UriKind.RelativeOrAbsolute));
        }

        /// <summary>
        /// 使用Extension Method為Stream Class擴充一個LoadImageFromUrl來動態由遠端Server載入圖片
        /// </summary>
        /// <param name="bitmapImage">要動態加入圖片的影像</param>
        /// <param name="url">指向圖片的URL，可以是相對的或是絕對的URL</param>
        public static void LoadImageFromUrl(this Stream bitmapImage, string url)
        {
            // The Stream argument is the destination: after this method has returned, the
            // downloaded bytes are copied into it from its current position, and failures are only
            // logged.
            var wc = new WebClient();
            wc.OpenReadCompleted += (sender, args) =>
            {
                Log("LoadImageFromUrl OpenReadCompleted...");
                if (args.Error == null)
                    args.Result.CopyTo(bitmapImage);
                else
                    Log("LoadImageFromUrl Error:" + args.Error.Message);
            };

            wc.OpenReadAsync(new Uri(url, UriKind.RelativeOrAbsolute));
        }
        
        /// <summary>
        /// 將類別物件序列化為Base64的文字型態
        /// </summary>
        /// <param name="obj">要被序列化的物件類別</param>
        /// <returns>Base64的文字型態</returns>
        public static string Serialize(object obj)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // The serializer is built from the runtime type of obj, so obj must be non-null,
                // and Deserialize must later be given that same type.
                DataContractSerializer serializer = new DataContractSerializer(obj.GetType());
                serializer.WriteObject(stream, obj);
                // ToArray returns every written byte regardless of the stream position.
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>
        /// 將由Serialize方法產生的Base64字串，轉為指定的類別物件型態
        /// </summary>
        /// <param name="objByte">由Serialize方法產生的bytes</param>
        /// <param name="toType">指定要成為的類別</param>
        /// <returns>要成為的類別物件</returns>
        public static object Deserialize(byte[] objByte, Type toType)
        {
            using (MemoryStream stream = new MemoryStream(objByte))
            {
                // toType must match the type used when the data was serialized.
                DataContractSerializer deserializer = new DataContractSerializer(toType);
                return deserializer.ReadObject(stream);
            }
        }


        /// <summary>
        /// 將由Serialize方法產生的Base64字串，轉為指定的類別物件型態
        /// </summary>
        /// <param name="objString">由Serialize方法產生的Base64字串</param>
        /// <param name="toType">指定要成為的類別</param>
        /// <returns>要成為的類別物件</returns>
        public static object Deserialize(string objString, Type toType)
        {
            //使用標準DataContractSerializer方式負責做object的XmlSerializer與Deserializer
            //XmlSerializer序列化後的結果有Encoding區段不適合被跨APP讀取，會出現error
            byte[] bytes = Convert.FromBase64String(objString);
            return Deserialize(bytes, toType);
        }

        /// <summary>
        /// 取得最後一個目錄內容
        /// </summary>
        /// <param name="path">檔案路徑</param>
        /// <returns>最後目錄名稱</returns>
        public static string LastPathCompoment(string path)
        {
            // Splitting is on backslash only, and the scan runs from the last part down to index
            // 1, skipping empty parts. For example, "C:\books\ch1\" gives "C:", "books", "ch1",
            // "", so "ch1" is returned; a string with no backslash returns an empty string.
            string[] arrayPath = path.Split('\\');
            string CompomentName = "";
            for (int i = arrayPath.Length - 1; i > 0; i--)
            {
                if (arrayPath.GetValue(i).ToString().Length > 0)
                {
                    CompomentName = arrayPath.GetValue(i).ToString();
                    break;
                }
            }
            return CompomentName;
        }

        /// <summary>
        /// 取得成比例的最適顯示尺寸
        /// </summary>
        /// <param name="originalSize">原始影像尺寸</param>
        /// <param name="maxSize">最大尺寸</param>
        /// <returns>最適顯示尺寸</returns>
        public static Size ProportionalSize(this Size originalSize, Size maxSize)
        {
            // The size only shrinks, never grows. For 800x600 into 400x400 the ratios are 0.5 and
            // about 0.667, the smaller one (0.5) wins, and the result is 400x300, keeping the
            // aspect ratio.
            if (originalSize.Width > maxSize.Width || originalSize.Height > maxSize.Height)
            {
                // 取得成長比例，並使用最小長比例擴充大小
                var ratioWidth = maxSize.Width / originalSize.Width;
                var ratioHeight = maxSize.Height / originalSize.Height;
                var finalRatio = Math.Min(ratioWidth, ratioHeight);
                // Return the new scale.
                return new Size(originalSize.Width * finalRatio, originalSize.Height * finalRatio);
            }
            else
                return originalSize;
        }

        /// <summary>
        /// 將WritableBitmap轉為JPEG編碼的Base64格式字串
        /// </summary>
        public static string ToBase64(this WriteableBitmap writeableBitmap)
        {
            EditableImage tempImage = new EditableImage(writeableBitmap.PixelWidth, writeableBitmap.PixelHeight);
            int index = 0;
            // Pixels is laid out row by row, so a single running index walking y then x matches
            // y*width+x.
            for (int y = 0; y < tempImage.Height; y++)
            {
                for (int x = 0; x < tempImage.Width; x++)
                {
                    tempImage.SetPixel(x, y, writeableBitmap.Pixels[index]);
                    index++;
                }
            }
            // ToByteArray copies from the stream's current position, so the bytes start wherever
            // GetStream leaves that position.
            return Convert.ToBase64String(tempImage.GetStream().ToByteArray());
        }

        /// <summary>
        /// 將WritableBitmap轉為指定壓縮品質的JPEG編碼的Base64格式字串，用以降低影像品質來減少資料傳輸量
        /// </summary>
        /// <param name="quality">壓縮的品質，介於1~100之間，越高品質越好</param>
        public static string ToBase64(this WriteableBitmap writeableBitmap, int quality)
        {            
            // quality goes straight to JpegEncoder; lower values give smaller Base64 text at lower
            // image quality.
            return Convert.ToBase64String(Encode(writeableBitmap, quality).ToByteArray());
        }

        /// <summary>
        /// 將Base64編碼過的字串轉為標準的影像格式的影像類別BitmapImage
        /// </summary>
        /// <param name="bmpString">已使用Base64編碼的字串</param>
        /// <returns>已解碼的BitmapImage格式的影像類別實體</returns>
        public static BitmapImage Base64ToImage(this string bmpString)
        {
            BitmapImage image = new BitmapImage();
            // Input that is not valid Base64 makes FromBase64String throw FormatException before
            // any image is created.
            byte[] bitmapImage = Convert.FromBase64String(bmpString);
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream(bitmapImage))
            {               
                image.SetSource(stream);
            }
            return image;
        }

        public static Stream Encode(this WriteableBitmap bitmap, int quality)
        {
            var width = bitmap.PixelWidth;
            var height = bitmap.PixelHeight;
            // Only three bands, red, green and blue, are encoded; alpha is dropped and the model
            // below is marked opaque.
            var count = 3;

            var bands = new byte[count][,];

            for (var i = 0; i < count; i++)
            {
                // Bands are indexed [x, y], width first, which is why the loop below writes
                // bands[n][j, i].
                bands[i] = new byte[width, height];
            }

            for (var i = 0; i < height; i++)
            {
                for (var j = 0; j < width; j++)
                {
                    // Each pixel is a packed ARGB int; shifting by 16, 8 and 0 and casting to byte
                    // keeps R, G and B. For example, 0xFF336699 gives 0x33, 0x66 and 0x99.
                    var pixel = bitmap.Pixels[width*i + j];
                    bands[0][j, i] = (byte) (pixel >> 16);
                    bands[1][j, i] = (byte) (pixel >> 8);
                    bands[2][j, i] = (byte) pixel;
                }
            }

            var model = new ColorModel { colorspace = FluxJpeg.Core.ColorSpace.RGB, Opaque = true };
            var flux = new FluxJpeg.Core.Image(model, bands);
            var output = new MemoryStream();

            var encoder = new JpegEncoder(flux, quality, output);
            encoder.Encode();

            output.Flush();
            // Rewinding is needed because ToByteArray and other readers copy from the current
            // position; without it they would read nothing.
            output.Seek(0, SeekOrigin.Begin);

            return output;
        }

        public static byte[] ToByteArray(this Stream stream)
        {
            using (var ms = new MemoryStream())
            {
                // Copies from the source's current position to its end; the source stream is not
                // disposed here.
                stream.CopyTo(ms);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// 取得目前網頁的URL位置字串
        /// </summary>
        /// <returns>目前網頁的URL位置字串</returns>
        public static string GetURL()
        {
            ScriptObject browserLocation =
                System.Windows.Browser.HtmlPage.Window.GetProperty("location") as ScriptObject;
            var url = browserLocation.GetProperty("href");
            string returnURL = url.ToString().Substring(0, url.ToString().LastIndexOf('/'));
            return returnURL;
        }

        /// <summary>
        /// 在web_log中紀錄訊息
        /// </summary>
        /// <param name="message">要紀錄的訊息</param>
        public static void Log(string message)
        {
            // The hosting page must define a global Log function. Line breaks are removed and the
            // text is HTML-encoded before it is passed.
            System.Windows.Browser.HtmlPage.Window.Invoke("Log",
                                                          HttpUtility.HtmlEncode(message.Replace("\r\n", "")));
        }

        /// <summary>
        /// 透過物件間的Reflection,取得指定的propetyValue
        /// </summary>
        public static T GetPropetyValue<T>(object obj, string PropertyValue)
        {
            // T must be constructible through Activator; this new instance is what the caller gets
            // when the named property does not exist.
            T returnVal = (T)Activator.CreateInstance(typeof(T));

            var propertyValue = obj.GetType().GetProperty(PropertyValue);
            if (propertyValue != null)
            {
                // The cast throws if the property's value is not of type T.
                returnVal = (T)propertyValue.GetValue(obj, null);
            }
            return returnVal;
        }
       
        public static XElement ToElement(this object obj)
        {
            // Creates an empty element named after the type's short name; no members of obj are
            // written.
            var xml = new XElement(obj.GetType().Name);
            return xml;
        }

        /// <summary>
        /// 檢查是在本機(local)還是在平台上運作
        /// </summary>
        public static LaunchFrom GetRunningOnMode()
        {
            LaunchFrom launchForm = LaunchFrom.LocalFile;
            string DocumentUri = System.Windows.Browser.HtmlPage.Document.DocumentUri.AbsoluteUri;
            // The check is case-insensitive; only http or https addresses count as Platform, and
            // every other scheme falls back to LocalFile.
            if (DocumentUri.ToLower().Contains("file:///"))
                launchForm = LaunchFrom.LocalFile;
            else if (DocumentUri.ToLower().Contains("http://") || DocumentUri.ToLower().Contains("https://"))
                launchForm = LaunchFrom.Platform;
            else
                launchForm = LaunchFrom.LocalFile;

            return launchForm;
        }
    } 
}
