using System;
using System.Collections.Generic;
using System.Linq;
using LORDELOR.common;
using Microsoft.Xna.Framework;

namespace LORDELOR.managers.draw.particle
{
    /// <summary>
    ///     Particle Emitter
    /// </summary>
    public class ParticleEmitter : Particle
    {
        public string Flag; // Used for debug
        public bool Visible;
        public bool Paused;
        public EmitterType EmitterType;
        public List<Particle> Particles;

        private ParticleHandler handler;

        private List<ParticleEmitterLocation> emittingLocations;
        private bool emittingOverTime;
        private int emitsLeft;
        private int emitCounter;
        private int emitOverTimeCounter;

        #region Basic

        public ParticleEmitter(ParticleType particleType, EmitterType emitterType)
        {
            init(particleType, emitterType, 0);
        }

        public ParticleEmitter(ParticleType particleType, EmitterType emitterType, object layer)
        {
            init(particleType, emitterType, layer);
        }

        private void init(ParticleType particleType, EmitterType emitterType, object layer)
        {
            Flag = "";
            ParticleType = particleType;
            EmitterType = emitterType;
            Particles = new List<Particle>();
            emittingOverTime = false;
            emitsLeft = 0;
            emitCounter = 0;
            emitOverTimeCounter = 0;
            Layer = (int) layer;
            emittingLocations = new List<ParticleEmitterLocation>();
            Paused = false;
            Visible = true;
        }

        public void initialize(ParticleHandler handler)
        {
            this.handler = handler;
        }

        #endregion

        #region Emitting functions

        public void startEmitting(Vector2 location)
        {
            if (!emittingOverTime)
            {
                reset();
                emittingOverTime = true;
            }
            emittingLocations.Add(new ParticleEmitterLocation(-1, location));
        }

        public void startEmitting(int id, Vector2 location)
        {
            ParticleEmitterLocation emitterLocation = null;
            for (int i = emittingLocations.Count - 1; i >= 0; i--)
            {
                if (emittingLocations[i].Id == id)
                {
                    emitterLocation = emittingLocations[i];
                    break;
                }
            }
            if (emitterLocation != null)
            {
                emitterLocation.Location = location;
            }
            else
            {
                if (!emittingOverTime)
                {
                    reset();
                    emittingOverTime = true;
                }
                emittingLocations.Add(new ParticleEmitterLocation(id, location));
            }
        }

        /// <summary>
        ///     Stops the particle emitter and clears all active emitter locations (started via startEmitting())
        /// </summary>
        public void stopEmitting()
        {
            emittingOverTime = false;
            emittingLocations.Clear();
        }

        /// <summary>
        ///     Stops a specific location after startEmitting(id, location) has been called for it
        /// </summary>
        /// <param name="id">Location id</param>
        public void stopEmitting(int id)
        {
            for (int i = emittingLocations.Count - 1; i >= 0; i--)
            {
                if (emittingLocations[i].Id == id)
                {
                    emittingLocations.Remove(emittingLocations[i]);
                }
            }
        }

        /// <summary>
        ///     Removes all particles
        /// </summary>
        public void clearParticles()
        {
            Particles.Clear();
        }

        /// <summary>
        ///     Emits a one-time burst at the current location of the emitter
        /// </summary>
        public void emit()
        {
            emitAt(Location, Layer);
        }

        /// <summary>
        ///     Emits a one-time burst at the current location of the emitter with a custom render layer
        /// </summary>
        /// <param name="layer">The custom render layer</param>
        public void emit(object layer)
        {
            emitAt(Location, layer);
        }

        /// <summary>
        ///     Emits a one-time burst at a given location
        /// </summary>
        /// <param name="location">The location</param>
        public void emitAt(Vector2 location)
        {
            emit(location, EmitterType.Amount.EmitsPerCall, Layer);
        }

        /// <summary>
        ///     Emits a one-time burst at a given location with a custom render layer
        /// </summary>
        /// <param name="location">The location</param>
        /// <param name="layer">The custom render layer</param>
        public void emitAt(Vector2 location, object layer)
        {
            emit(location, EmitterType.Amount.EmitsPerCall, layer);
        }

        /// <summary>
        ///     Emits a specific amount for one-time at the current location of the emitter
        /// </summary>
        /// <param name="count">The amount of particles to emit</param>
        public void emitAmount(int count)
        {
            emit(Location, count, Layer);
        }

        /// <summary>
        ///     Emits a specific amount for one-time at the current location of the emitter with a custom render layer
        /// </summary>
        /// <param name="count">The amount of particles to emit</param>
        /// <param name="layer">The custom render layer</param>
        public void emitAmount(int count, object layer)
        {
            emit(Location, count, layer);
        }

