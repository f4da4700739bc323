/*
 * Animates the single sprite row of a moving decoration and gives each kind its look. reroll
 * randomizes per type: scale and tint for butterflies and crawlers; sprite, flip, layer and scale
 * for clouds; start frame and frame speed for birds. For clouds and fireflies it also starts the
 * Pop or Alpha curve. Each update advances both curves, then resizes and fades clouds by their
 * horizontal distance from the screen center and makes fireflies blink. Fireflies also get a faint
 * glow sprite drawn after the base sprite.
 */
using LORDELOR.agent;
using LORDELOR.agent.visual;
using LORDELOR.common;
using BrushwoodBuddies.lib.managers;
using BrushwoodBuddies.lib.managers.map;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Linq;
using static BrushwoodBuddies.lib.managers.map.MovingDecorationManager;

namespace BrushwoodBuddies.lib.agent.movingdecoration
{
    public class VisualMovingDecoration : VisualAnimated
    {
        public Dynamic Pop; // For the cloud to grow and shrink.
        public Dynamic Alpha; // For the fireflies to blink.
        /// <summary>
        /// Randomized on each reroll for butterflies, crawlers and clouds.
        /// </summary>
        public float BaseScale;
        /// <summary>
        /// The share of Pop added to the scale. Only clouds set it above zero.
        /// </summary>
        public float ExtraScale;

        public AgentMovingDecoration P
        {
            get { return (AgentMovingDecoration)Parent; }
        }

        public VisualMovingDecoration(
            Row row,
            MovingDecorationType decorationType
            ) : base(
            new[] { row },
            new BasicProperties(
                TextureName.MovingDecorations,
                LayerType.Main
                )
        )
        {
            Pop = new Dynamic(
                Dynamic.Style.SinusoidalStay,
                new[] { 0f, 0.05f, 0.1f, 0.2f, 0.8f, 0.9f, 0.95f, 1f },
                new[] { 0.01f, 0.015f, 0.02f, 0.025f, 0.02f, 0.015f, 0.01f });
            // Pop advances at half speed, and Alpha below at double speed.
            Pop.ProgressFactor = 0.5f;

            Alpha = new Dynamic(
                Dynamic.Style.SinusoidalStay,
                new[] { 0f, 0.05f, 0.1f, 0.2f, 0.8f, 0.9f, 0.95f, 1f },
                new[] { 0.01f, 0.015f, 0.02f, 0.025f, 0.02f, 0.015f, 0.01f });
            Alpha.ProgressFactor = 2f;

            BaseScale = 1f;
            ExtraScale = 0f;

            // The type is passed explicitly because the parameterless reroll reads it through
            // Parent. rerollSource is false, so a cloud keeps the source of the row it was given.
            reroll(decorationType, false);
        }

        public void reroll()
        {
            // Uses the agent's DecorationType and also picks a new cloud sprite.
            reroll(P.DecorationType, true);
        }

