/*
 * Base for agent parts. It holds the owning Agent, the concrete runtime type name, and a base name
 * that subclasses supply.
 */
using LORDELOR.agent.collision;
using Microsoft.Xna.Framework;

namespace LORDELOR.agent
{
    public class Part
    {
        public Agent Parent;
        private string name;
        public string Name
        {
            get { return name; }
        }

        private string baseName;
        public string BaseName
        {
            get { return baseName; }
        }

        protected Part(string baseName)
        {
            // Name comes from the runtime type, while BaseName stays whatever the subclass passes,
            // such as typeof(Logical) for every Logical subtype.
            this.name = this.GetType().ToString();
            this.baseName = baseName;
        }

        public virtual void initialize() { }

        public virtual void initializeParent(Agent parent)
        {
            this.Parent = parent;
        }
    }
}
