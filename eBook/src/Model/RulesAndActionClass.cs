/*
 * Turns an XML element's Rule children into Rule objects. Each Rule is filled from optional
 * attributes and from Action elements nested under an ActionList child. Absent or unrecognised
 * enum names keep the field defaults, while a malformed OrderIndex or Target throws out of the
 * constructor. Each Rule keeps its source XML as a string, so Clone and GetRule re-parse that
 * snapshot rather than reading the current fields. Matched compares a grade with TargetValue
 * through a signed operator flag.
 */
using System.Xml.Linq;
using System.Collections.Generic;

/// <summary>
/// 用於自定義測驗的 Rule Class
/// </summary>
namespace eBook.Model
{
    public class RulesAndActionClass
    {
        public List<Rule> Rules = new List<Rule>();

        public RulesAndActionClass(XElement xml)
        {
            Rules = new List<Rule>();
            if ((xml.Elements("Rule") != null))
            {
                foreach (XElement item in xml.Elements("Rule"))
                {
                    Rule emailItem = new Rule(item);
                    Rules.Add(emailItem);
                }
            }
        }
    }

    public class Rule
    {
        public enum OperatorTypes
        {
            greater ,
            equal ,
            less,
            greaterorequa1,
            equalorless
        };
        public enum RuleTarget
        {
            TotalGrade,
            PartGrade
        };

        /// <summary>
        /// Maps each operator to the signed flag that Matched uses: greater is 1, equal 0 and less
        /// -1, matching the sign of a comparison, while greaterorequa1 is 2 and equalorless -2. The
        /// setter throws for an integer cast to an enum value that isn't defined.
        /// </summary>
        public OperatorTypes Operator
        {
            get
            {
                OperatorTypes t = OperatorTypes.equal;
                switch (operatorFlag)
                {
                    case 2: t = OperatorTypes.greaterorequa1; break;
                    case 1: t = OperatorTypes.greater; break;
                    case 0: t = OperatorTypes.equal; break;
                    case -1: t = OperatorTypes.less; break;
                    case -2: t = OperatorTypes.equalorless; break;
                }
                return t;
            }
            set
            {
                switch (value)
                {
                    case OperatorTypes.greaterorequa1: operatorFlag = 2; break;
                    case OperatorTypes.greater: operatorFlag = 1; break;
                    case OperatorTypes.equal: operatorFlag = 0; break;
                    case OperatorTypes.less: operatorFlag = -1; break;
                    case OperatorTypes.equalorless: operatorFlag = -2; break;
                    default:
                        throw new System.ArgumentOutOfRangeException("value");
                }

            }
        }
        /// <summary>
        /// The flag changes only through the Operator setter, so it is always one of 2, 1, 0, -1 or
        /// -2.
        /// </summary>
        public int OperatorFlag
        {
            get
            {
                return operatorFlag;
            }
        }

        public string Description = string.Empty;    
        public string Message = string.Empty;
        /// <summary>
        /// Snapshot of the element taken in the constructor; later edits to the public fields never
        /// reach it.
        /// </summary>
        string rulesxml = null;
        public RuleTarget Operand = RuleTarget.PartGrade;
        int operatorFlag = 0;
        public float TargetValue = 0;
        public int OrderIndex = 0;
        public List<RuleTriggerAction> ActionList = new List<RuleTriggerAction>();
        
