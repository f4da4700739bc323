/*
 * Enumerates action names for system commands, menu navigation, recipe browsing and screens, music
 * muting, a shift modifier and the full tutorial.
 */
namespace BrushwoodBuddies.lib.managers
{
  public enum ActionName
  {
    Exit, Debug, RefreshWindow, Screenshot, HideCursor, Craft, UnselectAll, Discard, DebugLeft, DebugRight, Restart,
    MenuUp, MenuDown, MenuRight, MenuLeft, MenuOkay, MenuBack,
    RecipeBrowseBack, SwitchRecipePage,
    MuteMusic,
    RecipesScreen, HideRecipesScreen,
    Shift,
    ShowTutorialFull
  }
}
