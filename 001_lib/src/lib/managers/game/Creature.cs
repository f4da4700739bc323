/*
 * Holds one creature's game state: its type, heart count, the crafted items it likes or dislikes,
 * whether the player controls it, its movement target and the tile it is bound to. Heart changes
 * come in through notifyDiscarding, notifyCrafting and modifyHearts. These clamp the count and
 * drive the heart bubble and happy particles on the map agent found by UID. The item lists are not
 * serialized directly: prepareBeforeSaving and prepareAfterLoading convert them to and from string
 * flag lists around XML saving, and update refills missing lists with type defaults. Instances
 * compare by UID so that the handler's list can be sorted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using LORDELOR.common;
using System.Xml.Serialization;
using BrushwoodBuddies.lib.agent.creatures;

namespace BrushwoodBuddies.lib.managers.game
{
    public class Creature : IComparable
    {
        /// <summary>
        /// Where the creature walks next; MoveDataIndex carries the tile index for Tile and
        /// TravelTile.
        /// </summary>
        public enum MoveStateType
        {
            Entry,
            Tile,
            TravelTile,
            Exit
        }

        public int CreatureTypeIndex;
        /// <summary>
        /// Resolves CreatureTypeIndex against the handler's array of enum values through
        /// UtilEnum.parseType.
        /// </summary>
        public UtilEnum.EnumWrapper<CreatureHandler.CreatureType> CreatureType
        {
            get { return UtilEnum.parseType(CreatureTypeIndex, CreatureHandler.CreatureTypes); }
        }

        /// <summary>
        /// When the board does not weigh happiness, every creature counts as happy whatever its
        /// hearts, and IsSad is then always false.
        /// </summary>
        public bool IsHappy { get { return Hearts > 0 || !M.Game.State.Board.IsHappinessRelevant; } }
        public bool IsSad { get { return Hearts == 0 && M.Game.State.Board.IsHappinessRelevant; } }
        /// <summary>
        /// In this code it is written by the constructor, resetItemRelation and the two modify
        /// methods; Hearts has no setter.
        /// </summary>
        public int _hearts;
        public int Hearts
        {
            get { return _hearts; }
        }

        /// <summary>
        /// When true, a discard earns a heart instead of costing one; see notifyDiscarding.
        /// </summary>
        public bool IsLovingDiscarding;
        /// <summary>
        /// Item type IDs that the XML serializer skips, so the Flags lists carry them across save
        /// and load.
        /// </summary>
        [XmlIgnore]
        public List<int> LovedCraftedItems;
        public List<string> LovedCraftedItemsFlags;
        [XmlIgnore]
        public List<int> HatedCraftedItems;
        public List<string> HatedCraftedItemsFlags;

        public bool IsControlledByPlayer;
        public MoveStateType MoveState;
        /// <summary>
        /// Tile index target; for TravelTile it is overwritten, see setMoveTarget.
        /// </summary>
        public int MoveDataIndex;
        /// <summary>
        /// -1 means not bound to any tile.
        /// </summary>
        public int BoundTileID;

        /// <summary>
        /// Taken from the handler's list count at creation; it is also the key for the map agent
        /// and for sorting.
        /// </summary>
        public int UID;
        /// <summary>
        /// Limits discard reactions to one per tick; cleared at the start of each update.
        /// </summary>
        public bool HadLostHeartByDiscardingThisTick;

        /// <summary>
        /// Leaves every field at its default, so the item lists stay null until update or
        /// prepareAfterLoading sets them.
        /// </summary>
        protected Creature()
        {
        }

        /// <summary>
        /// Starts player-controlled, entering, unbound and with empty item lists; addTargetCreature
        /// clears IsControlledByPlayer afterwards. notifyHeartChange sorts the handler's list
        /// before addCreature has added this creature to it.
        /// </summary>
        public Creature(int creatureTypeIndex, int orderIndex, int hearts)
        {
            CreatureTypeIndex = creatureTypeIndex;
            IsControlledByPlayer = true;
            MoveState = MoveStateType.Entry;
            MoveDataIndex = 0;
            this.UID = orderIndex;
            this._hearts = hearts;
            M.Game.State.Creatures.notifyHeartChange();
            this.BoundTileID = -1;
            this.HadLostHeartByDiscardingThisTick = false;
            this.IsLovingDiscarding = false;
            this.LovedCraftedItems = new List<int>();
            this.HatedCraftedItems = new List<int>();
        }

        /// <summary>
        /// Must run before XML saving because the int lists are ignored by the serializer.
        /// </summary>
        public void prepareBeforeSaving()
        {
            LovedCraftedItemsFlags = M.Game.ItemMap.get1(LovedCraftedItems);
            HatedCraftedItemsFlags = M.Game.ItemMap.get1(HatedCraftedItems);
        }

        /// <summary>
        /// Counterpart of prepareBeforeSaving; needs the Flags lists read from the save.
        /// </summary>
        public void prepareAfterLoading()
        {
            LovedCraftedItems = M.Game.ItemMap.get2(LovedCraftedItemsFlags);
            HatedCraftedItems = M.Game.ItemMap.get2(HatedCraftedItemsFlags);
        }

        /// <summary>
        /// With addDefaults, each type gets fixed item ID lists. BossSkull instead gets its hearts
        /// set straight to MaxHearts, with no happiness check, and keeps its lists. Without
        /// addDefaults, both lists are emptied and discard love is turned off.
        /// </summary>
        public void resetItemRelation(bool addDefaults)
        {
            if (addDefaults)
            {
                switch (CreatureTypeIndex)
                {
                    case (int)CreatureHandler.CreatureType.Woody:
                        IsLovingDiscarding = true;
                        LovedCraftedItems = new List<int> { 
                            18, 19, 57, 58
                        };
                        HatedCraftedItems = new List<int> {
                            88, 87
                        };
                        break;
                    case (int)CreatureHandler.CreatureType.Turnip:
                        IsLovingDiscarding = false;
                        LovedCraftedItems = new List<int> { 
                                    12, 61, 30, 62, 57, 58
                        };
                        HatedCraftedItems = new List<int> {
                            88,87,120
                        };
                        break;
                    case (int)CreatureHandler.CreatureType.Ghost:
                        IsLovingDiscarding = false;
                        LovedCraftedItems = new List<int> { 
                            73, 74, 75, 76, 77,78,88,87,107,86
                        };
                        HatedCraftedItems = new List<int> {
                            79, 113
                        };
                        break;
                    case (int)CreatureHandler.CreatureType.Witch:
                        IsLovingDiscarding = false;
                        LovedCraftedItems = new List<int> { 
                            87,98,112, 116, 113, 115, 114, 117, 8
                        };
                        HatedCraftedItems = new List<int> {
                            78
                        };
                        break;
                    case (int)CreatureHandler.CreatureType.Machicken:
                        IsLovingDiscarding = false;
                        LovedCraftedItems = new List<int> { 
                            78,129,146,148,144,147,145,120,16,79,84,87,139
                        };
                        HatedCraftedItems = new List<int> {
                            18, 19, 59
                        };
                        break;
                    case (int)CreatureHandler.CreatureType.BossSkull:
                        // Bypasses modifyHearts, so there is no bubble, particles or re-sort.
                        this._hearts = M.Params.MaxHearts;
                        break;
                }
            }
            else
            {
                this.IsLovingDiscarding = false;
                this.LovedCraftedItems = new List<int>();
                this.HatedCraftedItems = new List<int>();
            }
        }

        /// <summary>
        /// Only the first discard in a tick counts, whether it added or removed a heart. Example:
        /// two discards in one tick take a non-loving creature from 3 hearts to 2.
        /// </summary>
        public void notifyDiscarding(int itemID, bool notifyChanges)
        {
            if (!HadLostHeartByDiscardingThisTick)
            {
                if (IsLovingDiscarding)
                {
                    this.modifyHearts(1, notifyChanges, true);
                }
                else
                {
                    this.modifyHearts(-1, notifyChanges, true);
                }
                HadLostHeartByDiscardingThisTick = true;
            }
        }

        /// <summary>
        /// Loved wins when an item is in both lists. Null lists are skipped, and items in neither
        /// list change nothing.
        /// </summary>
        public void notifyCrafting(int itemID, bool notifyChanges)
        {
            if (LovedCraftedItems != null && LovedCraftedItems.Contains(itemID))
            {
                this.modifyHearts(1, notifyChanges, true);
            }
            else if (HatedCraftedItems != null && HatedCraftedItems.Contains(itemID))
            {
                this.modifyHearts(-1, notifyChanges, true);
            }
        }

        /// <summary>
        /// Clears the per-tick discard flag first. BossSkull is skipped for the refill, so its
        /// lists may stay null.
        /// </summary>
        public void update(GameTime gameTime)
        {
            HadLostHeartByDiscardingThisTick = false;
            if (CreatureTypeIndex != (int)CreatureHandler.CreatureType.BossSkull)
            {
                if (LovedCraftedItems == null || HatedCraftedItems == null)
                {
                    this.resetItemRelation(true);
                }
            }
        }

        /// <summary>
        /// Does nothing unless happiness matters on this board and the player controls the
        /// creature. The result is clamped: with 0 hearts, an offset of -1 leaves 0, so hPrev
        /// equals Hearts and the bubble shows only if forceBubble is set. A map agent with this UID
        /// must exist.
        /// </summary>
        public void modifyHearts(int offset, bool notifyChanges, bool forceBubble)
        {
            if (M.Game.State.Board.IsHappinessRelevant && IsControlledByPlayer)
            {
                int hPrev = this.Hearts;
                this._hearts = UtilMath.force(this.Hearts + offset, 0, M.Params.MaxHearts);
                if (notifyChanges)
                {
                    M.Game.State.Creatures.notifyHeartChange();
                }
                AgentCreature agent = M.Map.Creatures.getCreature(this.UID);
                if ((hPrev != this.Hearts) || forceBubble)
                {
                    agent.Log.showHeart(M.Opts.HeartShownAfterChangeMs, true);
                }
                // Particles appear only on a real gain, not on a loss or a change lost to
                // clamping.
                if(hPrev < this.Hearts)
                {
                    M.Draw.Particles.getEmitter(ParticleEmitterName.Happy).emitAt(agent.BodilyPart.Center);
                }
            }
        }

        /// <summary>
        /// Same conditions and clamp as modifyHearts, but without the sort, bubble or particles.
        /// </summary>
        public void modifyHeartsSuppressed(int offset)
        {
            if (M.Game.State.Board.IsHappinessRelevant && IsControlledByPlayer)
            {
                this._hearts = UtilMath.force(this.Hearts + offset, 0, M.Params.MaxHearts);
            }
        }

        public void setMoveTarget(MoveStateType state)
        {
            this.setMoveTarget(state, 0);
        }

        /// <summary>
        /// Creatures the player does not control accept only TravelTile. For TravelTile the given
        /// index is replaced by the last map tile index.
        /// </summary>
        public void setMoveTarget(MoveStateType state, int dataIndex)
        {
            if (IsControlledByPlayer || state == MoveStateType.TravelTile)
            {
                this.MoveState = state;
                this.MoveDataIndex = dataIndex;
                if (state == MoveStateType.TravelTile)
                {
                    // tile layer is already changed here...
                    this.MoveDataIndex = M.Map.Board.Tiles.Tiles.Count - 1;
                }
            }
        }

        public void notifyTileSelection(int id)
        {
            if (IsControlledByPlayer)
            {
                this.setMoveTarget(MoveStateType.Tile, id);
            }
        }

        /// <summary>
        /// Orders by UID ascending; this creature sorts before null or any object that is not a
        /// Creature.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null || !(obj is Creature))
            {
                return -1;
            }
            int u1 = this.UID;
            int u2 = ((Creature)obj).UID;
            if (u1 < u2)
            {
                return -1;
            }
            else if (u1 > u2)
            {
                return 1;
            }
            else return 0;
        }

        public void bindTile(int tileID)
        {
            this.BoundTileID = tileID;
        }

        /// <summary>
        /// Resets to -1 whatever tileID is passed.
        /// </summary>
        public void unbindTile(int tileID)
        {
            this.BoundTileID = -1;
        }

        /// <summary>
        /// True only if every outcome is loved. An empty outcome list gives true, and a null loved
        /// list gives false.
        /// </summary>
        public bool isPositiveOnly(List<int> potentialOutcomes)
        {
            if (LovedCraftedItems == null)
            {
                return false;
            }
            foreach (int i in potentialOutcomes)
            {
                if (!LovedCraftedItems.Contains(i))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Mirror of isPositiveOnly, checked against the hated list.
        /// </summary>
        public bool isNegativeOnly(List<int> potentialOutcomes)
        {
            if (HatedCraftedItems == null)
            {
                return false;
            }
            foreach (int i in potentialOutcomes)
            {
                if (!HatedCraftedItems.Contains(i))
                {
                    return false;
                }
            }
            return true;
        }

    }
}
