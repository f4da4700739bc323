/*
 * The digger's look uses a 90x65 sprite over a smaller 62x59 body, so the sprite is shifted
 * sideways depending on facing. Two curves animate its tool: a swing during walk-or-later rows and
 * a vertical bob during stand rows. The tool is drawn before the body, so the body covers it.
 * Player-controlled creatures and dummies get the tool, other creatures do not.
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

    public class VisualCreatureDigger : VisualCreature
    {
        /// <summary>
        /// Rises 0 to 1 and back to 0 over six timed segments, and tilts the tool while rows 2 and
        /// up play.
        /// </summary>
        public Dynamic ToolRotation;
        /// <summary>
        /// The same 0-1-0 shape, timed with the stand frame duration, bobs the tool down by up to 5
        /// px during stand rows.
        /// </summary>
        public Dynamic ToolOffset;

        /// <summary>
        /// Rows follow AnimationType order: stand happy, stand sad, walk happy, walk sad and cheer.
        /// The cheer row is of type Times with a count of 3.
        /// </summary>
        public VisualCreatureDigger() : base(new Row[]{
            new Row(Row.AnimationType.Single, new Point(0, 632), new Point(90, 65), UtilFlags.Direction.Right, 18, false, new int[]{ aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed }),
            new Row(Row.AnimationType.Single, new Point(0, 697), new Point(90, 65), UtilFlags.Direction.Right, 18, false, new int[]{ aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed }),
            new Row(Row.AnimationType.Single, new Point(0, 762), new Point(90, 65), UtilFlags.Direction.Right, 6, false, new int[]{ aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed }),
            new Row(Row.AnimationType.Single, new Point(0, 827), new Point(90, 65), UtilFlags.Direction.Right, 6, false, new int[]{ aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed, aWalkSpeed }),
            new Row(Row.AnimationType.Times, new Point(0, 892), new Point(90, 65), UtilFlags.Direction.Right, 6, false, new int[]{ aCheerSpeed, aCheerSpeed, aCheerSpeed, aCheerSpeed, aCheerSpeed, aCheerSpeed }, 3)
        })
        {
            Source = new Rectangle(0, 632, 90, 65);
            ToolRotation = new Dynamic(Dynamic.Style.LINEAR, new float[]{0f, 0.1f, 0.9f, 1f, 0.9f, 0.1f, 0f}, new float[]{0.02f,0.075f,0.02f,0.02f,0.075f,0.02f});
            // Starting the curve at its end makes IsEnded true, so update only starts a run when a
            // matching row is playing.
            ToolRotation.activate();
            ToolRotation.setToEnd();

            ToolOffset = new Dynamic(Dynamic.Style.LINEAR, new float[]{0f, 0.1f, 0.9f, 1f, 0.9f, 0.1f, 0f}, new int[]{ aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed, aStandSpeed });
            ToolOffset.activate();
            ToolOffset.setToEnd();

            // Walk frames shorten by up to half at max speed.
            AnimationSpeedTuningFactor = 0.5f;
        }

        public override void initialize()
        {
            // The body is made 62x59 and the bubble is raised 55 px.
            base.initialize();

            // set height
            Parent.BodilyPart.Size = new Point(62, 59);

            // set bubble offset
            BubbleOffset = new Vector2(0f, -55f);
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            // set offset
            if (isFacingLeft(false))
            {
                // The sprite is wider than the body, so it is shifted to line up with it: 10 px
                // right when facing left and 30 px left otherwise. The bubble X moves by facing
                // while its height is kept.
                Offset = new Vector2(10f, 0f);
                BubbleOffset = new Vector2(8f, BubbleOffset.Y);
            }
            else
            {
                Offset = new Vector2(-30f, 0f);
                BubbleOffset = new Vector2(0f, BubbleOffset.Y);
            }

            // check the dynamic for the tool
            if (IsAnimating && CurrentRowIndex >= 2 && ToolRotation.IsEnded)
            {
                // The swing restarts only after a run ends, while any row from index 2 up plays,
                // which includes cheering. It is updated every frame so a started run always
                // finishes.
                ToolRotation.reset(true);
            }
            ToolRotation.update(gameTime);

            // check the dynamic for the tool
            if (IsAnimating && CurrentRowIndex <= 1 && ToolOffset.IsEnded)
            {
                // The bob restarts the same way, but only during the two stand rows.
                ToolOffset.reset(true);
            }
            ToolOffset.update(gameTime);
        }

        public override void doDraw(GameTime gameTime)
        {
            // normal creatures are drawn as usual
            if (!M.Debug.IsHidingCreatures && P != null)
            {
                // draw tool first if its creature controlled by player
                if (P.Reference.IsControlledByPlayer)
                {
                    // Drawn first so the creature's body is drawn over the tool.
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

        private void drawTool()
        {
            // Mirrors the tool's tilt when the sprite faces left.
            float mod = (isFacingLeft(false)) ? -1f : 1f;

            // The tool sits 8 px above the centre and sinks up to 5 px with the bob. Its angle is
            // (-0.35 - 0.04 * swing) times Rotation360, mirrored by facing: -0.35 at rest and
            // -0.39 at the swing peak.
            M.Draw.drawCentered(
                    TextureName.Creatures,
                    Parent.BodilyPart.Center + new Vector2((isFacingLeft(false)) ? 0f : 0f, -8f) + new Vector2(0f, ToolOffset.Current * 5f),
                    new Nullable<Rectangle>(new Rectangle(22, 0, 23, 82)),
                    TextureColor,
                    (-0.35f + ToolRotation.Current * -0.04f) * UtilMath.Rotation360 * mod,
                    Scale,
                    UsedSpriteEffect,
                    Layer
                );
        }

        /// <summary>
        /// Per-frame durations for the stand, walk and cheer rows.
        /// </summary>
        private static int aStandSpeed = 81;
        private static int aWalkSpeed = 118;
        private static int aCheerSpeed = 84;
    }
}
