/*
 * Conjunction over a list of conditions, holding only if every entry holds.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LORDELOR.common.condition
{
    public class ConditionAnds : Condition
    {
        public List<Condition> Conditions;

        protected ConditionAnds() : base()
        {

        }

        public ConditionAnds(List<Condition> conditions) : base()
        {
            this.Conditions = conditions;
        }

        protected ConditionAnds(ConditionAnds other) : base(other)
        {
            // Builds a fresh list of cloned entries, so the copy shares no condition objects with
            // other.
            this.Conditions = new List<Condition>();

            foreach (var con in other.Conditions)
            {
                this.Conditions.Add(con.clone());
            }
        }

        public override Boolean isTrue()
        {
            // An empty list yields true; once ret turns false, && skips isTrue on the remaining
            // entries, though the loop still walks them.
            var ret = true;

            foreach (var con in Conditions)
            {
                ret = ret && con.isTrue();
            }

            return ret;
        }

        public override List<Condition> traverseSubConditions()
        {
            // Concatenates the leaves of each entry in list order, so nested groups flatten into
            // one list.
            var cons = new List<Condition>();

            foreach(var con in Conditions)
            {
                cons.AddRange(con.traverseSubConditions());
            }

            return cons;
        }

        public override Condition clone()
        {
            return new ConditionAnds(this);
        }
    }
}
