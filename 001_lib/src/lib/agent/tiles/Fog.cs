/*
 * Draws one of a tile's fog clouds: a sprite picked at random from the fog source set that slides
 * sideways and fades in and out. VisualTile creates one cloud per index and calls update and draw
 * on each every frame. The index selects the cloud's base offset from FogOffsets.
 */
using Microsoft.Xna.Framework;

using LORDELOR.agent;
using LORDELOR.common;
using static LORDELOR.managers.Manager2D;
using LORDELOR.managers.input;
using LORDELOR.managers.input.regions;

using BrushwoodBuddies.lib.agent.board;
using BrushwoodBuddies.lib.agent.items;
using BrushwoodBuddies.lib.agent.tiles.decorations;
using BrushwoodBuddies.lib.managers;
using BrushwoodBuddies.lib.managers.game;

namespace BrushwoodBuddies.lib.agent.tiles
{
    public class Fog
    {
        public AgentTile Parent;
        public int Index;
        public Rectangle Source;
        public Dynamic OffsetX;
        public Dynamic Alpha;

        public Fog(AgentTile parent, int index)
        {
            this.Parent = parent;
            this.Index = index;

            this.Source = UtilRandom.randomElement<Rectangle>(M.Draw.FogSourceSet);
            // Steps are smaller near both ends (0.0005) than in the middle (0.0015), and a
            // ProgressFactor between 0.8 and 1.2 gives each cloud its own speed.
            this.OffsetX = new Dynamic(Dynamic.Style.DOWN_UP_DOWN_UP_DOWN_UP,
                new float[] { 0.0f, 0.05f, 0.1f, 0.2f, 0.8f, 0.9f, 0.95f, 1.0f },
                new float[] { 0.0005f,  0.00075f,  0.001f,  0.0015f, 0.001f, 0.00075f, 0.0005f });
            this.OffsetX.ProgressFactor = UtilRandom.randomFloat(0.8f, 1.2f);
            this.Alpha = new Dynamic(Dynamic.Style.DOWN_UP_DOWN_UP_DOWN_UP,
                new float[] { 0.0f, 0.05f, 0.1f, 0.2f, 0.8f, 0.9f, 0.95f, 1.0f },
                new float[] {  0.0001f,  0.00015f,  0.0002f,  0.0003f, 0.0002f, 0.00015f, 0.0001f });

            this.OffsetX.activate();
            // Only the drift is pre-advanced to a random point; the alpha pulse starts from its
            // beginning.
            this.OffsetX.updateSeveralTimes(UtilRandom.randomInt(1000));
            this.Alpha.activate();
        }

        public void update(GameTime gameTime)
        {
            this.OffsetX.update(gameTime);
            this.Alpha.update(gameTime);
        }

        public void draw(GameTime gameTime)
        {
            // At Current 0.5 the cloud sits on its base offset, while 0 and 1 shift it by minus
            // and plus half of FogOffsetMax. Opacity runs from 0.2 at Current 0 to 0.4 at Current
            // 1.
            M.Draw.drawCentered(TextureName.Tiles, this.Parent.BodilyPart.Center + M.Params.FogOffsets[this.Index]
                + new Vector2((this.OffsetX.Current - 0.5f) * M.Params.FogOffsetMax, 0),
                this.Source, new Color(1.0f, 1.0f, 1.0f, 0.2f + (0.2f * this.Alpha.Current)),
                0.0f, Vector2.One, (int)LayerType.MainOverlay);
        }
    }
}
