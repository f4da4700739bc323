/*
 * Maps mouse dragging inside a box region to a state between 0 and 1 along one axis and reports it
 * to up to two callbacks. A press-locked left click inside the region sets the drag anchor. While
 * the drag input is active, the cursor movement since the anchor is scaled by the region length
 * and added to the state, and the anchor then moves to the cursor. The region must be a RegionBox,
 * whose width or height gives the slide length. Setting State directly clamps it and fires the
 * same callbacks.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

using LORDELOR;
using LORDELOR.agent;
using LORDELOR.common;
using LORDELOR.managers.input;
using LORDELOR.managers.input.regions;


namespace LORDELOR.managers.gui.toolbox
{
    public class InterfaceSlideEvent : InterfaceEvent
    {
        public UtilFlags.Axis Axis {
            get {
                return axis;
            }
        }
        public bool Slided {
            get {
                return inputStart.Active;
            }
        }
        /// <summary>
        /// Clamped to the range 0 to 1 and reported through slide, including its sound and effect.
        /// </summary>
        public float State {
            get {
                return _state;
            }
            set {
                _state = UtilMath.force(value, 0, 1);
                slide(_state);
            }
        }

        public int EffectId;
        public int SoundId;

        private string buttonName;

        private UtilFlags.Axis axis;

        private SlideMethod slideMethod;
        private SlideMethod hookedSlideMethod;

        /// <summary>
        /// Both watch clones of the same region: one for the click that anchors a drag, one for the
        /// ongoing drag.
        /// </summary>
        private InputMouse inputStart, inputEnd;
        
        private Vector2 dragStart;
        /// <summary>
        /// Region width for a horizontal axis, otherwise its height, in the same units as the
        /// cursor movement.
        /// </summary>
        private float slideLength;
        private float _state;

        /// <summary>
        /// Starts true so a button already held when the event is created does not slide. It is
        /// cleared on the first frame the left button is up and is not set again here.
        /// </summary>
        private bool inputLocked;

        public delegate void SlideMethod(string sender, float state);


        public InterfaceSlideEvent(Visual visual, string buttonName, Region region, UtilFlags.Axis axis,
                                   SlideMethod slideMethod, bool screenRelated, int effectId, int soundId,
                                   SlideMethod hookedSlideMethod) :
                base(visual)
        {
            init(buttonName, region, axis, slideMethod, screenRelated, effectId,
                 soundId, hookedSlideMethod);
        }

        private void init(string buttonName, Region region, UtilFlags.Axis axis, SlideMethod slideMethod,
                          bool screenRelated, int effectId, int soundId, SlideMethod hookedSlideMethod)
        {
            this.buttonName = buttonName;
            this.Region = region.clone();
            this.axis = axis;
            this.slideMethod = slideMethod;
            this.screenRelated = screenRelated;
            inputStart = new InputMouse(PlayerInput.UsePressLock.IsPressLocked, region.clone(), screenRelated, InputMouse.MouseEvent.LeftClick);
            inputEnd = new InputMouse(PlayerInput.UsePressLock.IsPressLocked, region.clone(), screenRelated, InputMouse.MouseEvent.LeftDragStart);
            EffectId = effectId;
            SoundId = soundId;
            this.hookedSlideMethod = hookedSlideMethod;
            dragStart = Vector2.Zero;
            // Throws if the region is not a RegionBox.
            RegionBox regionBox = (RegionBox)Region;
            slideLength = (this.axis == UtilFlags.Axis.Horizontal ? regionBox.Width : regionBox.Height);
            _state = 0;
            inputLocked = true;
        }


        public override void update(GameTime gameTime)
        {
            // Only slideMethod enables input; a hooked method on its own never sees drags.
            if (this.slideMethod != null) {
                // update input regions state
                if (!MouseHandler.MouseButtonLeftPressed) {
                    inputLocked = false;
                }
                inputStart.check(gameTime, PlayerIndex.One);
                if (inputStart.Active && !inputLocked) {
                    dragStart = Manager2D.GuiManager.CursorPosition;
                }
                inputEnd.check(gameTime, PlayerIndex.One);
                if (inputEnd.Active && !inputLocked) {
                    Vector2 dragOffset = Manager2D.GuiManager.CursorPosition - dragStart;
                    dragStart = Manager2D.GuiManager.CursorPosition; // next drag will start where left the last one
                    // Movement is measured in region lengths. On a 200-pixel horizontal slider, a
                    // 50-pixel drag adds 0.25, and from state 0.9 the sum 1.15 is clamped to 1.
                    // The change in a single frame is limited to the range -1 to 1.
                    float stateIncrease = UtilMath.force((axis == UtilFlags.Axis.Horizontal ?
                                                                  dragOffset.X :
                                                                  dragOffset.Y) / slideLength,
                                                         -1, 1);
                    _state = UtilMath.force(_state + stateIncrease, 0, 1);
                    slide(_state);
                }
            }
        }
        /// <summary>
        /// Fires the callbacks, sound and effect on every call; during a drag this happens on each
        /// frame the drag input is active, even without movement.
        /// </summary>
        public void slide(float state)
        {
            if (slideMethod != null) {
                slideMethod(buttonName, state);
            }
            if (hookedSlideMethod != null) {
                hookedSlideMethod(buttonName, state);
            }
            if (SoundId >= 0) {
                Manager2D.SoundManager.play(SoundId);
            }
            if (visual.VisualEffects != null && visual.VisualEffects[EffectId] != null) {
                visual.VisualEffects[EffectId].showEffect();
            }
        }
        /// <summary>
        /// Moves the hit Region and both input clones together so click and drag keep matching the
        /// box.
        /// </summary>
        public override void updatePositionInformation(Vector2 position)
        {
            base.updatePositionInformation(position);
            inputStart.Area.updatePositionInformation(position);
            inputEnd.Area.updatePositionInformation(position);
        }

        public override void move(Vector2 offset)
        {
            base.move(offset);
            inputStart.Area.move(offset);
            inputEnd.Area.move(offset);
        }
    }
}
