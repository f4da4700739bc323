using System;
using System.Collections.Generic;
using LORDELOR.agent.collision;
using LORDELOR.common;
using LORDELOR.managers;
using Microsoft.Xna.Framework;

namespace LORDELOR.agent
{
    /// <summary>
    /// Collision by the box of the parent's body, moved by CollisionOffset and grown at its edges by CollisionGrow
    /// (A top, B right, C bottom, D left: added to the y or x of that edge).
    /// </summary>
    public class CollisionableBoxed : Collisionable
    {
        public Point4 CollisionGrow;
        public Color CollisionBoxColor;

        public Rectangle CollisionBox
        {
            get
            {
                Rectangle body = Parent.BodilyPart.Body;
                return new Rectangle(body.X + CollisionOffset.X + CollisionGrow.D, body.Y + CollisionOffset.Y + CollisionGrow.A,
                    body.Width - CollisionGrow.D + CollisionGrow.B, body.Height - CollisionGrow.A + CollisionGrow.C);
            }
        }

        public CollisionableBoxed() : this(Point4.Zero) { }

        public CollisionableBoxed(Point4 grow)
        {
            CollisionableType = CollisionType.Box;
            supportsBorderInCollisionResult = true;
            CollisionGrow = grow;
            CollisionBoxColor = Color.Orange;
        }

        public override bool collideTargetsImpl(List<Agent> others, Vector2 translation)
        {
            return collideGetTargetsImpl(others, translation).Count > 0;
        }

        /// <summary>
        /// Every other agent hit by the box moved by translation; boxes give the border of the other box that was hit.
        /// </summary>
        public override List<CollisionResult> collideGetTargetsImpl(List<Agent> others, Vector2 translation)
        {
            List<CollisionResult> results = new List<CollisionResult>();
            Rectangle box = UtilGeometry.translateRectangle(CollisionBox, translation);

            foreach (Agent a in others)
            {
                if (a.CollisionablePart.CollisionableType == CollisionType.Line)
                {
                    CollisionResult result = CollisionBoxLine.collideGetTarget(Parent, a, translation, false);
                    if (result != null) results.Add(result);
                    continue;
                }

                List<CollisionableBoxed> otherBoxes = a.CollisionablePart is CollisionableMultiBoxed ?
                    ((CollisionableMultiBoxed)a.CollisionablePart).Boxes : new List<CollisionableBoxed> { (CollisionableBoxed)a.CollisionablePart };
                foreach (CollisionableBoxed b in otherBoxes)
                {
                    Rectangle other = b.CollisionBox;
                    if (box.Intersects(other))
                    {
                        Rectangle overlap = Rectangle.Intersect(box, other);
                        UtilFlags.Border border = overlap.Width >= overlap.Height ?
                            (box.Center.Y < other.Center.Y ? UtilFlags.Border.Top : UtilFlags.Border.Bottom) :
                            (box.Center.X < other.Center.X ? UtilFlags.Border.Left : UtilFlags.Border.Right);
                        results.Add(new CollisionResult(a, border));
                        break;
                    }
                }
            }

            return results;
        }

        public override void draw(GameTime gameTime)
        {
            draw(gameTime, 0);
        }

        public override void draw(GameTime gameTime, int cameraIndex)
        {
            if (Manager2D.DebugManager.ShowCollisionInformation)
            {
                foreach (Line l in UtilFormat.rectangleToLines(CollisionBox))
                {
                    UtilDraw.drawLine(Manager2D.ScreenManager.mapCoordToScreen(l), CollisionBoxColor);
                }
            }
        }

        public override Collisionable clone()
        {
            CollisionableBoxed result = new CollisionableBoxed(new Point4(CollisionGrow));
            result.CollisionBoxColor = CollisionBoxColor;
            result.CollisionOffset = CollisionOffset;
            result.CollisionTargets = new List<Agent>(CollisionTargets);
            result.supportsBorderInCollisionResult = supportsBorderInCollisionResult;
            result.IsActive = IsActive;
            return result;
        }
    }
}
