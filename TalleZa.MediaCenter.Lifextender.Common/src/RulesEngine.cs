/*
 * Decides whether a TVShow passes a RuleSet. Categories is a lazily built static table that maps
 * each category name to its value type and to the TVShow property holding the value.
 * ShouldIncludeShow walks the enabled rules, ApplyRule dispatches on the category's value type,
 * and the two Compare methods read the property by reflection and test it against the rule value.
 */
using System;
using System.Collections.Generic;
using TalleZa.MediaCenter.Lifextender.Common;
using System.Reflection;

namespace TalleZa.MediaCenter.Lifextender.Common
{
    public class RulesEngine
    {
        private static Dictionary<RuleCategoryName, RuleCategory> categories;
        public static Dictionary<RuleCategoryName, RuleCategory> Categories
        {
            get
            {
                if (categories == null)
                {
                    GetCategories();
                }
                return categories;
            }
        }


        /// <summary>
        /// Duration is matched through DurationMinutes, so duration rules compare rounded whole
        /// minutes rather than the TimeSpan. The other property names are TVShow properties of the
        /// same name.
        /// </summary>
        private static void GetCategories()
        {
            categories = new Dictionary<RuleCategoryName, RuleCategory>();
            categories.Add(RuleCategoryName.Channel, new RuleCategory(RuleCategoryName.Channel, typeof(int), "Channel"));
            categories.Add(RuleCategoryName.SeriesTitle, new RuleCategory(RuleCategoryName.SeriesTitle, typeof(string), "SeriesTitle"));
            categories.Add(RuleCategoryName.EpisodeTitle, new RuleCategory(RuleCategoryName.EpisodeTitle, typeof(string), "EpisodeTitle"));
            categories.Add(RuleCategoryName.EpisodeDescription, new RuleCategory(RuleCategoryName.EpisodeDescription, typeof(string), "EpisodeDescription"));
            categories.Add(RuleCategoryName.Duration, new RuleCategory(RuleCategoryName.Duration, typeof(int), "DurationMinutes"));
        }


        /// <summary>
        /// Include sets return true on a decisive match and Exclude sets return false, so the
        /// inclusion flag only inverts the outcome. With Or the first passing rule decides; with
        /// And the first failing rule decides. Example: Include, And, first rule passes, second
        /// fails; the method returns false at the second rule without evaluating the rest.
        /// </summary>
        public static bool ShouldIncludeShow(RuleSet ruleSet, TVShow show)
        {
            bool andTotal = true;
            bool including = (ruleSet.Inclusion == RuleSetInclusion.Include);
            foreach (Rule rule in ruleSet.EnabledRules)
            {
                bool applied = ApplyRule(rule, show);
                if (!applied) { andTotal = false; }

                // this can break out early becauses OR logic always supercedes everything
                if (ruleSet.Binary == RuleSetBinary.Or)
                {
                    if (applied) { return including; }
                    else { continue; }
                }
                else
                {
                    if (applied) { continue; }
                    else { return !including; }
                }
            }

            // With And this point is reached only when every enabled rule passed or there were
            // none, so andTotal is true here. An empty And set includes under Include, while an
            // empty Or set falls to the last branch and excludes under Include.
            if (ruleSet.Binary == RuleSetBinary.And)
            {
                return (andTotal) ? including : !including;
            }
            else // must be hit of we get this far
            {
                return !including;
            }
        }


        private static bool ApplyRule(Rule r, TVShow show)
        {
            bool ret = false;
            // Type.Name gives "String" and "Int32" for the two value types used in Categories. Any
            // other value type leaves ret false, so the rule fails.
            switch (r.Category.ValueType.Name.ToLower())
            {
                case "string":
                    ret = CompareStringRule(r, show);
                    break;
                case "int32":
                    ret = CompareIntegerRule(r, show);
                    break;
            }
            return ret;
        }


        private static bool CompareStringRule(Rule r, TVShow show)
        {         
            bool ret = false;
            PropertyInfo pi = typeof(TVShow).GetProperty(r.Category.PropertyName);
            object val = pi.GetValue(show, null);
            // A null property fails the rule for every operand, including IsNot and
            // DoesNotContain. Both sides are lowercased, so matching ignores case. An empty rule
            // value is contained in every string, because IndexOf of an empty string returns 0.
            if (val == null) { return false; }
            string showVal = val.ToString().ToLower();
            string ruleVal = r.Value.ToString().ToLower();
            // Operands not handled here, such as IsLessThan, leave ret false.
            switch (r.Operand)
            {
                case RuleCategoryOperand.Is:
                    if (showVal == ruleVal) { ret = true; }
                    break;
                case RuleCategoryOperand.IsNot:
                    if (showVal != ruleVal) { ret = true; }
                    break;
                case RuleCategoryOperand.Contains:
                    if (showVal.IndexOf(ruleVal) >= 0) { ret = true; }
                    break;
                case RuleCategoryOperand.DoesNotContain:
                    if (showVal.IndexOf(ruleVal) == -1) { ret = true; }
                    break;
            }
            return ret;
        }

        private static bool CompareIntegerRule(Rule r, TVShow show)
        {
            bool ret = false;
            PropertyInfo pi = typeof(TVShow).GetProperty(r.Category.PropertyName);
            object val = pi.GetValue(show, null);
            if (val == null) { return false; }
            // Both casts unbox, so the rule value must be stored as a boxed int, not a long or a
            // string. Example: a show lasting 44.6 minutes has DurationMinutes 45, so Duration
            // IsLessThan 45 fails and IsGreaterThan 44 passes.
            int showVal = (int)val;
            int ruleVal = (int)r.Value;
            switch (r.Operand)
            {
                case RuleCategoryOperand.Is:
                    if (showVal == ruleVal) { ret = true; }
                    break;
                case RuleCategoryOperand.IsNot:
                    if (showVal != ruleVal) { ret = true; }
                    break;
                case RuleCategoryOperand.IsLessThan:
                    if (showVal < ruleVal) { ret = true; }
                    break;
                case RuleCategoryOperand.IsGreaterThan:
                    if (showVal > ruleVal) { ret = true; }
                    break;
            }
            return ret;
        }
    }
}
