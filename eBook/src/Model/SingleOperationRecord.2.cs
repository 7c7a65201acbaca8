/*
 * Holds one practice run: its identity, login, material, timing and the completed step records the
 * recorder appends to it. It turns the run into XML shaped as DocumentElement/SimMAGIC. The run
 * itself is one row, and the steps become one SimMAGIC child each, so callers can merge several
 * runs by moving children under a single root. It can also rewrite the account on the run and its
 * steps when the login comes late, and it scores the run from the steps' y/n answers.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;


namespace eBook.Model
{
    public class SingleOperationRecord
    {
        /// <summary>
        /// Completed steps in the order they were added; when added through StepComplete, a step's
        /// sequence number equals its index here.
        /// </summary>
        public List<SingleStepRecord> StepsRecord = new List<SingleStepRecord>();
        private string operationID;

        private string loginID;

        private string loginName;

        private int materialID;

        private DateTime startTime;

        private DateTime endTime;

        private string status;


        public SingleOperationRecord()
        {
            OperationID = System.String.Empty;
            LoginID = System.String.Empty;
            LoginName = System.String.Empty;
            // An empty or null material string gives -1; otherwise the text is parsed as an
            // integer, e.g. "12" gives 12.
            if (String.IsNullOrEmpty(PlayFunction.MaterialID))
                MaterialID = -1;
            else
                MaterialID = Convert.ToInt32(PlayFunction.MaterialID);
            StartTime = DateTime.MinValue;
            EndTime = DateTime.MinValue;
            Status = System.String.Empty;
            StepsRecord.Clear();
            StepsRecord = new List<SingleStepRecord>();
        }

        public string OperationID
        {
            get { return operationID; }
            set { operationID = value; }
        }

        public string LoginID
        {
            get { return loginID; }
            set { loginID = value; }
        }

        public string LoginName
        {
            get { return loginName; }
            set { loginName = value; }
        }

        public int MaterialID
        {
            get { return materialID; }
            set { materialID = value; }
        }

        public DateTime StartTime
        {
            get { return startTime; }
            set { startTime = value; }
        }

        public DateTime EndTime
        {
            get { return endTime; }
            set { endTime = value; }
        }

        public string Status
        {
            get { return status; }
            set { status = value; }
        }


        public XElement GetOperationRecordXmlElement()
        {
            // OperationID is an attribute and the times come from DateTime.ToString, so their
            // format follows the current culture. CourseID needs the play controller's project to
            // be a DefaultProject; otherwise the as-cast yields null and reading Identifier
            // throws.
            XElement _XElement =
                new XElement("DocumentElement",
                    new XElement("SimMAGIC",
                    new XAttribute("OperationID", this.OperationID),
                    new XElement("LoginID", this.LoginID),
                    new XElement("LoginName", this.LoginName),
                    new XElement("MaterialID", this.MaterialID),
                    new XElement("StartTime", this.StartTime.ToString()),
                    new XElement("EndTime", this.EndTime.ToString()),
                    new XElement("Status", this.Status),
                    new XElement("CourseID", (PlayFunction.PlayController.Project as DefaultProject).Identifier)
                    )
                    );

            return _XElement;
        }
        /// <summary>
        /// Used when the login arrives after the run. It sets the run's account and overwrites
        /// loginID on every stored step; LoginName is kept only on the run.
        /// </summary>
        public void UpdateLoginAccount(string strLoginID, string strLoginName)
        {
            LoginID = strLoginID;
            LoginName = strLoginName;
            foreach (SingleStepRecord ssr in StepsRecord)
            {
                ssr.loginID = strLoginID;
            }
        }

        /// <summary>
        /// The first step's own DocumentElement becomes the root, and each later step's SimMAGIC
        /// child goes after the root's last node, e.g. three steps give one root with three
        /// SimMAGIC children in list order. Returns null when there are no steps.
        /// </summary>
        public XElement GetStepsRecordXmlElement()
        {
            XElement returnxml = null;
            if (StepsRecord.Count > 0)
            {
                foreach (SingleStepRecord ssr in StepsRecord)
                {
                    if (returnxml == null)
                        returnxml = ssr.ToXMLElement();
                    else
                        returnxml.LastNode.AddAfterSelf(ssr.ToXMLElement().Nodes());
                }
            }

            return returnxml;
        }


        /// <summary>
        /// Percentage of "y" answers among steps answered "y" or "n", compared case-insensitively;
        /// other answers count toward neither. With 2 y and 1 n, 2/3*100 = 66.67 rounds to 67.
        /// </summary>
        public int ScoreOfThisTime()
        {
            int score=0;
            double tot=0,righttot=0 ;
            if (StepsRecord.Count > 0)
            {
                foreach (SingleStepRecord ssr in StepsRecord)
                {
                    if (ssr.stepArgsInSlice.answer.ToLower()=="y")
                        righttot++;
                    if (ssr.stepArgsInSlice.answer.ToLower()=="n")
                        tot++;
                }
            }
            double ss = (righttot / (righttot + tot)) * 100;
            // NaN comes from 0/0, when no step has a y or n answer, and the score is then 0.
            if (!Double.IsNaN(ss))
                score = Convert.ToInt32(ss);
            else
                score = 0;
            return score;
        }

        /// <summary>
        /// Steps Record in xml, only the steps that have an action item
        /// </summary>
        /// <returns></returns>
        public XElement GetStepsRecordXmlElementWithAction()
        {
            XElement returnxml = null;
            if (StepsRecord.Count > 0)
            {
                foreach (SingleStepRecord ssr in StepsRecord)
                {
                    // Same merge as GetStepsRecordXmlElement, limited to steps flagged
                    // hasCorelationItem; it returns null when none qualifies, even if steps exist.
                    if (ssr.stepArgsInSlice.hasCorelationItem)
                    {
                        if (returnxml == null)
                            returnxml = ssr.ToXMLElement();
                        else
                            returnxml.LastNode.AddAfterSelf(ssr.ToXMLElement().Nodes());
                    }
                }
            }
            return returnxml;
        }
    }
}
