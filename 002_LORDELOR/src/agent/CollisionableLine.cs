/*
 * Gives an agent collision geometry made of line segments and tests them against other agents'
 * collision parts. Each line is stored relative to the owning agent's position, and is shifted
 * into world space at test time. Box parts are handed to CollisionBoxLine, and line parts are
 * tested pair by pair with lineCollids. collideGetTargetsImpl collects hits, while
 * collideTargetsImpl stops at the first one. The static helpers solve the two-segment intersection
 * in parametric form, and clone copies the lines into an independent instance.
 */
using System;
using System.Collections.Generic;
using LORDELOR.agent.collision;
using LORDELOR.common;
using LORDELOR.managers;
using Microsoft.Xna.Framework;

namespace LORDELOR.agent
{
    public class CollisionableLine : Collisionable
    {
        /// <summary>
        /// Coordinates are relative to Parent.BodilyPart.Position. Collision tests add that
        /// position, and draw offsets by it as well.
        /// </summary>
        public List<Line> CollisionLines;
        public Color CollisionLineColor;
        public float CollisionLineZIndex;

        public CollisionableLine(List<Agent> collisionTargets, List<Line> lines)
        {
            init(collisionTargets, lines);
        }

        /// <summary>
        /// Starts with an empty target list; the lines may still be null here.
        /// </summary>
        public CollisionableLine(List<Line> lines)
        {
            init(new List<Agent>(), lines);
        }

        private void init(List<Agent> collisionTargets, List<Line> lines)
        {
            CollisionableType = CollisionType.Line;
            CollisionTargets = collisionTargets;

            // A null list becomes empty, so the collision, draw and clone loops never meet null.
            if (lines != null)
            {
                CollisionLines = lines;
            } else
            {
                CollisionLines = new List<Line>();
            }

            CollisionLineColor = Color.Orange;
            CollisionLineZIndex = 1f;
        }

        /// <summary>
        /// Checks for any intersections with others. The List of CollisionResults is to look as follows:
        /// 
        /// List with CollisionResults containing returnResult:
        /// List with lines intersecting with one of the others CollisionLines.
        /// </summary>
        /// <returns></returns>
        public override List<CollisionResult> collideGetTargetsImpl(List<Agent> others, Vector2 translation)
        {
            List<CollisionResult> returnResults = new List<CollisionResult>();

            foreach (Agent a in others)
            {
                // A box part is tested by CollisionBoxLine with this agent's Parent and the
                // pending translation. Parts whose type is neither Box nor Line produce no result.
                if (a.CollisionablePart.CollisionableType == CollisionType.Box)
                {
                    CollisionResult singleReturnResult = CollisionBoxLine.collideGetTarget(a, Parent, translation, true);
                    if (singleReturnResult != null)
                        returnResults.Add(singleReturnResult);
                }
                else if (a.CollisionablePart.CollisionableType == CollisionType.Line)
                {
                    // A part typed CollisionType.Line is cast to CollisionableLine to reach its
                    // lines.
                    List<Line> otherLines = ((CollisionableLine)a.CollisionablePart).CollisionLines;
                    bool lineCollides = false;
                    foreach (Line l in CollisionLines)
                    {
                        foreach(Line otherLine in otherLines)
                        {
                            // Our lines are moved to where the parent would be after the
                            // translation. The other agent's lines use only its current position.
                            if (lineCollids(l.translateLine(Parent.BodilyPart.Position + translation), otherLine.translateLine(a.BodilyPart.Position)))
                            {
                                // The result holds the other agent and the hit line of that agent,
                                // in world coordinates.
                                returnResults.Add(
                                    new CollisionResult(a, otherLine.translateLine(a.BodilyPart.Position)));
                                lineCollides = true;
                                // Leaving both loops means each line-typed agent contributes at
                                // most one result.
                                break;
                            }
                        }
                        if (lineCollides)
                            break;
                    }
                }
            }

            return returnResults;
        }

