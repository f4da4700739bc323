using Microsoft.Xna.Framework;

namespace LORDELOR.managers.draw.particle
{
    /// <summary>
    ///     Constains an array of emitters for easy particle handling
    /// </summary>
    public class ParticleHandler
    {
        public int TotalCount;
        protected ParticleEmitter[] emitters;

        #region Basic

        /// <summary>
        ///     Creates a new instance of a ParticleHandler
        /// </summary>
        /// <param name="emitters">The emitters</param>
        public ParticleHandler(IdParticleEmitter[] emitters)
        {
            // Each Index must be distinct and in 0..Length-1. A duplicate overwrites an earlier
            // emitter and leaves a null slot, which update and draw would dereference.
            this.emitters = new ParticleEmitter[emitters.Length];
            for (int i = 0; i < emitters.Length; i++)
            {
                this.emitters[emitters[i].Index] = emitters[i].Emitter;
                // Emitters receive this handler only after being placed in the array.
                this.emitters[emitters[i].Index].initialize(this);
            }
            TotalCount = 0;
        }


        /// <summary>
        ///     Overrides the emitters
        /// </summary>
        /// <param name="emitters">The emitters</param>
        public void setupEmitters(ParticleEmitter[] emitters)
        {
            // Unlike the constructor, this does not call initialize(this) on the given emitters.
            // update and draw skip a null array.
            this.emitters = emitters;
        }

        /// <summary>
        ///     Returns a particle emitter on a given index from the array
        /// </summary>
        /// <param name="emitterId">The emitter id</param>
        /// <returns>The emitter with the given index</returns>
        public ParticleEmitter getEmitter(object emitterId)
        {
            // emitterId must be a boxed int or an int-based enum; other types throw
            // InvalidCastException on unboxing.
            return emitters[(int) emitterId];
        }

        /// <summary>
        ///     Sets an emitter to be paused or not on a given id
        /// </summary>
        /// <param name="emitterId">The emitter id</param>
        /// <param name="paused">The pause setting</param>
        public void pauseEmitter(object emitterId, bool paused)
        {
            getEmitter(emitterId).Paused = paused;
        }

        /// <summary>
        ///     Sets all emitters to be paused or not
        /// </summary>
        /// <param name="paused">The pause setting</param>
        public void pauseAllEmitters(bool paused)
        {
            foreach (ParticleEmitter emitter in emitters)
            {
                emitter.Paused = paused;
            }
        }

        /// <summary>
        ///     Re-initializes all emitters, setting up defult values and clearing their particle lists
        /// </summary>
        public void reset()
        {
            foreach (ParticleEmitter emitter in emitters)
            {
                emitter.reset();
            }
        }

        #endregion

        #region Update and Draw

        /// <summary>
        ///     Updates the emitters
        /// </summary>
        /// <param name="gameTime">GameTime object</param>
        public virtual void update(GameTime gameTime)
        {
            if (emitters != null)
            {
                // Recounted from 0 every update.
                TotalCount = 0;
                foreach (ParticleEmitter emitter in emitters)
                {
                    if (!emitter.Paused)
                    {
                        emitter.update(gameTime);
                    }
                    // Outside the pause check, so particles of paused emitters are still counted.
                    TotalCount += emitter.Particles.Count;
                }
            }
        }

        /// <summary>
        ///     Draws the emitters
        /// </summary>
        /// <param name="gameTime">GameTime object</param>
        public virtual void draw(GameTime gameTime)
        {
            if (emitters != null)
            {
                foreach (ParticleEmitter emitter in emitters)
                {
                    // Paused emitters are still drawn; pausing only stops their updates.
                    emitter.draw(gameTime);
                }
            }
        }

        #endregion

        public class IdParticleEmitter
        {
            public int Index;
            public ParticleEmitter Emitter;

            public IdParticleEmitter(object index, ParticleEmitter emitter)
            {
                Index = (int) index;
                Emitter = emitter;
                // For an enum id this is the member name, for an int its digits.
                Emitter.Flag = index.ToString();
            }
        }
    }
}
