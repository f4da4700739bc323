/*
 * Each update picks a ground point from the creature's move state, turns it into a centre target,
 * and steers the body toward it, easing speed in and switching between walk and stand animations.
 * Target is shared by calcTarget, placeOnTile, performMove and the two instant-placement methods,
 * and calcTarget must run before performMove. The boss skull gets an extra offset that scales with
 * screen resolution and a fixed facing. The moveDirectly methods skip the gradual movement and set
 * the body centre at once.
 */
namespace BrushwoodBuddies.lib.agent.creatures
{
    using BrushwoodBuddies.lib.managers;
    using BrushwoodBuddies.lib.managers.game;
    using LORDELOR;
    using LORDELOR.agent;
    using LORDELOR.common;
    using Microsoft.Xna.Framework;
    using System;
    
    public class MovableCreature : Movable
    {
        /// <summary>
        /// Centre position the body steers toward. calcTarget sets it every update, and placeOnTile
        /// also sets it before an instant placement.
        /// </summary>
        public Vector2 Target;
        /// <summary>
        /// Speed that ramps up while walking, so a creature starts slowly instead of jumping to
        /// full speed. It drops to 0 on arrival.
        /// </summary>
        public float BuildingSpeed;

        /// <summary>
        /// This is a direct cast, so a Parent that is not an AgentCreature throws
        /// InvalidCastException instead of giving null.
        /// </summary>
        public new AgentCreature P
        {
            get
            {
                return (AgentCreature)Parent;
            }
        }

        public MovableCreature()
        {
            Target = Vector2.Zero;
            BuildingSpeed = 0f;
        }

        protected override void additionalUpdate(GameTime gameTime)
        {
            base.additionalUpdate(gameTime);

            // Order matters: performMove reads the Target that calcTarget has just written.
            calcTarget();
            performMove();
        }

        private void calcTarget()
        {
            switch (P.Reference.MoveState)
            {
                case Creature.MoveStateType.Entry:
                    Target = M.Map.Board.CreatureEntryPoint;
                    break;

                // Standing on a tile and travelling on a tile use the same tile-slot placement.
                case Creature.MoveStateType.Tile:
                    placeOnTile();
                    break;

                case Creature.MoveStateType.TravelTile:
                    placeOnTile();
                    break;

                case Creature.MoveStateType.Exit:
                    Target = M.Map.Board.CreatureExitPoint + new Vector2(0f, M.Params.TileCenteringOffsetY);
                    break;
            }
            
            // The points above are where the feet should be, so the target is lifted by half the
            // body height to get a centre position. For example, a half-height of 27 puts the
            // centre 27 px above the point.
            Target += new Vector2(0f, -P.BodilyPart.HalfSize.Y);
        }

        private void placeOnTile()
        {
            // forceBottom with 0 keeps a tile id of -1 and a missing slot index from being used as
            // negative array indexes.
            int tileId = UtilMath.forceBottom(P.Reference.BoundTileID, 0);
            // The slot index picks both the per-slot offset and the facing below.
            int index = UtilMath.forceBottom(M.Game.State.Board.Tiles[tileId].getPositionIndexForCreature(P.Reference.UID), 0);

            // The position comes from the tile at MoveDataIndex, while the slot index came from
            // the tile at BoundTileID.
            Target = M.Map.Board.Tiles.Tiles[P.Reference.MoveDataIndex].BodilyPart.Center + M.Params.CreatureTilePointOffset + M.Params.OnTileCreatureOffsets[index];

            // creature boss offset
            if ((CreatureHandler.CreatureType)P.Reference.CreatureTypeIndex == CreatureHandler.CreatureType.BossSkull)
                Target += getCreatureBossOffset();

            // face into the right direction
            if (index == 1 || index == 3)
                P.Vis.faceLeft(false, false);
            else if (index == 2 || index == 4)
                P.Vis.faceLeft(false, true);
            // This runs last, so the boss's facing overrides the slot-based facing above.
            if ((CreatureHandler.CreatureType)P.Reference.CreatureTypeIndex == CreatureHandler.CreatureType.BossSkull)
                P.Vis.faceLeft(false, true);
        }

        /// <summary>
        /// Blends linearly between the min and max offsets by ResolutionTrimFactor. For example,
        /// min (0,0), max (20,10) and a factor of 0.5 give (10,5).
        /// </summary>
        private Vector2 getCreatureBossOffset()
        {
            return M.Params.CreatureBossOffsetMin + (M.Params.CreatureBossOffsetMax - M.Params.CreatureBossOffsetMin) * new Vector2(M.Screen.ResolutionTrimFactor);
        }

