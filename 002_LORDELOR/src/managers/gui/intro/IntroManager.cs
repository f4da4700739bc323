/*
 * Plays a timed logo intro. While Active, update advances three Dynamic curves, copies the third
 * into the shader's Weight, recomputes screen-based layout and counts Counter down. With 1000 or
 * less remaining it starts a 0, 1, 0 fade on the overlay. The intro ends once the count is spent
 * and the overlay reaches 1. draw paints the background, the two logo halves shifted by their
 * bounce curves, the optional name and the overlay. activate starts the sequence and skip ends it
 * at once.
 */
using LORDELOR.common;
using LORDELOR.managers.draw;
using LORDELOR.managers.gui.old;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Linq;

namespace LORDELOR.managers.gui.intro
{
    public class IntroManager
    {
        public bool Active;
        public bool Finished;

        public int TextureIdLogoTop;
        public int TextureIdLogoBottom;
        public int TextureIdLogoName;
        public int Layer;
        public int ShaderId;
        public int Duration;
        public int Counter;
        public Vector2 ScreenSize;
        public Vector2 ScreenSizeHalf;
        public float Scale;
        public float AdditionalScale;

        public Dynamic BounceTop;
        public Dynamic BounceBottom;
        public Dynamic ShaderWeight;

        public Overlay Fade;
        private bool faded;

        public Color Background;
        public bool ShowName;
        public bool ShowFade;

        public IntroManager(int textureIdLogoTop, int textureIdLogoBottom, int textureIdLogoName, int textureIdWhitePixel, int layer, int shaderId)
        {
            this.TextureIdLogoTop = textureIdLogoTop;
            this.TextureIdLogoBottom = textureIdLogoBottom;
            this.TextureIdLogoName = textureIdLogoName;
            this.Layer = layer;
            this.ShaderId = shaderId;

            this.Active = false;
            this.Finished = false;

            // Shrinks the logo scale and every vertical offset in draw by the same factor.
            this.AdditionalScale = 0.8f;
            // Counter counts down from Duration in whatever units Util.elapsed returns, and update
            // compares it against 1000 to start the closing fade.
            this.Duration = 4000;
            this.Counter = Duration;

            this.Background = UtilFormat.hexToColor("#0f1117");

            // Keyframes rise from 0 to a peak of 0.5 and fall back to 0. The second array has ten
            // values for the eleven keyframes, one fewer. draw turns Current into a downward push
            // of the top logo.
            this.BounceTop = new Dynamic(Dynamic.Style.Single, new float[]
            {
                0, 
                1f / 50f, 1f / 10f, 2f / 5f,
                12f / 25f, 0.5f, 12f / 25f,
                2f / 5f, 1f / 10f, 1f / 50f,
                0
            }, new float[]
            {
                0.001f,
                0.004f,
                0.006f,
                0.004f,
                0.001f,
                0.001f,
                0.004f,
                0.006f,
                0.004f,
                0.001f,
            });
            // Same shape at half the height, peaking at 0.25, with ten values for eleven
            // keyframes; draw uses it to lift the bottom logo.
            this.BounceBottom = new Dynamic(Dynamic.Style.Single, new float[]
            {
                0,
                1f / 100f, 1f / 20f, 1f / 5f, 6f / 25f, 1f / 4f, 6f / 25f, 1f / 5f, 1f / 20f, 1f / 100f,
                0
            }, new float[]
            {
                0.0005f,
                0.002f,
                0.003f,
                0.0042f,
                0.0005f,
                0.0005f,
                0.002f,
                0.003f,
                0.002f,
                0.0005f
            });
            
            // Rises once from 0 to 1 over six keyframes with five values; update copies Current
            // into the shader's Weight each active frame.
            this.ShaderWeight = new Dynamic(Dynamic.Style.Single, new float[]
            {
                0, 1f / 5f, 1f / 2f, 4f / 5f, 9f / 10f, 1f,
            }, new float[]
            {
                0.01f,
                0.008f,
                0.005f,
                0.004f,
                0.003f
            });

            this.BounceTop.activate();
            this.BounceBottom.activate();
            this.ShaderWeight.activate();

            // The overlay is tinted in the background color and drawn on the same layer as the
            // intro.
            this.Fade = new Overlay(Background, 0.01f, textureIdWhitePixel, Layer);
            this.Fade.fadeOut();

            this.faded = false;

            this.ShowName = false;
            this.ShowFade = true;
        }

        public void initialize()
        {

        }

