/*
 * Draws a stretchable frame behind a TextBlock by cutting one texture into a 3x3 grid of equal
 * cells and tiling them around and inside the block's padded area. In the texture, the grid's
 * top-left corner is at SourceOffset and each cell is SquareSize pixels. Corners are drawn once,
 * edge and centre cells repeat, and a cropped cell fills whatever is left. draw works out tile
 * counts and screen positions, and drawPart turns a grid slot into a source rectangle drawn with
 * the block's background alpha and layer. BlockReference must be set before draw runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR.common;
using System;
using LORDELOR;

namespace LORDELOR.managers.gui.text {
    public class TextBackground3x3 : TextBackground {
        public int TextureId;
        /// <summary>
        /// Position of the grid's top-left cell inside the texture. It is cast to int when the
        /// source rectangle is built, so fractions are dropped.
        /// </summary>
        public Vector2 SourceOffset;
        /// <summary>
        /// Width and height in pixels of one grid cell, both in the texture and on screen. Only the
        /// trailing cropped pieces are smaller.
        /// </summary>
        public Point SquareSize;

        public TextBackground3x3(Point4 padding, int textureId, Vector2 sourceOffset, Point squareSize) : base(padding, Color.White) {
            init(textureId, sourceOffset, squareSize);
        }
        /// <summary>
        /// No padding is passed here, so padding and colour come from the base class's
        /// parameterless constructor.
        /// </summary>
        public TextBackground3x3(int textureId, Vector2 sourceOffset, Point squareSize) {
            init(textureId, sourceOffset, squareSize);
        }

        /// <summary>
        /// <strong>Copy Constructor.</strong>
        /// </summary>
        public TextBackground3x3(TextBackground3x3 other) : base(other) {
            TextureId = other.TextureId;
            SourceOffset = other.SourceOffset;
            SquareSize = other.SquareSize;
        }

        private void init(int textureId, Vector2 sourceOffset, Point squareSize) {
            TextureId = textureId;
            SourceOffset = sourceOffset;
            SquareSize = squareSize;
        }
        public override void initialize() {
            base.initialize();
        }
        public override void update(GameTime gameTime) {
            base.update(gameTime);
        }
        public override void draw(GameTime gameTime) {
            base.draw(gameTime);

            // The frame starts left of and above the block by the D and A padding. It is rounded
            // to whole pixels so the tiles line up.
            Vector2 position = (BlockReference.Position + new Vector2(-Padding.D, -Padding.A)).round();
            // The box is the block's used size, widened by B plus D and made taller by A plus C,
            // matching the offset above.
            Point size = BlockReference.UsedSize.vector2ToPoint().add(new Point(Padding.B + Padding.D, Padding.A + Padding.C));

            // Number of whole middle cells that fit between the two corners. For example,
            // SquareSize.X 8 and size.X 30 give floor(14 / 8) = 1.
            int unevenWidth = (int)Math.Floor((size.X - 2 * SquareSize.X) / (float)SquareSize.X);
            // Pixels left after the corners and whole cells, plus one: 30 - 16 - 8 + 1 = 7.
            // Because the floor above acts as a floored modulo, this is always between 1 and
            // SquareSize.X for a positive cell width.
            int remainingWidth = (int)Math.Floor(size.X - 2f * SquareSize.X - unevenWidth * SquareSize.X) + 1;
            int unevenHeight = (int)Math.Floor((size.Y - 2 * SquareSize.Y) / (float)SquareSize.Y);
            int remainingHeight = (int)Math.Floor(size.Y - 2f * SquareSize.Y - unevenHeight * SquareSize.Y) + 1;

            // Left edge of the right column and top edge of the bottom row. In the example, 8 + 1
            // * 8 + 7 = 23, so the right corner covers x 23 to 31.
            int offsetX = SquareSize.X + unevenWidth * SquareSize.X + remainingWidth;
            int offsetY = SquareSize.Y + unevenHeight * SquareSize.Y + remainingHeight;

            // corners and top, bottom, left and right middle parts
            drawPart(UtilFlags.Grid.TopLeft, position + new Vector2(0, 0));
            drawPart(UtilFlags.Grid.TopRight, position + new Vector2(offsetX, 0));
            drawPart(UtilFlags.Grid.BottomLeft, position + new Vector2(0, offsetY));
            drawPart(UtilFlags.Grid.BottomRight, position + new Vector2(offsetX, offsetY));

            // Top and bottom edges repeat the middle cell, starting one cell in from the left
            // corner. The trailing piece is cropped to remainingWidth by clipping the source
            // rectangle, not by scaling.
            for (int x = 0; x < unevenWidth; x++) {
                drawPart(UtilFlags.Grid.TopMiddle, position + new Vector2(SquareSize.X * (x + 1), 0));
            }
            if (remainingWidth > 0) {
                drawPart(UtilFlags.Grid.TopMiddle, position + new Vector2(SquareSize.X * (unevenWidth + 1), 0), remainingWidth, SquareSize.Y);
            }
            for (int x = 0; x < unevenWidth; x++) {
                drawPart(UtilFlags.Grid.BottomMiddle, position + new Vector2(SquareSize.X * (x + 1), offsetY));
            }
            if (remainingWidth > 0) {
                drawPart(UtilFlags.Grid.BottomMiddle, position + new Vector2(SquareSize.X * (unevenWidth + 1), offsetY), remainingWidth, SquareSize.Y);
            }
            for (int y = 0; y < unevenHeight; y++) {
                drawPart(UtilFlags.Grid.MiddleLeft, position + new Vector2(0, SquareSize.Y * (y + 1)));
            }
            if (remainingHeight > 0) {
                drawPart(UtilFlags.Grid.MiddleLeft, position + new Vector2(0, SquareSize.Y * (unevenHeight + 1)), SquareSize.X, remainingHeight);
            }
            for (int y = 0; y < unevenHeight; y++) {
                drawPart(UtilFlags.Grid.MiddleRight, position + new Vector2(offsetX, SquareSize.Y * (y + 1)));
            }
            if (remainingHeight > 0) {
                drawPart(UtilFlags.Grid.MiddleRight, position + new Vector2(offsetX, SquareSize.Y * (unevenHeight + 1)), SquareSize.X, remainingHeight);
            }

            // middle parts
            for (int x = 0; x < unevenWidth; x++) {
                for (int y = 0; y < unevenHeight; y++) {
                    drawPart(UtilFlags.Grid.MiddleMiddle, position + new Vector2(SquareSize.X * (x + 1), SquareSize.Y * (y + 1)));
                }
                // The last row of each centre column is cut to remainingHeight and sits directly
                // above the bottom edge, at offsetY - remainingHeight.
                if (remainingHeight > 0) {
                    drawPart(UtilFlags.Grid.MiddleMiddle, position + new Vector2(SquareSize.X * (x + 1), offsetY - remainingHeight), SquareSize.X, remainingHeight);
                }
            }
            // The final centre column uses remainingWidth, and its bottom piece is cropped on both
            // axes.
            if (remainingWidth > 0) {
                for (int y = 0; y < unevenHeight; y++) {
                    drawPart(UtilFlags.Grid.MiddleMiddle, position + new Vector2(offsetX - remainingWidth, SquareSize.Y * (y + 1)), remainingWidth, SquareSize.Y);
                }
                if (remainingHeight > 0) {
                    drawPart(UtilFlags.Grid.MiddleMiddle, position + new Vector2(offsetX - remainingWidth, offsetY - remainingHeight), remainingWidth, remainingHeight);
                }
            }
        }

        private void drawPart(UtilFlags.Grid grid, Vector2 position) {
            drawPart(grid, position, SquareSize.X, SquareSize.Y);
        }
        private void drawPart(UtilFlags.Grid grid, Vector2 position, int lengthX, int lengthY) {
            int offsetX = 0;
            int offsetY = 0;
            // Chooses the source column: left slots stay at 0, middle slots move one cell and
            // right slots move two. The row is chosen the same way below.
            if (grid == UtilFlags.Grid.TopMiddle || grid == UtilFlags.Grid.MiddleMiddle || grid == UtilFlags.Grid.BottomMiddle) {
                offsetX = SquareSize.X;
            } else if (grid == UtilFlags.Grid.TopRight || grid == UtilFlags.Grid.MiddleRight || grid == UtilFlags.Grid.BottomRight) {
                offsetX = 2 * SquareSize.X;
            }
            if (grid == UtilFlags.Grid.MiddleLeft || grid == UtilFlags.Grid.MiddleMiddle || grid == UtilFlags.Grid.MiddleRight) {
                offsetY = SquareSize.Y;
            } else if (grid == UtilFlags.Grid.BottomLeft || grid == UtilFlags.Grid.BottomMiddle || grid == UtilFlags.Grid.BottomRight) {
                offsetY = 2 * SquareSize.Y;
            }

            // The grid offset is added last, so a cropped piece always takes the top-left part of
            // its cell.
            offsetX += (int)SourceOffset.X;
            offsetY += (int)SourceOffset.Y;

            // Each piece is drawn unscaled and unrotated on the block's layer, with alpha taken
            // from the block's faded background alpha.
            Manager2D.DrawManager.draw(Manager2D.DrawManager.Textures.get(TextureId), position, new Rectangle(offsetX, offsetY, lengthX, lengthY), Colour.setAlpha(BlockReference.BackgroundAlpha), 0, Vector2.Zero, Vector2.One, SpriteEffects.None, BlockReference.Layer);
        }

        /// <summary>
        /// <strong>Creates a copy of the text background.</strong>
        /// </summary>
        public override TextBackground clone() {
            // TextBlock's copy constructor reassigns BlockReference on the returned copy.
            return new TextBackground3x3(this);
        }
    }
}
