/*
 * Extension helpers for int and XElement. They test for odd numbers, read a named value from
 * either an attribute or a child element (optionally as an int), and add or copy attributes.
 */
using System;
using System.Windows;
using System.Xml.Linq;
using System.Windows.Controls;
using GifImageLib;
using System.Windows.Media.Effects;
namespace eBook.Utility
{
    public static class Data
    {
        public static bool IsOdd(this int value)
        {
            // C# keeps the sign in %, so -3 % 2 is -1; testing != 0 rather than == 1 counts
            // negative odd numbers too.
            return value % 2 != 0;
        }
        /// <summary>
        /// 取得XML中的值，Element優先於Attribute
        /// </summary>
        /// <param name="xml"></param>
        /// <param name="target"></param>
        /// <returns></returns>
        public static string GetSpecifiedXMLnodeValue(this XElement xml, string target)
        {
            // If both exist the child element's value wins; if neither exists the result is an
            // empty string.
            string attrib = "";
            if (xml.Attribute(target) != null)
                attrib = xml.Attribute(target).Value;
            if (xml.Element(target) != null)
                attrib = xml.Element(target).Value;
            return attrib;
        }
        /// <summary>
        /// 取得XML中的整數值，無法解析時為0
        /// </summary>
        public static int GetValueAsInt(this XElement xml, string target)
        {
            int value;
            // TryParse leaves 0 on failure, so an empty, non-numeric or overflowing value returns
            // 0.
            int.TryParse(xml.GetSpecifiedXMLnodeValue(target), out value);
            return value;
        }
        /// <summary>
        /// 若無該參數則新增，有則覆蓋
        /// </summary>
        /// <param name="source"></param>
        /// <param name="attributeName"></param>
        /// <param name="value"></param>
        /// <param name="isReplace"></param>
        public static void AddAttribute(this XElement source , string attributeName , string value , bool isReplace=true)
        {
            // A null source is ignored. An existing attribute is overwritten only when isReplace
            // is true; a missing one is always added.
            if (source == null) return;
            if (source.Attribute(attributeName) != null)
            {
                if (isReplace)
                {
                    source.Attribute(attributeName).Value = value;
                }
            }
            else
                source.Add(new XAttribute(attributeName, value));
        }
        public static void CloneAttributeTo(this XElement source , XElement target , string[] attributeNames)
        {
            // Copies names in array order; a null array throws when enumerated.
            foreach (string attributeName in attributeNames)
            {
                CloneAttributeTo(source, target, attributeName);
            }
        }
        public static void CloneAttributeTo(this XElement source, XElement target, string attributeName)
        {
            // A null element or a missing source attribute is skipped silently; otherwise the
            // target's value is replaced through AddAttribute.
            if (source == null || target == null) return;
            if (source.Attribute(attributeName) == null) return;
            target.AddAttribute(attributeName, source.Attribute(attributeName).Value);
        }
    }
}
