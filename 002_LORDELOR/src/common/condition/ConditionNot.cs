/*
 * Negates one wrapped condition.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LORDELOR.common.condition
{
    public class ConditionNot : Condition
    {
        public Condition Cond;

        protected ConditionNot() : base()
        {

        }

        public ConditionNot(Condition condition) : base()
        {
            this.Cond = condition;
        }

        public ConditionNot(ConditionNot other) : base(other)
        {
            // Clones the wrapped condition so the copy shares no sub-condition objects.
            this.Cond = other.Cond.clone();
        }

        public override Boolean isTrue()
        {
            return !Cond.isTrue();
        }

        public override List<Condition> traverseSubConditions()
        {
            // Hands back the wrapped condition's leaves unchanged, so a caller walking the list
            // cannot tell they sit under a negation.
            return Cond.traverseSubConditions();
        }

        public override Condition clone()
        {
            return new ConditionNot(this);
        }
    }
}
