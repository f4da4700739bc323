/*
 * Names sound effects, ambience and music tracks; VisualCreatureWoody plays Step as its footstep.
 */
namespace BrushwoodBuddies.lib.managers
{
  public enum SoundName
  {
    Click, Tick, Wood0, Wood1, Wood2, Stone0, Meat0, Meat1, Paper0, Coins0, Coins1,
    Discard, DiscardShort, Wind, Slide, Burst, Step,
    AmbientForest0, AmbientSteppe0, AmbientMagetower0, Music0, Music1, Sadness
  }
}
