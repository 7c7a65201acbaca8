/*
 * Holds one shared BookInfoList in BookInfo, which is created on its first read. Its ExamInfo is
 * also created on first read. Setting ExamInfo to null means the next read creates a fresh one.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace eBook.Model
{
    public class BookInfoList
    {
        private ExamInfo _examInfo;

        public ExamInfo ExamInfo
        {
            get { if (_examInfo == null)
                { _examInfo = new ExamInfo(); }
                return _examInfo; }
            set { _examInfo = value; }
        }

        private static BookInfoList _bookInfo;

        public static BookInfoList BookInfo
        {
            get
            {
                if (_bookInfo == null)
                {
                    _bookInfo = new BookInfoList();
                }
                return _bookInfo;
            }
        }

    }
}