        public void update(GameTime gameTime)
        {
            // The overlay is updated even while inactive, so its fade keeps running before
            // activate and after the intro finishes.
            this.Fade.update(gameTime);

            if (Active)
            {
                this.BounceTop.update(gameTime);
                this.BounceBottom.update(gameTime);
                this.ShaderWeight.update(gameTime);
                ((ShaderWeighted)Manager2D.DrawManager.Shaders.get(ShaderId)).Weight = this.ShaderWeight.Current;

                // Size and scale are recomputed each frame so a resize takes effect at once. draw
                // reads these fields, so update must run before draw for them to be set.
                this.ScreenSize = UtilFormat.pointToVector2(Manager2D.ScreenManager.RealScreenSize);
                this.ScreenSizeHalf = UtilMath.half(this.ScreenSize);

                // Fits the logo to the shorter screen side against 2048; e.g. 1920x1080 gives 1080
                // / 2048 * 0.8 = 0.421875.
                this.Scale = UtilMath.min(this.ScreenSize.X, this.ScreenSize.Y) / 2048f * this.AdditionalScale;
                this.Counter -= Util.elapsed(gameTime);
                // Ending needs both the countdown spent and the overlay at exactly 1; until then
                // Counter keeps dropping below zero.
                if (this.Counter <= 0 && this.Fade.Current == 1f)
                {
                    this.Counter = 0;
                    this.Active = false;
                    this.Finished = true;
                }
                else if (this.Counter <= 1000 && !this.faded)
                {
                    this.faded = true;
                    this.Fade.multiFade(new float[] {0, 1, 0}, 0.01f);
                }
            }
        }

        public void draw(GameTime gameTime)
        {
            if (Active)
            {
                // The white pixel scaled by ScreenSize fills the whole screen with Background.
                Manager2D.DrawManager.draw(
                    Manager2D.DrawManager.Textures.WhitePixel,
                    Vector2.Zero,
                    null,
                    this.Background,
                    0,
                    Vector2.Zero,
                    ScreenSize,
                    SpriteEffects.None,
                    Layer);

                // The bottom logo sits 0.35 * height * 0.8 below center, anchored at (890, 249) in
                // its texture, and is lifted by BounceBottom.Current tenths of the height. At 1080
                // high that is 302.4 px down, lifted 27 px at the 0.25 peak.
                Manager2D.DrawManager.draw(
                    Manager2D.DrawManager.Textures.get(TextureIdLogoBottom),
                    ScreenSizeHalf + new Vector2(0, 0.35f * ScreenSize.Y * AdditionalScale) + new Vector2(0, -BounceBottom.Current * (ScreenSize.Y / 10f)),
                    null,
                    Color.White,
                    0,
                    new Vector2(890, 249),
                    new Vector2(Scale),
                    SpriteEffects.None,
                    Layer);

                // The top logo sits 0.25 * height * 0.8 above center and is pushed down by
                // BounceTop.Current tenths of the height, so the two halves move toward each
                // other. At 1080 high that is 216 px up, moved 54 px at the 0.5 peak.
                Manager2D.DrawManager.draw(
                    Manager2D.DrawManager.Textures.get(TextureIdLogoTop),
                    ScreenSizeHalf + new Vector2(0, -0.25f * ScreenSize.Y * AdditionalScale) + new Vector2(0, BounceTop.Current * (ScreenSize.Y / 10f)),
                    null,
                    Color.White,
                    0,
                    new Vector2(890, 677),
                    new Vector2(Scale),
                    SpriteEffects.None,
                    Layer);

                if (ShowName)
                {
                    Manager2D.DrawManager.draw(
                        Manager2D.DrawManager.Textures.get(TextureIdLogoName),
                        ScreenSizeHalf + new Vector2(0, 0.55f * ScreenSize.Y * AdditionalScale),
                        null,
                        Color.White,
                        0,
                        new Vector2(608, 53),
                        new Vector2(Scale),
                        SpriteEffects.None,
                        Layer);
                }
            }

            // The overlay is drawn outside the Active check, so it can still cover the screen
            // after the intro has ended.
            if (ShowFade)
            {
                Fade.draw(gameTime);
            }
        }

        public void activate()
        {
            this.Active = true;
        }

        /// <summary>
        /// Ends without waiting for the countdown and jumps the overlay's inner fade straight to
        /// its end.
        /// </summary>
        public void skip()
        {
            this.Active = false;
            this.Finished = true;
            this.Counter = 0;
            this.Fade.Fade.setToEnd();
        }
    }
}
