/*
 * The boss skull's look has only two rows: a looping idle row and a one-shot 10-frame dying row.
 * An index remap maps the five creature animation types onto them. Once the dying row reaches its
 * last frame, a flag turns drawing off for good. Unlike the base visual, it draws no border and
 * has no dummy case.
 */
namespace BrushwoodBuddies.lib.agent.creatures
{
    using BrushwoodBuddies.lib.managers;
    using LORDELOR;
    using LORDELOR.agent;
    using LORDELOR.agent.visual;
    using LORDELOR.common;
    using Microsoft.Xna.Framework;
    
    public class VisualCreatureBossSkull : VisualCreature
    {
        private bool invisible;

        public VisualCreatureBossSkull() : base(new Row[]{
            new Row(Row.AnimationType.Looped, new Point(0, 1502), new Point(88, 109), UtilFlags.Direction.Right, 5, true, new int[]{ aStandingSpeed, aStandingSpeed, aStandingSpeed, aStandingSpeed, aStandingSpeed }),
            new Row(Row.AnimationType.Single, new Point(0, 1611), new Point(88, 109), UtilFlags.Direction.Right, 10, false, new int[]{ aDyingSpeed, aDyingSpeed, aDyingSpeed, aDyingSpeed, aDyingSpeed, aDyingSpeed, aDyingSpeed, aDyingSpeed, aDyingSpeed, aDyingSpeed })
        })
        {
            // The starting source rectangle is the first frame of the idle row.
            Source = new Rectangle(0, 1502, 88, 109);
            AnimationSpeedTuningFactor = 0.2f;
            // Five entries, as many as AnimationType has values: 0 points at the idle row and 1 at
            // the dying row.
            AnimationIndexRemap = new int[] { -1, 0, 0, 0, 1 };
        }

        public override void initialize()
        {
            base.initialize();

            // set height
            P.BodilyPart.Size = new Point(88, 109);
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);
            
            // check if its finished the dying animation
            if (CurrentRowIndex == 1 && Rows[CurrentRowIndex].CurrentFrame == 9)
            {
                // Frame 9 is the last of the dying row's 10 frames. This class never resets the
                // flag, so the boss stays hidden from then on.
                invisible = true;
            }
        }

        /// <summary>
        /// Once dying has finished, or while creatures are hidden for debugging, nothing is drawn
        /// at all.
        /// </summary>
        public override void doDraw(GameTime gameTime)
        {
            // normal creatures are drawn as usual
            if (!M.Debug.IsHidingCreatures && !invisible)
            {
                base.doDraw(gameTime);
                return;
            }
        }

        /// <summary>
        /// Per-frame durations for the two rows. Every frame in a row uses the same value.
        /// </summary>
        private static int aStandingSpeed = 50;
        private static int aDyingSpeed = 50;
    }
}
