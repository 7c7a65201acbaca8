using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using eBook.Utility;
using eBook.Utility.PathAnimation;
using eBook.Sync;
using SocketLibrary;
using Xunit;

namespace eBook.Tests
{
    // The utilities the rest of the program rests on (Utility, Sync), used as their callers use them.
    public class UtilityTests
    {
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
            Assert.False(security.TryDecrypt(withPassword, "pw-2", out plain));
            Assert.Equal(string.Empty, plain);
        }

        [Fact]
        public void DecryptingTextThatIsNotACipherGivesAnEmptyStringInsteadOfThrowing()
        {
            Assert.Equal(string.Empty, new Security().Decrypt("not base64 at all"));
        }

        [Fact]
        public void TheBookLockIsReadWithTheKeyAndIvBytesAsGiven()
        {
            string key = "0123456789abcdef0123456789abcdef";
            string iv = "89abcdef01234567";
            string cipher;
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
            var project = XElement.Parse("<Project Version=\"1.5\"><Version>1.6</Version></Project>");

            Assert.Equal("1.6", project.GetSpecifiedXMLnodeValue("Version"));
            Assert.Equal("x", XElement.Parse("<Project Identifier=\"x\"/>").GetSpecifiedXMLnodeValue("Identifier"));
            Assert.Equal("", project.GetSpecifiedXMLnodeValue("OperationRecordVersion"));
        }

        [Fact]
        public void AnAttributeIsAddedOrReplacedAndCopiedOnlyWhenTheSourceHasIt()
        {
            var saved = new XElement("UserCreateObject", new XAttribute("FormatterType", "old"));

            saved.AddAttribute("FormatterType", "keep", false);
            Assert.Equal("old", saved.Attribute("FormatterType").Value);
            saved.AddAttribute("FormatterType", "new");
            Assert.Equal("new", saved.Attribute("FormatterType").Value);

            var from = new XElement("a", new XAttribute("Width", "10"));
            var to = new XElement("b", new XAttribute("Height", "5"));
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

            byte[] frame = eBook.Sync.Text.CombineByteArrays(header, type, body);
            Assert.Equal(13, frame.Length);
            Assert.Equal(body, eBook.Sync.Text.SubArray(frame, 8, 5));

            byte[] wire = eBook.Sync.Text.HostToNetworkOrder(1.5);
            Assert.Equal(0x3F, wire[0]);
            Assert.Equal(1.5, eBook.Sync.Text.NetworkToHostOrder(wire));
        }

        [Fact]
        public void AResourceIsFoundOnTheNearestParentBeforeTheApplication()
        {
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

            Assert.Same(story, message.TryFindResource("showNhide"));
            Assert.Same(appStory, message.TryFindResource("h10-only-in-app"));
            Assert.Null(message.TryFindResource("h10-missing"));
        }

        [Fact]
        public void ATransformGivesItsAffineMatrixAndSkewIsRefused()
        {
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

            Assert.Throws<Exception>(() => TransformHelper.GetTransformValue(new SkewTransform()));
        }
            [Fact]
        public void AScreenSyncCommandSentAsBytesIsReadBackWithItsDataAndTheSendersName()
        {
            var sent = new DataPackageFormat(EnumData.MessageDataType.messageDataTypeScreenSyncMessage,
                (int)EnumData.ScreenSyncMessage.screenSyncMessageJumpPage, "12");
            sent.Uid = "teacher";

            byte[] wire = sent.ToBytes();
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
            byte[] wire = new DataPackageFormat("{\"book\":\"Maths\"}").ToBytes();
            var received = new DataPackageFormat();
            received.FillData(wire.Skip(4).ToArray());
            Assert.Equal("{\"book\":\"Maths\"}", received.BookSyncMessageStr);
            Assert.Equal((int)EnumData.MessageDataType.messageDataTypeBookSyncMessage, received.MessageDataType);

            var cut = new DataPackageFormat();
            cut.FillData(wire.Skip(4).Take(wire.Length - 6).ToArray());
            Assert.Null(cut.BookSyncMessageStr);
        }

        [Fact]
        public void TextAndImagesRoundTripThroughBase64()
        {
            string encoded = eBook.Utility.Text.ToBase64String("頁 12 & notes");
            Assert.Equal("頁 12 & notes", encoded.ConvertFromBase64ToString());
            Assert.Equal("頁 12 & notes", System.Net.WebUtility.UrlEncode(encoded).ConvertFromBase64ToString());
            Assert.Equal(4, eBook.Utility.Text.Text_Length("ab中"));
            Assert.Equal(7, BitConverter.GetBytes(7).GetIntegerValue(0, 4));

            using (var file = new MemoryStream(new byte[] { 1, 2, 3, 250 }))
            {
                Stream back = Base64.GetStreamFromBase64String(Convert.ToBase64String(file.ToArray()));
                Assert.Equal(new byte[] { 1, 2, 3, 250 }, back.ToByteArray());
            }
        }

        [Fact]
        public void APostedNotificationReachesEachRegisteredObserverOnceUntilItIsRemoved()
        {
            var center = NotificationCenter.defaultCenter;
            object page = new object();
            int calls = 0;
            System.Collections.Generic.Dictionary<string, object> got = null;
            center.registObserver(page, (s, p) => { calls++; got = p; }, "h10-Result");
            center.registObserver(page, (s, p) => calls += 100, "h10-Result");

            var args = new System.Collections.Generic.Dictionary<string, object> { { "page", 3 } };
            center.postNotification(this, "h10-Result", args);
            Assert.Equal(1, calls);
            Assert.Same(args, got);

            center.removeAllObserver(page);
            center.postNotification(this, "h10-Result", args);
            Assert.Equal(1, calls);
        }
    }
}
