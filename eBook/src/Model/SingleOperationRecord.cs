/*
 * Records one operation: who ran it, which material, when, its status, counts and scores, and an
 * ordered list of step records. The constructor reads the material ID from PlayFunction.MaterialID
 * and the exam totals from BookInfoList.BookInfo.ExamInfo, so both need to be set before a record
 * is created. GetOperationRecordXmlElement first derives Status from the loaded project, then
 * builds one of two XML layouts chosen by Utility.Config.classRoomXML. The step methods merge
 * every step's XML under the first step's element, UpdateLoginAccount pushes a new login ID down
 * to every step, and ScoreOfThisTime turns step answers into a 0–100 mark.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace eBook.Model
{
    /// <summary>
    /// 记录一次操作所用的信息,主要包括：选定图片书、时间范围、登录名、密码
    /// </summary>
    public class SingleOperationRecord
    {
        private string operationID;
        public string OperationID
        {
            get { return operationID; }
            set { operationID = value; }
        }
        private string loginID;
        public string LoginID
        {
            get { return loginID; }
            set { loginID = value; }
        }
        private string loginName;
        public string LoginName
        {
            get { return loginName; }
            set { loginName = value; }
        }
        /// <summary>
        /// Holds -1 when PlayFunction.MaterialID was null or empty at construction time.
        /// </summary>
        private int materialID; /*课件ID*/
        public int MaterialID
        {
            get { return materialID; }
            set { materialID = value; }
        }
        private DateTime startTime;
        public DateTime StartTime
        {
            get { return startTime; }
            set { startTime = value; }
        }
        private DateTime endTime;
        public DateTime EndTime
        {
            get { return endTime; }
            set { endTime = value; }
        }
        private string status;
        public string Status
        {
            get { return status; }
            set { status = value; }
        }
        private int totalCount;
        public int TotalCount
        {
            get { return totalCount; }
            set { totalCount = value; }
        }
        private double errorCount;
        public double ErrorCount
        {
            get { return errorCount; }
            set { errorCount = value; }
        }
        private int totalScore;
        public int TotalScore
        {
            get { return totalScore; }
            set { totalScore = value; }
        }
        private double score;
        public double Score
        {
            get { return score; }
            set { score = value; }
        }
        /// <summary>
        /// The order of this list matters to the XML methods, because the first step's element
        /// becomes the container for all later steps.
        /// </summary>
        public List<SingleStepRecord> StepsRecord = new List<SingleStepRecord>();
        /// <summary>
        /// 构造函数，基本信息初始化
        /// </summary>
        public SingleOperationRecord()
        {
            OperationID = string.Empty;
            LoginID = string.Empty;
            LoginName = string.Empty;
            // A numeric string such as "12" becomes 12. Non-numeric text makes Convert.ToInt32
            // throw a FormatException, and the record is then never created.
            if (string.IsNullOrEmpty(PlayFunction.MaterialID))
            {
                MaterialID = -1;
            }
            else
            {
                MaterialID = Convert.ToInt32(PlayFunction.MaterialID);
            }
            
            StartTime = DateTime.MinValue;
            EndTime = DateTime.MinValue;
            Status = string.Empty;
            StepsRecord.Clear();
            StepsRecord = new List<SingleStepRecord>();
            // With no exam info, TotalCount, ErrorCount, TotalScore and Score stay at their
            // default of 0.
            if (BookInfoList.BookInfo.ExamInfo != null)
            {
                TotalCount = BookInfoList.BookInfo.ExamInfo.QuizSliceCount;
                ErrorCount = 0;
                // If the source value has a fraction, the int cast drops it.
                TotalScore = (int)BookInfoList.BookInfo.ExamInfo.TotalScore;
                Score = 0;
            }
        }
        /// <summary>
        /// 获取单次操作记录的XML元素
        /// </summary>
        /// <returns></returns>
        public XElement GetOperationRecordXmlElement()
        {
            // Returns null when no project is loaded, so callers have to handle a null element.
            if (PlayFunction.PlayController.Project == null)
            {
                return null;
            }
            DefaultProject project = PlayFunction.PlayController.Project as DefaultProject;
            // For group exams Status is not touched here and keeps whatever value was assigned
            // earlier.
            if (!project.IsGroupExam)
            {
                bool bIsOperatedProject = project.IsAllPracticeSlideOperated();
                Status = bIsOperatedProject ? "Y" : "N";
            }
            if (Utility.Config.classRoomXML)
            {
                // Classroom layout: the login ID and password come from Utility.Config, not from
                // this record's LoginID. MaterialID is the current book name plus ".zip", and no
                // count or score fields are written.
                XElement xe = new XElement("DocumentElement",
                    new XAttribute("OperationID", OperationID),
                    new XElement("LoginID", Utility.Config.LoginID),
                    new XElement("PassWord", Utility.Config.Password),
                    new XElement("LoginName", LoginName),
                    new XElement("MaterialID", Utility.Config.currentBookName + ".zip"),
                    new XElement("StartTime", this.StartTime.ToString()),
                    new XElement("EndTime", this.EndTime.ToString()),
                    new XElement("Status", Status),
                    new XElement("CourseID", (PlayFunction.PlayController.Project as DefaultProject).Identifier));
                return xe;
            }
            else
            {
                // Default layout: the fields sit inside one nested child element of
                // DocumentElement. It uses this record's own LoginID and numeric MaterialID and
                // adds the counts and scores.
                XElement xe = new XElement("DocumentElement",
                    new XElement("SimMAGIC",
                        new XAttribute("OperationID", OperationID),
                        new XElement("LoginID", LoginID),
                        new XElement("LoginName", LoginName),
                        new XElement("MaterialID", MaterialID),
                        new XElement("StartTime", this.StartTime.ToString()),
                        new XElement("EndTime", this.EndTime.ToString()),
                        new XElement("Status", Status),
                        new XElement("CourseID", (PlayFunction.PlayController.Project as DefaultProject).Identifier),
                        new XElement("TotalCount", this.TotalCount),
                        new XElement("ErrorCount", this.ErrorCount),
                        new XElement("TotalScore", this.TotalScore),
                        new XElement("Score", this.Score)));
                return xe;
            }
        }
        /// <summary>
        /// 更改操作结果的登录账户信息
        /// </summary>
        /// <param name="strLoginID">ID</param>
        /// <param name="strLoginName">Name</param>
        public void UpdateLoginAccount(string strLoginID, string strLoginName)
        {
            LoginID = strLoginID;
            LoginName = strLoginName;
            // Keeps every step's login ID in line with the operation. The login name is stored
            // only on the operation, not on the steps.
            foreach (SingleStepRecord stepRecord in StepsRecord)
            {
                stepRecord.loginID = strLoginID;
            }
        }
        /// <summary>
        /// 在组合操作下这次操作的得分（百分制）成绩。
        /// </summary>
        public int ScoreOfThisTime()
        {
            int iScore = 0;
            double nWrong = 0;
            double nRight = 0;
            // Answers "y" and "n" are counted case-insensitively. Any other answer is counted
            // neither right nor wrong.
            if (StepsRecord.Count > 0)
            {
                foreach (SingleStepRecord singleStepRecord in StepsRecord)
                {
                    if (singleStepRecord.stepArgsInSlice.answer.ToLower() == "y")
                        nRight += 1;
                    if (singleStepRecord.stepArgsInSlice.answer.ToLower() == "n")
                        nWrong += 1;
                }
            }
            // Returns 0 when no step was answered "y" or "n", which also avoids dividing by zero.
            if (nRight + nWrong == 0)
                return 0;
            // For example, 3 right and 1 wrong gives 0.75, and then 75.
            double part = (double)nRight / ((double)nRight + (double)nWrong);
            double whole = part * 100;
            if (whole != double.NaN)
            {
                // Convert.ToInt32 rounds half to even. So 2 of 3 right (66.67) gives 67, and 1 of
                // 8 right (12.5) gives 12.
                iScore = Convert.ToInt32(whole);
            }
            else
            {
                iScore = 0;
            }
            return iScore;
        }
        /// <summary>
        /// 获取具体步骤的XML节点集合（仅包含在PPT中找到对象的步骤）
        /// </summary>
        /// <returns></returns>
        public XElement GetStepsRecordXmlElementWithAction()
        {
            XElement xe = null;
            if (StepsRecord.Count > 0)
            {
                foreach (SingleStepRecord singleStepRecord in StepsRecord)
                {
                    // Only steps whose hasCorelationItem is true are included. If none qualify,
                    // the method returns null.
                    if (singleStepRecord.stepArgsInSlice.hasCorelationItem)
                    {
                        if (xe == null)
                        {
                            // The first qualifying step's element keeps its own tag and attributes
                            // and becomes the root.
                            xe = singleStepRecord.ToXMLElement();
                        }
                        else
                        {
                            // Later steps contribute only their child nodes, appended after the
                            // root's current last node, so all step contents become siblings under
                            // one root.
                            xe.LastNode.AddAfterSelf(singleStepRecord.ToXMLElement().Nodes());
                        }
                    }
                }
            }
            return xe;
        }
        /// <summary>
        /// 获取具体步骤的XML节点集合
        /// </summary>
        /// <returns></returns>
        public XElement GetStepsRecordXmlElement()
        {
            // Stays null for an empty step list, and null is what the method then returns.
            XElement xe = null;
            if (StepsRecord.Count > 0)
            {
                foreach (SingleStepRecord singleStepRecord in StepsRecord)
                {
                    if (xe == null)
                    {
                        xe = singleStepRecord.ToXMLElement();
                    }
                    else
                    {
                        // Each later step is merged by appending its child nodes after the root's
                        // last node, which keeps the steps in list order.
                        xe.LastNode.AddAfterSelf(singleStepRecord.ToXMLElement().Nodes());
                    }
                }
            }
            return xe;
        }
    }
}
