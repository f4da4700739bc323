/*
 * Names the draw layers; VisualBubble draws bubbles on MainOverlay.
 */
namespace BrushwoodBuddies.lib.managers
{
  public enum LayerType
  {
    Background,
    Tiles, Main, MainOverlay,
    Sky_1, Sky_2,
    Interface_1, Interface_2, Interface_3,
    Offscreen,
    Debug,
    Main2, Main_Top
  }
}
