/*
 * Resolves collisions before moving the parent. First it records in a CollisionState which sides
 * touch something this frame; Fall and WallJump read that same state object when it is passed to
 * them. If the pending translation would collide, each axis is pulled one pixel toward zero per
 * pass until the move is free. When both axes reach zero, it retries with only the horizontal
 * part, then with only the vertical part. After 100 passes it gives up, calls GotStuckMethod and
 * leaves the position unchanged.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using LORDELOR.common;
using LORDELOR.agent.collision;

namespace LORDELOR.agent.movable.escape
{
    public class SmoothEscape : EscapeComponent
    {
        private CollisionState currentCollisionState;
        public CollisionState CurrentCollisionState
        {
            get { return currentCollisionState; }
        }

        public SmoothEscape(Movable movable, DelegateIsBlockedBy isBlockedBy, CollisionState collisionState, bool hasGravitation)
            : base(movable, isBlockedBy, hasGravitation)
        {
            currentCollisionState = collisionState;
        }

        public SmoothEscape(Movable movable, DelegateIsBlockedBy isBlockedBy, bool hasGravitation)
            : base(movable, isBlockedBy, hasGravitation)
        {
            currentCollisionState = new CollisionState();
        }

        public override void escape(GameTime gameTime)
        {
            // Contact flags are cleared on every call, so they describe only this frame's
            // contacts.
            currentCollisionState.resetCollidedBorders();

            if (hasGravitation)
            {
                // This marks bottom contact from a 2-pixel probe even when the pending move is not
                // downward, so a standing parent still counts as grounded.
                gravityCollisionCheck();
            }

            bool stuckEscaping = false;

            List<Agent> targets = new List<Agent>();

            // Resolution only starts when the pending translation actually hits one of the
            // collision targets.
            if (parent.CollisionablePart != null 
                && parent.CollisionablePart.collideGetTargets(parent.CollisionablePart.CollisionTargets, nextTranslation).Count > 0)
            {
                List<CollisionResult> col = parent.CollisionablePart.collideGetTargets(parent.CollisionablePart.CollisionTargets, nextTranslation);

                // Later checks test against the whole target list, not only the targets that were
                // hit.
                targets = parent.CollisionablePart.CollisionTargets;

                foreach (CollisionResult cr in col)
                {
                    if (cr.IsHorizontal)
                    {
                        // Horizontal contacts are sorted by their centers: a holder whose center
                        // has a larger Y lies below the parent and counts as bottom.
                        if (cr.Holder.BodilyPart.Center.Y > parent.BodilyPart.Center.Y)
                        {
                            currentCollisionState.collideBottom(cr.Holder);
                        }
                        else
                        {
                            currentCollisionState.collideTop(cr.Holder);
                        }
                    }
                    else if(cr.IsVertical)
                    {
                        if (cr.Holder.BodilyPart.Center.X < parent.BodilyPart.Center.X)
                        {
                            currentCollisionState.collideLeft(cr.Holder);
                        }
                        else
                        {
                            currentCollisionState.collideRight(cr.Holder);
                        }
                    }
                }

                if (currentCollisionState.CollidedTopOrBottom)
                {
                    // Any top or bottom contact drops vertical motion but keeps horizontal motion,
                    // so the parent can land or bump a ceiling and still slide sideways.
                    nextTranslation = new Vector2(nextTranslation.X, 0);
                }

                // This is the one-pixel step direction per axis. For example, X = 3.4 gives 1, X =
                // -2 gives -1, and X = 0.6 gives 0, because anything inside (-1, 1) is snapped to
                // zero instead of stepped.
                int diffX = (nextTranslation.X >= 1 ? 1 : (
                             nextTranslation.X <= -1 ? -1 : 0));
                int diffY = (nextTranslation.Y >= 1 ? 1 : (
                             nextTranslation.Y <= -1 ? -1 : 0));
                                              
                bool solvedPriority = false;
                // The translation is copied before rounding so the axis-only retries below can
                // restore its original components.
                Vector2 startTranslation = new Vector2(nextTranslation.X, nextTranslation.Y);
                bool startedSolving = false;
                int stuckcounter = 0;
                parent.BodilyPart.Position = UtilMath.round(parent.BodilyPart.Position);
                nextTranslation = UtilMath.round(nextTranslation);
                while(parent.CollisionablePart.collideTargets(targets, nextTranslation))
                {
                    
                    stuckcounter++;
                    // A translation of zero that still collides keeps the loop running until this
                    // cap is hit.
                    if (stuckcounter >= 100)
                    {
                        stuckEscaping = true;
                        if (parent.CollisionablePart.GotStuckMethod != null)  
                            parent.CollisionablePart.GotStuckMethod(); 
                        break;
                    }

                    // Trace from (3, -2): the passes go through (2, -1), (1, 0) and (0, 0), each
                    // time checking for a collision.
                    if (nextTranslation.X > -1 && nextTranslation.X < 1)
                    {
                        nextTranslation = new Vector2(0, nextTranslation.Y);
                    }
                    else
                    {
                        nextTranslation = new Vector2(nextTranslation.X - diffX, nextTranslation.Y);
                    }
                    if (nextTranslation.Y > -1 && nextTranslation.Y < 1)
                    {
                        nextTranslation = new Vector2(nextTranslation.X, 0);
                    }
                    else
                    {
                        nextTranslation = new Vector2(nextTranslation.X, nextTranslation.Y - diffY);
                    }

                    // At (0, 0) the first time, it retries the original X with Y set to zero, if Y
                    // was non-zero. The second time, it retries the original Y with X set to zero,
                    // if X was non-zero. After that, zero stays zero.
                    if (!solvedPriority && nextTranslation.X == 0 && nextTranslation.Y == 0)
                    {
                        if (!startedSolving)
                        {
                            startedSolving = true;
                            if (startTranslation.Y != 0)
                            {
                                nextTranslation = new Vector2(startTranslation.X, 0);
                            }
                        }
                        else
                        {
                            solvedPriority = true;
                            if (startTranslation.X != 0)
                            {
                                nextTranslation = new Vector2(0, startTranslation.Y);
                            }
                        }
                    }
                }
            }

            // When stuck, the position is not updated and NextTranslation is left as it is.
            if (!stuckEscaping)
            {
                // With no recorded targets, the move is applied directly; otherwise it is applied
                // only if the final translation is free of collisions.
                if (!(targets.Count > 0 && parent.CollisionablePart.collideTargets(targets, Movable.NextTranslation)))
                {
                    updatePosition();
                }
            }
        }

        //Gravitationsberechnung

        private void gravityCollisionCheck()
        {
            // Only the first horizontal contact found below the parent's center is recorded; the
            // method returns after it.
            foreach (CollisionResult cr in parent.CollisionablePart.collideGetTargets(parent.CollisionablePart.CollisionTargets, new Vector2(0, 2)))
            {
                if (cr.IsHorizontal)
                {
                    if (parent.BodilyPart.Center.Y < cr.Holder.BodilyPart.Center.Y)
                    {
                        currentCollisionState.collideBottom(cr.Holder);
                        return;
                    }
                }
            }
        }

        public override EscapeComponent clone(Movable parent)
        {
            // The clone shares this CollisionState object rather than copying it, so both see the
            // same contact flags.
            return new SmoothEscape(parent, isBlockedBy, currentCollisionState, hasGravitation);
        }
    }
}
