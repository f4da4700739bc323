/*
 * Names the particle emitters, each chosen by its enum value.
 */
namespace BrushwoodBuddies.lib.managers
{
  public enum ParticleEmitterName
  {
    Something, Sparkle, Dust, Discard, Crafting, BurstTravelBubble, Happy, Sad, WalkingDust, CursorSparkle, Leaves, Score
  }
}
