/*
 * Holds user-defined filters over recorded TV shows. Each Rule pairs a category, an operand and a
 * value, and a RuleSet groups rules under an and/or join with an include or exclude choice.
 * Setting a rule's CategoryKey looks up its RuleCategory in the shared static table of
 * RulesEngine. Both classes render themselves as an English sentence for display, and RulesEngine
 * evaluates only the rules returned by EnabledRules.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;

namespace TalleZa.MediaCenter.Lifextender.Common
{
    public class Rule
    {
        private bool enabled = true;
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }


        private RuleCategoryName categoryKey;
        public RuleCategoryName CategoryKey
        {
            get { return categoryKey; }
            set
            {
                categoryKey = value;
                // Category has no setter, so this lookup is the only way it gets filled, and
                // restoring CategoryKey during deserialization restores Category as well. An
                // unknown key makes the dictionary indexer throw KeyNotFoundException.
                category = RulesEngine.Categories[categoryKey];
            }
        }

        private RuleCategory category;
        public RuleCategory Category
        {
            get { return category; }
        }

        private RuleCategoryOperand operand;
        public RuleCategoryOperand Operand
        {
            get { return operand; }
            set { operand = value; }
        }

        private object val;
        public object Value
        {
            get { return val; }
            set { val = value; }
        }

        /// <summary>
        /// Category must already have been set through CategoryKey. String values are quoted, and
        /// Duration values are unboxed as int to choose the plural: 1 gives "1 minute" and 90 gives
        /// "90 minutes".
        /// </summary>
        public override string ToString()
        {
            string valueStr = Value == null ? "null" : Value.ToString();
            if (Category.ValueType == typeof(string))
            {
                valueStr = "\"" + valueStr + "\"";
            }
            else if (Category.Name == RuleCategoryName.Duration)
            {
                valueStr = string.Format("{0} minute{1}", Value, (int)Value != 1 ? "s" : "");
            }

            return string.Format("{0} {1} {2}", Category.ToString(), TalleZa.Library.Strings.ProperSpaceEnum(Operand.ToString()).ToLower(), valueStr);
        }
    }


    public class RuleSet
    {
        /// <summary>
        /// Excluded from XML, so only Rules is stored. Each read builds a fresh filtered list, so
        /// adding to or removing from the returned list does not change Rules.
        /// </summary>
        [XmlIgnore]
        public List<Rule> EnabledRules
        {
            get
            {
                List<Rule> list = new List<Rule>();
                foreach (Rule rule in Rules)
                {
                    if (rule.Enabled) { list.Add(rule); }
                }
                return list;
            }
        }


        private List<Rule> rules = new List<Rule>();
        public List<Rule> Rules
        {
            get { return rules; }
            set { rules = value; }
        }

        private RuleSetBinary binary;
        public RuleSetBinary Binary
        {
            get { return binary; }
            set { binary = value; }
        }

        private RuleSetInclusion inclusion;
        public RuleSetInclusion Inclusion
        {
            get { return inclusion; }
            set { inclusion = value; }
        }


        public override string ToString()
        {
            StringBuilder ret = new StringBuilder();
            ret.AppendFormat(
                "{0} {1} TV shows where",
                TalleZa.Library.Strings.ProperCase(Inclusion.ToString()),
                Binary == RuleSetBinary.And ? "all" : "any");
            // The counter puts the lowercased join word between rules but not before the first.
            // Two enabled rules under And read "... where all the <rule> and the <rule>".
            int i = 0;
            foreach (Rule rule in EnabledRules)
            {
                if (i != 0)
                {
                    ret.AppendFormat(" {0}", Binary.ToString().ToLower());
                }
                ret.AppendFormat(" the {0}", rule.ToString());
                i++;
            }

            return ret.ToString();
        }
    }
}
