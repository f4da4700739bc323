/*
 * Builds a clickable interface element whose click and hover handling is passed to
 * InterfaceClickEvent and InterfaceHoverEvent objects. Every constructor sizes the base body from
 * the region rectangle and then calls init. init registers the click and hover visual effects, may
 * attach a TextBox label that can make the button taller, and creates each event only when its
 * callback is given. During update the base element runs first, then whichever events exist. Each
 * event also receives the virtual click or hover method alongside the caller's callback, so
 * subclasses can react by overriding them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LORDELOR.agent;
using LORDELOR.common;
using LORDELOR.managers;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR.agent.visual;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using LORDELOR.managers.gui.toolbox;
using LORDELOR.managers.gui;
using LORDELOR.managers.gui.textbox;
using LORDELOR.managers.input.regions;

namespace LORDELOR.managers.gui.old
{
    public class Button : InterfaceElement
    {
        /// <summary>
        /// Null when no click callback was passed, in which case update skips it.
        /// </summary>
        public InterfaceClickEvent ClickEvent;
        public InterfaceHoverEvent HoverEvent;
        protected TextBox label;
        protected SpriteFont font;

        /// <summary>
        /// Takes a plain Region, so no label is built and init keeps the region exactly as given;
        /// the events are screen-related.
        /// </summary>
        public Button(String name, Audible audible, Visual visual, Region region, InterfaceClickEvent.ClickMethod clickMethod, InterfaceHoverEvent.HoverMethod hoverMethod, VisualEffect clickEffect, VisualEffect hoverEffect, int clickSoundId, int hoverSoundId)
            : base(name, audible, new BodilyInterface(region.toRectangle()), null, null, visual, null)
        {
            init(name, audible, visual, region, true, clickMethod, hoverMethod, clickEffect, hoverEffect, null, null, clickSoundId, hoverSoundId);
        }

        public Button(String name, Audible audible, Visual visual, RegionBox region, InterfaceClickEvent.ClickMethod clickMethod, InterfaceHoverEvent.HoverMethod hoverMethod, VisualEffect clickEffect, VisualEffect hoverEffect, String label, bool centered, SpriteFont font, int clickSoundId, int hoverSoundId)
    : base(name, audible, new BodilyInterface(region.toRectangle()), null, null, visual, null)
        {
            // The label sits at the region's left edge, a quarter of the region height below its
            // top; the box width and centered flag go to the single text section.
            init(name, audible, visual, region, true, clickMethod, hoverMethod, clickEffect, hoverEffect, new TextBox("btn", new TextSection(label, Color.White, font, region.Box.Width, 0, 0, 0, true, true, centered), null, new Vector2(region.Box.X, region.Box.Y + region.Size.Y / 4f), new Point(0, 0), visual.Layer), font, clickSoundId, hoverSoundId);
        }

        /// <summary>
        /// Only constructor that lets the caller choose screenRelated; its single text section is
        /// built with centered set to true.
        /// </summary>
        public Button(String name, Audible audible, Visual visual, RegionBox region, bool screenRelated, InterfaceClickEvent.ClickMethod clickMethod, InterfaceHoverEvent.HoverMethod hoverMethod, VisualEffect clickEffect, VisualEffect hoverEffect, String label, SpriteFont font, int clickSoundId, int hoverSoundId)
            : base(name, audible, new BodilyInterface(region.toRectangle()), null, null, visual, null)
        {
            init(name, audible, visual, region, screenRelated, clickMethod, hoverMethod, clickEffect, hoverEffect, new TextBox("btn", new List<TextSection>() { new TextSection(label, Color.White, font, region.Box.Width, 0, 0, 5, true, true, true ) }, null, new Vector2(region.Box.X, region.Box.Y + region.Size.Y / 4f), Point.Zero, visual.Layer), font, clickSoundId, hoverSoundId);
        }

        public Button(String name, Audible audible, Visual visual, RegionBox region, InterfaceClickEvent.ClickMethod clickMethod, InterfaceHoverEvent.HoverMethod hoverMethod, VisualEffect clickEffect, VisualEffect hoverEffect, List<TextSection> sections, SpriteFont font, int clickSoundId, int hoverSoundId)
            : base(name, audible, new BodilyInterface(region.toRectangle()), null, null, visual, null)
        {
            init(name, audible, visual, region, true, clickMethod, hoverMethod, clickEffect, hoverEffect, new TextBox("btn", sections, null, new Vector2(region.Box.X, region.Box.Y + region.Size.Y / 4f), Point.Zero, visual.Layer), font, clickSoundId, hoverSoundId);
        }

        /// <summary>
        /// Uses the caller's TextBox as-is, so its position is whatever the caller gave it.
        /// </summary>
        public Button(String name, Audible audible, Visual visual, RegionBox region, InterfaceClickEvent.ClickMethod clickMethod, InterfaceHoverEvent.HoverMethod hoverMethod, VisualEffect clickEffect, VisualEffect hoverEffect, TextBox label, SpriteFont font, int clickSoundId, int hoverSoundId)
            : base(name, audible, new BodilyInterface(region.toRectangle()), null, null, visual, null)
        {
            init(name, audible, visual, region, true, clickMethod, hoverMethod, clickEffect, hoverEffect, label, font, clickSoundId, hoverSoundId);
        }

        private void init(String name, Audible audible, Visual visual, Region region, bool screenRelated, InterfaceClickEvent.ClickMethod clickMethod, InterfaceHoverEvent.HoverMethod hoverMethod, VisualEffect clickEffect, VisualEffect hoverEffect, TextBox label, SpriteFont font, int clickSoundId, int hoverSoundId)
        {
            // Effects are registered before the events are built because each event's effect index
            // below is read from visual.VisualEffects after this call.
            this.initializeEffects(false, new VisualEffect[] { clickEffect, hoverEffect }, visual);

            this.font = font;

            if (label != null)
            {
                // Reached only from the label-building constructors, which all pass a RegionBox; a
                // plain Region here would throw InvalidCastException.
                RegionBox _region = (RegionBox)region;
                int heightOffset = 0;
                // A label taller than the button makes the height half the button plus the full
                // label: button 40 and label 60 give 20 + 60 = 80. A shorter label leaves 0, which
                // the Max below turns back into 40.
                if (label.BodilyPart.Size.Y > BodilyPart.Size.Y) heightOffset = (int)(BodilyPart.Size.Y / 2f + label.BodilyPart.Size.Y);

                heightOffset = Math.Max(BodilyPart.Size.Y, heightOffset);

                // The replacement region keeps the original X, Y and width with the new height,
                // and this region, not the caller's, is what the events below receive.
                region = new RegionBox(_region.Box.X, _region.Box.Y, _region.Box.Width, heightOffset);

                _region = (RegionBox)region;

                this.BodilyPart.Position = new Vector2(_region.Box.X, _region.Box.Y);
                this.BodilyPart.Size = new Point(BodilyPart.Size.X, heightOffset);

                label.show();
                // Assigning here replaces any hookedElements array set earlier.
                this.hookedElements = new InterfaceElement[1] { label };
            }

            if (hoverMethod != null)
            {
                // The effect index is the effect count minus one minus
                // getRegisteredEventsCounter(): with two effects and a counter of 0 it is 1.
                // this.hover is passed as an extra callback so overrides also run.
                this.HoverEvent = new InterfaceHoverEvent(visual, name, region, hoverMethod, screenRelated,
                                                (visual.VisualEffects == null ? 0 : visual.VisualEffects.Length) -
                                                    1 - this.getRegisteredEventsCounter(), hoverSoundId,
                                                new InterfaceHoverEvent.HoverMethod(this.hover));
            }

            if (clickMethod != null)
            {
                this.ClickEvent = new InterfaceClickEvent(visual, name, region, clickMethod, screenRelated,
                                                    (visual.VisualEffects == null ? 0 : visual.VisualEffects.Length) -
                                                        1 - this.getRegisteredEventsCounter(), clickSoundId,
                                                    new InterfaceClickEvent.ClickMethod(this.click));
            }

            // Either entry may be null when its callback was omitted.
            this.initializeEvents(new InterfaceEvent[] { ClickEvent, HoverEvent });
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            if (ClickEvent != null) ClickEvent.update(gameTime);
            if (HoverEvent != null) HoverEvent.update(gameTime);
        }

        /// <summary>
        /// Empty hook handed to ClickEvent in init; override it to react to clicks.
        /// </summary>
        public virtual void click(string sender)
        {
        }

        /// <summary>
        /// Empty hook handed to HoverEvent in init; override it to react to hover sub-events.
        /// </summary>
        public virtual void hover(string sender, InterfaceHoverEvent.SubEvent subEvent)
        {
        }
    }
}
