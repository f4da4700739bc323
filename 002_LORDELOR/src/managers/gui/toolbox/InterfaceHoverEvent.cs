/*
 * Reports mouse hover over a region by calling up to two callbacks with the button name. It shows
 * a visual effect while the region is hovered and hides it otherwise. The hover input uses no
 * press lock, so it is active on every frame the cursor stays inside. The Region and the input
 * area are separate clones, and the overrides move them together.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

using LORDELOR;
using LORDELOR.agent;
using LORDELOR.managers.input;
using LORDELOR.managers.input.regions;



namespace LORDELOR.managers.gui.toolbox
{
    public class InterfaceHoverEvent : InterfaceEvent
    {
        public bool Hovered {
            get {
                return input.Active;
            }
        }
        public int EffectId;
        public int SoundId;

        private string buttonName;

        private HoverMethod hoverMethod;
        private HoverMethod hookedHoverMethod;

        private InputMouse input;

        public enum SubEvent
        {
            Enter, In, Leave
        }
        public delegate void HoverMethod(string sender, SubEvent subEvent);
        

        /// <summary>
        /// Defaults to screen-related coordinates.
        /// </summary>
        public InterfaceHoverEvent(Visual visual, string buttonName, Region region,
                                   HoverMethod hoverMethod, int effectId, int soundId, HoverMethod hookedHoverMethod) :
                base(visual)
        {
            init(buttonName, region, hoverMethod, true, effectId, soundId, hookedHoverMethod);
        }
        public InterfaceHoverEvent(Visual visual, string buttonName, Region region,
                                   HoverMethod hoverMethod, bool screenRelated, int effectId, int soundId, HoverMethod hookedHoverMethod) :
                base(visual)
        {
            init(buttonName, region, hoverMethod, screenRelated, effectId, soundId, hookedHoverMethod);
        }

        private void init(string buttonName, Region region,
                          HoverMethod hoverMethod, bool screenRelated, int effectId, int soundId, HoverMethod hookedHoverMethod)
        {
            this.buttonName = buttonName;
            this.Region = region.clone();
            this.hoverMethod = hoverMethod;
            this.screenRelated = screenRelated;
            input = new InputMouse(PlayerInput.UsePressLock.DoesNotUsePressLock, region.clone(), screenRelated, InputMouse.MouseEvent.Hover);
            EffectId = effectId;
            SoundId = soundId;
            this.hookedHoverMethod = hookedHoverMethod;
        }


        public override void update(GameTime gameTime)
        {
            // With no callback nothing is checked and the effect is not toggled.
            if (hoverMethod != null || hookedHoverMethod != null) {
                // update input
                input.check(gameTime, PlayerIndex.One);
                if (input.Active) {
                    hover();
                }
                // Runs on every checked frame, so the effect follows the hover state from that
                // frame's input check.
                if (visual.VisualEffects != null && visual.VisualEffects[EffectId] != null) {
                    if (Hovered) {
                        visual.VisualEffects[EffectId].showEffect();
                    }
                    else {
                        visual.VisualEffects[EffectId].hideEffect();
                    }
                }
            }
        }
        /// <summary>
        /// Always passes SubEvent.In. It runs on every active frame, so the callbacks and the sound
        /// repeat for as long as the cursor stays inside.
        /// </summary>
        public void hover()
        {
            if (hoverMethod != null) {
                hoverMethod(buttonName, SubEvent.In);
            }
            if (hookedHoverMethod != null) {
                hookedHoverMethod(buttonName, SubEvent.In);
            }
            if (SoundId >= 0) {
                Manager2D.SoundManager.play(SoundId);
            }
        }
        /// <summary>
        /// Keeps the hit Region and the input's own region clone at the same place.
        /// </summary>
        public override void updatePositionInformation(Vector2 position)
        {
            base.updatePositionInformation(position);
            input.Area.updatePositionInformation(position);
        }
        public override void move(Vector2 offset)
        {
            base.move(offset);
            input.Area.move(offset);
        }
    }
}
