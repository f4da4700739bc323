using LORDELOR.agent.movable;
using LORDELOR.agent.movable.escape;
using LORDELOR.managers;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;

namespace LORDELOR.agent
{
    public class Movable : Part
    {
        /// <summary>
        /// Because of certain factors (a pixel, when moving, is has to take can not arbitrarily be small) there is a maximum length that the movement can be;
        /// if this value is exceeded then the movement length is cut in two pieces until one is below or equal to this value. 
        /// Note that other movement speeds (such as project movements and components) can get changed differently may have another value. 
        /// </summary>
        protected float maxMovementLength;
        private Vector2 nextTranslation;
        public Vector2 LastTranslation;
        public List<MovableComponent> MovableComponents;

        public EscapeComponent escapeStrategy;

        public Vector2 NextTranslation
        {
            get { return nextTranslation; }
            set { nextTranslation = value; }
        }

        protected Movable() : base(typeof(Movable).ToString())
        {
            init(null, new List<MovableComponent>());
        }

        protected Movable(EscapeComponent escapeStrategy) : base(typeof(Movable).ToString())
        {
            init(escapeStrategy, new List<MovableComponent>());
        }

        protected Movable(EscapeComponent escapeStrategy, List<MovableComponent> movableComponents) : base(typeof(Movable).ToString())
        {
            init(escapeStrategy, movableComponents);
        }

        private void init(EscapeComponent escapeStrategy, List<MovableComponent> movableComponents)
        {
            maxMovementLength = 10f;
            NextTranslation = Vector2.Zero;
            LastTranslation = Vector2.Zero;
            this.escapeStrategy = escapeStrategy;
            if(escapeStrategy != null)
                escapeStrategy.Movable = this;
            MovableComponents = movableComponents;
        }

        public void update(GameTime gameTime)
        {
            int updateTimes = (int)gameTime.ElapsedGameTime.TotalMilliseconds / Game2D.TimeBetweenTicks;
            GameTime timeBetweenTicks;

            if (updateTimes > 1)
            {
                float factor = 1f / updateTimes;
                NextTranslation = new Vector2(NextTranslation.X * factor, NextTranslation.Y * factor);
            }

            timeBetweenTicks = new GameTime(gameTime.TotalGameTime, new TimeSpan(0, 0, 0, 0, Game2D.TimeBetweenTicks));
            Vector2 tickTranslation = NextTranslation;

            for (int i = 0; i < updateTimes; i++)
            {
                int jUpdateTimes = 1;
                Vector2 tmpNextTranslation = i == 0 ? NextTranslation : NextTranslation + tickTranslation;

                while (tmpNextTranslation.Length() > maxMovementLength)
                {
                    tmpNextTranslation = new Vector2(tmpNextTranslation.X / 2f, tmpNextTranslation.Y / 2f);
                    jUpdateTimes *= 2;
                }

                for (int j = 0; j < jUpdateTimes; j++)
                {
                    NextTranslation = tmpNextTranslation;

                    if (escapeStrategy != null)
                    {
                        escapeStrategy.escape(timeBetweenTicks);
                    }
                    else
                    {
                        Parent.BodilyPart.Position += NextTranslation;
                        LastTranslation = new Vector2(NextTranslation.X, NextTranslation.Y);
                        NextTranslation = Vector2.Zero;
                    }
                }

                additionalUpdate(timeBetweenTicks);

                foreach (MovableComponent c in MovableComponents)
                {
                    c.update(timeBetweenTicks);
                }

                notifyMovementStep(timeBetweenTicks);
            }

            additionalUpdateOnce(gameTime);
        }

        public virtual void updateOnScreen(GameTime gameTime)
        {
        }

        protected virtual void notifyMovementStep(GameTime gameTime)
        {
        }

        private Vector2 applyTime(GameTime gameTime, Vector2 translation)
        {
            float timeFactor = (float)gameTime.ElapsedGameTime.TotalMilliseconds / Game2D.TimeBetweenTicks;
            return new Vector2(translation.X * timeFactor, translation.Y * timeFactor);
        }

        protected virtual void additionalUpdate(GameTime gameTime)
        {
        }

        protected virtual void additionalUpdateOnce(GameTime gameTime)
        {
        }

        /// <summary>
        /// This method decides wheter this agent is blocked by the other agent in movement or not. For instance normally every physical agent is blocked by ground/the floor, but not actually;
        /// this method expresses this relatedness. 
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public virtual bool isBlockedBy(Agent other)
        {
            return true;
        }

        public virtual Movable clone()
        {
            Movable result = new Movable();
            result.MovableComponents = new List<MovableComponent>();
            foreach (MovableComponent m in MovableComponents)
            {
                MovableComponent component = m.clone();
                component.holder = result;
                result.MovableComponents.Add(component);
            }
            if (escapeStrategy != null)
                result.escapeStrategy = escapeStrategy.clone(result);
            return result;
        }
    }
}
