/*
 * The machicken's look has a 57x54 sprite, a tool that swings during walk-or-later rows, and a
 * separate flame agent that follows the creature. Initialize must run before update, because it
 * creates the flame that update moves and animates. Walk rows play a step sound on two frames.
 * Unlike the digger and turnip, the tool and flame are drawn after the body, so they appear in
 * front.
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
    
    public class VisualCreatureMachicken : VisualCreature
    {
        /// <summary>
        /// A 0-1-0 curve that tilts the tool and lifts the flame while rows 2 and up play.
        /// </summary>
        public Dynamic ToolRotation;

        /// <summary>
        /// An independent animated agent created in initialize. It stays null until then.
        /// </summary>
        public Agent Flame;

        /// <summary>
        /// Rows follow AnimationType order. Stand rows have 20 frames, walk rows 9, and the cheer
        /// row 8, played 3 times.
        /// </summary>
        public VisualCreatureMachicken() : base(new Row[]{
            new Row(Row.AnimationType.Single, new Point(0, 1232), new Point(57, 54), UtilFlags.Direction.Right, 20, false, new int[]{ aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed }),
            new Row(Row.AnimationType.Single, new Point(0, 1286), new Point(57, 54), UtilFlags.Direction.Right, 20, false, new int[]{ aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed }),
            new Row(Row.AnimationType.Single, new Point(0, 1340), new Point(57, 54), UtilFlags.Direction.Right, 9, false, new int[]{ aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed }),
            new Row(Row.AnimationType.Single, new Point(0, 1394), new Point(57, 54), UtilFlags.Direction.Right, 9, false, new int[]{ aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed }),
            new Row(Row.AnimationType.Times, new Point(0, 1448), new Point(57, 54), UtilFlags.Direction.Right, 8, false, new int[]{ aCheerSpeed, aCheerSpeed, aCheerSpeed, aCheerSpeed, aCheerSpeed, aCheerSpeed, aCheerSpeed, aCheerSpeed }, 3)
        })
        {
            // The starting source rectangle is the first stand frame.
            Source = new Rectangle(0, 1232, 57, 54);
            ToolRotation = new Dynamic(Dynamic.Style.LINEAR, new float[]{0f, 0.1f, 0.9f, 1f, 0.9f, 0.1f, 0f}, new float[]{0.02f,0.075f,0.02f,0.02f,0.075f,0.02f});
            ToolRotation.activate();
            ToolRotation.setToEnd();
            
            // Walk frames shorten by up to half at max speed.
            AnimationSpeedTuningFactor = 0.5f;
        }

        public override void initialize()
        {
            // After base setup, the body is set to 57x54 and the bubble raised 55 px. The flame is
            // built as a 14x18 agent with one looping 9-frame row on the same texture and layer,
            // and its animation starts right away.
            base.initialize();

            // set height
            Parent.BodilyPart.Size = new Point(57, 54);

            // set bubble offset
            BubbleOffset = new Vector2(0f, -55f);

            // init the flame
            Flame = new Agent("machicken_flame", null, new Bodily(0f, 0f, 14, 18), null, null, new VisualAnimated(new Row[]{
                new Row(Row.AnimationType.Looped, new Point(69, 23), new Point(14, 18), UtilFlags.Direction.Right, 9, false, new int[]{ aFlame, aFlame, aFlame, aFlame, aFlame, aFlame, aFlame, aFlame, aFlame })
            }, new Visual.BasicProperties(TextureName.Creatures, Layer)), null);
            ((VisualAnimated)Flame.VisualPart).animate(0);
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            // check the dynamic for the tool
            if (IsAnimating && CurrentRowIndex >= 2 && ToolRotation.IsEnded)
            {
                // The swing restarts only after a run ends, while a walk or cheer row plays. It is
                // updated every frame.
                ToolRotation.reset(true);
            }
            ToolRotation.update(gameTime);

            // update flame
            Flame.BodilyPart.Position = Parent.BodilyPart.Center + new Vector2((isFacingLeft(false)) ? -32f : 17f, -32f + ToolRotation.Current * -4f);
            // The flame's position is set just before: 32 px left when facing left, 17 px right
            // otherwise, and 32 px up, rising 4 px more at the swing peak.
            Flame.update(gameTime);

            // play sound while moving
            if (CurrentRowIndex >= 2 && CurrentRowIndex <= 3 && Rows[CurrentRowIndex].ChangedFrameThisTurn)
            {
                // ChangedFrameThisTurn makes the step sound play once on entering frame 0 or 4 of
                // a walk row, two steps per 9-frame cycle.
                if (Rows[CurrentRowIndex].CurrentFrame == 0 || Rows[CurrentRowIndex].CurrentFrame == 4)
                {
                    M.Sound.play((int)SoundName.Step, 0.2f, 0.5f);
                }
            }
        }

        /// <summary>
        /// The body is drawn first, then the tool and flame over it. The flame's color is copied
        /// after drawTool has drawn it, so each draw uses the color from the frame before.
        /// </summary>
        public override void doDraw(GameTime gameTime)
        {
            // normal creatures are drawn as usual
            if (!M.Debug.IsHidingCreatures && P != null)
            {
                // draw visuals
                base.doDraw(gameTime);

                // draw tool if its creature controlled by player
                if (P.Reference.IsControlledByPlayer)
                {
                    // Only player-controlled creatures show the tool and flame.
                    drawTool(gameTime);
                }

                // update flame color
                Flame.VisualPart.TextureColor = TextureColor;

                return;
            }

            // dummy creatures are always drawn
            if (Parent is AgentCreatureDummy)
            {
                // draw creature
                base.doDraw(gameTime);

                // draw tool
                drawTool(gameTime);

                return;
            }
        }

        /// <summary>
        /// The tool is offset 7 px toward the facing side. Its angle is (0.625 - 0.02 * swing)
        /// times Rotation360, mirrored by facing. The flame is drawn after it, on top.
        /// </summary>
        private void drawTool(GameTime gameTime)
        {
            float mod = (isFacingLeft(false)) ? -1f : 1f;

            M.Draw.drawCentered(
                    TextureName.Creatures,
                    Parent.BodilyPart.Center + new Vector2(mod * 7f, 0f),
                    new Nullable<Rectangle>(new Rectangle(66, 0, 3, 61)),
                    TextureColor,
                    (0.625f + ToolRotation.Current * -0.02f) * UtilMath.Rotation360 * mod,
                    Scale,
                    UsedSpriteEffect,
                    Layer
                );

            // draw flame
            Flame.draw(gameTime);
        }

        /// <summary>
        /// Per-frame durations for the stand, walk and cheer rows.
        /// </summary>
        private static int aStandSpeed = 112;
        private static int aWalkSpeed = 61;
        private static int aCheerSpeed = 72;

        /// <summary>
        /// Duration of each of the flame's 9 looping frames.
        /// </summary>
        private static int aFlame = 66;
    }
}
