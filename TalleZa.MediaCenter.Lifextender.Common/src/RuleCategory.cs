/*
 * Describes one kind of field a rule can test. It holds the name the category is keyed by, the CLR
 * type its values are compared as, and the TVShow property that RulesEngine reads by reflection to
 * get a show's value.
 */
using System;

namespace TalleZa.MediaCenter.Lifextender.Common
{
    public class RuleCategory
    {
        public RuleCategory(RuleCategoryName name, Type valueType, string propertyName)
        {
            this.name = name;
            this.valueType = valueType;
            this.propertyName = propertyName;
        }


        private string propertyName;
        public string PropertyName
        {
            get { return propertyName; }
            set { propertyName = value; }
        }


        private RuleCategoryName name;
        public RuleCategoryName Name
        {
            get { return name; }
            set { name = value; }
        }

        private Type valueType;
        public Type ValueType
        {
            get { return valueType; }
            set { valueType = value; }
        }

        public override string ToString()
        {
            // Splits the enum name into words with the library helper and lowercases the result,
            // giving the phrase Rule.ToString puts at the start of a rule's text.
            return TalleZa.Library.Strings.ProperSpaceEnum(name.ToString()).ToLower();
        }
    }
}
