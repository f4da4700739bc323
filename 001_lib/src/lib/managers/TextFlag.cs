/*
 * Names groups of text, from the translator name and menu labels to scenario, achievement,
 * tutorial and item texts.
 */
namespace BrushwoodBuddies.lib.managers
{
  public enum TextFlag
  {
    TranslatorName, Labels, MainMenu, MessageScreen, Options,
    CampaignNames, ScenarioNames, ScenarioTexts, AchievementNames, AchievementDescriptions, Leaderboards,
    Modding,
    TutorialTextsMouse, TutorialTextsGamepad,
    ItemNames
  }
}
