using System.Collections.Generic;
using LORDELOR.agent.collision;
using Microsoft.Xna.Framework;

namespace LORDELOR.agent
{
    /// <summary>
    /// The collision part of an agent: checks whether its parent, moved by a translation, hits its targets.
    /// </summary>
    public abstract class Collisionable : Part
    {
        public enum CollisionType { Box, MultiBox, Line }

        public delegate void GotStuck();

        public CollisionType CollisionableType;
        public List<Agent> CollisionTargets;
        public Point CollisionOffset;
        public bool IsActive;

        /// <summary>
        /// Whether a CollisionResult holding this part can tell the border of the box that was hit.
        /// </summary>
        public bool supportsBorderInCollisionResult;

        /// <summary>
        /// Called when escaping from a collision got stuck.
        /// </summary>
        public GotStuck GotStuckMethod;

        /// <summary>
        /// Whether the parent collides with its targets when it makes its next translation.
        /// </summary>
        public bool Collided
        {
            get { return collideTargets(CollisionTargets, Parent.MovablePart != null ? Parent.MovablePart.NextTranslation : Vector2.Zero); }
        }

        protected Collisionable() : base(typeof(Collisionable).ToString())
        {
            CollisionTargets = new List<Agent>();
            CollisionOffset = Point.Zero;
            IsActive = true;
        }

        public bool collideTargets(List<Agent> others, Vector2 translation)
        {
            if (!IsActive) return false;
            preCollisionCheck();
            return collideTargetsImpl(activeOthers(others), translation);
        }

        public List<CollisionResult> collideGetTargets(List<Agent> others)
        {
            return collideGetTargets(others, Vector2.Zero);
        }

        public List<CollisionResult> collideGetTargets(List<Agent> others, Vector2 translation)
        {
            if (!IsActive) return new List<CollisionResult>();
            preCollisionCheck();
            return collideGetTargetsImpl(activeOthers(others), translation);
        }

        private List<Agent> activeOthers(List<Agent> others)
        {
            return others.FindAll(a => a != Parent && a.CollisionablePart != null && a.CollisionablePart.IsActive);
        }

        public abstract bool collideTargetsImpl(List<Agent> others, Vector2 translation);

        public abstract List<CollisionResult> collideGetTargetsImpl(List<Agent> others, Vector2 translation);

        /// <summary>
        /// Called before every check; lets a part adjust its targets.
        /// </summary>
        protected virtual void preCollisionCheck() { }

        public virtual void update(GameTime gameTime) { }

        public virtual void draw(GameTime gameTime) { }

        public virtual void draw(GameTime gameTime, int cameraIndex) { }

        public abstract Collisionable clone();
    }
}
