/*
 * Keeps the list of Creatures for the current game and keeps it in step with the map agents and
 * the board tiles. Board creation binds creatures to their start tiles and sets their starting
 * hearts; discards and crafts are passed on to every creature, and tile selection binds happy
 * creatures before sad ones. update runs a travel sequence through WinningBoardState 0 to 3:
 * waiting for arrival, a cheering countdown, exit with a fade, then done. On one Campaign1 board
 * it also runs a timed glitch beam that swaps the item on a random unprotected tile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using LORDELOR.common;
using System.Xml.Serialization;

namespace BrushwoodBuddies.lib.managers.game
{
    public class CreatureHandler
    {
        public enum CreatureType
        {
            Woody,
            Turnip,
            Ghost,
            Witch,
            Machicken,
            BossSkull
        }
        /// <summary>
        /// Every enum value in declaration order; Creature.CreatureType uses it to resolve the
        /// index.
        /// </summary>
        public static CreatureType[] CreatureTypes = (CreatureType[])Enum.GetValues(typeof(CreatureType));

        /// <summary>
        /// Kept sorted by UID through notifyHeartChange; each entry also gets a map agent in
        /// addCreature.
        /// </summary>
        public List<Creature> Creatures;

        /// <summary>
        /// Travel sequence phase: 0 waiting for arrival, 1 cheering countdown, 2 starting the exit,
        /// 3 done.
        /// </summary>
        public int WinningBoardState;
        /// <summary>
        /// Milliseconds left in phase 1.
        /// </summary>
        public int WinningBoardStateCounter;

        /// <summary>
        /// Milliseconds counted toward the next glitch beam.
        /// </summary>
        public int NextGlitchBeamCounter;
        public bool IsBeamActive;
        public int BeamTimeLeft;
        /// <summary>
        /// Tile ID hit by the beam, or -1 when there is none.
        /// </summary>
        public int BeamTargetID;

        public CreatureHandler()
        {
            this.Creatures = new List<Creature>();
            this.resetParameters();
        }

        /// <summary>
        /// Must be called before XML saving so that each creature's item lists survive.
        /// </summary>
        public void prepareBeforeSaving()
        {
            foreach (Creature c in this.Creatures)
            {
                c.prepareBeforeSaving();
            }
        }

        /// <summary>
        /// Must be called after loading to rebuild each creature's int item lists from its flags.
        /// </summary>
        public void prepareAfterLoading()
        {
            foreach (Creature c in this.Creatures)
            {
                c.prepareAfterLoading();
            }
        }

        /// <summary>
        /// Clears both the game-side list and the map agents, so the two stay in step.
        /// </summary>
        public void reset()
        {
            this.Creatures.Clear();
            M.Map.Creatures.Creatures.Clear();
            this.resetParameters();
        }

        /// <summary>
        /// Starting the beam counter at the full interval makes the first beam fire on the first
        /// update of the beam board.
        /// </summary>
        public void resetParameters()
        {
            this.WinningBoardState = 0;
            this.WinningBoardStateCounter = 0;

            this.NextGlitchBeamCounter = M.Params.GlitchBeamInterval;
            this.IsBeamActive = false;
            this.BeamTimeLeft = 0;
            this.BeamTargetID = -1;
        }


        public void notifySessionStart()
        {
        }

        public void notifySessionEnd()
        {
            this.reset();
        }

        /// <summary>
        /// Sorts by UID first so that binding runs in creation order. Player creatures start on
        /// tile 0 and the others on the last tile, while bindTileAndCreature skips BossSkull.
        /// Clearing BoundTileID before binding stops an unbind against a tile index from the
        /// previous board.
        /// </summary>
        public void notifyBoardCreation(int boardIndex)
        {
            this.resetParameters();
            Creatures.Sort();
            foreach (Creature c in Creatures)
            {
                if (c.IsControlledByPlayer)
                {
                    c.BoundTileID = -1;
                    this.bindTileAndCreature(c, 0);
                }
                else
                {
                    this.bindTileAndCreature(c, M.Game.State.Board.Tiles.Count - 1);
                }
            }

            if (M.Game.State.Scenario.TypeIndex == (int)ScenarioHandler.ScenarioType.Campaign1)
            {
                this.campaignHackForHearts();
            }
            else
            {
                // modifyHeartsSuppressed clamps, so adding MaxHearts fills the creature to the
                // maximum, but only if it is controlled and happiness matters on this board.
                foreach (Creature c in Creatures)
                {
                    c.modifyHeartsSuppressed(M.Params.MaxHearts);
                }
            }
            
            this.notifyHeartChange();
        }

        /// <summary>
        /// Sets Campaign1 starting hearts. Board 3 empties every creature, board 36 empties all and
        /// leaves Woody with one, and every other board fills to the maximum. modifyHearts still
        /// shows the heart bubble when a count changes.
        /// </summary>
        private void campaignHackForHearts()
        {
            if (M.Game.State.BoardIndex == 3)
            {
                foreach (Creature c in Creatures)
                {
                    c.modifyHearts(-M.Params.MaxHearts,false,false);
                }
            }
            else if (M.Game.State.BoardIndex == 36)
            {
                foreach (Creature c in Creatures)
                {
                    c.modifyHearts(-M.Params.MaxHearts, false, false);
                    if (c.CreatureTypeIndex == (int)CreatureType.Woody)
                    {
                        c.modifyHearts(1, false, false);
                    }
                }
            }
            else
            {
                foreach (Creature c in Creatures)
                {
                    c.modifyHeartsSuppressed(M.Params.MaxHearts);
                }
            }
        }

        /// <summary>
        /// Sends every controlled creature toward the last tile and binds it there. Resetting
        /// WinningBoardState restarts the arrival check in updateTraveling.
        /// </summary>
        public void notifyTraveling()
        {
            this.WinningBoardState = 0;
            this.WinningBoardStateCounter = 0;
            int lastTileIndex = M.Game.State.Board.Tiles.Count - 1;
            foreach (Creature c in Creatures)
            {
                if (c.IsControlledByPlayer)
                {
                    c.setMoveTarget(Creature.MoveStateType.Tile, lastTileIndex);
                    this.bindTileAndCreature(c, lastTileIndex);
                }
            }
        }

        /// <summary>
        /// Picks a new beam target on every tile layer change, whether or not a beam is running, so
        /// that BeamTargetID refers to the current tiles.
        /// </summary>
        public void notifyTileLayerChange()
        {
            this.setGlitchBeamTarget();
        }

        /// <summary>
        /// Traveling runs before the per-creature update. The beam runs only on Campaign1 board 45.
        /// </summary>
        public void update(GameTime gameTime)
        {
            if (M.Game.State.Board.IsInTravelingMode)
            {
                this.updateTraveling(gameTime);
            }
            foreach (Creature c in Creatures)
            {
                c.update(gameTime);
            }
            if (M.Game.State.ScenarioTypeIndex == (int)ScenarioHandler.ScenarioType.Campaign1
                && M.Game.State.BoardIndex == 45)
            {
                // Subtracting the interval keeps the overshoot: with an interval of 1000 ms, a
                // counter at 1016 fires and carries 16 into the next cycle.
                this.NextGlitchBeamCounter += (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                if (this.NextGlitchBeamCounter >= M.Params.GlitchBeamInterval)
                {
                    this.NextGlitchBeamCounter -= M.Params.GlitchBeamInterval;
                    this.startGlitchBeam();
                }
                if (this.IsBeamActive)
                {
                    this.updateGlitchBeam(gameTime);
                }
            }
        }

        /// <summary>
        /// Beam time runs down only while in-game interaction is allowed; otherwise it holds.
        /// </summary>
        private void updateGlitchBeam(GameTime gameTime)
        {
            if (M.Gui.IsIngameInteractionAllowed)
            {
                this.BeamTimeLeft -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                if (this.BeamTimeLeft <= 0)
                {
                    this.endGlitchBeam();
                }
            }
        }

        /// <summary>
        /// Restarts the countdown even if a beam is already active.
        /// </summary>
        public void startGlitchBeam()
        {
            this.IsBeamActive = true;
            this.BeamTimeLeft = M.Params.GlitchBeamTime;
            this.setGlitchBeamTarget();
        }

        /// <summary>
        /// A tile is a candidate when its type is not protected, its item index lies inside
        /// ItemsByType (so a negative index is left out) and its item type is not protected. One
        /// candidate is picked at random, or -1 is stored if there are none.
        /// </summary>
        public void setGlitchBeamTarget()
        {
            List<int> potentialTargets = new List<int>();
            foreach (Tile t in M.Game.State.Board.Tiles)
            {
                if (!M.Game.Tiles.TileTypesProtectedFromGlitchBeam.Contains(t.TileTypeIndex)
                    && t.ItemTypeIndex >= 0 && t.ItemTypeIndex < M.Game.Items.ItemsByType.Count
                    && !M.Game.Items.ItemsByType[t.ItemTypeIndex].IsProtectedFromGlitchBeam)
                {
                    potentialTargets.Add(t.ID);
                }
            }
            if (potentialTargets.Count > 0)
            {
                this.BeamTargetID = UtilRandom.randomElement(potentialTargets);
            }
            else
            {
                this.BeamTargetID = -1;
            }
        }

        /// <summary>
        /// Unselects the target tile and checks protection again, since the tile's contents may
        /// have changed after targeting. It then swaps in a random item type from
        /// GlitchBeamItemTypes and notifies the visual, the craft button, the event system and the
        /// sound. The beam state is cleared in every case.
        /// </summary>
        private void endGlitchBeam()
        {
            if (this.BeamTargetID != -1)
            {
                M.Game.State.Board.unselectTile(this.BeamTargetID);
                int targetTileID = this.BeamTargetID;
                int targetItemID = M.Game.State.Board.Tiles[this.BeamTargetID].ItemTypeIndex;
                if (!M.Game.Tiles.TileTypesProtectedFromGlitchBeam.Contains(
                        M.Game.State.Board.Tiles[targetTileID].TileTypeIndex)
                    && !M.Game.Items.ItemsByType[targetItemID].IsProtectedFromGlitchBeam)
                {   
                    M.Game.State.Board.Tiles[this.BeamTargetID].ItemTypeIndex
                        = UtilRandom.randomElement(M.Params.GlitchBeamItemTypes);
                    M.Map.Board.Tiles.Tiles[this.BeamTargetID].Log.Item.Vis.notifySpawn();
                    if (M.Game.State.Board.Tiles[targetTileID].IsSelected)
                    {
                        M.Gui.IngameMenu.CraftButton.notifySelectionChange();
                    }
                    M.Game.Events.notifyBaseEvent(
                        GameEventHandler.GameEventType.TileItemChange,
                        M.Game.State.Board.Tiles[this.BeamTargetID].ItemTypeIndex);
                    M.Sound.play(SoundName.Discard);
                }
                this.BeamTargetID = -1;
            }
            this.IsBeamActive = false;
            this.BeamTimeLeft = 0;
        }

        /// <summary>
        /// The three phases are separate if blocks, so one call can pass through several of them.
        /// Phase 3 stays until notifyTraveling or resetParameters sets it back to 0.
        /// </summary>
        private void updateTraveling(GameTime gameTime)
        {
            if (this.WinningBoardState == 0)
            {
                bool everyCreatureAtEnd = true;
                Vector2 trPos = new Vector2();
                trPos = M.Map.Board.Tiles.Tiles.Last().BodilyPart.Center + M.Params.CreatureTilePointOffset;
                foreach (BrushwoodBuddies.lib.agent.creatures.AgentCreature crea in M.Map.Creatures.Creatures)
                {
                    if (crea.Reference.IsControlledByPlayer)
                    {
                        // A controlled agent counts as arrived when it is within 200 units of the
                        // last tile's creature point and is in a standing animation.
                        if ((trPos - crea.BodilyPart.Center).Length() > 200
                            || (crea.Vis.CurrentRowIndex != (int)BrushwoodBuddies.lib.agent.creatures.VisualCreature.AnimationType.StandHappy
                            && crea.Vis.CurrentRowIndex != (int)BrushwoodBuddies.lib.agent.creatures.VisualCreature.AnimationType.StandSad))
                        {
                            everyCreatureAtEnd = false;
                        }
                    }
                }
                if (everyCreatureAtEnd)
                {
                    this.WinningBoardState = 1;
                    // The same value also sets how long the heart bubble shows.
                    this.WinningBoardStateCounter = M.Params.CreaturesWaitingForTraveling;
                    foreach (BrushwoodBuddies.lib.agent.creatures.AgentCreature crea in M.Map.Creatures.Creatures)
                    {
                        crea.Vis.animate((int)BrushwoodBuddies.lib.agent.creatures.VisualCreature.AnimationType.Cheering);
                        if (crea.Reference.CreatureTypeIndex != (int)CreatureHandler.CreatureType.BossSkull)
                        {
                            crea.Log.showHeart(M.Params.CreaturesWaitingForTraveling, true);
                        }
                        // Target creatures join the player's group. The flag is set first because
                        // modifyHearts ignores creatures the player does not control.
                        if (!crea.Reference.IsControlledByPlayer
                            && (crea.Reference.CreatureTypeIndex != (int)CreatureHandler.CreatureType.BossSkull))
                        {
                            crea.Reference.IsControlledByPlayer = true;
                            crea.Reference.modifyHearts(M.Params.MaxHearts, true, true);
                        }
                    }
                }
            }
            if (this.WinningBoardState == 1)
            {
                this.WinningBoardStateCounter -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                // Phase 2 starts only once the board reports the travel bubble as blocked; until
                // then the counter stays at 0.
                if (this.WinningBoardStateCounter <= 0)
                {
                    this.WinningBoardStateCounter = 0;
                    if (M.Game.State.Board.IsTravelBubbleBlocked)
                    {
                        WinningBoardState = 2;
                    }
                }
            }
            // Creatures the player does not control keep their target, because setMoveTarget
            // ignores Exit for them.
            if (this.WinningBoardState == 2)
            {
                foreach (Creature c in Creatures)
                {
                    c.setMoveTarget(Creature.MoveStateType.Exit);
                }
                WinningBoardState = 3;
                M.Gui.BlackFade.fadeIn(1f, 0.011f);
            }
        }

        /// <summary>
        /// Each creature reacts with notifyChanges false, and the list is sorted once afterwards.
        /// </summary>
        public void notifyDiscarding(int itemID)
        {
            foreach (Creature c in Creatures)
            {
                c.notifyDiscarding(itemID, false);
            }
            this.notifyHeartChange();
        }

        /// <summary>
        /// Unlike notifyDiscarding, there is no sort here.
        /// </summary>
        public void notifyCrafting(int itemID)
        {
            foreach (Creature c in Creatures)
            {
                c.notifyCrafting(itemID, false);
            }
        }

        /// <summary>
        /// Added as controlled with 0 hearts, then handed over; this relies on addCreature
        /// appending at the end of the list.
        /// </summary>
        public void addTargetCreature(int creatureTypeIndex)
        {
            this.addCreature(creatureTypeIndex, 0);
            this.Creatures.Last().IsControlledByPlayer = false;
        }

        /// <summary>
        /// UID is the list count before adding, for example 0 for the first creature.
        /// </summary>
        public void addCreature(int creatureTypeIndex, int startHearts)
        {
            Creature crea = new Creature(creatureTypeIndex, Creatures.Count, startHearts);
            Creatures.Add(crea);
            M.Map.Creatures.addCreature(crea);
        }

        /// <summary>
        /// Removes every creature of the given type. Iterating backwards keeps indices valid during
        /// removal, and each creature is unbound from its tile first.
        /// </summary>
        public void removeCreature(int creatureTypeIndex)
        {
            for (int i = this.Creatures.Count - 1; i >= 0; --i)
            {
                if (this.Creatures[i].CreatureTypeIndex == creatureTypeIndex)
                {
                    if (this.Creatures[i].BoundTileID >= 0)
                    {
                        this.unbindTileAndCreature(Creatures[i], Creatures[i].BoundTileID);
                    }
                    M.Map.Creatures.removeCreature(Creatures[i].CreatureTypeIndex);
                    this.Creatures.Remove(Creatures[i]);
                }
            }
        }

        /// <summary>
        /// Binds at most one creature to the tile: the first allowed happy creature, otherwise the
        /// first allowed sad one.
        /// </summary>
        public void bindCreaturesToTiles(int tileID)
        {
            bool creatureBound = false;
            foreach (Creature c in this.getHappyCreatures())
            {
                if (this.creatureAllowedtoMoveToTile(c, tileID))
                {
                    this.bindTileAndCreature(c, tileID);
                    creatureBound = true;
                    break;
                }
            }
            if (!creatureBound)
            {
                foreach (Creature c in this.getSadCreatures(false))
                {
                    if (this.creatureAllowedtoMoveToTile(c, tileID))
                    {
                        this.bindTileAndCreature(c, tileID);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The tile must be selected, valid and free of controlled creatures, and -1 is rejected.
        /// The creature must be unbound, or its current tile must no longer be validly selected, so
        /// a creature already holding a valid selection stays where it is.
        /// </summary>
        private bool creatureAllowedtoMoveToTile(Creature creature, int targetTileID)
        {

            if (!creature.IsControlledByPlayer)
            {
                return false;
            }

            bool isTileFree = false;
            if (targetTileID != -1)
            {
                Tile t = M.Game.State.Board.Tiles[targetTileID];
                if (t.IsSelected && !t.IsInvalidSelected && t.getControlledCreatureCount() == 0)
                {
                    isTileFree = true;
                }
            }

            return (isTileFree
                && (creature.BoundTileID == -1
                    || !M.Game.State.Board.Tiles[creature.BoundTileID].IsSelected
                    || M.Game.State.Board.Tiles[creature.BoundTileID].IsInvalidSelected));
        }

        /// <summary>
        /// BossSkull is never bound. The old binding is removed first so that the previous tile
        /// drops this UID.
        /// </summary>
        public void bindTileAndCreature(Creature creature, int tileID)
        {
            if (creature.CreatureTypeIndex != (int)CreatureType.BossSkull)
            {
                if (creature.BoundTileID >= 0)
                {
                    this.unbindTileAndCreature(creature, creature.BoundTileID);
                }
                creature.bindTile(tileID);
                M.Game.State.Board.Tiles[tileID].bindCreature(creature.UID);
                creature.notifyTileSelection(tileID);
            }
        }

        public void unbindTileAndCreature(Creature creature, int tileID)
        {
            creature.unbindTile(tileID);
            M.Game.State.Board.Tiles[tileID].unbindCreature(creature.UID);
        }

        /// <summary>
        /// Sorts by UID through Creature.CompareTo.
        /// </summary>
        public void notifyHeartChange()
        {
            this.Creatures.Sort();
        }

        /// <summary>
        /// Returns null when the UID is unknown or the creature is not controlled.
        /// </summary>
        public Creature getControlledCreatureByID(int id)
        {
            foreach (Creature c in Creatures)
            {
                if (c.UID == id && c.IsControlledByPlayer)
                {
                    return c;
                }
            }
            return null;
        }

        public int getControlledCreaturesCount()
        {
            int cnt = 0;
            foreach (Creature c in Creatures)
            {
                if (c.IsControlledByPlayer)
                {
                    ++cnt;
                }
            }
            return cnt;
        }

        public List<Creature> getHappyCreatures()
        {
            List<Creature> creas = new List<Creature>();
            foreach (Creature c in Creatures)
            {
                if (c.IsHappy)
                {
                    creas.Add(c);
                }
            }
            return creas;
        }

        /// <summary>
        /// With controlled true, returns only sad creatures the player controls; with false,
        /// returns every creature that is not happy.
        /// </summary>
        public List<Creature> getSadCreatures(bool controlled)
        {
            List<Creature> creas = new List<Creature>();
            foreach (Creature c in Creatures)
            {
                if ((controlled && c.IsControlledByPlayer) || !controlled)
                {
                    if (!c.IsHappy)
                    {
                        creas.Add(c);
                    }
                }

            }
            return creas;
        }

        /// <summary>
        /// Matches by creature type, not by UID.
        /// </summary>
        public bool isCreatureOnBoard(int creatureTypeIndex)
        {
            foreach (Creature c in this.Creatures)
            {
                if (c.CreatureTypeIndex == creatureTypeIndex)
                {
                    return true;
                }
            }
            return false;
        }



    }
}
