/*
 * Builds and parses the binary packets that devices exchange for screen and book synchronization.
 * A packet is a run of blocks: a 4-byte length that counts the block's own 8-byte header, a 4-byte
 * message type, then the payload, with integers in network byte order. ToBytes writes such blocks
 * behind a 4-byte total-length prefix. FillData expects the blocks to start at offset 0 and copies
 * each known payload into the matching field. The constructors and SetSynScreenCommandPac decide
 * what ToBytes sends, and isContainSynCommand chooses between the command layout and the plain
 * string messages.
 */
#region 引用
using System;
using System.Net;

using System.Linq;

using System.Windows.Controls;

using eBook.Utility;

#endregion

namespace eBook.Sync
{
    #region DataPackageFormat类
    /// <summary>
    /// DataPackageFormat类作用：
    /// 设备之间通讯的数据包(Byte[] Array)的格
    /// 帮助类
    /// 1.00
    ///     a.添加了SyncScreenCommand功能.
    ///     b.更改bookPage类
    ///     
    /// </summary>
    public class DataPackageFormat
    {
        public const string ForamtVersion = "1.1";

        /// <summary>
        /// Stays -1 until FillData meets an InstructionSerialNumber block; it is exposed as
        /// IncWaterflowNumber.
        /// </summary>
        private int incWaterflowNumber = -1;

        /// <summary>
        /// setuid comes only from a SetUID block, while uid comes from a UID block or the Uid
        /// setter; only uid is written back out by ToBytes.
        /// </summary>
        private string setuid = string.Empty;
        private string uid = string.Empty;

        private string bookname = string.Empty;

        /// <summary>
        /// -1 means no command type has been set yet; ToString prints "noSynCMD" in its place when
        /// isContainSynCommand is false.
        /// </summary>
        public int syncScreenCommandType = -1;

        /// <summary>
        /// Starts as an empty array rather than null; FillData and SetSynScreenCommandPac replace
        /// it with a new array.
        /// </summary>
        public byte[] syncScreenCommandData = new byte[0];

        public string BookSyncMessageStr;

        public string ApplicationSyncMessageStr;

        /// <summary>
        /// Each message string below has a matching public byte array. FillData sets both from the
        /// same payload, but ToBytes sends only BookVersionStringByte and
        /// ScreenshotImageStringByte. A sender must therefore fill those two arrays as well as
        /// their strings.
        /// </summary>
        private string bookPage;
        public byte[] BookPageByte;

        private string animationsString;
        public byte[] AnimationsStringByte;

        private string scalAndScrollMotherBoardString;
        public byte[] ScalAndScrollMotherBoardStringByte;

        private string pageNoteString;
        public byte[] PageNoteStringByte;

        private string bookNoteString;
        public byte[] BookNoteStringByte;

        private string browserURLString;
        public byte[] BrowserURLStringByte;

        private string browserScrollString;
        public byte[] BrowserScrollStringByte;

        private string bookVersionString;
        public byte[] BookVersionStringByte;

        private string screenshotImageString;
        public byte[] ScreenshotImageStringByte;

        /// <summary>
        /// Stays -1 unless an ErrorCode block is parsed.
        /// </summary>
        public int errorCode = -1;

        private bool isContainSynCommand = false;

        /// <summary>
        /// The type code ToBytes writes on its outer or single block. After FillData it holds the
        /// type of the last block parsed, not the first.
        /// </summary>
        public int MessageDataType = 0; //byte[] array的类型

        /// <summary>
        /// An empty package. ToBytes on it writes an outer block with only its 8-byte header,
        /// followed by any UID, version or screenshot blocks set later.
        /// </summary>
        public DataPackageFormat() {
            this.isContainSynCommand = false;
        }

        /// <summary>
        /// 初始化SyncScreenCommand
        /// </summary>
        /// <param name="themessageDataType">消息的类型</param>
        /// <param name="syncCMDType">SyncScreenCommand类型</param>
        /// <param name="dataobj">SyncScreenCommand类型的数据(string或byte[] array)</param>
        public DataPackageFormat(EnumData.MessageDataType themessageDataType, int syncCMDType, object dataobj)
        {
            // The message type goes on the outer block and syncCMDType on the inner command block,
            // which ToBytes nests inside the outer one.
            this.MessageDataType = (int)themessageDataType;
            SetSynScreenCommandPac(syncCMDType, dataobj);
        }

