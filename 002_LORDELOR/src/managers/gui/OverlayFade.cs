using System;
using LORDELOR.common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LORDELOR.managers.gui
{
    public class OverlayFade: Element, IElementTexture, IElementDrawable
    {
        #region DELEGATES

        public delegate void FadeEventDelegate(OverlayFade sender, int target);
        public FadeEventDelegate OnFadingStart;
        public FadeEventDelegate OnFadingTarget;
        public FadeEventDelegate OnFadingEnd;

        #endregion
        #region IELEMENTTEXTURE

        public int TextureId { get; set; }
        public Nullable<Rectangle> Source { get; set; }
        public UtilFlags.DrawType DrawType { get; set; }

        #endregion
        #region IELEMENT

        public bool Visible { get; set; }
        public Color Color { get; set; }
        public float Rotation { get; set; }
        public Vector2 Scale { get; set; }
        public SpriteEffects SpriteEffects { get; set; }
        public int Layer { get; set; }

        #endregion
        #region THIS

        public Dynamic Fade;
        public bool IsEnded { get { return Fade.IsEnded; } }

        #endregion

        public OverlayFade(float target, int speed, object layer)
        {
            // A single target fades from 0 to that value.
            Fade = new Dynamic(Dynamic.Style.ReverseSingle, new float[] { 0, target }, speed);

            init(layer);
        }
        public OverlayFade(float[] targets, int speed, object layer)
        {
            Fade = new Dynamic(Dynamic.Style.ReverseSingle, targets, speed);

            init(layer);
        }
        public OverlayFade(float[] targets, int[] speeds, object layer)
        {
            Fade = new Dynamic(Dynamic.Style.ReverseSingle, targets, speeds);

            init(layer);
        }

        public OverlayFade(float target, float progressPerTick, object layer)
        {
            Fade = new Dynamic(Dynamic.Style.ReverseSingle, new float[] { 0, target }, progressPerTick);

            init(layer);
        }
        public OverlayFade(float[] targets, float progressPerTick, object layer)
        {
            Fade = new Dynamic(Dynamic.Style.ReverseSingle, targets, progressPerTick);

            init(layer);
        }
        public OverlayFade(float[] targets, float[] progressPerTicks, object layer)
        {
            Fade = new Dynamic(Dynamic.Style.ReverseSingle, targets, progressPerTicks);

            init(layer);
        }

        public OverlayFade(float target, int speed, object layer, FadeEventDelegate onFadingTarget)
        {
            Fade = new Dynamic(Dynamic.Style.ReverseSingle, new float[] { 0, target }, speed);
            OnFadingTarget = onFadingTarget;

            init(layer);
        }

        private void init(object layer)
        {
            TextureId = Manager2D.DrawManager.Textures.WhitePixelTextureId;
            Source = null;
            DrawType = UtilFlags.DrawType.Normal;

            Visible = true;
            Color = Color.Black;
            Rotation = 0;
            Scale = Vector2.One;
            SpriteEffects = 0;
            // Layer must be a boxed int or an int-based enum, otherwise the cast throws.
            Layer = (int)layer;
        }

        public override void update(GameTime gameTime)
        {
            // State is read before the update so the checks below can detect transitions within
            // this tick.
            bool wasActive = Fade.Active;
            int oldTarget = Fade.CurrentStation;

            Fade.update(gameTime);

            // Fires only on the tick the fade stops and is ended, passing the last station index.
            if (OnFadingEnd != null & wasActive && (!Fade.Active && Fade.IsEnded))
            {
                OnFadingEnd(this, Fade.StationCount - 1);
            }
            // Fires only while the fade is still active after this tick, so a station change that
            // ends the fade raises OnFadingEnd instead of this.
            if (OnFadingTarget != null && Fade.Active && oldTarget != Fade.CurrentStation)
            {
                OnFadingTarget(this, Fade.CurrentStation);
            }
        }
        public override void draw(GameTime gameTime)
        {
            if (Visible)
            {
                // The texture is scaled by the real screen size, then by Scale, and its alpha
                // follows Fade.Current.
                Manager2D.DrawManager.draw(
                    Manager2D.DrawManager.Textures.get(TextureId),
                    Vector2.Zero, null, Util.setAlpha(Color, Fade.Current), Rotation,
                    Vector2.Zero,
                    new Vector2(Manager2D.ScreenManager.RealScreenSize.X, Manager2D.ScreenManager.RealScreenSize.Y) * Scale,
                    SpriteEffects,
                    Layer
                );
            }
        }

        /// <summary>
        /// Interrupts any fade in progress.
        /// </summary>
        public void fade()
        {
            fade(true);
        }
        public void fade(bool interrupting)
        {
            // A non-interrupting call restarts only once the fade has ended or is inactive;
            // otherwise it is ignored.
            if (interrupting || Fade.IsEnded || !Fade.Active)
            {
                // Raised before the reset, always with station 0.
                if (OnFadingStart != null) OnFadingStart(this, 0);
                Fade.reset(true);
            }
        }
    }
}
