using LORDELOR.common;
using Microsoft.Xna.Framework;

namespace LORDELOR.managers.draw.particle.behavior {
    #region RotationParticleBehavior class
    /// <summary>
    /// 	Adds a rotation velocity to the particle
    /// </summary>
    public class RotationParticleBehavior : ParticleBehavior {
        public float RotationSpeed;
        public UtilFlags.LeftOrRight RotationDirection;

        public RotationParticleBehavior(float speed, UtilFlags.LeftOrRight direction) {
            RotationSpeed = speed;
            RotationDirection = direction;
        }

        /// <summary>
        ///	Updates the velocity according to the speed and direction of this behavior
        /// </summary>
        /// <param name="gameTime">The current GameTime object</param>
        /// <param name="particle">The particle</param>
        public override void doUpdate(GameTime gameTime, Particle particle) {
            base.doUpdate(gameTime, particle);
            // Elapsed milliseconds are truncated to int first: 16.67 ms becomes 16, so a speed of
            // 0.01 adds 0.16 per frame. Any direction other than Right rotates negatively.
            particle.Rotation += (int)gameTime.ElapsedGameTime.TotalMilliseconds * RotationSpeed * (RotationDirection == UtilFlags.LeftOrRight.Right ? 1 : -1);
        }

        public override ParticleBehavior clone() {
            return new RotationParticleBehavior(RotationSpeed, RotationDirection);
        }
    }
    #endregion
}
