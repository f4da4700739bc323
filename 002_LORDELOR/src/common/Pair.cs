using System;

namespace LORDELOR.common
{
    /// <summary>
    /// Two values of any types held together.
    /// </summary>
    public class Pair<TA, TB>
    {
        public TA A;
        public TB B;

        public Pair(TA a, TB b)
        {
            this.A = a;
            this.B = b;
        }
    }
}
