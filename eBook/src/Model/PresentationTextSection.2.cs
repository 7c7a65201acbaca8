/*
 * A text section for presentation template pages. It stores the slice type it is built with, and
 * it exposes its name through the ISection interface by reading and writing the inherited Name.
 */
using System;
using System.Xml.Linq;

namespace eBook.Model
{
    /// <summary>
    /// [範本頁]影片型錄文字欄位
    /// </summary>
    public class PresentationTextSection:TextSection,ISection
    {
        #region 建構式
        /// <summary>
        /// <para>建構範本頁面的TextSection Instance時，因為procedureSliceType會影響建構時所呼叫的方法，所以需要預先設定好。</para>
        /// </summary>
        /// <param name="_sliceType"></param>
        public PresentationTextSection(String _sliceType)
        {
            _procedureSliceType = _sliceType;
        }

        /// <summary>
        /// 以XML檔初始化PresentationTextSection
        /// </summary>
        /// <param name="el"></param>
        public PresentationTextSection(XElement el)
        {
        }
        #endregion

        #region 屬性
        #region 未知用途的屬性
        /// <summary>
        /// 與Name相同的屬性
        /// </summary>
        string ISection.Name
        {
            // The explicit ISection.Name forwards both the getter and the setter to base.Name, so
            // a name set through either view is seen by the other.
            get
            {
                return base.Name;
            }
            set
            {
                base.Name = value;
            }
        }
        #endregion
        #endregion
    }
}