        /// <summary>
        /// 初始化书信息同步消息
        /// </summary>
        /// <param name="Params">书信息同步消息</param>
        public DataPackageFormat(string Params)
        {
            // ToBytes sends this string as one block and returns early, so no UID, version or
            // screenshot block follows it.
            this.MessageDataType = (int)EnumData.MessageDataType.messageDataTypeBookSyncMessage;
            this.BookSyncMessageStr = Params;
        }

        public DataPackageFormat(string Params, bool isApplicationMsg)
        {
            // The bool only selects this overload and its value is never read. The message goes
            // out the same way as a book sync message, typed ApplicationSyncMessage, provided
            // BookSyncMessageStr is empty.
            this.MessageDataType = (int)EnumData.MessageDataType.messageDataTypeApplicationSyncMessage;
            ApplicationSyncMessageStr = Params;
        }

        #region 方法
        /// <summary>
        /// 收到整个包以后，分解数据包
        /// </summary>
        /// <param name="packages"></param>
        public void FillData(byte[] packages)
        {
            // Each pass reads one block from the front of packages, handles it by type and drops
            // it. The loop ends when the array is empty or the next header is unusable. A later
            // block overwrites the fields set by an earlier block of the same kind.
            int curIndex = 0;
            //1.0 循环读出数据包
            while (packages.Length > 0)
            {
                Byte[] cmdData;
                int cmdLength;
                int cmdPackageType;

                // Parsing stops quietly when fewer than 8 bytes remain, so a trailing partial
                // header is dropped.
                if (packages.Length < 8) //剩余数据不足一个消息头
                    break;

                cmdLength = IPAddress.NetworkToHostOrder(Utility.Text.GetIntegerValue(packages, 0, 4));//命令按照字节读出长度
                cmdPackageType = IPAddress.NetworkToHostOrder(Utility.Text.GetIntegerValue(packages, 4, 4));//命令的类型

                // A length below 8 or beyond the bytes left ends parsing, which discards that
                // block and everything after it. Example: with 20 bytes left and a header length
                // of 12, one 12-byte block is handled and 8 bytes remain for the next pass.
                if (cmdLength < 8 || cmdLength > packages.Length) //长度必须包含消息头且不超过剩余数据
                    break;

                // cmdData still includes the header; each case skips its first 8 bytes to reach
                // the payload.
                cmdData = Text.SubArray(packages, 0, cmdLength);

                // packages is reassigned to a new, shorter array on each pass, so the caller's
                // array is left untouched.
                packages = packages.Skip(cmdLength).ToArray(); //去掉已经读完的命令数据


                curIndex += cmdLength;
                
                this.MessageDataType = cmdPackageType;

                System.Diagnostics.Debug.WriteLine("cmdPackageType:" + cmdPackageType);

                switch (cmdPackageType)
                {
                    case (int)EnumData.MessageDataType.messageDataTypeScreenSyncMessage: //包装后的一个屏幕同步指令
                        // A screen sync payload holds a nested command block, with the inner
                        // length at offset 0 and the inner command type at offset 4. This is the
                        // same nesting that ToBytes writes on its command path.
                        byte[] tempaa = cmdData.Skip(8).ToArray(); //去掉消息头
                        //1.1防止数据格式时处理.SyncScreenCmd
                        this.syncScreenCommandType = IPAddress.NetworkToHostOrder(Utility.Text.GetIntegerValue(tempaa, 4, 4));
                        int tempiaa = IPAddress.NetworkToHostOrder(Utility.Text.GetIntegerValue(tempaa, 0, 4));
                        // An inner length of exactly 8 means no data; otherwise every byte after
                        // the inner header becomes the data. Example: a 13-byte payload whose
                        // inner length is 13 yields 5 data bytes, while an inner length of 8
                        // yields an empty array.
                        this.syncScreenCommandData = (tempiaa == 8) ? new byte[] { } : tempaa.Skip(8).ToArray();


                        // Marks the object as carrying a command, which IsContainSynCommand
                        // exposes and ToBytes follows if this object is sent on.
                        this.isContainSynCommand = true;
                        break;
                    case (int)EnumData.MessageDataType.messageDataTypeBookName:
                        this.bookname = Text.ConvertToString(cmdData.Skip(8).ToArray());
                        break;
                    case (int)EnumData.MessageDataType.messageDataTypeSetUID :
                        this.setuid = Text.ConvertToString(cmdData.Skip(8).ToArray());
                        break;
                    case (int)EnumData.MessageDataType.messageDataTypeErrorCode :
                        byte[] tempbb = cmdData.Skip(8).ToArray();
                        // Only the first 4 payload bytes are read, as a network-order integer.
                        errorCode = IPAddress.NetworkToHostOrder(Utility.Text.GetIntegerValue(tempbb, 0, 4));
                        break;
                    case (int)EnumData.MessageDataType.messageDataTypeInstructionSerialNumber :
                        byte[] tempcc = cmdData.Skip(8).ToArray();
                        this.incWaterflowNumber = IPAddress.NetworkToHostOrder(Utility.Text.GetIntegerValue(tempcc, 0, 4));

                        System.Diagnostics.Debug.WriteLine("DataTypeInstructionSerialNumber:" + incWaterflowNumber);

                        break;
                    case (int)EnumData.MessageDataType.messageDataTypeBookSyncMessage :
                        byte[] tempdd = cmdData.Skip(8).ToArray();
                        this.BookSyncMessageStr = Text.ConvertToString(tempdd);
                        break;
                    case (int)EnumData.MessageDataType.messageDataTypeApplicationSyncMessage:
                        byte[] tempff = cmdData.Skip(8).ToArray();
                        ApplicationSyncMessageStr = Text.ConvertToString(tempff);
                        break;
                    case (int)EnumData.MessageDataType.messageDataTypeUID :
                        this.Uid = Text.ConvertToString(cmdData.Skip(8).ToArray());
                        break;
                    case (int)EnumData.MessageDataType.messageDataTypeBookPageIndex :
                        // Book page blocks keep both the decoded string and the raw payload bytes.
                        // The animation, motherboard, note, browser, version and screenshot blocks
                        // below use the same pairing.
                        this.BookPage = Text.ConvertToString(cmdData.Skip(8).ToArray());
                        this.BookPageByte = cmdData.Skip(8).ToArray();
                        break;
                    case (int)EnumData.MessageDataType.messageDataTypeBrowserSyncMessage :
                        byte[] tempee = cmdData.Skip(8).ToArray();
                        // Browser sync blocks carry the same nested command layout as screen sync
                        // blocks and are decoded the same way.
                        this.syncScreenCommandType = IPAddress.NetworkToHostOrder(Utility.Text.GetIntegerValue(tempee, 4, 4));
                        int tempie = IPAddress.NetworkToHostOrder(Utility.Text.GetIntegerValue(tempee, 0, 4));
                        this.syncScreenCommandData = (tempie == 8) ? new byte[] { } : tempee.Skip(8).ToArray();

                        
                        this.isContainSynCommand = true;
                        break;
                    case (int)EnumData.MessageDataType.messageDataTypePlayedAnimations:
                        this.AnimationsString = Text.ConvertToString(cmdData.Skip(8).ToArray());
                        this.AnimationsStringByte = cmdData.Skip(8).ToArray();
                        break;
                    case (int)EnumData.MessageDataType.messageDataTypeScalAndScrollMotherBoard:
                        this.ScalAndScrollMotherBoardString = Text.ConvertToString(cmdData.Skip(8).ToArray());
                        this.ScalAndScrollMotherBoardStringByte = cmdData.Skip(8).ToArray();
                        break;
                    case (int)EnumData.MessageDataType.messageDataTypePageNote:
                        this.PageNoteString = Text.ConvertToString(cmdData.Skip(8).ToArray());
                        this.PageNoteStringByte = cmdData.Skip(8).ToArray();
                        break;
                    case (int)EnumData.MessageDataType.messageDataTypeBookNote:
                        this.BookNoteString = Text.ConvertToString(cmdData.Skip(8).ToArray());
                        this.BookNoteStringByte = cmdData.Skip(8).ToArray();
                        break;
                    case (int)EnumData.MessageDataType.messageDataTypeBrowserURL:
                        this.BrowserURLString = Text.ConvertToString(cmdData.Skip(8).ToArray());
                        this.BrowserURLStringByte = cmdData.Skip(8).ToArray();
                        break;
                    case (int)EnumData.MessageDataType.messageDataTypeBrowserScroll:
                        this.BrowserScrollString = Text.ConvertToString(cmdData.Skip(8).ToArray());
                        this.BrowserScrollStringByte = cmdData.Skip(8).ToArray();
                        break;
                    case (int)EnumData.MessageDataType.messageDataTypeBookVersion :
                        this.BookVersionString = Text.ConvertToString(cmdData.Skip(8).ToArray());
                        this.BookVersionStringByte = cmdData.Skip(8).ToArray();
                        break;
                    case (int)EnumData.MessageDataType.messageDataTypeScreenshotImage :
                        this.ScreenshotImageString = Text.ConvertToString(cmdData.Skip(8).ToArray());
                        this.ScreenshotImageStringByte = cmdData.Skip(8).ToArray();
                        break;
                    // Both target variants share this decoder and the nested layout; which of them
                    // arrived shows only in MessageDataType.
                    case (int)EnumData.MessageDataType.messageDataTypeSynScreenCommandBooknameAsTarget:
                    case (int)EnumData.MessageDataType.messageDataTypeSynScreenCommandUidAsTarget:
                        byte[] tempff1 = cmdData.Skip(8).ToArray();
                        this.syncScreenCommandType = IPAddress.NetworkToHostOrder(Utility.Text.GetIntegerValue(tempff1, 4, 4));
                        int tempif = IPAddress.NetworkToHostOrder(Utility.Text.GetIntegerValue(tempff1, 0, 4));
                        this.syncScreenCommandData = (tempif == 8) ? new byte[] { } : tempff1.Skip(8).ToArray();

                        isContainSynCommand = true;
                        break;
                    // Congestion commands also use the nested command layout.
                    case (int)EnumData.MessageDataType.messageDataTypeSynScreenCommandCongestion:
                        byte[] tempgg = cmdData.Skip(8).ToArray();
                        this.syncScreenCommandType = IPAddress.NetworkToHostOrder(Utility.Text.GetIntegerValue(tempgg, 4, 4));
                        int tempig = IPAddress.NetworkToHostOrder(Utility.Text.GetIntegerValue(tempgg, 0, 4));
                        this.syncScreenCommandData = (tempig == 8) ? new byte[] { } : tempgg.Skip(8).ToArray();

                        isContainSynCommand = true;
                        break;

                    // Heartbeats carry nothing to store; like unknown types, the block is consumed
                    // and parsing moves on.
                    case (int)EnumData.MessageDataType.messageDataTypeSynScreenHeart:
                        break;

                    default :
                        break;
                }
            }

        }

