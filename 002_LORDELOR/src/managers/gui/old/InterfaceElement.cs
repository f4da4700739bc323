/*
 * Adds a Visible flag, interface events and hooked child elements to an Agent, and passes updates,
 * moves and drawing on to the events and children. Subclasses assign events and hooked elements,
 * build effect arrays through the add helpers, and override the input and effect hooks; hide also
 * resets every visual effect.
 */
using LORDELOR.agent;
using LORDELOR.agent.visual;
using LORDELOR.common;
using LORDELOR.managers.gui.toolbox;
using LORDELOR.managers.input;
using Microsoft.Xna.Framework;
using System.Collections.Generic;
using System.Linq;

namespace LORDELOR.managers.gui.old {
    public class InterfaceElement : Agent {
        public bool Visible;

        protected InterfaceEvent[] events;

        /// <summary>
        /// Children that follow this element's moves, updates and drawing; null entries are
        /// skipped.
        /// </summary>
        protected InterfaceElement[] hookedElements;

        // keys is registered on 1 instance per Action
        protected int registeredEventCounter;

        protected List<PlayerInput> inputs;

        public Rectangle Bounds {
            get { return BodilyPart.Body; }
        }

        public InterfaceElement(string name, Audible audible, BodilyInterface bodily, Visual visual) : base(name, audible, bodily, null, null, visual, null) {
            init();
        }
        public InterfaceElement(string name, Audible audible, Bodily bodily, Movable movable, Visual visual) : base(name, audible, bodily, null, movable, visual, null) {
            init();
        }
        public InterfaceElement(string name, Audible audible, Bodily bodily, Collisionable collisionable, Movable movable, Visual visual, Logical logical) : base(name, audible, bodily, collisionable, movable, visual, logical) {
            init();
        }
        /// <summary>
        /// setInputs is virtual and runs inside the base constructor, so an override executes
        /// before the derived constructor body and cannot rely on fields that body sets.
        /// </summary>
        private void init() {
            Visible = true;
            registeredEventCounter = 0;

            setInputs();
        }

        /// <summary>
        /// Each non-null effect is initialized with the visual before it is added; null entries are
        /// skipped at both steps.
        /// </summary>
        protected void initializeEffects(bool putGivenOnFront, VisualEffect[] effects, Visual visual) {
            foreach (VisualEffect effect in effects) {
                if (effect != null) { effect.initialize(visual); }
            }
            addVisualEffects(putGivenOnFront, effects, visual);
        }

        protected void initializeEvents(InterfaceEvent[] events) {
            this.events = events;
        }

        /// <summary>
        /// Hands out IDs 0, 1, 2 and so on, returning the value before incrementing.
        /// </summary>
        protected int getRegisteredEventsCounter() {
            // keys is registered on 1 instance per action (subevent of InterfaceEvent); subevents use same ID as parent InterfaceEvent
            int output = registeredEventCounter;
            registeredEventCounter += 1;

            return output;
        }

        /// <summary>
        /// Rebuilds the array and drops any nulls already in it, so effect indices can shift. A
        /// null visual leaves everything unchanged.
        /// </summary>
        protected void addVisualEffect(bool toFront, VisualEffect effect, Visual visual) {
            if (visual != null) {
                List<VisualEffect> temp = new List<VisualEffect>();
                if (visual.VisualEffects != null) {
                    foreach (VisualEffect v in visual.VisualEffects) { if (v != null) { temp.Add(v); } }
                }

                temp.Insert(toFront ? 0 : temp.Count, effect);

                visual.VisualEffects = temp.ToArray();
            }
        }
        protected void addVisualEffects(bool toFront, VisualEffect[] effects, Visual visual) {
            // Reversing before front insertion keeps the given order. For example, [a, b] is
            // reversed to [b, a]; b is inserted at 0, then a at 0, giving [a, b, ...existing].
            if (toFront) { effects = effects.Reverse().ToArray(); }
            foreach (VisualEffect effect in effects) {
                if (effect != null) { addVisualEffect(toFront, effect, visual); }
            }
        }

