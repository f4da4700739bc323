/*
 * A timed save indicator. notifySave sets a millisecond counter to StatusSymbolDuration. While it
 * is positive, update runs the repeating Pop and counts down to 0, and draw shows an icon that
 * fades with the remaining time and pulses with Pop.
 */
using LORDELOR;
using LORDELOR.common;
using LORDELOR.managers.draw;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BrushwoodBuddies.lib.managers.gui
{
    public class StatusSymbolManager
    {
        public int DisplayCounter;
        public Dynamic Pop;

        public bool IsVisible
        {
            get
            {
                return DisplayCounter > 0;
            }
        }

        public StatusSymbolManager()
        {
            DisplayCounter = 0;
            Pop = new Dynamic(Dynamic.Style.Repeated, new float[] { 0.8f, 0.95f, 0.98f, 0.99f, 1.0f }, new float[] { 0.01f, 0.008f, 0.006f, 0.004f });
            Pop.activate();
        }

        public void update(GameTime gameTime)
        {
            if (IsVisible)
            {
                Pop.update(gameTime);
                DisplayCounter = DisplayCounter - (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                DisplayCounter = DisplayCounter.forceBottom(0);
            }
        }

        public void draw(GameTime gameTime)
        {
            if (IsVisible)
            {
                Rectangle source = new Rectangle(309, 542, 95, 93);
                // Drawing at offset plus origin with this origin places the icon's top-left at
                // StatusSymbolOffset while scaling about its center.
                Vector2 origin = new Vector2((float)source.Width / 2, (float)source.Height / 2);

                // Alpha is (Pop - 0.4) times the fraction of time left. Example: Pop 1.0 with half
                // the duration left gives 0.3.
                M.Draw.draw(
                    TextureName.Interface,
                    M.Params.StatusSymbolOffset + origin,
                    new Rectangle?(source),
                    new Color(1f, 1f, 1f, (Pop.Current - 0.4f) * ((float)DisplayCounter / (float)M.Params.StatusSymbolDuration)),
                    0.0f,
                    origin,
                    new Vector2(Pop.Current + 0.1f),
                    7
                    );
            }
        }

        public void notifySave()
        {
            DisplayCounter = M.Params.StatusSymbolDuration;
        }
    }
}
