using System;
using eBook.Model;
using eBook.Sync;

namespace eBook.Utility
{
    /// <summary>
    /// The reading screen's line to the host program (the WPF shell around the page) and,
    /// through it, to the other readers of a synchronised book. What the page's script hands in
    /// (MyScriptableManagedType's Slct, SlctBookSyncMessage, LoadNoteXML, ...) is passed to the
    /// CalvaVo it was made for; what the book sends goes out through
    /// MyScriptableManagedType.CommandToWPF, sync data packed as a DataPackageFormat.
    /// </summary>
    public class Communication
    {
        private CalvaVo target = null;

        public Communication(CalvaVo calvaVo)
        {
            target = calvaVo;
        }

        #region From the host

        /// <summary>
        /// A package from another reader: its frames are read and the command they hold is run.
        /// </summary>
        public void DataArise(byte[] data)
        {
            if (target == null || data == null)
                return;

            DataPackageFormat pac = new DataPackageFormat();
            pac.FillData(data);
            target.ExecuteSingleCommand(pac);
        }

        /// <summary>
        /// A book sync message ("page,slice,content") from another reader.
        /// </summary>
        public void DataArise(string BookSyncMessageStr)
        {
            if (target == null)
                return;

            target.ExecuteSingleCommandBookSyncMessage(BookSyncMessageStr);
        }

        /// <summary>
        /// A single command in the short form: command, length, then the body.
        /// </summary>
        public void DataArise2(byte[] data)
        {
            if (target == null || data == null)
                return;

            target.ExecuteSingleCommand(data);
        }

        /// <summary>
        /// The notes XML the host loaded for this book.
        /// </summary>
        public void NoteDataArise(string noteXml)
        {
            if (target == null)
                return;

            target.FeedNoteXML(noteXml);
        }

        public void SaveNoteXMLSuccessful()
        {
            if (target == null)
                return;

            target.SaveNoteXMLSuccessful();
        }

        #endregion

        #region To the host

        /// <summary>
        /// Sent when the host reports the connection: asks to be verified as this reader.
        /// </summary>
        public void Login()
        {
            DataPackageFormat pac = new DataPackageFormat(EnumData.MessageDataType.messageDataTypeScreenSyncMessage,
                (int)EnumData.ScreenSyncMessage.screenSyncMessageRequestVerification, null);
            pac.Uid = PlayFunction.LoginUserName;
            CommandToWPFWithPackage(pac);
        }

        public void CommandToWPFWithPackage(DataPackageFormat pac)
        {
            if (pac == null)
                return;

            MyScriptableManagedType.CommandToWPF("SyncPackage", pac.ToBytes());
        }

        /// <summary>
        /// A page action for the other readers: its four-letter code (goto, nxpg, scal, ...) and
        /// its data.
        /// </summary>
        public void CommandToGaya(string actionCode, string data)
        {
            MyScriptableManagedType.CommandToWPF("PageAction", new string[] { actionCode, data });
        }

        public void CommandBookSyncMessage(string Params)
        {
            CommandToWPFWithPackage(new DataPackageFormat(Params));
        }

        public void CommandApplicationSyncMessage(string Params)
        {
            CommandToWPFWithPackage(new DataPackageFormat(Params, true));
        }

        /// <summary>
        /// Tells the students that a quiz of this type has been published.
        /// </summary>
        public void CommandSendQuiz(Enums.QuizType quizType)
        {
            MyScriptableManagedType.CommandToWPF("SendQuiz", quizType.ToString());
        }

        /// <summary>
        /// Tells the teacher that this student's answer has been uploaded.
        /// </summary>
        public void CommandSendAnswer()
        {
            MyScriptableManagedType.CommandToWPF("SendAnswer", PlayFunction.PracticingUserID);
        }

        #endregion
    }
}