        /// <summary>
        /// 组建Command的数据包
        /// </summary>
        /// <param name="cmdtype">Command命令的类型</param>
        /// <param name="dataarray">Command命令的数据</param>
        /// <returns></returns>
        public byte[] GetCommandPackage(int cmdtype, byte[] dataarray)
        {
            // Builds one block of length, type and data. Example: 5 data bytes give a length field
            // of 13 and a 13-byte result. A null array counts as zero length, so its length field
            // is 8.
            byte[] result = new byte[0];

            byte[] cmdTypeByte = Text.ConvertIntToByteArray(IPAddress.HostToNetworkOrder(cmdtype));
            byte[] cmdLengthByte;
            int cmdLength = 0;

            cmdLength = ((dataarray == null) ? 0 : dataarray.Length) + 8; //8是数据类型和数据长度的值
            cmdLengthByte = Text.ConvertIntToByteArray(IPAddress.HostToNetworkOrder(cmdLength));

            result = Text.CombineByteArrays(cmdLengthByte, cmdTypeByte, dataarray);

            return result;
        }

        /// <summary>
        /// 组建数据包
        /// </summary>
        /// <returns></returns>
        public byte[] ToBytes()
        {
            // Three layouts come out of here. With a command set, the command block becomes the
            // payload of an outer block typed MessageDataType. Otherwise a non-empty book sync
            // string, or failing that an application sync string, is sent as a single block. With
            // none of these, the outer block has an empty payload. Only the command and empty
            // layouts get the optional UID, version and screenshot blocks. Every layout gets the
            // 4-byte total length in front.
            byte[] result = new byte[0];


            byte[] eachData = new byte[0];
            byte[] returnData = new byte[0];

            if (IsContainSynCommand)
            {
                // Example: 5 data bytes make a 13-byte command block. The outer header below turns
                // it into 21 bytes, and with no optional blocks the total prefix reads 25.
                eachData = GetCommandPackage(this.SyncScreenCommandType, this.SyncScreenCommandData);
            }
            else {
                if (!string.IsNullOrEmpty(this.BookSyncMessageStr))
                {
                    #region 组建书信息同步包
                    byte[] temp = Text.ToByteArray(this.BookSyncMessageStr); //转换字符串到byte[] array

                    int temp1 = temp.Length + 8;
                    byte[] temp2 = Text.ConvertIntToByteArray(IPAddress.HostToNetworkOrder(temp1));

                    int temp3 = this.MessageDataType;
                    byte[] temp4 = Text.ConvertIntToByteArray(IPAddress.HostToNetworkOrder(temp3));

                    eachData = Text.CombineByteArrays(temp2, temp4, temp);//数据块

                    // The total counts the 4-byte prefix itself: a 10-byte string gives an 18-byte
                    // block and a total of 22.
                    int totalLength = eachData.Length + 4;// 4 是指前面4个Byte是包的总长度

                    byte[] temp5 = Text.ConvertIntToByteArray(IPAddress.HostToNetworkOrder(totalLength));//总长度的包

                    returnData = Text.CombineByteArrays(temp5, eachData); //数据包

                    result = returnData;
                    #endregion
                    return result;
                }
                else if (!string.IsNullOrEmpty(ApplicationSyncMessageStr))
                {
                    #region 组建应用信息同步包
                    byte[] temp = Text.ToByteArray(this.ApplicationSyncMessageStr); //转换字符串到byte[] array

                    int temp1 = temp.Length + 8;
                    byte[] temp2 = Text.ConvertIntToByteArray(IPAddress.HostToNetworkOrder(temp1));

                    int temp3 = this.MessageDataType;
                    byte[] temp4 = Text.ConvertIntToByteArray(IPAddress.HostToNetworkOrder(temp3));

                    eachData = Text.CombineByteArrays(temp2, temp4, temp);//数据块

                    int totalLength = eachData.Length + 4;// 4 是指前面4个Byte是包的总长度

                    byte[] temp5 = Text.ConvertIntToByteArray(IPAddress.HostToNetworkOrder(totalLength));//总长度的包

                    returnData = Text.CombineByteArrays(temp5, eachData); //数据包

                    result = returnData;
                    #endregion
                    return result;
                } 
            }

            // Wraps whatever eachData holds, either the command block or nothing, in an outer
            // block of type MessageDataType.
            int temp3a = eachData.Length + 8;
            byte[] temp2a = Text.ConvertIntToByteArray(IPAddress.HostToNetworkOrder(temp3a));
            int temp4a = this.MessageDataType;
            byte[] temp5a = Text.ConvertIntToByteArray(IPAddress.HostToNetworkOrder(temp4a));

            eachData = Text.CombineByteArrays(temp2a, temp5a, eachData);

            // Optional blocks are appended in a fixed order: UID, book version, screenshot.
            // FillData dispatches by type, so it does not rely on that order.
            if ((this.Uid != null) && (!string.IsNullOrEmpty(this.Uid)))
            {
                byte[] temp6a = Text.ConvertIntToByteArray(IPAddress.HostToNetworkOrder(8 + Text.ToByteArray(this.Uid).Length));
                byte[] temp7a = Text.ConvertIntToByteArray(IPAddress.HostToNetworkOrder((int)EnumData.MessageDataType.messageDataTypeUID));
                byte[] temp8a = Text.CombineByteArrays(temp6a, temp7a, Text.ToByteArray(this.Uid));
                eachData = Text.CombineByteArrays(eachData, temp8a);
            }


            if ((this.bookVersionString != null) && (!string.IsNullOrEmpty(this.bookVersionString)))
            {
                // The version block is appended only when the version string is non-empty, but its
                // payload is BookVersionStringByte, so that array must be set as well.
                byte[] temp6a = Text.ConvertIntToByteArray(IPAddress.HostToNetworkOrder(8 + this.BookVersionStringByte.Length));
                byte[] temp7a = Text.ConvertIntToByteArray(IPAddress.HostToNetworkOrder((int)EnumData.MessageDataType.messageDataTypeBookVersion));
                byte[] temp8a = Text.CombineByteArrays(temp6a, temp7a, this.BookVersionStringByte);
                eachData = Text.CombineByteArrays(eachData, temp8a);
            }


            if ((this.screenshotImageString != null) && (!string.IsNullOrEmpty(this.screenshotImageString)))
            {
                // As with the version block, the string decides whether the block is written, and
                // ScreenshotImageStringByte supplies the payload.
                byte[] temp6a = Text.ConvertIntToByteArray(IPAddress.HostToNetworkOrder(8 + this.ScreenshotImageStringByte.Length));
                byte[] temp7a = Text.ConvertIntToByteArray(IPAddress.HostToNetworkOrder((int)EnumData.MessageDataType.messageDataTypeScreenshotImage));
                byte[] temp8a = Text.CombineByteArrays(temp6a, temp7a, this.ScreenshotImageStringByte);
                eachData = Text.CombineByteArrays(eachData, temp8a);
            }


            // Same rule as for the string messages: the prefix counts itself plus all the blocks
            // after it.
            int totalLengtha = eachData.Length + 4;// 4 是指前面4个Byte是包的总长度
            byte[] tempa = Text.ConvertIntToByteArray(IPAddress.HostToNetworkOrder(totalLengtha));
            result = Text.CombineByteArrays(tempa, eachData);

            return result;
        }

