/*
 * Names the fonts by size and purpose, for both numbers and text.
 */
namespace BrushwoodBuddies.lib.managers
{
  public enum FontName
  {
    Normal,
    Numbers,
    BigNumbers,
    BigText,
    MediumText,
    SmallNumbers,
    TutorialText
  }
}