        /// <summary>
        /// Checks if this one collides with another one. 
        /// </summary>
        /// <returns></returns>
        public override bool collideTargetsImpl(List<Agent> others, Vector2 translation)
        {
            // Same checks as collideGetTargetsImpl, but it returns true at the first hit and
            // builds no results; an empty list gives false.
            foreach (Agent a in others)
            {
                if (a.CollisionablePart.CollisionableType == CollisionType.Box)
                {
                    CollisionResult result = CollisionBoxLine.collideGetTarget(a, Parent, translation, true);
                    if (result != null)
                        return true;
                    
                }
                else if(a.CollisionablePart.CollisionableType == CollisionType.Line)
                {
                    List<Line> otherLines = ((CollisionableLine)a.CollisionablePart).CollisionLines;
                    foreach (Line l in CollisionLines)
                    {
                        foreach(Line otherLine in otherLines)
                        {
                            if (lineCollids(l.translateLine(Parent.BodilyPart.Position + translation), otherLine.translateLine(a.BodilyPart.Position)))
                                return true;
                        }
                    }
                }
            }

            return false;
        }
        
        public override void draw(GameTime gameTime)
        {
            draw(gameTime, 0);
        }

        public override void draw(GameTime gameTime, int cameraIndex)
        {
            // Lines are only drawn while the debug manager shows collision information.
            if (Manager2D.DebugManager.ShowCollisionInformation)
            {
                foreach (Line l in CollisionLines)
                {
                    // The screen start point is the parent position plus the line's MinX/MinY
                    // corner.
                    Vector2 p0 = Manager2D.ScreenManager.mapCoordToScreen(Parent.BodilyPart.Position + new Vector2(l.MinX, l.MinY));
                    l.drawLine(p0, CollisionLineColor);
                }
            }
        }
        
        public static bool lineCollids(Line line1, Line line2)
        {
            return lineCollids(line1, line2, true);
        }
        