        /// <summary>
        /// 设置同步屏幕的Command
        /// </summary>
        /// <param name="type">命令的类型</param>
        /// <param name="dataobj">命令的数据,根据类型不同而不同</param>
        public void SetSynScreenCommandPac(int type, object dataobj)
        {
            // A string is converted with Text.ToByteArray, and a byte array is stored as given,
            // without copying. An empty string, null or any other type leaves the data empty. The
            // command flag is set in every case, so ToBytes takes the command path.
            syncScreenCommandType = type;
            //
            byte[] buff = new byte[0];
            string strObj = dataobj as string;
            byte[] byteObj = dataobj as byte[];
            if (strObj != null)
            {
                if (!string.IsNullOrEmpty(strObj))
                    buff = Text.ToByteArray(strObj);
            }
            else if (byteObj != null)
            {
                buff = byteObj;
            }
            //
            syncScreenCommandData = buff;
            isContainSynCommand = true;
        }

        /// <summary>
        /// 将命令里的数据强制转换成string类型的
        /// </summary>
        /// <returns></returns>
        public string GetScreenSynDataAsString()
        {
            // Returns an empty string for null or empty data and when conversion throws; the
            // exception is logged, not rethrown.
            string st = string.Empty;
            if (this.syncScreenCommandData != null)
            {
                if (this.syncScreenCommandData.Length > 0)
                {
                    try
                    {
                        st = Text.ConvertToString(this.syncScreenCommandData);
                    }
                    catch (Exception e)
                    {
                        st = string.Empty;
                        Utilities.Log(e.Message + e.StackTrace);
                    }
                }
            }
            return st;
        }

