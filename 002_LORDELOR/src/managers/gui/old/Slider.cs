/*
 * A slider whose handle visual is offset along one axis by the value an InterfaceSlideEvent
 * reports, drawn over a separate background agent. init registers the slide effect, creates the
 * event with this.slide as an extra callback and builds the background band from the region.
 * update and doDraw drive both the handle and the background. The position overrides make the
 * background follow the element when it is placed or moved.
 */
using System;
using LORDELOR.agent;
using LORDELOR.agent.visual;
using Microsoft.Xna.Framework;
using LORDELOR.managers.gui;
using LORDELOR.managers.input.regions;
using LORDELOR.common;
using LORDELOR.managers.gui.toolbox;

namespace LORDELOR.managers.gui.old
{
    public class Slider : InterfaceElement
    {
        public InterfaceSlideEvent SlideEvent;

        Agent background;

        public Slider(String name, Audible audible, Visual visual, VisualFill3x3 visualBackground, Region region, UtilFlags.Axis axis, bool screenRelated, InterfaceSlideEvent.SlideMethod slideMethod, VisualEffect slideEffect, int slideSoundId)
            : base(name, audible, new BodilyInterface(region.toRectangle()), null, null, visual, null)
        {
            init(name, audible, visual, visualBackground, region, axis, screenRelated, slideMethod, slideEffect, slideSoundId);
        }


        private void init(String name, Audible audible, Visual visual, VisualFill3x3 visualBackground, Region region, UtilFlags.Axis axis, bool screenRelated, InterfaceSlideEvent.SlideMethod slideMethod, VisualEffect slideEffect, int slideSoundId)
        {
            this.initializeEffects(false, new VisualEffect[] { slideEffect }, visual);

            // The effect index is the effect count minus one minus getRegisteredEventsCounter():
            // with one effect and a counter of 0 it is 0.
            this.SlideEvent = new InterfaceSlideEvent(visual, name, region, axis, slideMethod, screenRelated,
                                                (visual.VisualEffects == null ? 0 : visual.VisualEffects.Length) -
                                                    1 - this.getRegisteredEventsCounter(), slideSoundId,
                                                new InterfaceSlideEvent.SlideMethod( this.slide ));

            this.initializeEvents(new InterfaceEvent[] { SlideEvent });

            // The band spans the region width, starts half the handle source width to the right of
            // the region's left edge, and covers the middle half of the height: region top 100 and
            // height 40 give a band at 110 with height 20. visual.Source must have a value,
            // otherwise reading Value throws InvalidOperationException.
            background = new Agent("sliderbackground", null, new Bodily(region.TopLeftPosition.X + (visual.Source.Value.Width / 2f), region.TopLeftPosition.Y + (region.Size.Y / 4f), region.Size.X, (int)(region.Size.Y / 2f) ), null, null, visualBackground, null);
            // Centering the origin on the source places the handle's middle at its position.
            visual.Origin = new Vector2(visual.Source.Value.Width / 2f, visual.Source.Value.Height / 2f);
            // The background receives the same effects array instance as the handle visual.
            visualBackground.VisualEffects = visual.VisualEffects;
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            this.SlideEvent.update(gameTime);
            background.update(gameTime);
        }

        public override void doDraw(GameTime gameTime)
        {
            background.doDraw(gameTime);
            base.doDraw(gameTime);
        }

        public virtual void slide(String sender, float state )
        {
            int size = this.SlideEvent.Axis == UtilFlags.Axis.Horizontal ? this.BodilyPart.Size.X : this.BodilyPart.Size.Y;
            // The offset is state times the body length along the axis: width 200 and state 0.25
            // give (50, 0). state is used as given, with no clamping here.
            VisualPart.Offset = new Vector2(this.SlideEvent.Axis == UtilFlags.Axis.Horizontal ? state * size : 0, this.SlideEvent.Axis == UtilFlags.Axis.Horizontal ? 0 : state * size);
        }

        public override void updatePositionInformation(Vector2 position)
        {
            base.updatePositionInformation(position);
            this.background.BodilyPart.Position = position;
        }

        public override void move(Vector2 offset)
        {
            base.move(offset);
            // Shifting the background by the same offset keeps its placement relative to the
            // handle.
            this.background.BodilyPart.Position += offset;
        }
    }
}
