/*
 * The turnip's look has a 52x51 sprite, a tool that swings while walk-or-later rows play, and a
 * step sound on two walk frames. The tool is drawn before the body, so the body covers it. Only
 * player-controlled creatures and dummies show the tool.
 */
namespace BrushwoodBuddies.lib.agent.creatures
{
    using BrushwoodBuddies.lib.managers;
    using LORDELOR;
    using LORDELOR.agent;
    using LORDELOR.agent.visual;
    using LORDELOR.common;
    using Microsoft.Xna.Framework;
    using System;

    public class VisualCreatureTurnip : VisualCreature
    {
        /// <summary>
        /// Rises 0 to 1 and back to 0 over six timed segments, driving the tool tilt during rows 2
        /// and up.
        /// </summary>
        public Dynamic ToolRotation;

        /// <summary>
        /// Rows follow AnimationType order. Stand rows have 18 frames, walk rows 9, and the cheer
        /// row 10, played 3 times.
        /// </summary>
        public VisualCreatureTurnip() : base(new Row[]{
            new Row(Row.AnimationType.Single, new Point(0, 377), new Point(52, 51), UtilFlags.Direction.Right, 18, false, new int[]{ aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed }),
            new Row(Row.AnimationType.Single, new Point(0, 428), new Point(52, 51), UtilFlags.Direction.Right, 18, false, new int[]{ aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed }),
            new Row(Row.AnimationType.Single, new Point(0, 479), new Point(52, 51), UtilFlags.Direction.Right, 9, false, new int[]{ aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed }),
            new Row(Row.AnimationType.Single, new Point(0, 530), new Point(52, 51), UtilFlags.Direction.Right, 9, false, new int[]{ aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed }),
            new Row(Row.AnimationType.Times, new Point(0, 581), new Point(52, 51), UtilFlags.Direction.Right, 10, false, new int[]{ aCheerSpeed, aCheerSpeed, aCheerSpeed, aCheerSpeed, aCheerSpeed, aCheerSpeed, aCheerSpeed, aCheerSpeed, aCheerSpeed, aCheerSpeed }, 3)
        })
        {
            // The starting source rectangle is the first stand frame.
            Source = new Rectangle(0, 377, 52, 51);

            // set bubble offset
            BubbleOffset = new Vector2(0f, -55f);

            ToolRotation = new Dynamic(Dynamic.Style.LINEAR, new float[]{0f, 0.1f, 0.9f, 1f, 0.9f, 0.1f, 0f}, new float[]{0.02f,0.075f,0.02f,0.02f,0.075f,0.02f});
            ToolRotation.activate();
            // Starting at the end makes IsEnded true, so the swing waits for a matching row before
            // it runs.
            ToolRotation.setToEnd();
            
            // Walk frames shorten by up to half at max speed.
            AnimationSpeedTuningFactor = 0.5f;
        }

        public override void initialize()
        {
            // The body is then matched to the 52x51 sprite. Unlike the other creatures, the turnip
            // sets its bubble offset in the constructor.
            base.initialize();
            
            // set height
            Parent.BodilyPart.Size = new Point(52, 51);
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            // check the dynamic for the tool
            if (IsAnimating && CurrentRowIndex >= 2 && ToolRotation.IsEnded)
            {
                // The swing restarts only after a run ends, while a walk or cheer row plays. It is
                // updated every frame so a run always completes.
                ToolRotation.reset(true);
            }
            ToolRotation.update(gameTime);

            // play sound while moving
            if (CurrentRowIndex >= 2 && CurrentRowIndex <= 3 && Rows[CurrentRowIndex].ChangedFrameThisTurn)
            {
                // The step sound plays once on entering frame 0 or 3 of a 9-frame walk row, two
                // steps per cycle.
                if (Rows[CurrentRowIndex].CurrentFrame == 0 || Rows[CurrentRowIndex].CurrentFrame == 3)
                {
                    M.Sound.play((int)SoundName.Step, 0.2f, 0.5f);
                }
            }
        }

        public override void doDraw(GameTime gameTime)
        {
            // normal creatures are drawn as usual
            if (!M.Debug.IsHidingCreatures && P != null)
            {
                // draw tool first if its creature controlled by player
                if (P.Reference.IsControlledByPlayer)
                {
                    // Drawn first so the body covers the tool.
                    drawTool();
                }

                // draw the standard creature
                base.doDraw(gameTime);
                return;
            }

            // dummy creatures are always drawn
            if (Parent is AgentCreatureDummy)
            {
                // draw tool first
                drawTool();

                // draw the standard creature
                base.doDraw(gameTime);
                return;
            }
        }

        /// <summary>
        /// The tool is drawn 6 px toward the facing side and 1 px up. Its angle is (-0.3 - 0.025 *
        /// swing) times Rotation360, mirrored by facing: -0.3 at rest and -0.325 at the peak.
        /// </summary>
        private void drawTool()
        {
            float mod = (isFacingLeft(false)) ? -1f : 1f;

            M.Draw.drawCentered(
                    TextureName.Creatures,
                    Parent.BodilyPart.Center + new Vector2(mod * 6f, -1f),
                    new Nullable<Rectangle>(new Rectangle(45, 0, 21, 81)),
                    TextureColor,
                    (-0.3f + ToolRotation.Current * -0.025f) * UtilMath.Rotation360 * mod,
                    Scale,
                    UsedSpriteEffect,
                    Layer
                );
        }

        /// <summary>
        /// Per-frame durations for the stand, walk and cheer rows.
        /// </summary>
        private static int aStandSpeed = 124;
        private static int aWalkSpeed = 86;
        private static int aCheerSpeed = 76;
    }
}
