/*
 * Coordinates a flock of bird decorations. It keeps their average position, sends the group toward
 * a shared off-screen target whenever the first bird gets within 50 units of its target or after a
 * board-creation notice, and computes each bird's steering vector.
 * MovableMovingDecoration.updateBird makes every bird except the first chase the first bird's
 * center, then asks getSteering for its direction. Center is refreshed only in update, so
 * getSteering always works with the value from the most recent update call.
 */
using BrushwoodBuddies.lib.managers;
using LORDELOR.common;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using System.Linq;

namespace BrushwoodBuddies.lib.agent.movingdecoration
{
    public class BirdGroupManager
    {
        /// <summary>
        /// Order matters: the first element acts as the leader that the other birds follow.
        /// </summary>
        public List<AgentMovingDecoration> Birds;
        public Vector2 Center;
        /// <summary>
        /// Latches true once the leader's center is on screen, and is reset whenever a new target
        /// is chosen.
        /// </summary>
        public bool WasOnScreen;
        public bool ForceRecalculation;

        public AgentMovingDecoration Leader
        {
            // First() throws on an empty list, so callers need at least one bird. update guards
            // this with its Count check.
            get { return this.Birds.First(); }
        }

        public BirdGroupManager()
        {
            this.Birds = new List<AgentMovingDecoration>();
            this.WasOnScreen = false;
        }

        public void notifyBoardCreation()
        {
            // Consumed and cleared by the next update that runs while the list is non-empty.
            this.ForceRecalculation = true; // Setting birds to new position regardless their position
        }

        public void update(GameTime gameTime)
        {
            if (this.Birds.Count > 0)
            {
                this.updateCenter();

                if (!this.WasOnScreen)
                {
                    this.WasOnScreen = M.Screen.isScreenCoordOnScreen(this.Leader.BodilyPart.Center);
                }

                // The leader's TargetDistance is measured against the target assigned here, so
                // reaching it within 50 units triggers a new flight.
                if (this.Leader.Mov.TargetDistance <= 50 || this.ForceRecalculation)
                {
                    // Every bird gets the same target, but birds other than the leader overwrite
                    // it with the leader's center in updateBird. In effect, only the leader steers
                    // toward this point.
                    Vector2 out_screen_pos = M.Screen.sampleRandomOutOfScreenPosition(500);
                    foreach (AgentMovingDecoration bird in this.Birds)
                    {
                        bird.Mov.Target = out_screen_pos;
                    }
                    if (this.ForceRecalculation)
                    {
                        // A second, independent off-screen point is used for teleporting. Each
                        // bird lands within ±50 on each axis around it, so the flock starts off
                        // screen and flies toward the other point.
                        Vector2 pos2 = M.Screen.sampleRandomOutOfScreenPosition(500);
                        foreach (AgentMovingDecoration bird in this.Birds)
                        {
                            bird.BodilyPart.Center = pos2 + UtilRandom.randomVector2(new Vector2(-50.0f, -50.0f), new Vector2(50.0f, 50.0f));
                        }
                    }
                    this.WasOnScreen = false;
                    this.ForceRecalculation = false;
                }
            }
        }

        /// <summary>
        /// Arithmetic mean of the bird centers. For example, centers (0,0), (100,0) and (50,60)
        /// give (50,20).
        /// </summary>
        private void updateCenter()
        {
            if (this.Birds.Count > 0)
            {
                float x = 0.0f;
                float y = 0.0f;
                foreach (AgentMovingDecoration bird in this.Birds)
                {
                    x += bird.BodilyPart.Center.X;
                    y += bird.BodilyPart.Center.Y;
                }

                x /= this.Birds.Count;
                y /= this.Birds.Count;

                this.Center = new Vector2(x, y);
            }
            else
            {
                this.Center = Vector2.Zero;
            }
        }

        /// <summary>
        /// Blends three unit directions with the focus bird's weights: toward the target, toward
        /// the flock center, and away from birds closer than 50 units. For a lone bird it returns
        /// only the unit target direction.
        /// </summary>
        public Vector2 getSteering(AgentMovingDecoration focus, Vector2 target)
        {
            // Works on a copy of the center so the bird's own position is not changed.
            Vector2 posFocus = UtilClone.clone(focus.BodilyPart.Center);
            Vector2 centerDir = this.Center - posFocus;
            Vector2 targetDir = target - posFocus;
            Vector2 separationDir = Vector2.Zero;

            // Normalize
            if (centerDir != Vector2.Zero) { centerDir.Normalize(); }
            if (targetDir != Vector2.Zero) { targetDir.Normalize(); }
            // A zero vector is not normalized, because in XNA that would give NaN. A fixed
            // rightward direction is used instead.
            if (centerDir == Vector2.Zero) { centerDir = new Vector2(1, 0); }
            if (targetDir == Vector2.Zero) { targetDir = new Vector2(1, 0); }

            // Calculate separation
            List<Vector2> otherToFocus = new List<Vector2>();
            List<float> otherToFocusLength = new List<float>();
            foreach (AgentMovingDecoration bird in this.Birds)
            {
                if (focus != bird)
                {
                    Vector2 dir = posFocus - bird.BodilyPart.Center;
                    if (dir == Vector2.Zero)
                    {
                        // Birds at exactly the same spot push apart in a random direction rather
                        // than producing a zero direction.
                        dir = UtilRandom.randomVector2();
                    }
                    float length = dir.Length();
                    dir.Normalize();
                    otherToFocus.Add(dir);
                    otherToFocusLength.Add(length);
                }
            }
            if (otherToFocus.Count > 0)
            {
                for (int a = 0; a < otherToFocus.Count; a++)
                {
                    // Each neighbor pushes with weight 1 − distance/50, forced into 0..1. For
                    // example, a bird 10 units away contributes 0.8, and one 50 or more units away
                    // contributes 0.
                    separationDir += (otherToFocus[a] *
                        new Vector2(UtilMath.force(1.0f - (otherToFocusLength[a] / 50.0f), 0.0f, 1.0f)));
                }
                // If every other bird is at least 50 away, the sum stays zero and separation drops
                // out of the mix.
                if (separationDir != Vector2.Zero)
                {
                    separationDir.Normalize();
                }

                // Mix all together
                float targetWeight = focus.Mov.TargetWeight;
                float centerWeight = focus.Mov.CenterWeight;
                float steeringWeight = focus.Mov.SteeringWeight;
                // The result is not normalized. With the bird weights 0.6, 0.01 and about 0.2 all
                // pointing the same way, its length is about 0.81, and MoveSpeed then scales it.
                return new Vector2((targetDir.X * targetWeight) + (centerDir.X * centerWeight) + (separationDir.X * steeringWeight),
                    (targetDir.Y * targetWeight) + (centerDir.Y * centerWeight) + (separationDir.Y * steeringWeight));
            }

            return targetDir;
        }
    }
}
