/*
 * VisualFill is a Visual whose drawing is done by a TileFactory. Its doDraw passes itself to the
 * factory's drawFilledRectangle. The factory can in turn call drawSpecific, which draws one slice
 * of the shared texture at the coordinate the factory gives for this tile type and an orientation,
 * positioned relative to the parent body. Cloning copies the factory and all three property
 * bundles.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using LORDELOR.common;
using LORDELOR.managers;
using LORDELOR.managers.map;

namespace LORDELOR.agent
{
    public class VisualFill : Visual
    {
        private TileFactory tileFactory;
        /// <summary>
        /// Kept as a string because the constructor converts whatever tile-type object it receives
        /// with ToString.
        /// </summary>
        private string tileType;

        public VisualFill(TileFactory tileFactory, object tileType, BasicProperties basicProperties, PositionProperties positionProperties, EffectProperties effectProperties) : base(basicProperties, positionProperties, effectProperties) 
        {
            this.tileFactory = tileFactory;
            this.tileType = tileType.ToString();
        }

        public override void doDraw(GameTime gameTime)
        {
            tileFactory.drawFilledRectangle(this, gameTime);
        }
        public void drawSpecific(object orientation, Point offset)
        {
            // Uses the full texture height from TileFactory.TextureBounds as the slice height.
            drawSpecific(orientation.ToString(), offset, TileFactory.TextureBounds.Y);
        }
        public void drawSpecific(object orientation, Point offset, int sliceY)
        {
            // The body position is truncated to whole pixels before the offset is added.
            Point center = new Point((int)Parent.BodilyPart.Position.X + offset.X, (int)Parent.BodilyPart.Position.Y + offset.Y);

            Point texturePos = tileFactory.getTextureCoordinate(tileType, orientation.ToString());

            // The slice is TextureBounds.X wide and sliceY tall. Flipping comes from the factory
            // for the orientation rather than from UsedSpriteEffect, and neither Offset nor the
            // on-screen check is applied.
            Manager2D.DrawManager.draw(Texture, UtilFormat.pointToVector2(center), new Rectangle(texturePos.X, texturePos.Y, TileFactory.TextureBounds.X, sliceY), TextureColor, Rotation, Origin, Scale, tileFactory.getSpriteEffects(orientation.ToString()), Layer);
        }

        public override Visual clone()
        {
            // The factory is cloned rather than shared, and the tile type is copied.
            return new VisualFill(tileFactory.clone(), tileType, basicProperties.clone(), positionProperties.clone(), effectProperties.clone());
        }
    }
}
