/*
 * Records one step of a run: which step, its place in the run, the slice's answer data, how long
 * it took and who did it. The recorder fills a live instance and times it from StepStartTime. It
 * then stores a Clone and starts a fresh instance. The operation record merges each step's
 * ToXMLElement output into its steps XML.
 */
using System;
using System.Xml.Linq;

namespace eBook.Model
{
    public class SingleStepRecord
    {


        /// <summary>
        /// 步驟的起始時間,用以計算操作記錄的所需時間
        /// </summary>
        public DateTime StepStartTime;


        //用以識別使用者所做的步驟是哪一個,int
        private int _stepID;

        //操作記錄編號
        private string operationID;

        //紀錄的步驟序號
        private int stepSequenceNumber;

        //本段Silder所記錄的操作記錄
        private StepArgsOfEachSlice _stepArgsInSlice;

        //該操作的記錄時間,從步驟開始到結束,int
        private int _stepTime;

        //登入視訊教材系統的操作者帳號
        private string _loginID;

        //紀錄的時間,DateTime
        private DateTime _recordTime;

        /// <summary>
        /// Numbers start at -1 and strings empty to mark values not yet set. StepStartTime is the
        /// creation time, so a step's measured time runs from when this object is made until
        /// StepComplete.
        /// </summary>
        public SingleStepRecord()
        {
            _stepID = -1;
            operationID = String.Empty;
            stepSequenceNumber = -1;
            _stepArgsInSlice = new StepArgsOfEachSlice();
            _stepTime = -1;
            _loginID = String.Empty;
            _recordTime = DateTime.MinValue;
            StepStartTime = DateTime.Now;
        }


        public int stepID
        {
            get { return _stepID; }
            set { _stepID = value; }
        }

        public string OperationID
        {
            get { return operationID; }
            set { operationID = value; }
        }


        public int StepSequenceNumber
        {
            get { return stepSequenceNumber; }
            set { stepSequenceNumber = value; }
        }

        public StepArgsOfEachSlice stepArgsInSlice
        {
            get { return _stepArgsInSlice; }
            set { _stepArgsInSlice = value; }
        }

        public int stepTime
        {
            get { return _stepTime; }
            set { _stepTime = value; }
        }

        public string loginID
        {
            get { return _loginID; }
            set { _loginID = value; }
        }

        public DateTime recordTime
        {
            get { return _recordTime; }
            set { _recordTime = value; }
        }

        /// <summary>
        /// Uses the same DocumentElement/SimMAGIC shape as the run row, so SingleOperationRecord
        /// can lift out the SimMAGIC child and merge it. OperationID and StepSequenceNumber are
        /// attributes, the rest are child elements, and HasActionItem is written as true or false.
        /// </summary>
        public XElement ToXMLElement()
        {
            XElement _XElement =
                new XElement("DocumentElement",
                    new XElement("SimMAGIC",
                        new XAttribute("OperationID", this.OperationID),
                        new XAttribute("StepSequenceNumber", this.StepSequenceNumber),
                        new XElement("StepID", this.stepID),
                        new XElement("StepName", this.stepArgsInSlice.stepName),
                        new XElement("KeyName", this.stepArgsInSlice.keyName),
                        new XElement("InputAns", this.stepArgsInSlice.inputAns),
                        new XElement("Answer", this.stepArgsInSlice.answer),
                        new XElement("StepTime", this.stepTime),
                        new XElement("LoginID", this.loginID),
                        new XElement("RecordTime", this.recordTime.ToString()),
                        new XElement("HasActionItem", this.stepArgsInSlice.hasCorelationItem)
                        )
                    );
            return _XElement;
        }

        /// <summary>
        /// Copies every field and deep-copies the slice arguments, so a stored step keeps its
        /// values after the recorder builds and fills the next live record.
        /// </summary>
        public SingleStepRecord Clone()
        {

            SingleStepRecord ssr = new SingleStepRecord();
            ssr.StepStartTime = StepStartTime;
            ssr.stepID = stepID;
            ssr.OperationID = OperationID;
            ssr.StepSequenceNumber = StepSequenceNumber;
            ssr.stepArgsInSlice = stepArgsInSlice.Clone();
            ssr.stepTime = stepTime;
            ssr.loginID = loginID;
            ssr.recordTime = recordTime;

            return ssr;
        }

 
    }
}
