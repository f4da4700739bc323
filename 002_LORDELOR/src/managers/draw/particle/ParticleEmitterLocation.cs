using Microsoft.Xna.Framework;

namespace LORDELOR.managers.draw.particle
{
    /// <summary>
    ///     A storage class for locations of emitter called using the startEmitting(int, location) function
    /// </summary>
    public class ParticleEmitterLocation
    {
        /// <summary>
        /// Plain id/location pair with no logic.
        /// </summary>
        public int Id;
        public Vector2 Location;

        public ParticleEmitterLocation(int id, Vector2 location)
        {
            Id = id;
            Location = location;
        }
    }
}
