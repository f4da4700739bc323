namespace LORDELOR.agent
{
    /// <summary>
    /// The sound part of an agent.
    /// </summary>
    public class Audible : Part
    {
        public Audible() : base(typeof(Audible).ToString()) { }

        public virtual Audible clone()
        {
            return new Audible();
        }
    }
}