        /// <summary>
        /// 打印DataPackageFormat的成员变量
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string value = string.Empty;
            string u = uid == null ? "null" : uid;
            string b = bookname == null ? "null" : bookname;
            string v = syncScreenCommandData == null ? "0" : syncScreenCommandData.Length.ToString();
            // Example: an object with only a UID of "u1" prints DataFormat:
            // [UID:u1][Book:null][Type:noSynCMD, Length:0, Data:].
            value = string.Format("DataFormat: [UID:{0}][Book:{1}][Type:{2}, Length:{3}, Data:{4}]", u, b, isContainSynCommand ? syncScreenCommandType.ToString() : "noSynCMD", v, this.GetScreenSynDataAsString());
            return value;
        }
        #endregion

        #region 变量get,set
        /// <summary>
        /// 回复UID请求的账户
        /// </summary>
        public string SetUid
        {
            // Filled only by FillData from a SetUID block; there is no setter.
            get { return setuid; }
        }

        /// <summary>
        /// 用户的UID
        /// </summary>
        public string Uid
        {
            set { uid = value; }
            // Unlike SetUid, this value is sent back out by ToBytes as a UID block.
            get { return uid; }
        }

        /// <summary>
        /// 发送Book的页数
        /// </summary>
        public string BookPage
        {
            set { bookPage = value; }
            get { return bookPage; }
        }
        /// <summary>
        /// 动画数据包
        /// </summary>
        public string AnimationsString
        {
            set { animationsString = value; }
            get { return animationsString; }
        }
        /// <summary>
        /// 母板的缩放和滚动
        /// </summary>
        public string ScalAndScrollMotherBoardString
        {
            set { scalAndScrollMotherBoardString = value; }
            get { return scalAndScrollMotherBoardString; }
        }
        /// <summary>
        /// 书写的笔记
        /// </summary>
        public string PageNoteString
        {
            set { pageNoteString = value; }
            get { return pageNoteString; }
        }
        /// <summary>
        /// 书里的笔记
        /// </summary>
        public string BookNoteString
        {
            set { bookNoteString = value; }
            get { return bookNoteString; }
        }
        /// <summary>
        /// 浏览器的URL
        /// </summary>
        public string BrowserURLString
        {
            set { browserURLString = value; }
            get { return browserURLString; }
        }
        /// <summary>
        /// 浏览器的滚动位置
        /// </summary>
        public string BrowserScrollString
        {
            set { browserScrollString = value; }
            get { return browserScrollString; }
        }
        /// <summary>
        /// 书版本信息
        /// </summary>
        public string BookVersionString
        {
            set { bookVersionString = value; }
            get { return bookVersionString; }
        }
        /// <summary>
        /// 书截图缩略图
        /// </summary>
        public string ScreenshotImageString
        {
            set { screenshotImageString = value; }
            get { return screenshotImageString; }
        }

        /// <summary>
        /// 书名
        /// </summary>
        public string Bookname
        {
            // Read-only; set only by FillData from a BookName block.
            get { return bookname; }
        }

        /// <summary>
        /// 同步命令的类型
        /// </summary>
        public int SyncScreenCommandType
        {
            get { return syncScreenCommandType; }
        }

        /// <summary>
        /// 同步命令的数据
        /// </summary>
        public byte[] SyncScreenCommandData
        {
            get { return syncScreenCommandData; }
        }

        /// <summary>
        /// 是否含有屏幕同步命令
        /// </summary>
        public bool IsContainSynCommand
        {
            // True after SetSynScreenCommandPac, after the command constructor, or after FillData
            // decodes any nested command block.
            get { return isContainSynCommand; }
        }

        /// <summary>
        /// 拥塞控制中内容的序号
        /// </summary>
        public int IncWaterflowNumber
        {
            // The serial number from the last InstructionSerialNumber block parsed, or -1 if there
            // was none.
            get { return incWaterflowNumber; }
        }

        #endregion
    }
    #endregion
}
