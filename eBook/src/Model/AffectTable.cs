/*
 * Keeps the answer groups read from Project/AffectGroupList in the project XML and records which
 * objects the user has clicked. Clicks are stored as "page;identifier" strings in
 * alreadyClickAffectList and per page in alreadyClickAffectDic. The check methods compare those
 * clicks with each group's Data elements, set the public flags _isCorrect, _isInAffectedGroup and
 * needShowMsg, and remove matched groups from affectGroupList. Because groups are removed rather
 * than marked, the list shrinks as the user goes on, and an empty list is what checkAllCorrect and
 * checkAllCorrect2 report as all done.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace eBook.Model
{
    /// <summary>
    /// 管理VO輔助變數的類別。
    /// </summary>
    public class AffectTable
    {
        public bool needShowMsg = false;  //目前點的身否為需要顯示提示訊息的物件

        public List<XElement> affectGroupList;  //產品需受影響的所有物件群組設定
        public List<string> alreadyClickAffectList;  //紀錄已經點過的需受影響的所有物件群組設定

        /// <summary>
        /// Maps each AffectedPage value to the AffectedCount of the first group for that page; it
        /// is only built when AffectGroupList exists.
        /// </summary>
        public Dictionary<string, int> pageCountDic;

        public Dictionary<string, List<string>> alreadyClickAffectDic; //取代alreadyClickAffectList特定List<string>

        /// <summary>
        /// 初始化 affectTable 的新執行個體，讀入需受影響的所有物件群組設定，
        /// 可在此控管不同狀態下的設定。
        /// </summary>
        public AffectTable(XDocument indexmlss)
        {
            // Without an AffectGroupList element, affectGroupList and pageCountDic stay null; of
            // the methods here, only getAffectGroup tests for that.
            if (indexmlss.Root.Element("Project").Element("AffectGroupList") != null)
            {
                affectGroupList = indexmlss.Root.Element("Project").Element("AffectGroupList").Elements("AffectGroup").ToList();

                // When AffectGroupList exists, both image file name attributes must be present,
                // since Value is read on each.
                correctImageXFileName = indexmlss.Root.Element("Project").Element("AffectGroupList").Attribute("CorrectImageXFileName").Value;
                errorImageXFileName = indexmlss.Root.Element("Project").Element("AffectGroupList").Attribute("ErrorImageXFileName").Value;

                initialPageCountDic();
            }
            alreadyClickAffectList = new List<string>();
            alreadyClickAffectDic = new Dictionary<string, List<string>>();
        }

        //建立pageCountDic
        private void initialPageCountDic()
        {
            pageCountDic = new Dictionary<string, int>();
            foreach (XElement item in affectGroupList)
            {
                // AffectedCount must parse as an int, otherwise int.Parse throws during
                // construction.
                int count = int.Parse(item.Attribute("AffectedCount").Value);
                // A later group for a page already seen is skipped, so the first one decides.
                // Groups (page "3", count 2) then (page "3", count 4) leave pageCountDic["3"] = 2.
                if (!pageCountDic.ContainsKey(item.Attribute("AffectedPage").Value))
                    pageCountDic.Add(item.Attribute("AffectedPage").Value, count);
            }
        }

        /// <summary>
        /// 新增點過的物件群組，可配合控管有哪些已設定的物件群組。
        /// 可達成使用者點的物件一定要在已設定的物件群組裡。
        /// </summary>
        /// <param name="identifier">點過的物件</param>
        public void addToClickAffectList(string page, string identifier)
        {
            // Duplicates are not filtered: adding the same identifier twice stores it twice in
            // both collections.
            alreadyClickAffectList.Add(page + ";" + identifier);
            List<string> idList;
            if (!alreadyClickAffectDic.ContainsKey(page))
            {
                idList = new List<string>();
                idList.Add(identifier);
                alreadyClickAffectDic.Add(page, idList);
            }
            else
            {
                idList = alreadyClickAffectDic[page];
                idList.Add(identifier);
            }
        }

        /// <summary>
        /// 移除點過的物件群組，使可重新判斷物件群組是否成立。
        /// </summary>
        /// <param name="identifier">點過的物件</param>
        public void removeFromClickAffectList(string page, string identifier)
        {
            string item = page + ";" + identifier;
            // List.Remove drops only the first matching entry, so one call undoes one add.
            alreadyClickAffectList.Remove(item);
            if (alreadyClickAffectDic.ContainsKey(page))
            {
                List<string> idList = alreadyClickAffectDic[page];
                idList.Remove(identifier);
            }
        }

        public int getThisPageAffectCount(string affectPage)
        {
            // Pages with no configured group report 0.
            if (pageCountDic.ContainsKey(affectPage))
            {
                return pageCountDic[affectPage];
            }
            else
                return 0;
        }

        //使用於答對答錯後是否要叫出提示訊息視窗
        public void performCheckNeedShowMsg(string affectPage, string affectedDatStr)
        {
            needShowMsg = false;
            // The count is the number of ';'-separated parts. "a;b;c" gives 3, and an empty string
            // still gives 1.
            string[] strArray = affectedDatStr.Split(';');
            int count = strArray.Length;
            foreach (XElement item in affectGroupList)
            {
                if (item.Attribute("AffectedPage").Value == affectPage)
                {
                    // The counts are compared as text, so an AffectedCount of "03" never equals a
                    // count of 3. One group on the page with a matching count is enough.
                    if (count.ToString() == item.Attribute("AffectedCount").Value)
                    {
                        needShowMsg = true;
                        break;
                    }
                }
            }
        }

        public bool checkAllCorrect2(string page)
        {
            List<string> alreadyClickList;
            // TryGetValue leaves the list null for a page with no clicks, which goes straight to
            // returning false.
            alreadyClickAffectDic.TryGetValue(page, out alreadyClickList);
            if (alreadyClickList != null)
            { //if有click過
                List<XElement> removeGroupList = new List<XElement>();
                // Groups are not filtered by page here. A group matches when its Data count equals
                // the number of clicks on this page and every Data value is among them. Clicks [x,
                // y] match Data [x, y] but not [x, y, z].
                foreach (XElement groupXEle in affectGroupList)
                {
                    List<XElement> dataXEleList = groupXEle.Element("AffectData").Elements("Data").ToList();
                    if (alreadyClickList.Count == dataXEleList.Count)
                    {
                        int count = 0;
                        foreach (XElement data in dataXEleList)
                        {
                            if (alreadyClickList.Contains(data.Value))
                            {
                                count++;
                            }
                        }

                        if (count == dataXEleList.Count)
                        {
                            _isCorrect = true;
                            removeGroupList.Add(groupXEle);
                        }
                    }
                }

                // Matched groups are removed after the loop, because changing affectGroupList
                // while enumerating it would break the foreach.
                foreach (XElement groupXEle in removeGroupList)
                {
                    affectGroupList.Remove(groupXEle);
                }

                if (affectGroupList.Count == 0)
                    return true;
            }

            // Unless every group is done, the page's clicks are cleared, even right after a match,
            // so the next attempt on that page starts empty.
            if (alreadyClickList != null)
                alreadyClickList.Clear();

            return false;
        }

        /// <summary>
        /// 檢查是否已完成所有設定的係數操作組合。
        /// </summary>
        /// <returns></returns>
        public bool checkAllCorrect()
        {
            List<XElement> removeGroupList = new List<XElement>();
            // Unlike checkAllCorrect2, this uses the page-qualified global list and has no count
            // check, so extra clicks don't stop a group from matching. A group with no Data
            // elements matches at once (0 == 0).
            foreach (XElement groupXEle in affectGroupList)
            {
                List<XElement> dataXEleList = groupXEle.Element("AffectData").Elements("Data").ToList();
                int count = 0;
                foreach (XElement data in dataXEleList)
                {
                    if (alreadyClickAffectList.Contains(groupXEle.Attribute("AffectPage").Value + ";" + data.Value))
                    {
                        count++;
                    }
                }

                if (count == dataXEleList.Count)
                {
                    _isCorrect = true;
                    removeGroupList.Add(groupXEle);
                }
            }
            foreach (XElement groupXEle in removeGroupList)
            {
                affectGroupList.Remove(groupXEle);
            }

            if (affectGroupList.Count == 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// 答案是否正確。
        /// </summary>
        /// <param name="affectPage">點過的物件所在的頁面。</param>
        /// <param name="affectedDatStr">現存的物件群組。</param>
        public void checkCorrect(string affectPage, string affectedDatStr)
        {
            bool isAchieved = false;

            // Both flags are reset at the start, but needShowMsg is only ever set to true here.
            this._isInAffectedGroup = false;
            this._isCorrect = false;
            foreach (XElement groupXEle in affectGroupList)
            {
                isAchieved = false;
                string[] strArray = affectedDatStr.Split(';');
                // First stage: the group counts as reached when one of its
                // AffectedDataList/AffectData sets has as many Data values as the input has parts,
                // and each of those values appears in the input. For "a;b", a set [a, b]
                // qualifies.
                var askedAffectData = from item in groupXEle.Element("AffectedDataList").Elements("AffectData")
                                      select item.Elements("Data");

                foreach (var affectElement in askedAffectData)
                {
                    var datXEleList = affectElement.ToList();
                    if ((strArray.Length) == datXEleList.Count)
                    {
                        needShowMsg = true;
                        int count = 0;
                        for (int i = 0; i < datXEleList.Count; i++)
                        {
                            for (int j = 0; j < strArray.Length; j++)
                            {
                                if (datXEleList[i].Value == strArray[j])  //如果元素在strArray中有找到
                                {
                                    count++;
                                    break;
                                }
                            }
                        }

                        if (count == strArray.Length)
                        {
                            _isInAffectedGroup = true;
                            isAchieved = true;
                        }
                    }
                }

                // Second stage: every Data value of the group's AffectData must already be clicked
                // on the group's AffectPage.
                if (isAchieved)
                {
                    List<XElement> datXEleList = groupXEle.Element("AffectData").Elements("Data").ToList();
                    int count = 0;
                    foreach (XElement item in datXEleList)
                    {
                        if (alreadyClickAffectList.Contains(groupXEle.Attribute("AffectPage").Value + ";" + item.Value))
                        {
                            count++;
                        }
                    }
                    if (count == datXEleList.Count)
                    {
                        _isCorrect = true;
                        // Returning right after Remove ends the foreach before it moves on over
                        // the changed list, so at most one group is removed per call.
                        affectGroupList.Remove(groupXEle);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first group whose AffectPage and AffectedPage both match, or null.
        /// </summary>
        public XElement getAffectGroup(string affectPage, string affectedPage)
        {
            if (affectGroupList == null)
                return null;

            foreach (XElement groupXEle in affectGroupList)
            {
                if (groupXEle.Attribute("AffectPage").Value == affectPage && groupXEle.Attribute("AffectedPage").Value == affectedPage) //傳入的點情況是一定符合某一組設定才進入這個函式.
                {
                    return groupXEle;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns true as soon as a group's AffectPage and AffectedPage both match the arguments.
        /// </summary>
        public bool isInGroup(string affectPage, string affectedPage, List<string> affectDataList, List<string> affectedDataList)
        {
            bool isInGroup = false;
            foreach (XElement groupXEle in affectGroupList)
            {
                if (groupXEle.Attribute("AffectPage").Value == affectPage && groupXEle.Attribute("AffectedPage").Value == affectedPage) //傳入的點情況是一定符合某一組設定才進入這個函式.
                {
                    return true;
                }
            }
            return isInGroup;
        }

        public string correctImageXFileName;
        public string errorImageXFileName;

        /// <summary>
        /// Set by checkCorrect when the input matched one of a group's AffectedDataList sets.
        /// </summary>
        public bool _isInAffectedGroup;
        /// <summary>
        /// Set true by any of the three check methods when a group is complete; only checkCorrect
        /// resets it to false.
        /// </summary>
        public bool _isCorrect;
    }
}