        public Rule(XElement xml)
        {          
            rulesxml = xml.ToString();
            if (xml.Attribute("OrderIndex") != null)
            {
                OrderIndex = int.Parse(xml.Attribute("OrderIndex").Value);
            }          
            if (xml.Attribute("Operator") != null)
            {
                // "lessorequal" and "greaterorequal" are accepted as aliases, in any case. Other names must match an
                // enum name in exact case because IsDefined is case-sensitive. Unmatched text
                // leaves equal.
                var optext = xml.Attribute("Operator").Value.ToLower();
                if (optext == "equalorless" || optext == "lessorequal")
                {
                    Operator = OperatorTypes.equalorless;
                }
                else if (optext == "greaterorequal")
                {
                    Operator = OperatorTypes.greaterorequa1;
                }
                else
                {
                    // Only text other than the aliases reaches this branch. IsDefined has already
                    // required exact case, so "less" becomes less but "Less" leaves equal.
                    if (System.Enum.IsDefined(typeof(Rule.OperatorTypes), xml.Attribute("Operator").Value))
                        Operator = (OperatorTypes)System.Enum.Parse(typeof(OperatorTypes), xml.Attribute("Operator").Value, true);
                }
            }
            if (xml.Attribute("Operand") != null)
            {
                // The same exact-case rule applies here: "TotalGrade" selects total grade, while
                // "totalgrade" or an unknown name keeps PartGrade.
                if (System.Enum.IsDefined(typeof(Rule.RuleTarget), xml.Attribute("Operand").Value))
                    Operand = (RuleTarget)System.Enum.Parse(typeof(RuleTarget), xml.Attribute("Operand").Value, true);
            }
            if (xml.Attribute("Target") != null)
            {
                // The decimal and group separators come from the culture in
                // PlayFunction.CurrentCultureInfo, so the same text can give different numbers
                // under different cultures; unparsable text throws.
                TargetValue = float.Parse(  xml.Attribute("Target").Value , PlayFunction.CurrentCultureInfo);
            }
            // These two attribute names are lowercase, unlike the others, and XML names are
            // case-sensitive, so "Description" would be ignored.
            if (xml.Attribute("description") != null)
            {
                Description = xml.Attribute("description").Value;
            }
            if (xml.Attribute("message") != null)
            {
                Message = xml.Attribute("message").Value;
            }

            ActionList = new List<RuleTriggerAction>();
            if (xml.Element("ActionList") != null)
            {
                if (xml.Element("ActionList").Elements("Action") != null)
                {
                    foreach (XElement item in xml.Element("ActionList").Elements("Action"))
                    {
                        RuleTriggerAction emailItem = new RuleTriggerAction(item);
                        ActionList.Add(emailItem);
                    }
                }
            }
        }

        /// <summary>
        /// The copy is rebuilt from the stored XML, so it carries the constructor's values and not
        /// fields changed since, with new RuleTriggerAction objects.
        /// </summary>
        public Rule Clone()
        {
            Rule emailItem = new Rule(XElement.Parse(rulesxml));
            return emailItem;
        }

        /// <summary>
        /// 取得 Rule 本身的 XML 檔
        /// </summary>
        /// <returns></returns>
        public XElement GetRule()
        {
            return XElement.Parse(rulesxml);
        }


        /// <summary>
        /// Compares the given grade with TargetValue whatever Operand holds. Flags -1, 0 and 1
        /// match when CompareTo's result equals the flag, and flags 2 and -2 accept any result
        /// &gt;= 0 or &lt;= 0. Example with equalorless (-2) and target 60: grades 60 and 55 match,
        /// 61 does not.
        /// </summary>
        internal bool Matched(float TotalGrade)
        {
            bool matched = false;

            #region ==========運算子判斷==========
            switch (operatorFlag)
            {
                case (-1):
                case 0:
                case 1:
                    if (TotalGrade.CompareTo(TargetValue) == operatorFlag)
                        matched = true;
                    break;
                case 2:
                    if (TotalGrade.CompareTo(TargetValue) >= 0)
                        matched = true;
                    break;
                case -2:
                    if (TotalGrade.CompareTo(TargetValue) <= 0)
                        matched = true;
                    break;
            }
            #endregion

            return matched;
        }
    }

    /// <summary>
    /// Only jumpto exists, and the type attribute must match it in exact case; otherwise the
    /// default jumpto stays, so every action is a jump.
    /// </summary>
    public class RuleTriggerAction
    {        
        public enum RuleTriggerActionType
        {
            jumpto// 指定跳頁
        }
        
        public RuleTriggerActionType Act = RuleTriggerActionType.jumpto;
        public string TargetValue = "";

        public RuleTriggerAction(XElement xml)
        {
            if (xml.Attribute("type") != null)
            {
                if (System.Enum.IsDefined(typeof(RuleTriggerActionType), xml.Attribute("type").Value))
                    Act = (RuleTriggerActionType)System.Enum.Parse(typeof(RuleTriggerActionType), xml.Attribute("type").Value, true);
            }
            if (xml.Value != null)
            {
                // XElement.Value joins all descendant text, so the target is the element's whole
                // text content, and an empty element gives "".
                TargetValue = xml.Value;
            }
        }

    }
}