        /// <summary>
        ///     Emits a specific amount for one-time at a given location
        /// </summary>
        /// <param name="location">The location</param>
        /// <param name="count">The amount of particles to emit</param>
        public void emitAmountAt(Vector2 location, int count)
        {
            emit(location, count, Layer);
        }

        /// <summary>
        ///     Emits a specific amount for one-time at a given location with a custom render layer
        /// </summary>
        /// <param name="location">The location</param>
        /// <param name="count">The amount of particles to emit</param>
        /// <param name="layer">The custom render layer</param>
        public void emit(Vector2 location, int count, object layer)
        {
            int particlesOverflow = ((handler.TotalCount + count) - Manager2D.Opts.MaximalParticleCount);
            if (!Paused && particlesOverflow < 0 && Manager2D.ScreenManager.isMapCoordOnScreen(location) )
            {
                for (int i = 0; i < count; i++)
                {
                    if (EmitterType.Chance.Chance == 1 || rollOnEmittingChance())
                    {
                        Particles.Add(new Particle(ParticleType, EmitterType, location, (int)layer));
                    }
                }
            }
        }

        /// <summary>
        ///     Rolls whether a particle is to be emitted
        /// </summary>
        /// <returns>True, if the particle is to be emitted</returns>
        private bool rollOnEmittingChance()
        {
            return UtilRandom.randomFloat(0, 1) <= EmitterType.Chance.Chance;
        }

        #endregion

        #region Removal and teardown functions

        /// <summary>
        ///     Re-initializes the emitter, clearing it and removing all particles
        /// </summary>
        public void reset()
        {
            emittingOverTime = false;
            emitsLeft = EmitterType.Amount.TotalEmitsOverTime;
            emitCounter = EmitterType.Time.TimeBetweenTicks;
            emitOverTimeCounter = 0;
            emittingLocations.Clear();
            Particles.Clear();
        }

        #endregion

        #region Draw and update

        /// <summary>
        ///     Updates the emitter and its particles
        /// </summary>
        /// <param name="gameTime">GameTime object</param>
        public override void update(GameTime gameTime)
        {
            if (EmitterType.Time.IgnoresSpeedUp)
            {
                gameTime = new GameTime(gameTime.TotalGameTime, new TimeSpan(0, 0, 0, 0, Game2D.TimeBetweenTicks));
            }
            base.update(gameTime);
            if (emittingOverTime)
            {
                emitCounter += (int) gameTime.ElapsedGameTime.TotalMilliseconds;
                if (EmitterType.Time.ActiveEmitsOverTimeDuration)
                {
                    emitOverTimeCounter += (int) gameTime.ElapsedGameTime.TotalMilliseconds;
                }
                if ((EmitterType.Time.ActiveEmitsOverTimeDuration &&
                     emitOverTimeCounter >= EmitterType.Time.EmitsOverTimeDuration) ||
                    (EmitterType.Amount.ActiveTotalEmitsOverTime && emitsLeft < 0))
                {
                    reset();
                }
                else
                {
                    while (emitCounter >= EmitterType.Time.TimeBetweenTicks)
                    {
                        emitCounter -= EmitterType.Time.TimeBetweenTicks;
                        foreach (ParticleEmitterLocation location in emittingLocations)
                        {
                            emitAt(location.Location);
                        }
                        if (EmitterType.Amount.ActiveTotalEmitsOverTime)
                        {
                            emitsLeft--;
                            if (emitsLeft < 0)
                            {
                                reset();
                                break;
                            }
                        }
                    }
                }
            }
            for (int i = Particles.Count - 1; i >= 0; i--)
            {
                if (Particles.ElementAt(i).IsAlive)
                {
                    Particles.ElementAt(i).update(gameTime);
                }
                else
                {
                    Particles.RemoveAt(i);
                }
            }
        }

        /// <summary>
        ///     Draws the emitter and its particles
        /// </summary>
        /// <param name="gameTime">GameTime object</param>
        public virtual void draw(GameTime gameTime)
        {
            if (Visible)
            {
                foreach (Particle particle in Particles)
                {
                    particle.draw();
                }
            }
        }

        #endregion

        public ParticleEmitter clone()
        {
            return new ParticleEmitter(ParticleType.clone(), EmitterType.clone(), Layer);
        }

        public override string ToString()
        {
            return "Emitter " + Flag + ": " + UtilFormat.toString(Particles.Count) + " Particles";
        }
    }
}
