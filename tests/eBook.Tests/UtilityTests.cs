/*
 * Exercises the program's shared utilities through the calls their callers make, from ciphers, XML
 * helpers and the sync wire format to Config, storage, page-script bridges and input helpers. Many
 * tests change static state shared with the rest of the program, such as Config fields,
 * PlayFunction, HtmlPage.Document and the page's script functions, and put it back in finally
 * blocks so a failed assertion does not carry into later tests. Tests that need a running reader
 * build a book, open it in a ReadingScreen and dispose it with using. Script traffic is checked by
 * counting HtmlPage.Window.Invocations before an action and reading only the calls after that
 * count.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Polyline = System.Windows.Shapes.Polyline;
using System.Xml.Linq;
using eBook.Control;
using eBook.Model;
using eBook.Resources;
using eBook.Utility;
using eBook.Utility.PathAnimation;
using eBook.Utility.Book;
using Dizzy.DoubleClick;
using eBook.Sync;
using SocketLibrary;
using Xunit;

namespace eBook.Tests
{
    // The utilities the rest of the program rests on (Utility, Sync), used as their callers use them.
    public class UtilityTests
    {
        /// <summary>
        /// Without a password, Encrypt and Decrypt on the same Security instance round-trip, and
        /// the sealed text differs from the input. With a password, TryDecrypt gives the plain text
        /// only with the password used to encrypt.
        /// </summary>
        [Fact]
        public void ARecordFieldEncryptedForTheServerDecryptsBackAndOnlyWithItsPassword()
        {
            var security = new Security();

            string sealedId = security.Encrypt("u1001");
            Assert.NotEqual("u1001", sealedId);
            Assert.Equal("u1001", security.Decrypt(sealedId));

            string withPassword = security.Encrypt("2024-05-01 10:00", "pw-1");
            string plain;
            Assert.True(security.TryDecrypt(withPassword, "pw-1", out plain));
            Assert.Equal("2024-05-01 10:00", plain);
            // The wrong password is tried after a success, so the empty out value shows that
            // failure resets plain to string.Empty rather than leaving the earlier text in it.
            Assert.False(security.TryDecrypt(withPassword, "pw-2", out plain));
            Assert.Equal(string.Empty, plain);
        }

        /// <summary>
        /// Decrypt absorbs the failure on text that is not Base64 and returns string.Empty, so a
        /// damaged record field reads as empty instead of ending the caller with an exception.
        /// </summary>
        [Fact]
        public void DecryptingTextThatIsNotACipherGivesAnEmptyStringInsteadOfThrowing()
        {
            Assert.Equal(string.Empty, new Security().Decrypt("not base64 at all"));
        }

        [Fact]
        public void TheBookLockIsReadWithTheKeyAndIvBytesAsGiven()
        {
            // The key is 32 ASCII characters and the IV 16, so their UTF-8 bytes are a 256-bit AES
            // key and a 128-bit block IV. ResourceDecrypt has to use these bytes as given, with no
            // hashing or padding of the strings, for the cipher made below to read back.
            string key = "0123456789abcdef0123456789abcdef";
            string iv = "89abcdef01234567";
            string cipher;
            // The platform's Aes.Create defaults (CBC with PKCS7 padding) make the cipher, so this
            // round trip holds only while ResourceDecrypt uses the same mode and padding.
            using (var aes = System.Security.Cryptography.Aes.Create())
            {
                aes.Key = Encoding.UTF8.GetBytes(key);
                aes.IV = Encoding.UTF8.GetBytes(iv);
                byte[] plain = Encoding.UTF8.GetBytes("door-42");
                cipher = Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
            }

            Assert.Equal("door-42", eBook.Utility.Aes.ResourceDecrypt(cipher, key, iv));
        }

        [Fact]
        public void ABookSettingIsReadFromItsElementBeforeItsAttributeAndIsEmptyWhenAbsent()
        {
            // The name appears both as a child element and as an attribute. The element's text,
            // 1.6, wins over the attribute's 1.5. An attribute alone is used when no element
            // exists, and a name found as neither gives "" rather than null.
            var project = XElement.Parse("<Project Version=\"1.5\"><Version>1.6</Version></Project>");

            Assert.Equal("1.6", project.GetSpecifiedXMLnodeValue("Version"));
            Assert.Equal("x", XElement.Parse("<Project Identifier=\"x\"/>").GetSpecifiedXMLnodeValue("Identifier"));
            Assert.Equal("", project.GetSpecifiedXMLnodeValue("OperationRecordVersion"));
        }

        [Fact]
        public void AnAttributeIsAddedOrReplacedAndCopiedOnlyWhenTheSourceHasIt()
        {
            var saved = new XElement("UserCreateObject", new XAttribute("FormatterType", "old"));

            // With false as its third argument, AddAttribute leaves an existing attribute as it
            // was. Without it, the value is replaced.
            saved.AddAttribute("FormatterType", "keep", false);
            Assert.Equal("old", saved.Attribute("FormatterType").Value);
            saved.AddAttribute("FormatterType", "new");
            Assert.Equal("new", saved.Attribute("FormatterType").Value);

            var from = new XElement("a", new XAttribute("Width", "10"));
            var to = new XElement("b", new XAttribute("Height", "5"));
            // Only names the source has are copied. Height is missing on from, so the target keeps
            // its own 5 instead of losing or blanking it.
            from.CloneAttributeTo(to, new[] { "Width", "Height" });
            Assert.Equal("10", to.Attribute("Width").Value);
            Assert.Equal("5", to.Attribute("Height").Value);
        }

        [Fact]
        public void SyncFramesAreJoinedAndCutBackOutAndDoublesTravelBigEndian()
        {
            byte[] header = { 0, 0, 0, 13 };
            byte[] type = { 0, 0, 0, 5 };
            byte[] body = Encoding.UTF8.GetBytes("hello");

            // CombineByteArrays joins the arrays end to end in argument order: 4 + 4 + 5 = 13
            // bytes, with the body starting after the header and type at offset 8.
            byte[] frame = eBook.Sync.Text.CombineByteArrays(header, type, body);
            Assert.Equal(13, frame.Length);
            Assert.Equal(body, eBook.Sync.Text.SubArray(frame, 8, 5));

            // The double goes out high-order byte first whatever the machine's own order. In IEEE
            // 754, 1.5 begins with the byte 0x3F, and NetworkToHostOrder turns the bytes back into
            // 1.5.
            byte[] wire = eBook.Sync.Text.HostToNetworkOrder(1.5);
            Assert.Equal(0x3F, wire[0]);
            Assert.Equal(1.5, eBook.Sync.Text.NetworkToHostOrder(wire));
        }

        [Fact]
        public void AResourceIsFoundOnTheNearestParentBeforeTheApplication()
        {
            // Application.Current is reused when one exists, because a process may hold only one
            // Application. The resource written to it stays there after the test.
            var app = Application.Current ?? new Application();
            var story = new Storyboard();
            var appStory = new Storyboard();
            var outer = new Grid();
            var inner = new Grid();
            var message = new TextBlock();
            outer.Children.Add(inner);
            inner.Children.Add(message);
            outer.Resources["showNhide"] = new Storyboard();
            inner.Resources["showNhide"] = story;
            app.Resources["h10-only-in-app"] = appStory;

            // TryFindResource walks up from the element through its parents. Inner's showNhide
            // hides outer's entry with the same key. A key on no element falls through to the
            // application's resources, and a key found nowhere gives null instead of throwing.
            Assert.Same(story, message.TryFindResource("showNhide"));
            Assert.Same(appStory, message.TryFindResource("h10-only-in-app"));
            Assert.Null(message.TryFindResource("h10-missing"));
        }

        [Fact]
        public void ATransformGivesItsAffineMatrixAndSkewIsRefused()
        {
            // A 90-degree rotation gives M11 = cos 90 = 0, M12 = sin 90 = 1 and M21 = -sin 90 =
            // -1. These are compared to 9 decimal places because cos 90 is only close to 0 in
            // doubles.
            Matrix rotated = TransformHelper.GetTransformValue(new RotateTransform { Angle = 90 });
            Assert.Equal(0, rotated.M11, 9);
            Assert.Equal(1, rotated.M12, 9);
            Assert.Equal(-1, rotated.M21, 9);

            Matrix moved = TransformHelper.GetTransformValue(new TranslateTransform { X = 3, Y = 4 });
            Assert.Equal(3, moved.OffsetX);
            Assert.Equal(4, moved.OffsetY);

            Matrix scaled = TransformHelper.GetTransformValue(new ScaleTransform { ScaleX = 2, ScaleY = 0.5 });
            Assert.Equal(2, scaled.M11);
            Assert.Equal(0.5, scaled.M22);

            // Translate fills only the offsets and scale fills only the diagonal. A SkewTransform
            // makes GetTransformValue throw, and Assert.Throws needs exactly System.Exception, so
            // a more specific exception type would fail this test.
            Assert.Throws<Exception>(() => TransformHelper.GetTransformValue(new SkewTransform()));
        }

        [Fact]
        public void AScreenSyncCommandSentAsBytesIsReadBackWithItsDataAndTheSendersName()
        {
            // A screen sync command packs its message type, the command and its data as a string.
            // Uid sets the sender's name, which travels inside the package.
            var sent = new DataPackageFormat(EnumData.MessageDataType.messageDataTypeScreenSyncMessage,
                (int)EnumData.ScreenSyncMessage.screenSyncMessageJumpPage, "12");
            sent.Uid = "teacher";

            byte[] wire = sent.ToBytes();
            // ToBytes starts with the whole package's length, these four bytes included, as a
            // big-endian int. The receiver is handed the bytes after that prefix, which is why
            // FillData gets wire.Skip(4).
            Assert.Equal(wire.Length, System.Net.IPAddress.NetworkToHostOrder(BitConverter.ToInt32(wire, 0)));

            var received = new DataPackageFormat();
            received.FillData(wire.Skip(4).ToArray());
            Assert.True(received.IsContainSynCommand);
            Assert.Equal(1012, received.SyncScreenCommandType);
            Assert.Equal("12", received.GetScreenSynDataAsString());
            Assert.Equal("teacher", received.Uid);
        }

        [Fact]
        public void BookInfoTravelsAloneAndAFrameLongerThanWhatArrivedIsNotRead()
        {
            // Built from a string alone, a package is a book sync message that carries only that
            // text.
            byte[] wire = new DataPackageFormat("{\"book\":\"Maths\"}").ToBytes();
            var received = new DataPackageFormat();
            received.FillData(wire.Skip(4).ToArray());
            Assert.Equal("{\"book\":\"Maths\"}", received.BookSyncMessageStr);
            Assert.Equal((int)EnumData.MessageDataType.messageDataTypeBookSyncMessage, received.MessageDataType);

            var cut = new DataPackageFormat();
            // wire.Length - 6 drops the four-byte prefix and two more bytes, so the package
            // declares more than arrived. FillData then leaves BookSyncMessageStr null rather than
            // reading part of the text.
            cut.FillData(wire.Skip(4).Take(wire.Length - 6).ToArray());
            Assert.Null(cut.BookSyncMessageStr);
        }

        [Fact]
        public void TextAndImagesRoundTripThroughBase64()
        {
            // The text round-trips with its CJK character intact. ConvertFromBase64ToString also
            // reads the encoded string after URL encoding, as it would arrive in a query string.
            string encoded = eBook.Utility.Text.ToBase64String("頁 12 & notes");
            Assert.Equal("頁 12 & notes", encoded.ConvertFromBase64ToString());
            Assert.Equal("頁 12 & notes", System.Net.WebUtility.UrlEncode(encoded).ConvertFromBase64ToString());
            // Text_Length counts "ab" as 1 each and the CJK character as 2, for 4 in all.
            // GetIntegerValue reads 4 bytes from offset 0 in the order BitConverter wrote them on
            // this machine.
            Assert.Equal(4, eBook.Utility.Text.Text_Length("ab中"));
            Assert.Equal(7, BitConverter.GetBytes(7).GetIntegerValue(0, 4));

            // The byte 250 is included so a value above 127 must survive the trip through Base64
            // into the stream and back out as the same bytes.
            using (var file = new MemoryStream(new byte[] { 1, 2, 3, 250 }))
            {
                Stream back = Base64.GetStreamFromBase64String(Convert.ToBase64String(file.ToArray()));
                Assert.Equal(new byte[] { 1, 2, 3, 250 }, back.ToByteArray());
            }
        }

        [Fact]
        public void APostedNotificationReachesEachRegisteredObserverOnceUntilItIsRemoved()
        {
            // defaultCenter is one shared center, so registrations made here stay until they are
            // removed.
            var center = NotificationCenter.defaultCenter;
            object page = new object();
            int calls = 0;
            System.Collections.Generic.Dictionary<string, object> got = null;
            // The same observer registers twice for one name. calls reaches 1, not 101, so the
            // second registration is ignored and the first handler is the one that runs.
            center.registObserver(page, (s, p) => { calls++; got = p; }, "h10-Result");
            center.registObserver(page, (s, p) => calls += 100, "h10-Result");

            var args = new System.Collections.Generic.Dictionary<string, object> { { "page", 3 } };
            center.postNotification(this, "h10-Result", args);
            Assert.Equal(1, calls);
            // The handler receives the very dictionary that was posted, not a copy.
            Assert.Same(args, got);

            // removeAllObserver drops every registration of that observer, so the next post
            // reaches no handler and calls stays 1.
            center.removeAllObserver(page);
            center.postNotification(this, "h10-Result", args);
            Assert.Equal(1, calls);
        }

        [Fact]
        public void AnObserverThatRegistersAnotherWhileNotifiedDoesNotCutOffTheObserversAfterIt()
        {
            var center = NotificationCenter.defaultCenter;
            object first = new object(), second = new object(), joining = new object();
            var reached = new List<object>();
            // First registers joining while it is being notified. The post already running still
            // goes on to second but does not reach joining, so the observers to call are fixed
            // before dispatch starts.
            center.registObserver(first, (s, p) =>
            {
                reached.Add(first);
                center.registObserver(joining, (s2, p2) => reached.Add(joining), "PageJoined");
            }, "PageJoined");
            center.registObserver(second, (s, p) => reached.Add(second), "PageJoined");
            try
            {
                center.postNotification(this, "PageJoined", null);
                Assert.Equal(new[] { first, second }, reached);

                reached.Clear();
                center.postNotification(this, "PageJoined", null);
                // Joining is reached from the next post on, after the observers registered before
                // it.
                Assert.Equal(new[] { first, second, joining }, reached);
            }
            finally
            {
                // The center is shared by every test, so all three observers are removed even if
                // an assertion failed.
                center.removeAllObserver(first);
                center.removeAllObserver(second);
                center.removeAllObserver(joining);
            }
        }
            // The book's GlobalSetting.xml, as Config reads it on first use (a web start loads it first).
        static void ReadBookConfig(string setting)
        {
            // A null setting reads as a book without GlobalSetting.xml. LoadDefaultValue is
            // private, so it is reached by reflection; it reads PlayFunction.DocConfig into
            // Config's static fields, as Config does on first use.
            PlayFunction.DocConfig = setting == null ? null : XDocument.Parse("<GlobalSetting>" + setting + "</GlobalSetting>");
            typeof(Config).GetMethod("LoadDefaultValue", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        }

        [Fact]
        public void TheBooksConfigSetsTheReaderAndItsLanguageAndALearningStartTurnsSinglePagesOff()
        {
            XDocument configBefore = PlayFunction.DocConfig;
            AnswerHint hintBefore = PlayFunction.AnswerHintSwitch;
            CultureInfo cultureBefore = System.Threading.Thread.CurrentThread.CurrentUICulture;
            // Every static field of Config that is not a constant is saved, along with DocConfig,
            // the answer hint and the UI culture. LoadDefaultValue rewrites them program-wide, and
            // the finally block writes each saved value back.
            FieldInfo[] settings = typeof(Config).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral).ToArray();
            object[] settingsBefore = settings.Select(f => f.GetValue(null)).ToArray();
            try
            {
                // The learning launch mode is set before reading because it turns SinglePageTurn
                // to "0" even though the file says '1'.
                Config.SelectedLaunchMode = LaunchMode.Learning;
                // The player's options among them: an alignment by its name in any case, a size as
                // width,height; one not given keeps its default.
                ReadBookConfig("<Setting BookPathName='Books' BookXMLFileName='main.xml' Lang='zh-CHS' ShowClueDefault='0' SinglePageTurn='1' ThumbScale=''" +
                    " scrrenSyncVersion='1.6' ToolBarDefaultAlignment='bottom' DefaultTextobjectV3Size='300.5,200'/>");
                // BookXML joins BookPathName and BookXMLFileName with '/', and BookResourcePath
                // adds "Resource/" to BookPathName. The lower-case 'bottom' maps to
                // VerticalAlignment.Bottom, '300.5,200' splits on the comma into width and height,
                // and ShowClueDefault='0' hides answer hints. JumpViewDefaultMode, not given,
                // keeps "normal".
                Assert.Equal("Books/main.xml", Config.BookXML);
                Assert.Equal(1.6, Config.scrrenSyncVersion);
                Assert.Equal(VerticalAlignment.Bottom, Config.ToolBarDefaultAlignment);
                Assert.Equal(new Size(300.5, 200), Config.DefaultTextobjectV3Size);
                Assert.Equal("normal", Config.JumpViewDefaultMode);
                Assert.Equal("Books/Resource/", Config.BookResourcePath);
                Assert.Equal(AnswerHint.Hidden, PlayFunction.AnswerHintSwitch);
                Assert.Equal("0", Config.SinglePageTurn);
                Assert.Equal("Q", Config.TBBGC);

                // The start hands the language on to the strings the screens are bound to.
                var strings = new LanguageResource();
                string changed = null;
                strings.PropertyChanged += (s, e) => changed = e.PropertyName;
                // Config.Language comes from Lang='zh-CHS', and the UI culture set ends up named
                // zh-CN. The resource object raises PropertyChanged for Localization so that
                // bindings to its strings refresh.
                strings.ChangeCulture(Config.Language);
                Assert.Equal("zh-CN", System.Threading.Thread.CurrentThread.CurrentUICulture.Name);
                Assert.Equal("Localization", changed);

                // Without the file the reader keeps its own values.
                Config.SelectedLaunchMode = LaunchMode.Normal;
                // With no file and the normal launch mode, the built-in values stay: the book at
                // Book/index.xml and single-page turning on.
                ReadBookConfig(null);
                Assert.Equal("Book/index.xml", Config.BookXML);
                Assert.Equal("1", Config.SinglePageTurn);
            }
            finally
            {
                PlayFunction.DocConfig = configBefore;
                PlayFunction.AnswerHintSwitch = hintBefore;
                for (int i = 0; i < settings.Length; i++)
                    settings[i].SetValue(null, settingsBefore[i]);
                System.Threading.Thread.CurrentThread.CurrentUICulture = cultureBefore;
            }
        }

        [Fact]
        public void APicturesAddressFollowsWhereTheBookWasOpenedFromAndItsThumbnailComesFromTheThumbnailMaker()
        {
            Uri pageBefore = HtmlPage.Document.DocumentUri;
            string remoteBefore = Config.RemoteWebAddress, thumbBefore = Config.MakeThumbDynamicallyURL;
            Application app = Application.Current ?? new Application();
            try
            {
                // ApplicationRunningOn follows the scheme of the page's address: http gives
                // Platform and file gives LocalFile.
                HtmlPage.Document.DocumentUri = new Uri("http://books.example/maths/index.html");
                Config.RemoteWebAddress = "http://books.example/maths/";
                Config.MakeThumbDynamicallyURL = "http://books.example/thumb.ashx";
                Assert.Equal(LaunchFrom.Platform, Config.ApplicationRunningOn);
                // On the web a resource is RemoteWebAddress + "Resource/" + name. The thumbnail
                // address is MakeThumbDynamicallyURL with "?p=" and that full resource address
                // appended unescaped.
                Assert.Equal(new Uri("http://books.example/maths/Resource/p1.png"), Config.GetResourceURI("p1.png"));
                Assert.Equal("http://books.example/thumb.ashx?p=http://books.example/maths/Resource/p1.png", Config.GetThumbFilePathByName("p1.png"));
                Config.MakeThumbDynamicallyURL = "";
                // An empty thumbnail maker gives an empty thumbnail path instead of an address
                // with no host.
                Assert.Equal("", Config.GetThumbFilePathByName("p1.png"));

                HtmlPage.Document.DocumentUri = new Uri("file:///C:/Books/Maths/index.html");
                Assert.Equal(LaunchFrom.LocalFile, Config.ApplicationRunningOn);
                // From a local file, a resource path is the folder of the plug-in's Host.Source
                // followed by \Resource\ and the name.
                Assert.Equal(Path.GetDirectoryName(app.Host.Source.LocalPath) + "\\Resource\\p1.png", Config.GetResourceFilePathByName("p1.png"));
            }
            finally
            {
                HtmlPage.Document.DocumentUri = pageBefore;
                Config.RemoteWebAddress = remoteBefore;
                Config.MakeThumbDynamicallyURL = thumbBefore;
            }
        }

        [Fact]
        public void UserDataIsSavedInTheStoreAndReadBackAndARefusedWriteLeavesNothingBehind()
        {
            var store = GlobalSetting.eBookIsolatedStorage;
            // SaveTxtToFile replaces the file's content. Writing "" leaves an empty file that
            // reads back as "", not as a missing file.
            IsolatedStorageFileIO.SaveTxtToFile(store, "h10-profile.xml", "<User Name='頁 12'/>");
            Assert.Equal("<User Name='頁 12'/>", IsolatedStorageFileIO.GetFileContent(store, "h10-profile.xml"));
            IsolatedStorageFileIO.SaveTxtToFile(store, "h10-profile.xml", "");
            Assert.Equal("", IsolatedStorageFileIO.GetFileContent(store, "h10-profile.xml"));
            store.DeleteFile("h10-profile.xml");

            // A recorded video is copied in whole under a new name that keeps its extension.
            string video = Path.Combine(Path.GetTempPath(), "h10-clip.mp4");
            // The bytes follow i * 7 over 250000 positions, so a dropped, repeated or reordered
            // part of the copy would not compare equal.
            byte[] bytes = Enumerable.Range(0, 250000).Select(i => (byte)(i * 7)).ToArray();
            File.WriteAllBytes(video, bytes);
            // SaveFileToIsolatedstorage returns the name it chose in the store, which keeps the
            // source's .mp4 extension. The source file can be deleted at once because the store
            // holds its own copy.
            string saved = IsolatedStorageFileIO.SaveFileToIsolatedstorage(store, new FileInfo(video));
            File.Delete(video);
            Assert.EndsWith(".mp4", saved);
            using (var back = store.OpenFile(saved, FileMode.Open))
                Assert.Equal(bytes, back.ToByteArray());
            store.DeleteFile(saved);

            // The store refuses the write: nothing is left and the reader goes on.
            IsolatedStorageFileIO.SaveTxtToFile(store, "h10-missing/profile.xml", "<User/>");
            Assert.False(store.FileExists("h10-missing/profile.xml"));
        }

        [Fact]
        public void AFileAttachedFromALocalBookInInternetExplorerIsCopiedIntoItsResourceFolderByThePage()
        {
            Uri pageBefore = HtmlPage.Document.DocumentUri;
            SilverlightExecutingMode modeBefore = Config.ApplicationExecutingMode;
            try
            {
                // A file address plus the Ie executing mode are the conditions under which
                // TryToCopyToResourceFolder asks the page to copy.
                HtmlPage.Document.DocumentUri = new Uri("file:///C:/Books/Maths/index.html");
                Config.ApplicationExecutingMode = SilverlightExecutingMode.Ie;
                HtmlPage.Window.Functions["CopyFile"] = a => "t";
                int before = HtmlPage.Window.Invocations.Count;
                // The page's CopyFile receives the source and the destination chosen under the
                // book's folder, within Resource and with the extension kept. Its reply "t" means
                // copied, so that destination is returned.
                string copy = IO.TryToCopyToResourceFolder("C:\\Docs\\plan.pdf");
                var call = HtmlPage.Window.Invocations.Skip(before).Single(c => c.Key == "CopyFile");
                Assert.Equal("C:\\Docs\\plan.pdf", call.Value[0]);
                Assert.Equal(copy, call.Value[1]);
                Assert.StartsWith("C:\\Books\\Maths\\", copy);
                Assert.Contains("Resource", copy);
                Assert.EndsWith(".pdf", copy);

                // A copy the page refuses keeps the original; other browsers are not asked.
                HtmlPage.Window.Functions["CopyFile"] = a => "f";
                // The reply "f" makes the method return the source path unchanged, so callers keep
                // a usable address.
                Assert.Equal("C:\\Docs\\plan.pdf", IO.TryToCopyToResourceFolder("C:\\Docs\\plan.pdf"));
                Config.ApplicationExecutingMode = SilverlightExecutingMode.Chrome;
                before = HtmlPage.Window.Invocations.Count;
                // In Chrome mode no CopyFile call is made at all and the original path comes back.
                Assert.Equal("C:\\Docs\\plan.pdf", IO.TryToCopyToResourceFolder("C:\\Docs\\plan.pdf"));
                Assert.DoesNotContain(HtmlPage.Window.Invocations.Skip(before), c => c.Key == "CopyFile");
            }
            finally
            {
                // CopyFile is removed so later tests do not get this scripted reply.
                HtmlPage.Window.Functions.Remove("CopyFile");
                HtmlPage.Document.DocumentUri = pageBefore;
                Config.ApplicationExecutingMode = modeBefore;
            }
        }

        // The script calls the Flash player's page was handed since `before` (logging left out).
        static List<string> FlashCallsSince(int before)
        {
            // Each call is written as Key(arguments joined by commas). Log calls are dropped
            // because the page may log at any point.
            return HtmlPage.Window.Invocations.Skip(before).Where(c => c.Key != "Log")
                .Select(c => c.Key + "(" + string.Join(",", c.Value) + ")").ToList();
        }

        [Fact]
        public void TheFlashOnAPageIsPlacedLoadedPausedAndClearedThroughThePagesScript()
        {
            Application app = Application.Current ?? new Application();
            SilverlightExecutingMode modeBefore = Config.ApplicationExecutingMode;
            double heightBefore = app.Host.Content.ActualHeight;
            try
            {
                app.Host.Content.ActualHeight = 600;
                Config.ApplicationExecutingMode = SilverlightExecutingMode.Chrome;
                // AllowFlashStart and ClearFlashObjects put the shared state into a known start,
                // so only the calls below are counted.
                FlashSolution.AllowFlashStart();
                FlashSolution.ClearFlashObjects();
                int before = HtmlPage.Window.Invocations.Count;

                FlashSolution.SetFlashRectangle(1, 401, 301, 20, 100);
                // The repeated rectangle and the one with a NaN width add no calls: the expected
                // list holds just one size, one position and one showflash.
                FlashSolution.SetFlashRectangle(1, 401, 301, 20, 100);
                FlashSolution.SetFlashRectangle(1, double.NaN, 301, 20, 100);
                // Setting the source sends changeFlash twice, first with "a" and then with the
                // real source.
                FlashSolution.SetFlashSource(1, "Resource\\intro.swf");
                FlashSolution.TempHideAndStopAllFlash();
                FlashSolution.TempStoppedFlashGo(1);
                FlashSolution.ClearFlashObjects();
                // After ClearFlashObjects has stopped and hidden the movie, TempStoppedFlashGo
                // sends nothing, because the cleared object is no longer known.
                FlashSolution.TempStoppedFlashGo(1);

                Assert.Equal(new[] { "SetFlashSize(1,401,301)", "SetFlashPosition(1,20,-500)", "showflash(1)",
                    "changeFlash(a,1)", "changeFlash(Resource\\intro.swf,1)", "StopFlashMovie(1)", "hideflash(1)",
                    "PlayFlashMovie(1)", "showflash(1)", "StopFlashMovie(1)", "hideflash(1)" }, FlashCallsSince(before));
            }
            finally
            {
                Config.ApplicationExecutingMode = modeBefore;
                app.Host.Content.ActualHeight = heightBefore;
            }
        }

        [Fact]
        public void AnExamBookOpensWithTheDrawnNumberOfQuestionsFromItsRangeAndTheOtherPages()
        {
            XDocument exam = ReadingScreen.Book("cover", "q1", "q2", "q3", "end");
            // Counting the cover as 1, the range 2,3,4 names q1 to q3. Two of them are drawn
            // without repeats, and pages outside the range keep their places, so 5 - 3 + 2 = 4
            // pages with cover first and end last.
            exam.Root.Element("Project").Add(XElement.Parse("<BookInfoList><ExamInfo IsExam='1' RandomQuizRange='2,3,4' RandomQuizCount='2'/></BookInfoList>"));
            using ReadingScreen reading = new ReadingScreen(exam);
            var pages = reading.Project.ProcedureList.ProcedureSlice
                .Select(p => ((GeneralProcedureSlice)p).SliceIdentifier).ToList();

            Assert.Equal(4, pages.Count);
            Assert.Equal("cover", pages[0]);
            Assert.Equal("end", pages[3]);
            Assert.Equal(2, pages.Distinct().Count(p => p.StartsWith("q")));
        }

        [Fact]
        public void TheWordsOfAPageAreLoadedFromTheBooksTextLocationsAndCopiedByTheLinesSelected()
        {
            string textFile = Path.Combine(AppContext.BaseDirectory, "Book", "textlocation.xml");
            try
            {
                using (new ReadingScreen(ReadingScreen.Book("p1", "p2", "p3")))
                {
                    // With no textlocation.xml under Book, LoadTextInfo still marks the text as
                    // loaded but reports no text.
                    PlayFunction.TextController.LoadTextInfo();
                    Assert.True(PlayFunction.TextController.IsTextInfoLoaded);
                    Assert.False(PlayFunction.TextController.HasTextInfo);
                }

                Directory.CreateDirectory(Path.GetDirectoryName(textFile));
                // The file lists p2 before p1, so pages must be matched by SliceIdentifier and not
                // by order. p2's list sits inside a Page element and p1's directly under the
                // slice, and both are found. p1's empty TextPosition adds no word.
                File.WriteAllText(textFile,
                    "<EzSTEP><Project><ProcedureSliceList>" +
                    "<ProcedureSlice SliceIdentifier='p2'><Page><TextPositionList width='600' height='800' lleftX='0' lleftY='0'>" +
                    "<TextPosition left='10' top='100' width='20' height='20'>Two</TextPosition><TextPosition left='40' top='300' width='20' height='20'>lines</TextPosition></TextPositionList></Page></ProcedureSlice>" +
                    "<ProcedureSlice SliceIdentifier='p1'><TextPositionList width='600' height='900'><TextPosition left='10' top='50' width='20' height='20'>One</TextPosition><TextPosition/></TextPositionList></ProcedureSlice>" +
                    "<ProcedureSlice SliceIdentifier='p3'><TextPositionList/></ProcedureSlice>" +
                    "</ProcedureSliceList></Project></EzSTEP>");
                using ReadingScreen reading = new ReadingScreen(ReadingScreen.Book("p1", "p2", "p3"));
                PlayFunction.TextController.LoadTextInfo();
                Assert.True(PlayFunction.TextController.HasTextInfo);

                var first = (GeneralProcedureSlice)reading.Project.ProcedureList.ProcedureSlice[0];
                var second = (GeneralProcedureSlice)reading.Project.ProcedureList.ProcedureSlice[1];
                // The boundary takes its size from the list's width and height, with the origin at
                // 0,0 when lleftX and lleftY are absent.
                Assert.Equal(new Rect(0, 0, 600, 900), first.TextInfoBoundary);
                Assert.Equal("One", string.Concat(first.TextPositionInfo.Select(t => t.Text)));
                // Words come back in file order with no separator. For the range 50 to 200, "Two"
                // (top 100, height 20) is inside and "lines" (top 300) is outside.
                Assert.Equal("Twolines", second.GetTextInHeightRange(0, 800));
                Assert.Equal("Two", second.GetTextInHeightRange(50, 200));
            }
            finally
            {
                // The file is deleted even on failure, because other tests open the same Book
                // folder and expect no text file there.
                File.Delete(textFile);
            }
        }

        [Fact]
        public void APageMissingFromTheBooksTextLocationsLeavesTheWordsOfTheOtherPagesLoaded()
        {
            string textFile = Path.Combine(AppContext.BaseDirectory, "Book", "textlocation.xml");
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(textFile));
                File.WriteAllText(textFile,
                    "<EzSTEP><Project><ProcedureSliceList>" +
                    "<ProcedureSlice SliceIdentifier='p2'><TextPositionList width='600' height='800'><TextPosition left='10' top='100' width='20' height='20'>Two</TextPosition></TextPositionList></ProcedureSlice>" +
                    "</ProcedureSliceList></Project></EzSTEP>");
                using ReadingScreen reading = new ReadingScreen(ReadingScreen.Book("p1", "p2"));
                PlayFunction.TextController.LoadTextInfo();
                Assert.True(PlayFunction.TextController.HasTextInfo);

                var first = (GeneralProcedureSlice)reading.Project.ProcedureList.ProcedureSlice[0];
                var second = (GeneralProcedureSlice)reading.Project.ProcedureList.ProcedureSlice[1];
                // A page the file does not name gets an empty word list, not null, and its absence
                // stops neither the loading nor the other pages.
                Assert.Empty(first.TextPositionInfo);
                Assert.Equal("Two", second.GetTextInHeightRange(0, 800));
            }
            finally
            {
                File.Delete(textFile);
            }
        }

        // The reader's notes on the meeting hub: every page goes to the page's script with the
        // strokes the reader drew (not the book's own), the files the notes refer to and the book.
        [Fact]
        public void TheReadersNotesGoToTheMeetingHubWithTheirFilesAndTheBooksIdentifier()
        {
            try
            {
                using ReadingScreen reading = new ReadingScreen(ReadingScreen.Book("p1", "p2", "p3"));
                DefaultProject book = reading.Project;
                foreach (int page in new[] { 1, 2 })
                {
                    // Pages 1 and 2 each get a finished two-point stroke, but only page 1's is
                    // marked as the reader's own drawing.
                    var stroke = new BrushObjectV2(new Polyline());
                    stroke.AddPoint(new Point(10, 10));
                    stroke.AddPoint(new Point(60, 30));
                    stroke.EndDraw();
                    stroke.IsUserDrawing = page == 1;
                    ((DefaultMotherboard)book.ProcedureList.ProcedureSlice[page].Motherboard).Children.Add(stroke);
                }
                NoteSourceLoader.NoteLoader.AddSource("h10-photo.png", new byte[] { 1, 2, 3 });
                int before = HtmlPage.Window.Invocations.Count;

                // The upload goes through the page's uploadNoteXml with the note XML first and the
                // book's identifier second.
                NoteUtility.Instance.StartUploadNoteByMeetingHub("ebook");

                var upload = HtmlPage.Window.Invocations.Skip(before).Single(c => c.Key == "uploadNoteXml");
                Assert.Equal("plain-book", upload.Value[1]);
                XElement note = XElement.Parse((string)upload.Value[0]);
                // Each note source is listed by name with its bytes as Base64, so the page
                // receives the file's content along with the strokes.
                Assert.Contains(note.Element("SourceDataList").Elements(), d => (string)d.Attribute("XFileName") == "h10-photo.png" && (string)d.Attribute("XFileNameBase64") == "AQID");
                var pages = note.Element("ProcedureSliceList").Elements("ProcedureSlice").ToList();
                Assert.Equal(new[] { "0", "1", "2" }, pages.Select(p => (string)p.Attribute("page")));
                // Every page of the book gets a ProcedureSlice with its 0-based index, even when
                // it has no notes. The counts 0, 1, 0 show that page 2's stroke, the book's own,
                // is left out.
                Assert.Equal(new[] { 0, 1, 0 }, pages.Select(p => p.Element("UserCreateObjectList").Elements("UserCreateObject").Count()));
                Assert.Equal("Dorsatro.AddIns.Whiteboard.BrushObjectFormatter", (string)pages[1].Descendants("UserCreateObject").Single().Attribute("FormatterType"));
            }
            finally
            {
                // NoteLoader is shared, so the added source is removed even if an assertion
                // failed.
                NoteSourceLoader.NoteLoader.NoteSourceDictionary.Remove("h10-photo.png");
            }
        }

        // The book zoomed to twice its size (its page laid out 400 by 600, so 800 by 600 on one
        // page): a view pushed past an edge is brought back to it, and the other screens are told
        // where the view now shows, in book sizes from the top left (with the zoom itself from
        // sync version 1.6).
        [Fact]
        public void AZoomedViewPushedPastTheBooksEdgeIsBroughtBackAndTheOtherScreensAreToldWhereItShows()
        {
            double syncBefore = Config.scrrenSyncVersion;
            try
            {
                using ReadingScreen reading = new ReadingScreen();
                // The stand-in lays nothing out: the page gets the size the layout would give it.
                Canvas page = ((SinglePagePlayControlBase)PlayFunction.PlayController).CanvasLeft;
                page.Width = 400;
                page.Height = 600;
                ((Slider)CalvaVo.ToolBar.FindName("Slider")).Value = 2;
                // The view the screen moves (its grid under the book), pushed right.
                Grid moved = ((Panel)reading.Screen.Content).Children.OfType<Grid>().First().Children.OfType<Grid>().Single();
                var view = (TranslateTransform)moved.RenderTransform;
                view.X = 600;
                int before = HtmlPage.Window.Invocations.Count;

                new ZoomUtility().CheckAndCorrectCurrentShifValue(view, CalvaVo.ToolBar);
                view.X = 0;
                view.Y = -500;
                // The sync version is raised only before the second check. The first message is
                // therefore the older shft form without the zoom, and the later ones are scsh, led
                // by the zoom 2.
                Config.scrrenSyncVersion = 1.6;
                new ZoomUtility().CheckAndCorrectCurrentShifValue(view, CalvaVo.ToolBar);
                view.Y = -150;
                // Y = -500 and Y = -150 report vertical places 1 and 0.75, so the message follows
                // where the corrected view actually shows.
                new ZoomUtility().CheckAndCorrectCurrentShifValue(view, CalvaVo.ToolBar);

                Assert.Equal(new[] { "shft {0,0.5}", "scsh 2;{0.5,1}", "scsh 2;{0.5,0.75}" }, ReadingScreen.PageActionsSince(before).Select(a => string.Join(" ", a)));
            }
            finally
            {
                // The sync version is a shared Config value, so it is restored even if the test
                // fails.
                Config.scrrenSyncVersion = syncBefore;
            }
        }

        // The shared BookUtility, made by a new plug-in as it reads the book (before the screen
        // exists), gives the size of the book on the screen opened after it.
        [Fact]
        public void TheSharedBookUtilityMeasuresTheBookOnTheScreenOpenedAfterIt()
        {
            // Clearing the private _instance by reflection makes the next use build a new
            // BookUtility, as a new plug-in does while it reads the book, before the screen
            // exists.
            typeof(BookUtility).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            using ReadingScreen reading = new ReadingScreen();
            Canvas page = ((SinglePagePlayControlBase)PlayFunction.PlayController).CanvasLeft;
            page.Width = 400;
            page.Height = 600;

            // With the page laid out at 400 by 600, the reported book size is 800 by 600, twice
            // the page's width. The utility made earlier therefore measures the screen opened
            // after it.
            Assert.Equal(new Size(800, 600), BookUtility.Instance.GetCurrentBookSize());
        }

        // The left button pressed and let go over an element, as the plug-in reports it there.
        static void Down(UIElement element, double x, double y)
        {
            element.ReportMouseLeftButtonDown(new MouseButtonEventArgs(new Point(x, y)));
        }

        static void Up(UIElement element, double x, double y)
        {
            element.ReportMouseLeftButtonUp(new MouseButtonEventArgs(new Point(x, y)));
        }

        [Fact]
        public void ASecondClickInTheSamePlaceIsADoubleClickAndOnlyAShortPressIsAClick()
        {
            var icon = new Image();
            var clicks = new List<string>();
            var extender = new DoubleClickExtender(icon, 300);
            extender.SingleClick += (s, e) => clicks.Add("single");
            extender.DoubleClick += (s, e) => clicks.Add("double");

            Down(icon, 100, 100);
            Up(icon, 100, 100);
            // The second press is 5 and 4 away from the first and its release 10 and 12 away, yet
            // it still counts as the same place, so a double click follows the single one.
            Down(icon, 105, 104);
            Up(icon, 110, 112);
            Assert.Equal(new[] { "single", "double" }, clicks);

            clicks.Clear();
            Down(icon, 100, 100);
            Up(icon, 100, 100);
            // A second click 20 to the side is not a double click, and within the test it raises
            // no second single click either.
            Down(icon, 120, 100);
            Up(icon, 120, 100);
            Assert.Equal(new[] { "single" }, clicks);

            // A window's close button closes on a short click only, once, even if added twice.
            var close = new Button();
            int closed = 0;
            var click = new ClickHelper(close);
            // The two handlers are separate delegates, yet closed reaches only 1 after the whole
            // sequence.
            click.AddClick(() => closed++);
            click.AddClick(() => closed++);
            Down(close, 5, 5);
            Up(close, 5, 5);
            // A release with no press before it does not count as a click.
            Up(close, 5, 5);
            Down(close, 5, 5);
            // The press held for 250 milliseconds is too long to count as a click, so the close
            // does not run again.
            System.Threading.Thread.Sleep(250);
            Up(close, 5, 5);
            Assert.Equal(1, closed);
        }
    }
}