        /// <summary>
        /// A creature within 1 px of the target snaps onto it and stands. Otherwise it moves one
        /// speed-limited step along the straight line to the target.
        /// </summary>
        private void performMove()
        {
            Vector2 pos = P.BodilyPart.Center;
            Vector2 targetRelative = Target - pos;
            float targetRelativeLength = targetRelative.Length();

            if (targetRelativeLength <= 1f)
            {
                // snap onto the target
                P.BodilyPart.Center = Target;

                BuildingSpeed = 0f;

                // Only walk animations are stopped on arrival, so another running animation such
                // as cheering plays on. The stand animation starts only once nothing is animating.
                if (P.Vis.IsAnimating)
                {
                    if (P.Vis.CurrentRowIndex == (int)VisualCreature.AnimationType.WalkHappy || P.Vis.CurrentRowIndex == (int)VisualCreature.AnimationType.WalkSad)
                        P.Vis.stopAll();
                }

                // stand
                if (!P.Vis.IsAnimating)
                {
                    int index = (int)VisualCreature.AnimationType.StandHappy;
                    if (P.Reference.IsSad) index = (int)VisualCreature.AnimationType.StandSad;
                    P.Vis.animateIfNotAlready(index, true);
                }
            }
            else
            {
                // move
                float curSpeed = UtilMath.force(targetRelativeLength / 100f, 0f, 1f) * M.Params.CreatureMaxSpeed;
                // The wanted speed is proportional to distance within 100 px, capped by
                // CreatureMaxSpeed. It is then clamped to at least 1 and at most the remaining
                // distance, so a step never passes the target. For example, 50 px away with a max
                // speed of 4 gives 2.
                curSpeed = UtilMath.force(curSpeed, 1f, targetRelativeLength);
                // This ramps up only. When the wanted speed is below BuildingSpeed, as near the
                // target, the lower wanted speed is used at once. From 0 with a
                // CreatureBuildingSpeed of 0.5, the first step is clamped up to 1.
                if (curSpeed > BuildingSpeed)
                {
                    BuildingSpeed = UtilMath.force(BuildingSpeed + M.Params.CreatureBuildingSpeed, 1f, curSpeed);
                    curSpeed = BuildingSpeed;
                }

                // calc direction
                Vector2 dir = targetRelative;
                // Normalizing is safe here because this branch only runs when the distance is over
                // 1.
                dir.Normalize();

                // calc movement
                dir *= new Vector2(curSpeed);
                // The step is added to NextTranslation instead of moving the body directly.
                NextTranslation += dir;

                // animate walking
                int row = UtilMath.force((int)VisualCreature.AnimationType.WalkHappy, 0, P.Vis.Rows.Length - 1);
                // A sad creature uses the sad walk row.
                if (P.Reference.IsSad)
                    row = (int)VisualCreature.AnimationType.WalkSad;

                P.Vis.animateIfNotAlready(row, true);
                // Frames get shorter as speed nears the maximum. With a tuning factor of 0.5 at
                // full speed, frames last half as long. The bounds check guards visuals with fewer
                // rows.
                if (row < P.Vis.Rows.Length)
                    P.Vis.Rows[row].FrameLengthFactor = 1f - (P.Vis.AnimationSpeedTuningFactor * (curSpeed / M.Params.CreatureMaxSpeed));
            }

            // emit some dust if the creature is walking
            if (NextTranslation != Vector2.Zero)
            {
                // Dust is emitted 10 px below the feet on every update with a nonzero
                // NextTranslation.
                M.Draw.emitDustAt(P.BodilyPart.BottomCenter + new Vector2(0f, 10f), 10f, true);
            }
        }

        /// <summary>
        /// Puts the creature on its tile slot immediately. Unlike calcTarget, this Target gets no
        /// half-height lift, only CreatureInstantSpawnOffset.
        /// </summary>
        public void moveDirectlyOnBoundTile()
        {
            placeOnTile();
            P.BodilyPart.Center = Target + M.Params.CreatureInstantSpawnOffset;
        }

        /// <summary>
        /// Both checks can apply. A boss bound to a tile is placed on the tile first, then moved by
        /// the boss branch, so the boss position wins.
        /// </summary>
        public void moveDirectlyToTarget()
        {
            // in case the creature is on a tile
            if (P.Reference.BoundTileID != -1)
            {
                moveDirectlyOnBoundTile();
            }

            // in case this is the boss
            if ((CreatureHandler.CreatureType)P.Reference.CreatureTypeIndex == CreatureHandler.CreatureType.BossSkull)
            {
                // The boss goes to the travel tile's centre plus the resolution-scaled boss offset
                // and 10 px to the right.
                P.BodilyPart.Center = M.Map.Board.Tiles.TravelTile.BodilyPart.Center + getCreatureBossOffset() + new Vector2(10f, 0f);
            }
        }
    }
}