        public void reroll(
            MovingDecorationType decorationType,
            bool rerollSource
            )
        {
            switch (decorationType)
            {
                case MovingDecorationType.Butterflies:
                    {
                        BaseScale = 0.5f + UtilRandom.randomFloat(0.5f);
                        // The tint is a random mix between a red and a violet.
                        TextureColor = Util.interpolateColors(
                            new Color(255, 82, 82),
                            new Color(135, 82, 255),
                            UtilRandom.randomFloat());
                        break;
                    }
                case MovingDecorationType.Crawlers:
                    {
                        BaseScale = 0.5f + UtilRandom.randomFloat(0.5f);
                        TextureColor = Util.interpolateColors(
                            new Color(255, 82, 82),
                            new Color(135, 82, 255),
                            UtilRandom.randomFloat());

                        break;
                    }
                case MovingDecorationType.Clouds:
                    {
                        if (rerollSource)
                        {
                            Source = UtilRandom.randomElement(M.Draw.CloudSourceSet);
                            // The row origin and frame size follow the new source rectangle, so
                            // the animation reads the same region.
                            Rows[0].RowOrigin = new Point(Source.Value.X, Source.Value.Y);
                            Rows[0].FrameSize = new Point(Source.Value.Width, Source.Value.Height);
                        }

                        // Clouds use the second interface layer while the main menu is active and
                        // the background layer otherwise.
                        Layer = M.Gui.MainMenu.IsActive ? (int)LayerType.Interface_2 : (int)LayerType.Background;
                        UsedSpriteEffect = UtilRandom.occurs(0.5f) ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
                        BaseScale = 0.2f + UtilRandom.randomFloat(0.8f);
                        ExtraScale = 0.1f;

                        // The origin is centered after the frame size is final, so scale and flip
                        // act around the middle.
                        Origin = new Vector2(
                            Rows[0].FrameSize.X / 2f,
                            Rows[0].FrameSize.Y / 2f
                        );

                        Pop.activate();
                        break;
                    }
                case MovingDecorationType.Birds:
                    {
                        Layer = (int)LayerType.Background;
                        // A random start frame and a frame length factor between 0.8 and 1.2 keep
                        // birds from flapping in step.
                        Rows[0].CurrentFrame = UtilRandom.randomInt(Rows[0].FrameCount);
                        Rows[0].FrameLengthFactor = 0.8f + UtilRandom.randomFloat(0.4f);
                        break;
                    }
                case MovingDecorationType.Fireflies:
                    {
                        Alpha.activate();
                        break;
                    }
            }
        }

        #region cycle methods

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            Pop.update(gameTime);
            Alpha.update(gameTime);

            // Only clouds and fireflies need work every frame. Other types rely on the base
            // animation.
            switch (P.DecorationType)
            {
                case MovingDecorationType.Clouds:
                    updateCloud(gameTime);
                    break;
                case MovingDecorationType.Fireflies:
                    updateFirefly(gameTime);
                    break;
            }
        }

        private void updateCloud(GameTime gameTime)
        {
            // For example, base 0.6 with Pop at 1 gives 0.6 + 0.1 = 0.7.
            Scale = new Vector2(BaseScale + Pop.Current * ExtraScale);

            float alpha = 1f;
            float distanceFromCenter = UtilMath.abs(M.Screen.Center.X - P.BodilyPart.Center.X);
            // The edge is the distance from the screen center to the last tile's center. Last()
            // throws on a board with no tiles.
            float edge = M.Map.Board.Tiles.Tiles.Last().BodilyPart.Center.X - M.Screen.Center.X;

            if (distanceFromCenter < edge + 1000)
            {
                // For example, edge 400 and distance 900 give (900−400)/1400 ≈ 0.36, squared to ≈
                // 0.13 outside the main menu. Distances of 1400 or more keep alpha at 1.
                alpha = (distanceFromCenter - edge) / (edge + 1000);
            }
            if (!M.Gui.MainMenu.IsActive)
            {
                alpha *= alpha;
            }

            TextureColor = Util.setAlpha(TextureColor, alpha);
        }

        private void updateFirefly(GameTime gameTime)
        {
            // Alpha follows the 0-to-1 curve between 0.1 and 0.4.
            TextureColor = Util.setAlpha(TextureColor, 0.1f + Alpha.Current * 0.3f);
        }

        #endregion

        #region draw methods

        public override void doDraw(GameTime gameTime)
        {
            base.doDraw(gameTime);

            switch (P.DecorationType)
            {
                case MovingDecorationType.Fireflies:
                    drawFirefly(gameTime); break;
            }
        }
        
        private void drawFirefly(GameTime gameTime)
        {
            // A glow 1 pixel above the bottom center, with alpha at most 0.05.
            M.Draw.drawCentered(
                TextureName.MovingDecorations,
                P.BodilyPart.BottomCenter + new Vector2(0, -1),
                new Rectangle(286, 0, 13, 9),
                new Color(1f, 1f, 1f, Alpha.Current * 0.05f),
                0f, Vector2.One, Layer);
        }

        #endregion
    }
}
