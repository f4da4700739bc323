/*
 * Conjunction of two sub-conditions; evaluation, leaf collection and cloning each recurse into A
 * and then B.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LORDELOR.common.condition
{
    public class ConditionAnd : Condition
    {
        public Condition A;
        public Condition B;

        protected ConditionAnd() : base()
        {

        }

        /// <summary>
        /// Stores the given conditions by reference; only the copy constructor makes deep copies.
        /// </summary>
        public ConditionAnd(Condition a, Condition b) : base()
        {
            this.A = a;
            this.B = b;
        }

        protected ConditionAnd(ConditionAnd other) : base(other)
        {
            // Clones each side, so a null A or B makes copying throw.
            this.A = other.A.clone();
            this.B = other.B.clone();
        }

        public override Boolean isTrue()
        {
            // B is not evaluated when A is false, because && stops early.
            return A.isTrue() && B.isTrue();
        }

        public override List<Condition> traverseSubConditions()
        {
            var conditions = new List<Condition>();
            conditions.AddRange(A.traverseSubConditions());
            conditions.AddRange(B.traverseSubConditions());
            return conditions;
        }

        public override Condition clone()
        {
            return new ConditionAnd(this);
        }
    }
}
