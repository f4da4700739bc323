/*
 * Leaf condition that tests Value either against fixed references or, when Comparison is None,
 * against its change from PrevValue. Nothing in the class updates Value or PrevValue; isTrue reads
 * them as they stand at the call.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LORDELOR.common.condition
{
    public class ConditionComparison : Condition
    {
        public enum ComparisonType
        {
            None,
            Less,
            LessOrEqual,
            Equal,
            GreaterOrEqual,
            Greater,
            InRange,
            OutOfRange
        }

        public enum BehaviorType
        {
            None,
            Decreasing,
            Equal,
            Increasing
        }

        /// <summary>
        /// Comparison is checked first; Behavior counts only while Comparison is None.
        /// </summary>
        public ComparisonType Comparison;
        public BehaviorType Behavior;

        public float PrevValue;
        public float Value;
        /// <summary>
        /// Reference1 is the single bound or range start for comparisons and the change threshold
        /// for Decreasing and Increasing; Reference2 is the range end.
        /// </summary>
        public float Reference1;
        public float Reference2;

        protected ConditionComparison() : base()
        {

        }

        /// <summary>
        /// Reference1 stays 0 here, so Decreasing holds whenever Value minus PrevValue is at most 0
        /// and Increasing whenever it is at least 0, which both include an unchanged value.
        /// </summary>
        public ConditionComparison(BehaviorType behavior) : base()
        {
            this.Behavior = behavior;
            this.Comparison = ComparisonType.None;
            
            this.PrevValue = 0;
            this.Value = 0;
        }

        /// <summary>
        /// Behavior comparison with float comparison,
        /// while float comparison has precedence over behavior.
        /// </summary>
        public ConditionComparison(BehaviorType behavior, float reference) : base()
        {
            this.Behavior = behavior;
            this.Comparison = ComparisonType.None;
            this.Reference1 = reference;
            
            this.PrevValue = 0;
            this.Value = 0;
        }

        public ConditionComparison(ComparisonType comparison, float reference) : base()
        {
            this.Behavior = BehaviorType.None;
            this.Comparison = comparison;
            this.Reference1 = reference;

            this.PrevValue = 0;
            this.Value = 0;
        }

        public ConditionComparison(ComparisonType comparison, float rangeStart, float rangeEnd) : base()
        {
            this.Behavior = BehaviorType.None;
            this.Comparison = comparison;
            this.Reference1 = rangeStart;
            this.Reference2 = rangeEnd;

            this.PrevValue = 0;
            this.Value = 0;
        }

        /// <summary>
        /// Copies all six fields, including the current values, so a clone starts from the same
        /// readings.
        /// </summary>
        public ConditionComparison(ConditionComparison other) : base(other)
        {
            this.Comparison = other.Comparison;
            this.Behavior = other.Behavior;

            this.PrevValue = other.PrevValue;
            this.Value = other.Value;
            this.Reference1 = other.Reference1;
            this.Reference2 = other.Reference2;
        }

        public override Boolean isTrue()
        {
            if (Comparison != ComparisonType.None)
            {
                // InRange includes both ends and OutOfRange excludes them: with Reference1 2 and
                // Reference2 5, a Value of 5 is in range and 5.1 is out. Equal uses exact float
                // equality.
                return
                    (Comparison == ComparisonType.Less && Value < Reference1) ||
                    (Comparison == ComparisonType.LessOrEqual && Value <= Reference1) ||
                    (Comparison == ComparisonType.Equal && Value == Reference1) ||
                    (Comparison == ComparisonType.GreaterOrEqual && Value >= Reference1) ||
                    (Comparison == ComparisonType.Greater && Value > Reference1) ||
                    (Comparison == ComparisonType.InRange && Value >= Reference1 && Value <= Reference2) ||
                    (Comparison == ComparisonType.OutOfRange && (Value < Reference1 || Value > Reference2));
            }
            else
            {
                // Decreasing compares the signed change to Reference1: with PrevValue 10, Value 7
                // and Reference1 -2 the change is -3, and -3 <= -2 gives true. A Behavior of None
                // matches no branch and gives false.
                return
                    (Behavior == BehaviorType.Equal && Value == PrevValue) ||
                    (Behavior == BehaviorType.Decreasing && Value - PrevValue <= Reference1) ||
                    (Behavior == BehaviorType.Increasing && Value - PrevValue >= Reference1);
            }
        }

        public override List<Condition> traverseSubConditions()
        {
            return new List<Condition>() {
                this
            };
        }

        public override Condition clone()
        {
            return new ConditionComparison(this);
        }
    }
}
