/*
 * Holds one recorded step of an operation: its ids, sequence number, timing, login and the
 * StepArgsOfEachSlice with the step's details. ToXMLElement flattens all of this into a single XML
 * element, and it also reads the nested step args. Because of that, stepArgsInSlice must not be
 * null when ToXMLElement or Clone runs. Clone returns a copy whose step args are independent of
 * the original.
 */
namespace eBook.Model
{
    using System;
    using System.Linq;
    using System.Xml.Linq;

    public class SingleStepRecord
    {
        /// <summary>
        /// Public field rather than a property; it is set to the local time at construction and is
        /// not written by ToXMLElement.
        /// </summary>
        public DateTime StepStartTime;
        private int _stepID;
        private string _OperationID;
        private int _StepSequenceNumber;
        private StepArgsOfEachSlice _stepArgsInSlice;
        private int _stepTime;
        private string _loginID;
        private DateTime _recordTime;

        public SingleStepRecord()
        {
            // Numeric ids start at -1, strings at empty and recordTime at DateTime.MinValue; only
            // StepStartTime gets a real value here.
            this.stepID = -1;
            this.OperationID = string.Empty;
            this.StepSequenceNumber = -1;
            this.stepArgsInSlice = new StepArgsOfEachSlice();
            this.stepTime = -1;
            this.loginID = string.Empty;
            this.recordTime = DateTime.MinValue;
            this.StepStartTime = System.DateTime.Now;
        }

        public int stepID
        {
            get
            {
                return this._stepID;
            }
            set
            {
                this._stepID = value;
            }
        }

        public string OperationID
        {
            get
            {
                return this._OperationID;
            }
            set
            {
                this._OperationID = value;
            }
        }

        public int StepSequenceNumber
        {
            get
            {
                return this._StepSequenceNumber;
            }
            set
            {
                this._StepSequenceNumber = value;
            }
        }

        public StepArgsOfEachSlice stepArgsInSlice
        {
            get
            {
                return this._stepArgsInSlice;
            }
            set
            {
                this._stepArgsInSlice = value;
            }
        }

        public int stepTime
        {
            get
            {
                return this._stepTime;
            }
            set
            {
                this._stepTime = value;
            }
        }

        public string loginID
        {
            get
            {
                return this._loginID;
            }
            set
            {
                this._loginID = value;
            }
        }

        public DateTime recordTime
        {
            get
            {
                return this._recordTime;
            }
            set
            {
                this._recordTime = value;
            }
        }

        public XElement ToXMLElement()
        {
            // Builds DocumentElement > SimMAGIC with OperationID and StepSequenceNumber as
            // attributes and one child per field in a fixed order. The bool flag is written under
            // the HasActionItem tag as "true" or "false". RecordTime uses DateTime.ToString(), so
            // its text depends on the current culture. StepStartTime and identifier are not
            // included.
            XElement replaceContent = new XElement("DocumentElement", new XElement("SimMAGIC", new XAttribute("OperationID", this.OperationID), new XAttribute("StepSequenceNumber", this.StepSequenceNumber), new XElement("StepID", this.stepID), new XElement("StepName", this.stepArgsInSlice.stepName), new XElement("KeyName", this.stepArgsInSlice.keyName), new XElement("InputAns", this.stepArgsInSlice.inputAns), new XElement("Answer", this.stepArgsInSlice.answer), new XElement("StepTime", this.stepTime), new XElement("LoginID", this.loginID), new XElement("RecordTime", this.recordTime.ToString()), new XElement("HasActionItem", this.stepArgsInSlice.hasCorelationItem)));
            // Extra fields are added only when OtherField has child elements. Those children are
            // appended after HasActionItem, and the ExtraFileds root itself is not copied.
            if (this.stepArgsInSlice.OtherField.Elements().Count<XElement>() > 0)
            {
                // Parsing the string form gives fresh copies, so the record's own OtherField is
                // left unchanged by adding them to the output.
                XElement content = XElement.Parse(this.stepArgsInSlice.OtherField.ToString());
                replaceContent.Element("SimMAGIC").Add(content.Elements());
            }
            return replaceContent;
        }

        public SingleStepRecord Clone()
        {
            // Strings and DateTimes are immutable and are assigned directly. The step args are
            // copied through their own Clone, so editing the copy's stepArgsInSlice, including
            // OtherField, does not affect this record.
            return new SingleStepRecord { 
                StepStartTime = this.StepStartTime,
                stepID = this.stepID,
                OperationID = this.OperationID,
                StepSequenceNumber = this.StepSequenceNumber,
                stepArgsInSlice = this.stepArgsInSlice.Clone(),
                stepTime = this.stepTime,
                loginID = this.loginID,
                recordTime = this.recordTime
            };
        }
    }
}
