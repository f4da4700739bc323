/*
 * Base of a tree of boolean conditions. The plain Condition is a leaf that always holds, and the
 * XmlInclude list lets XmlSerializer write and read derived conditions stored in fields typed as
 * Condition.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LORDELOR.common.condition
{
    [XmlInclude(typeof(ConditionComparison))]
    [XmlInclude(typeof(ConditionAnd))]
    [XmlInclude(typeof(ConditionOr))]
    [XmlInclude(typeof(ConditionXor))]
    [XmlInclude(typeof(ConditionNot))]
    [XmlInclude(typeof(ConditionAnds))]
    [XmlInclude(typeof(ConditionOrs))]
    public class Condition
    {
        public Condition()
        {

        }

        public Condition(Condition other)
        {

        }

        public virtual Boolean isTrue()
        {
            return true;
        }

        public virtual List<Condition> traverseSubConditions()
        {
            // A leaf reports itself as its only sub-condition.
            return new List<Condition>(){ this };
        }

        public virtual Condition clone()
        {
            return new Condition(this);
        }
    }
}
