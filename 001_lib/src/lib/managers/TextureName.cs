/*
 * Names the textures; bubbles draw from Interface and creature tools from Creatures.
 */
namespace BrushwoodBuddies.lib.managers
{
  public enum TextureName
  {
    WhitePixel, Cursor,
    Tiles, TileDecorations, TileDecorations2, FloorDecorations,
    MovingDecorations, Items, Creatures,
    Interface
  }
}
