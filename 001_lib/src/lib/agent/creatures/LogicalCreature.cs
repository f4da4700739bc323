/*
 * Manages two bubbles over a creature: a heart bubble showing its heart count and a story bubble
 * showing a positive or negative mood icon. initialize creates both hidden. Each update decides,
 * from the discard timer and the board's selection state, which story to show or hide. It then
 * syncs the heart icon, moves both bubbles to the creature visual's bubble offset and updates
 * them. The heart bubble is suppressed while the story bubble has any alpha, and draw renders the
 * heart bubble only when happiness is relevant on the board.
 */
using BrushwoodBuddies.lib.agent.bubbles;
using BrushwoodBuddies.lib.managers;
using BrushwoodBuddies.lib.managers.game;
using LORDELOR.agent;
using Microsoft.Xna.Framework;
using System.Linq;

namespace BrushwoodBuddies.lib.agent.creatures
{
    public class LogicalCreature : Logical
    {
        #region object properties

        public CreatureHandler.CreatureType Type;

        public AgentBubble HeartBubble;

        public AgentBubble StoryBubble;

        #endregion

        #region derived properties

        public AgentCreature P
        {
            get { return (AgentCreature)Parent; }
        }

        #endregion

        #region lifecyle methods

        public LogicalCreature(
            CreatureHandler.CreatureType type)
        {
            Type = type;
        }

        public override void initialize()
        {
            base.initialize();

            // Both bubbles are attached to the creature agent and start invisible. This part
            // updates and draws them itself.
            HeartBubble = new AgentBubble(LogicalBubble.BubbleType.Heart, Parent, false, 0);
            HeartBubble.Vis.makeInvisible();

            StoryBubble= new AgentBubble(LogicalBubble.BubbleType.Icon, Parent, false, 0);
            StoryBubble.Vis.makeInvisible();
        }

        #endregion

        #region cycle methods

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            // Only a player-controlled creature gets new stories, but the hide step below applies
            // to every creature.
            if (P.Reference.IsControlledByPlayer)
            {
                // Show hearts & stories while discarding
                if (M.Input.DiscardTimer > 0)
                {
                    // Called every frame while the discard timer is positive. The mood comes from
                    // the creature's IsLovingDiscarding.
                    showHeartStory(M.Opts.HeartShownWhileDiscardingMs, P.Reference.IsLovingDiscarding);
                }

                // Show hearts & stories until selection is not flawless anymore when selection is perfect
                if (M.Game.State.Board.IsSelectionPerfect)
                {
                    // A single selected health potion always counts as positive. Otherwise the
                    // outcome items decide, and an outcome that is neither positive-only nor
                    // negative-only shows nothing new. Duration -1 is passed for stories that
                    // should last until the selection stops being perfect.
                    if (M.Game.State.Board.SelectedItems.Count == 1 && M.Game.State.Board.SelectedItems.First() == (int)ItemHandler.ItemType.HealthPotion)
                    {
                        showHeartStory(-1, true);
                    }
                    else if (P.Reference.isPositiveOnly(M.Game.State.Board.PotentialOutcomeItems))
                    {
                        showHeartStory(-1, true);
                    }
                    else if (P.Reference.isNegativeOnly(M.Game.State.Board.PotentialOutcomeItems))
                    {
                        showHeartStory(-1, false);
                    }
                }
            }

            // Hide hearts & stories when the selection is not flawless anymore
            if (M.Input.DiscardTimer == 0 && !M.Game.State.Board.IsSelectionPerfect)
            {
                // Stories shown as permanent are cleared once no discard is running and the
                // selection is no longer perfect.
                hidePermanentHeartStories();
            }

            // Notify bubble if hearts changed
            if (P.Reference.Hearts != HeartBubble.Log.IconId)
            {
                // The heart count is used directly as the heart bubble's icon id.
                HeartBubble.Log.IconId = P.Reference.Hearts;
            }

            // Each offset is refreshed before that bubble's update, so both bubbles follow the
            // creature visual's current bubble position.
            HeartBubble.Log.PositionOffset = P.Vis.BubbleOffset;
            HeartBubble.update(gameTime);
            StoryBubble.Log.PositionOffset = P.Vis.BubbleOffset;
            StoryBubble.update(gameTime);

            // The heart gives way whenever the story bubble is even partly visible.
            HeartBubble.Vis.IsSuppressed = StoryBubble.Vis.Alpha > 0;
        }

        #endregion

        #region draw methods

        public override void draw(GameTime gameTime)
        {
            base.draw(gameTime);

            // The story bubble is drawn unconditionally, and its own alpha decides whether it
            // shows.
            if (M.Game.State.Board.IsHappinessRelevant)
            {
                HeartBubble.draw(gameTime);
            }
            StoryBubble.draw(gameTime);
        }

        #endregion

        #region utility methods

        /// <summary>
        /// A finite duration with forced set makes the heart non-permanent and fades the story out
        /// first. In every case the heart then fades in for the given duration.
        /// </summary>
        public void showHeart(int duration, bool forced)
        {
            if ((duration != -1 && forced))
            {
                HeartBubble.Vis.IsPermanent = false;
                StoryBubble.Vis.fadeOut();
            }

            HeartBubble.Vis.fadeIn(duration);
        }

        public void hidePermanentHeart()
        {
            if (HeartBubble.Vis.IsPermanent)
            {
                HeartBubble.Vis.fadeOut();
            }
        }

        /// <summary>
        /// Positive moods use the heart count as icon id, and negative ones shift it by
        /// MaxHearts+1. For example, with MaxHearts 3 and 2 hearts, positive gives 2 and negative
        /// gives 2+4=6. Nothing happens when happiness is not relevant.
        /// </summary>
        public void showHeartStory(int duration, bool positive)
        {
            if (M.Game.State.Board.IsHappinessRelevant)
            {
                showStory(P.Reference.Hearts + (positive ? 0 : M.Params.MaxHearts + 1), duration);
            }
        }

        public void showStory(int iconId, int duration)
        {
            StoryBubble.Vis.fadeIn(duration);
            StoryBubble.Log.IconId = iconId;
        }

        /// <summary>
        /// Tries every id from 0 to 9. With the mapping in showHeartStory, this covers both
        /// positive and negative ids while MaxHearts is at most 4.
        /// </summary>
        public void hidePermanentHeartStories()
        {
            for (int iconId = 0; iconId < 10; iconId++)
            {
                hidePermanentStory(iconId);
            }
        }

        public void hidePermanentStory(int iconId)
        {
            // Only a story that is both permanent and showing this exact icon is faded out.
            if (StoryBubble.Vis.IsPermanent && StoryBubble.Log.IconId == iconId)
            {
                StoryBubble.Vis.fadeOut();
            }
        }

        #endregion
    }
}
