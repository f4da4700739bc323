/*
 * Bundles five Dynamic curves into idle motion for a focused item: a rotation wobble, a horizontal
 * slide, a vertical flow, a scale pulse and a decaying horizontal jitter. The owner sets IsActive
 * and calls update each frame. While inactive, the curves stop advancing and Rotation, Offset and
 * Scale return neutral values (0, the zero vector and one). jitter starts the jitter curve,
 * guarded by a cooldown in milliseconds.
 */
using LORDELOR.common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace BrushwoodBuddies.lib.agent.items
{
    public class ItemJuice
    {
        public bool IsActive;
        public Dynamic DynRotation;
        public Dynamic DynSlide;
        public Dynamic DynFlow;
        public Dynamic DynScale;
        public Dynamic DynJitter;
        /// <summary>
        /// Milliseconds left before a new jitter may start. It is counted down in update and
        /// clamped at 0.
        /// </summary>
        public int JitterCooldown;
        /// <summary>
        /// Holds all five curves so update can advance them together.
        /// </summary>
        public List<Dynamic> Dyns;

        public float Rotation
        {
            get
            {
                if (!IsActive)
                {
                    return 0;
                }
                else
                {
                    return DynRotation.Current;
                }
            }
        }

        public Vector2 Offset
        {
            get
            {
                if (!IsActive)
                {
                    return Vector2.Zero;
                }
                else
                {
                    // X adds slide and jitter, and Y is the flow.
                    return new Vector2(DynSlide.Current + DynJitter.Current, DynFlow.Current);
                }
            }
        }

        public Vector2 Scale
        {
            get
            {
                if (!IsActive)
                {
                    return Vector2.One;
                }
                else
                {
                    // Uniform scale. DynScale moves between 1 and 1.1.
                    return new Vector2(DynScale.Current);
                }
            }
        }

        public ItemJuice(
            bool active,
            float maxSlide,
            float maxFlow)
        {
            IsActive = active;
            JitterCooldown = 0;

            DynRotation = new Dynamic(
                Dynamic.Style.Cosinusoidal,
                new[] { 0f, 0.02f * UtilMath.Rotation360, -0.02f * UtilMath.Rotation360, 0f },
                new[] { 0.001f, 0.001f, 0.001f }
            );

            DynSlide = new Dynamic(
                Dynamic.Style.Cosinusoidal,
                new[] { 0f, -maxSlide, maxSlide, 0f },
                new[] { 0.1f, 0.1f, 0.1f }
            );

            DynFlow = new Dynamic(
                Dynamic.Style.Cosinusoidal,
                new[] { 0f, -maxFlow, 0f },
                new[] { 0.1f, 0.1f }
            );

            DynScale = new Dynamic(
                Dynamic.Style.Cosinusoidal,
                new[] { 1f, 1.1f, 1f },
                new[] { 0.001f, 0.001f }
            );

            // Jitter swings to ±10, ±5 and ±1 before settling at 0, with shorter segments as it
            // decays. It is not activated here, only by jitter().
            DynJitter = new Dynamic(
                Dynamic.Style.Sigmoid,
                new[] { 0f, -10f, 10f, -5f, 5f, -1f, 1f, 0f },
                new[] { 4f, 4f, 2f, 2f, 1f, 1f, 0.5f }
            );

            Dyns = new List<Dynamic>() { DynRotation, DynSlide, DynFlow, DynScale, DynJitter };

            // Every curve except jitter gets a slightly randomized ProgressFactor and is advanced
            // a random number of steps, so separate items start out of phase.
            foreach (Dynamic dyn in new List<Dynamic>() { DynRotation, DynSlide, DynFlow, DynScale })
            {
                dyn.ProgressFactor = 1 + UtilRandom.randomFloat(0.1f);     
                dyn.activate();
                dyn.updateSeveralTimes(UtilRandom.randomInt(100));
            }
        }

        public void update(GameTime gameTime)
        {
            // The cooldown counts down even while the juice is inactive.
            JitterCooldown -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;
            if (JitterCooldown < 0)
            {
                JitterCooldown = 0;
            }

            // Curves advance only while active, so an unfocused item keeps its current phase.
            if (IsActive)
            {
                foreach (Dynamic dyn in Dyns)
                {
                    dyn.update(gameTime);
                }
            }
        }

        public void jitter()
        {
            jitter(0);
        }

        public void jitter(int pause)
        {
            // A call is ignored while a jitter is still playing or the cooldown is running. The
            // parameterless overload starts a jitter without setting a cooldown.
            if (!DynJitter.Active && JitterCooldown == 0)
            {
                DynJitter.reset(true);
                JitterCooldown = pause;
            }
        }
    }
}
