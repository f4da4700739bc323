/*
 * Lists just two shader choices, Dummy and No.
 */
namespace BrushwoodBuddies.lib.managers
{
  public enum ShaderType
  {
    Dummy,
    No,
  }
}