        /// <summary>
        /// Sets an absolute position and passes that same position, not an offset, to every event
        /// region and hooked element.
        /// </summary>
        public virtual void updatePositionInformation(Vector2 position) {
            BodilyPart.Position = position;

            if (events != null) {
                foreach (InterfaceEvent evnt in events) {
                    evnt.Region.updatePositionInformation(position);
                }
            }

            if (hookedElements != null) {
                foreach (InterfaceElement hookedElement in hookedElements) {
                    if (hookedElement != null) { hookedElement.updatePositionInformation(position); }
                }
            }
        }

        /// <summary>
        /// Relative counterpart of updatePositionInformation: the offset is added to this element,
        /// its events and its hooked elements.
        /// </summary>
        public virtual void move(Vector2 offset) {
            BodilyPart.Position += offset;

            if (events != null) {
                foreach (InterfaceEvent evnt in events) {
                    evnt.move(offset);
                }
            }

            if (hookedElements != null) {
                foreach (InterfaceElement hookedElement in hookedElements) {
                    if (hookedElement != null) { hookedElement.move(offset); }
                }
            }
        }

        /// <summary>
        /// Only this element's size changes; events and hooked elements keep their own sizes.
        /// </summary>
        public virtual void updateBoundaryInformation(Point size) {
            BodilyPart.Size = size;
        }

        public virtual void reset() {
            // reset visuals
            if (VisualPart != null && VisualPart.VisualEffects != null) {
                // Every entry must be non-null; arrays built through addVisualEffect hold no
                // nulls.
                foreach (VisualEffect ve in VisualPart.VisualEffects) { ve.reset(); }
            }
        }

        public override void update(GameTime gameTime) {
            base.update(gameTime);

            if (events != null) {
                foreach (InterfaceEvent evnt in events) {
                    evnt.update(gameTime);
                }
            }

            if (hookedElements != null) {
                foreach (InterfaceElement hookedElement in hookedElements) {
                    if (hookedElement != null) { hookedElement.update(gameTime); }
                }
            }
        }

        public override void draw(GameTime gameTime) {
            // A hidden element skips its whole doDraw, including its hooked elements.
            if (Visible) { base.draw(gameTime); }
        }
        public override void doDraw(GameTime gameTime) {
            base.doDraw(gameTime);

            if (hookedElements != null) {
                foreach (InterfaceElement hookedElement in hookedElements) {
                    // Children go through draw, so each child's own Visible flag still applies.
                    if (hookedElement != null) { hookedElement.draw(gameTime); }
                }
            }
        }

        protected virtual void setInputs() {
            inputs = new List<PlayerInput>();
        }

        /// <summary>
        /// Never returns null, so callers can pass the result straight to AddRange.
        /// </summary>
        public virtual List<PlayerInput> getInputs() {
            // input handling
            if (inputs == null) { return new List<PlayerInput>(); }
            return inputs;
        }
        public virtual void handleInputs(GameTime gameTime) {
        }

        public virtual void show() {
            Visible = true;
        }
        public virtual void hide() {
            Visible = false;
            reset();
        }

        public virtual void showEffects(int effectId, bool cascaded) {
            // An effectId at or beyond the array length is ignored, but there is no lower-bound
            // check, so it must not be negative.
            if (VisualPart != null && VisualPart.VisualEffects != null && effectId < VisualPart.VisualEffects.Length) { VisualPart.VisualEffects[effectId].showEffect(); }
        }
        public virtual void hideEffects(int effectId, bool cascaded) {
            if (VisualPart != null && VisualPart.VisualEffects != null && effectId < VisualPart.VisualEffects.Length) { VisualPart.VisualEffects[effectId].hideEffect(); }
        }
    }
}
