/*
 * Builds one collision part from several CollisionableBoxed sub-boxes and reports the union of
 * their results. The inherited CollisionGrow is recomputed as a combined extent of all sub-box
 * grows. Collision tests and drawing are delegated to the sub-boxes, not to the combined box.
 * initializeParent and clone pass the parent down to every sub-box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LORDELOR.agent.collision;
using LORDELOR.common;
using LORDELOR.managers;
using Microsoft.Xna.Framework;

namespace LORDELOR.agent
{
    public class CollisionableMultiBoxed : CollisionableBoxed
    {
        /// <summary>
        /// Sub-boxes that do the real work for collision checks and drawing.
        /// </summary>
        public List<CollisionableBoxed> Boxes;

        public CollisionableMultiBoxed()
            : base()
        {
            init(new List<Agent>());
            initMainBox();
        }

        /// <summary>
        /// Each grow becomes a red sub-box, and the combined grow is then computed from all of
        /// them.
        /// </summary>
        public CollisionableMultiBoxed(List<Point4> grows)
            : base()
        {
            init(new List<Agent>());
            foreach (Point4 grow in grows)
            {
                initBox(grow);
            }

            initMainBox();
        }

        private void init(List<Agent> collisionTargets)
        {
            Boxes = new List<CollisionableBoxed>();

            supportsBorderInCollisionResult = true;

            CollisionableType = CollisionType.MultiBox;
            CollisionTargets = collisionTargets;
        }

        private void initBox(Point4 grow)
        {
            Boxes.Add(new CollisionableBoxed(grow));
            Boxes.Last().CollisionBoxColor = Color.Red;
        }

        private void initMainBox()
        {
            // The sentinels let the first box set every component. Boxes (2,5,3,1) and (4,7,1,0)
            // give (2,7,3,0). With no boxes, the sentinels remain.
            CollisionGrow = new Point4(int.MaxValue, int.MinValue, int.MinValue, int.MaxValue);
            foreach (var b in Boxes)
            {
                CollisionGrow = new Point4(Math.Min(b.CollisionGrow.A, this.CollisionGrow.A), Math.Max(b.CollisionGrow.B, this.CollisionGrow.B),
                    Math.Max(b.CollisionGrow.C, this.CollisionGrow.C), Math.Min(b.CollisionGrow.D, this.CollisionGrow.D));
            }
        }

        /// <summary>
        /// Sub-boxes get the same Parent as the whole part.
        /// </summary>
        public override void initializeParent(Agent parent)
        {
            base.initializeParent(parent);
            foreach (var b in Boxes)
            {
                b.initializeParent(parent);
            }
        }

        /// <summary>
        /// Checks for any intersections with others, collecting the results of every box.
        /// </summary>
        /// <returns></returns>
        public override List<CollisionResult> collideGetTargetsImpl(List<Agent> others, Vector2 translation)
        {
            List<CollisionResult> returnValue = new List<CollisionResult>();

            foreach (var b in Boxes)
            {
                // Results are concatenated without deduplication, so an agent can appear once for
                // each box that reports it.
                returnValue.AddRange(b.collideGetTargetsImpl(others, translation));
            }

            return returnValue;
        }

        /// <summary>
        /// Checks if this one collides with another one. 
        /// </summary>
        /// <returns></returns>
        public override bool collideTargetsImpl(List<Agent> others, Vector2 translation)
        {
            bool returnValue = false;

            foreach (var b in Boxes)
            {
                // The || short-circuits, so the remaining boxes are skipped once one has hit.
                returnValue = returnValue || b.collideTargetsImpl(others, translation);
            }

            return returnValue;
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);
        }

        /// <summary>
        /// Only sub-boxes are drawn; the combined box itself is not.
        /// </summary>
        public override void draw(GameTime gameTime)
        {
            foreach (var b in Boxes)
            {
                b.draw(gameTime);
            }
        }

        public override void draw(GameTime gameTime, int cameraIndex)
        {
            foreach (var b in Boxes)
            {
                b.draw(gameTime, cameraIndex);
            }
        }

        public override Collisionable clone()
        {
            CollisionableMultiBoxed result = new CollisionableMultiBoxed();
            result.CollisionOffset = new Point(this.CollisionOffset.X, this.CollisionOffset.Y);
            result.CollisionableType = this.CollisionableType;
            result.CollisionTargets = new List<Agent>();
            foreach (var a in this.CollisionTargets)
            {
                result.CollisionTargets.Add(a);
            }
            result.supportsBorderInCollisionResult = this.supportsBorderInCollisionResult;

            result.Boxes = new List<CollisionableBoxed>();
            foreach (var b in this.Boxes)
            {
                result.Boxes.Add((CollisionableBoxed)b.clone());
                // Cloned sub-boxes point at the original's Parent until initializeParent is called
                // on the clone.
                result.Boxes.Last().initializeParent(this.Parent);
            }
            result.initMainBox();
            result.IsActive = IsActive;
            return result;
        }
    }
}
