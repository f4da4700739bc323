/*
 * Draws a full-screen rectangle in one color whose alpha follows a Dynamic value, for fading the
 * screen. Each fade method replaces Fade with a new activated Dynamic and sets active; update
 * advances the fade only while active, and clears active and Label once it ends. Drawing always
 * uses the current fade value, so the overlay stays at the alpha the last fade reached.
 */
using LORDELOR.agent;
using LORDELOR.common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LORDELOR.managers.gui.old {
    public class Overlay : InterfaceElement {
        /// <summary>
        /// Public tag for the running fade; update resets it to -1 when the fade ends.
        /// </summary>
        public int Label;

        public float Current {
            get { return Fade.Current; }
        }
        protected bool active;
        public bool Active {
            get { return active; }
        }

        /// <summary>
        /// Each fade call replaces this object, so references taken earlier keep pointing at the
        /// old Dynamic.
        /// </summary>
        public Dynamic Fade;
        float[] fadeSpeeds;

        public Overlay(Color color, float fadeSpeed, object textureId, int layer) : base("overlay", null, new BodilyInterface(0, 0, Manager2D.ScreenManager.RealScreenSize.X, Manager2D.ScreenManager.RealScreenSize.Y), new Visual(new Visual.BasicProperties(textureId, layer), new Visual.EffectProperties(color))) {
            init(color, new float[] { fadeSpeed }, textureId, layer);
        }
        public Overlay(Color color, float[] fadeSpeeds, object textureId, int layer) : base("overlay", null, new BodilyInterface(0, 0, Manager2D.ScreenManager.RealScreenSize.X, Manager2D.ScreenManager.RealScreenSize.Y), new Visual(new Visual.BasicProperties(textureId, layer), new Visual.EffectProperties(color))) {
            init(color, fadeSpeeds, textureId, layer);
        }

        public void init(Color color, float[] fadeSpeeds, object textureId, int layer) {
            VisualPart.TextureColor = color;
            // Prepared to go from 0 to 1 at the first speed but not activated, and active stays
            // false, so nothing changes until a fade method is called.
            Fade = new Dynamic(Dynamic.Style.Single, new float[] { 0f, 1f }, fadeSpeeds[0]);
            active = false;
            this.fadeSpeeds = fadeSpeeds;
            Label = -1;
        }

        public override void update(GameTime gameTime) {
            base.update(gameTime);

            if (active) {
                Fade.update(gameTime);
                if (Fade.IsEnded) {
                    active = false;
                    Label = -1;
                }
            }
        }

        public override void doDraw(GameTime gameTime) {
            base.doDraw(gameTime);
            var c = VisualPart.TextureColor;
            // Alpha is the fade value scaled to 0..255; for example, 0.5 gives 127 after the byte
            // cast. The texture is drawn from the top-left corner with the screen size as its
            // scale.
            Manager2D.DrawManager.draw(VisualPart.Texture, Vector2.Zero, null, new Color((int)c.R, (int)c.G, (int)c.B, (int)(byte)(Fade.Current * 255f)), 0f, Vector2.Zero, new Vector2(Manager2D.ScreenManager.RealScreenSize.X, Manager2D.ScreenManager.RealScreenSize.Y), SpriteEffects.None, VisualPart.Layer);
        }

        public void fadeIn() {
            fadeIn(1f, fadeSpeeds[0]);
        }
        public void fadeIn(float max) {
            fadeIn(max, fadeSpeeds[0]);
        }
        public void fadeIn(float max, float progressPerTick) {
            // An active fade continues from its current value, so fading in during a fade-out that
            // has reached 0.6 runs from 0.6 to max; with no active fade it starts from 0.
            Fade = new Dynamic(Dynamic.Style.Single, new float[] { active ? Fade.Current : 0f, max }, progressPerTick);
            Fade.activate();
            active = true;
        }

        public void fadeOut() {
            fadeOut(1f);
        }
        public void fadeOut(float start) {
            fadeOut(start, fadeSpeeds[0]);
        }
        public void fadeOut(float start, float progressPerTick) {
            // Always starts from start, which is 1 by default, whatever the current value.
            Fade = new Dynamic(Dynamic.Style.Single, new float[] { start, 0f }, progressPerTick);
            Fade.activate();
            active = true;
        }

        public void multiFade(float[] targets) {
            // This overload passes all configured speeds; the single-speed overload wraps its
            // value in a one-element array.
            multiFade(targets, fadeSpeeds);
        }
        public void multiFade(float[] targets, float progressPerTick) {
            multiFade(targets, new float[] { progressPerTick });
        }
        public void multiFade(float[] targets, float[] progressPerTick) {
            Fade = new Dynamic(Dynamic.Style.Single, targets, progressPerTick);
            Fade.activate();
            active = true;
        }
    }
}
