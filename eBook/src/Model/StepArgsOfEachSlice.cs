/*
 * Carries the per-step details that SingleStepRecord writes into its XML: step and key names, the
 * entered input and the answer, a correlation flag, an identifier, and an OtherField element. The
 * child elements of OtherField become extra XML fields in that output. The constructor sets every
 * string to empty and creates a fresh OtherField, and Clone produces a copy that shares no mutable
 * state with the original.
 */
namespace eBook.Model
{
    using System.Xml.Linq;

    public class StepArgsOfEachSlice
    {
        private string _identifier;
        private bool _hasCorelationItem;
        private string _stepName;
        private string _keyName;
        private string _inputAns;
        private string _answer;
        /// <summary>
        /// Only the child elements of this root are used when SingleStepRecord builds its XML, so
        /// the root name "ExtraFileds" never appears in that output.
        /// </summary>
        public XElement OtherField = new XElement("ExtraFileds");

        public StepArgsOfEachSlice()
        {
            this.stepName = string.Empty;
            this.keyName = string.Empty;
            this.inputAns = string.Empty;
            this.answer = string.Empty;
            this.OtherField = new XElement("ExtraFileds");
            this._identifier = string.Empty;
        }

        /// <summary>
        /// Defaults to false; SingleStepRecord writes it under the HasActionItem tag.
        /// </summary>
        public bool hasCorelationItem
        {
            get
            {
                return this._hasCorelationItem;
            }
            set
            {
                this._hasCorelationItem = value;
            }
        }

        public string stepName
        {
            get
            {
                return this._stepName;
            }
            set
            {
                this._stepName = value;
            }
        }

        public string keyName
        {
            get
            {
                return this._keyName;
            }
            set
            {
                this._keyName = value;
            }
        }

        public string inputAns
        {
            get
            {
                return this._inputAns;
            }
            set
            {
                this._inputAns = value;
            }
        }

        public string answer
        {
            get
            {
                return this._answer;
            }
            set
            {
                this._answer = value;
            }
        }

        /// <summary>
        /// Copied by Clone, but not written out by SingleStepRecord.ToXMLElement.
        /// </summary>
        public string identifier
        {
            get
            {
                return this._identifier;
            }
            set
            {
                this._identifier = value;
            }
        }

        public StepArgsOfEachSlice Clone()
        {
            // The object initializer runs after the constructor, so these values replace the
            // defaults. OtherField is round-tripped through its string form so the copy gets its
            // own element tree; sharing the same XElement would let edits to one show in the
            // other.
            return new StepArgsOfEachSlice { 
                stepName = this.stepName,
                keyName = this.keyName,
                inputAns = this.inputAns,
                answer = this.answer,
                identifier = this.identifier,
                hasCorelationItem = this.hasCorelationItem,
                OtherField = XElement.Parse(this.OtherField.ToString())
            };
        }
    }
}
