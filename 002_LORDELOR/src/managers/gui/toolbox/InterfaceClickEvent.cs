/*
 * Turns a left click inside a region into calls of up to two callbacks with the button name, plus
 * an optional sound and visual effect. Each frame, update checks a press-locked left-click input
 * for player one and calls click when it fires. The hit Region and the input's area are separate
 * clones of the given region, so position changes must reach both; the overrides here update both.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

using LORDELOR;
using LORDELOR.agent;
using LORDELOR.managers.input;
using LORDELOR.managers.input.regions;


namespace LORDELOR.managers.gui.toolbox
{
    public class InterfaceClickEvent : InterfaceEvent
    {
        /// <summary>
        /// Reflects the result of the last input check.
        /// </summary>
        public bool Clicked {
            get {
                return input.Active;
            }
        }
        public int EffectId;
        public int SoundId;

        private string buttonName;

        private ClickMethod clickMethod;
        private ClickMethod hookedClickMethod;

        private InputMouse input;

        public delegate void ClickMethod(string sender);

        
        public InterfaceClickEvent(Visual visual, string buttonName, Region region,
                                   ClickMethod clickMethod, bool screenRelated, int effectId, int soundId, ClickMethod hookedClickMethod) :
                base(visual)
        {
            init(buttonName, region, clickMethod, screenRelated, effectId, soundId, hookedClickMethod);
        }
        private void init(string buttonName, Region region, ClickMethod clickMethod,
                          bool screenRelated, int effectId, int soundId, ClickMethod hookedClickMethod)
        {
            this.buttonName = buttonName;
            this.Region = region.clone();
            this.clickMethod = clickMethod;
            this.screenRelated = screenRelated;
            input = new InputMouse(PlayerInput.UsePressLock.IsPressLocked, region.clone(), screenRelated, InputMouse.MouseEvent.LeftClick);
            EffectId = effectId;
            SoundId = soundId;
            this.hookedClickMethod = hookedClickMethod;
        }


        public override void update(GameTime gameTime)
        {
            // Without any callback the input is not checked, so clicks never trigger the sound or
            // the effect.
            if (clickMethod != null || hookedClickMethod != null) {
                // update input
                input.check(gameTime, PlayerIndex.One);
                if (input.Active) {
                    click();
                }
            }
        }

        /// <summary>
        /// Can also be called directly to act as a click. A negative SoundId plays no sound; the
        /// effect is shown only if the visual and its effect list exist.
        /// </summary>
        public void click()
        {
            if (clickMethod != null) {
                clickMethod(buttonName);
            }
            if (hookedClickMethod != null) {
                hookedClickMethod(buttonName);
            }
            if (SoundId >= 0) {
                Manager2D.SoundManager.play(SoundId);
            }
            if (visual != null && visual.VisualEffects != null && visual.VisualEffects[EffectId] != null) {
                visual.VisualEffects[EffectId].showEffect();
            }
        }
        
        /// <summary>
        /// Both the base Region and the input area must follow, or the clickable area would drift
        /// from the drawn element.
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
