/*
 * A player manager that only forwards construction, initialize and update to the PlayerManager
 * base and adds no state of its own.
 */
using LORDELOR.managers;

using Microsoft.Xna.Framework;
using System.Xml.Serialization;

namespace BrushwoodBuddies.lib.managers
{
    public class PlayerManagerImpl : PlayerManager
    {
        public PlayerManagerImpl() : base()
        {
        }

        public override void initialize()
        {
            base.initialize();
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);
        }
    }
}