        public static bool lineCollids(Line line1, Line line2, bool onlyForSegment)
        {
            // Endpoints become integer Points. Fractional endpoints can therefore give a different
            // answer here than in lineCollidsGetIntersection, which keeps the floats.
            Point p1 = line1.P1.vector2ToPoint();
            Point p2 = line1.P2.vector2ToPoint();
            Point p3 = line2.P1.vector2ToPoint();
            Point p4 = line2.P2.vector2ToPoint();

            // d1/d2 is ua, the parameter along line1, and d3/d4 is ub along line2; d4 repeats d2's
            // expression. Example: (0,0)-(10,0) against (5,-5)-(5,5) gives d1=50, d2=100, d3=50,
            // so ua=ub=0.5.
            float d1 = (float)(p4.X - p3.X) * (float)(p1.Y - p3.Y) - (float)(p4.Y - p3.Y) * (float)(p1.X - p3.X);
            float d2 = (float)(p4.Y - p3.Y) * (float)(p2.X - p1.X) - (float)(p4.X - p3.X) * (float)(p2.Y - p1.Y);
            float d3 = (float)(p2.X - p1.X) * (float)(p1.Y - p3.Y) - (float)(p2.Y - p1.Y) * (float)(p1.X - p3.X);
            float d4 = (float)(p4.Y - p3.Y) * (float)(p2.X - p1.X) - (float)(p4.X - p3.X) * (float)(p2.Y - p1.Y);

            // A zero denominator means the lines are parallel, or a segment has zero length.
            if (d2 != 0)
            {
                float ua = d1 / d2;
                float ub = d3 / d4;

                // Segments need both parameters in [0,1]. Without onlyForSegment, any non-parallel
                // pair counts as colliding.
                if ((onlyForSegment && (ua >= 0 && ua <= 1) && (ub >= 0 && ub <= 1)) || !onlyForSegment)
                {
                    return true;
                }
            }
            else
            {
                // Both numerators zero means collinear. Parallel lines that are offset fall
                // through to false.
                if (d1 == 0 && d3 == 0)
                {
                    if (onlyForSegment)
                    {
                        // The +1 gives horizontal or vertical segments a nonzero width, and makes
                        // a shared endpoint overlap. For example, (0,0)-(5,0) gives x 0, width 6,
                        // and (5,0)-(9,0) gives x 5, width 5, so they intersect.
                        Rectangle rec1 = new Rectangle(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y), Math.Abs(p2.X - p1.X) + 1, Math.Abs(p2.Y - p1.Y) + 1);
                        Rectangle rec2 = new Rectangle(Math.Min(p3.X, p4.X), Math.Min(p3.Y, p4.Y), Math.Abs(p4.X - p3.X) + 1, Math.Abs(p4.Y - p3.Y) + 1);
                        return rec1.Intersects(rec2);
                    }
                    else
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public static Vector2? lineCollidsGetIntersection(Line line1, Line line2)
        {
            return lineCollidsGetIntersection(line1, line2, true);
        }

        public static Vector2? lineCollidsGetIntersection(Line line1, Line line2, bool onlyForSegment)
        {
            // Stays null when no point qualifies.
            Vector2? returnValue = null;
            Vector2 p1 = line1.P1;
            Vector2 p2 = line1.P2;
            Vector2 p3 = line2.P1;
            Vector2 p4 = line2.P2;

            float d1 = (float)(p4.X - p3.X) * (float)(p1.Y - p3.Y) - (float)(p4.Y - p3.Y) * (float)(p1.X - p3.X);
            float d2 = (float)(p4.Y - p3.Y) * (float)(p2.X - p1.X) - (float)(p4.X - p3.X) * (float)(p2.Y - p1.Y);
            float d3 = (float)(p2.X - p1.X) * (float)(p1.Y - p3.Y) - (float)(p2.Y - p1.Y) * (float)(p1.X - p3.X);
            float d4 = (float)(p4.Y - p3.Y) * (float)(p2.X - p1.X) - (float)(p4.X - p3.X) * (float)(p2.Y - p1.Y);

            if (d2 != 0)
            {
                float ua = d1 / d2;
                float ub = d3 / d4;

                if ((onlyForSegment && (ua >= 0 && ua <= 1) && (ub >= 0 && ub <= 1)) || !onlyForSegment)
                {
                    // The point is p1 + ua·(p2−p1); the example above yields (5,0).
                    returnValue= new Vector2(p1.X + (ua * (p2.X - p1.X)), p1.Y + (ua * (p2.Y - p1.Y)));
                }
            }
            else
            {
                if (d1 == 0 && d3 == 0)
                {
                    if (onlyForSegment)
                    {
                        // For collinear segments, the result is the first endpoint lying inside
                        // the other segment's box, trying p3, then p4, then p1. Disjoint segments
                        // leave it null.
                        if (inBounds(p3, p1, p2))
                            returnValue = p3;
                        else if (inBounds(p4, p1, p2))
                            returnValue = p4;
                        else if (inBounds(p1, p3, p4))
                            returnValue = p1;
                    }
                    else
                    {
                        // Collinear infinite lines coincide, so p1 is returned as one of their
                        // points.
                        returnValue = p1;
                    }
                }
            }

            return returnValue;
        }

        private static bool inBounds(Vector2 p, Vector2 a, Vector2 b)
        {
            // Inclusive on every side, so endpoints and axis-aligned segments count as inside.
            return p.X >= Math.Min(a.X, b.X) && p.X <= Math.Max(a.X, b.X) && p.Y >= Math.Min(a.Y, b.Y) && p.Y <= Math.Max(a.Y, b.Y);
        }
        
        public override Collisionable clone()
        {
            // Each Line is rebuilt from its coordinates, so changing the clone's geometry leaves
            // the original unchanged.
            List<Line> newLines = new List<Line>();
            foreach (Line l in CollisionLines)
            {
                newLines.Add(new Line(l.P1.X, l.P1.Y, l.P2.X, l.P2.Y));
            }
            CollisionableLine result = new CollisionableLine(newLines);
            result.CollisionLineColor = new Color(CollisionLineColor.R, CollisionLineColor.G, CollisionLineColor.B, CollisionLineColor.A);
            result.CollisionLineZIndex = CollisionLineZIndex;
            result.CollisionOffset = new Point(CollisionOffset.X, CollisionOffset.Y);
            result.CollisionableType = CollisionableType;
            // A new list holds the same agent references, so later edits to either target list
            // stay separate.
            result.CollisionTargets = new List<Agent>();
            foreach (Agent a in CollisionTargets)
            {
                result.CollisionTargets.Add(a);
            }
            result.supportsBorderInCollisionResult = supportsBorderInCollisionResult;
            result.IsActive = IsActive;
            return result;
        }
    }
}
