/*
 * Applies a Movable's pending NextTranslation to its parent's body position, and subclasses decide
 * in escape whether to move and by how much. The protected properties forward straight to the
 * Movable, so they share the translation that other components add to during the frame.
 * updatePosition commits that translation, records it as LastTranslation and clears it, so the
 * next frame starts from zero.
 */
using Microsoft.Xna.Framework;
using LORDELOR.common;

namespace LORDELOR.agent.movable.escape
{
    public abstract class EscapeComponent
    {
        public delegate bool DelegateIsBlockedBy(Agent other);

        public Movable Movable;

        protected Agent parent
        {
            get { return Movable.Parent; }
        }

        protected Vector2 nextTranslation
        {
            get { return Movable.NextTranslation; }
            set { Movable.NextTranslation = value; }
        }

        protected Vector2 lastTranslation
        {
            get { return Movable.LastTranslation; }
            set { Movable.LastTranslation = value; }
        }

        protected DelegateIsBlockedBy isBlockedBy;

        protected bool hasGravitation;

        protected EscapeComponent(Movable movable, DelegateIsBlockedBy isBlockedBy, bool hasGravitation)
        {
            this.Movable = movable;
            this.isBlockedBy = isBlockedBy;
            this.hasGravitation = hasGravitation;
        }

        public abstract void escape(GameTime gameTime);

        protected void updatePosition()
        {
            // Moves the body, keeps a copy as LastTranslation, then zeroes NextTranslation so the
            // next frame's contributions start fresh.
            Movable.Parent.BodilyPart.Position += Movable.NextTranslation;
            Movable.LastTranslation = new Vector2(Movable.NextTranslation.X, Movable.NextTranslation.Y);
            Movable.NextTranslation = Vector2.Zero;
        }

        /// <summary>
        /// The base returns null, so any subclass that is meant to be cloned must override this.
        /// </summary>
        public virtual EscapeComponent clone(Movable parent)
        {
            return null;
        }
    }
}
