/*
 * Describes how an emitter spawns particles and how each new particle's starting values are drawn.
 * EmitterType bundles one settings object per aspect (amount, chance, timing, lifespan, sprite
 * variant, velocity, acceleration, color, scale, rotation, displacement) plus an optional
 * ParticleBehavior. Most settings hold a SampleStart and SampleEnd pair, and the sample methods
 * draw a random value between them through UtilRandom. Particle's initialisation calls these
 * sample methods once for each new particle. clone copies every settings object so the copy can be
 * changed without touching the source, while the behavior reference is shared.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using LORDELOR.common;
using LORDELOR.managers;
using LORDELOR.managers.draw.particle.behavior;

namespace LORDELOR.managers.draw.particle
{
  /// <summary>
  /// The sample methods dereference their settings without null checks, so Lifespan, Velocity,
  /// Acceleration, ParticleColor, Scale, Rotation and Displacement must be set before particles are
  /// created; clone also needs Amount, Chance and Time. Only SourceOffset and Behavior are checked
  /// for null where they are used.
  /// </summary>
  public class EmitterType {
    
    /* class EmittingAmount */
    public class EmittingAmount
    {
      /// <summary>
      /// A total of zero, the default, or a negative total leaves this switched off; only a
      /// positive total activates it.
      /// </summary>
      public bool ActiveTotalEmitsOverTime { get { return this.TotalEmitsOverTime > 0; } }

      public int EmitsPerCall;
      public int TotalEmitsOverTime;

      /// <summary>
      /// Defaults to one emission per call, with the over-time total switched off.
      /// </summary>
      public EmittingAmount() {
        this.EmitsPerCall = 1;
        this.TotalEmitsOverTime = 0;
      }

      public EmittingAmount(int emitsPerCall) {
        this.EmitsPerCall = emitsPerCall;
        this.TotalEmitsOverTime = 0;
      }

      public EmittingAmount(int emitsPerCall, int totalEmitsOverTime) {
        this.EmitsPerCall = emitsPerCall;
        this.TotalEmitsOverTime = totalEmitsOverTime;
      }

      public EmittingAmount clone() {
        return new EmittingAmount(this.EmitsPerCall, this.TotalEmitsOverTime);
      }
    }


    /* class EmittingChance */
    public class EmittingChance
    {
      public float Chance; // from 0 to 1

      public EmittingChance() {
        // Defaults to the upper end of the range, 1.
        this.Chance = 1F;
      }

      public EmittingChance(float chance) {
        this.Chance = chance;
      }

      public EmittingChance clone() {
        return new EmittingChance(this.Chance);
      }
    }


    /* class EmittingTime */
    public class EmittingTime
    {
      public int TimeBetweenTicks;

      public int EmitsOverTimeDuration;
      /// <summary>
      /// A duration of zero, which most constructors set, reports this as inactive.
      /// </summary>
      public bool ActiveEmitsOverTimeDuration { get { return this.EmitsOverTimeDuration > 0; } }
      
      public bool IgnoresSpeedUp;

      public EmittingTime() {
        this.IgnoresSpeedUp = false;
        // Without an explicit interval, the game-wide Game2D.TimeBetweenTicks value is copied in
        // at construction, so later changes to it do not reach this instance.
        this.TimeBetweenTicks = Game2D.TimeBetweenTicks;
        this.EmitsOverTimeDuration = 0;
      }

      public EmittingTime(bool ignoresSpeedUp) {
        this.IgnoresSpeedUp = ignoresSpeedUp;
        this.TimeBetweenTicks = Game2D.TimeBetweenTicks;
        this.EmitsOverTimeDuration = 0;
      }

      public EmittingTime(int timeBetweenTicks) {
        this.IgnoresSpeedUp = false;
        this.TimeBetweenTicks = timeBetweenTicks;
        this.EmitsOverTimeDuration = 0;
      }
      
      public EmittingTime(int timeBetweenTicks, int emitsOverTimeDuration) {
        this.IgnoresSpeedUp = false;
        this.TimeBetweenTicks = timeBetweenTicks;
        this.EmitsOverTimeDuration = emitsOverTimeDuration;
      }
      
      public EmittingTime(int timeBetweenTicks, int emitsOverTimeDuration, bool ignoresSpeedUp) {
        this.IgnoresSpeedUp = ignoresSpeedUp;
        this.TimeBetweenTicks = timeBetweenTicks;
        this.EmitsOverTimeDuration = emitsOverTimeDuration;
      }

      public EmittingTime clone() {
        return new EmittingTime(this.TimeBetweenTicks, this.EmitsOverTimeDuration, this.IgnoresSpeedUp);
      }
    }


    /* class EmittingLifespan */
    public class EmittingLifespan
    {
      /// <summary>
      /// These two values bound the random lifespan drawn by sampleLifespan; Particle counts the
      /// result down in milliseconds.
      /// </summary>
      public int SamplingStart;
      public int SamplingEnd;
      
      /// <summary>
      /// When set, Particle scales its alpha by the fraction of life left each time it is drawn.
      /// </summary>
      public bool TransparenceByLifespan;

      /// <summary>
      /// Reachable only from subclasses; it leaves both bounds at 0 and the flag false.
      /// </summary>
      protected EmittingLifespan() {}

      /// <summary>
      /// A single lifespan sets both bounds to the same value, so the range has no spread.
      /// </summary>
      public EmittingLifespan(int lifespan) {
        this.SamplingStart = lifespan;
        this.SamplingEnd = lifespan;
        this.TransparenceByLifespan = false;
      }

      public EmittingLifespan(int lifespan, bool transparenceByLifespan) {
        this.SamplingStart = lifespan;
        this.SamplingEnd = lifespan;
        this.TransparenceByLifespan = transparenceByLifespan;
      }

      public EmittingLifespan(int samplingStart, int samplingEnd) {
        this.SamplingStart = samplingStart;
        this.SamplingEnd = samplingEnd;
        this.TransparenceByLifespan = false;
      }

      public EmittingLifespan(int samplingStart, int samplingEnd, bool transparenceByLifespan) {
        this.SamplingStart = samplingStart;
        this.SamplingEnd = samplingEnd;
        this.TransparenceByLifespan = transparenceByLifespan;
      }

      public EmittingLifespan clone() {
        return new EmittingLifespan(this.SamplingStart, this.SamplingEnd, this.TransparenceByLifespan);
      }
    }


    /* class EmittingSourceOffset */
    public class EmittingSourceOffset
    {
      /// <summary>
      /// Number of sprite variants laid side by side in one row of the texture, each as wide as the
      /// particle's source rectangle; 1 disables variation.
      /// </summary>
      public int VariantCount;

      public EmittingSourceOffset() {
        this.VariantCount = 1;
      }

      public EmittingSourceOffset(int variantCount) {
        this.VariantCount = variantCount;
      }
      
      public EmittingSourceOffset clone() {
        return new EmittingSourceOffset(this.VariantCount);
      }
    }


    /* class EmittingVelocity */
    public class EmittingVelocity
    {
      /// <summary>
      /// Bounds of the random starting velocity. Particle adds the velocity to its location once
      /// per update without time scaling, so these values are distances per update.
      /// </summary>
      public Vector2 SampleStart;
      public Vector2 SampleEnd;
      /// <summary>
      /// Optional per-axis Dynamic values kept with the range; clone copies them when they are
      /// present.
      /// </summary>
      public Dynamic ChangeX;
      public Dynamic ChangeY;

      /* constructors */
      public EmittingVelocity() {
        this.SampleStart = Vector2.Zero;
        this.SampleEnd = Vector2.Zero;
      }

      public EmittingVelocity(Vector2 velocity) {
        this.SampleStart = velocity;
        this.SampleEnd = velocity;
      }

      public EmittingVelocity(Vector2 sampleStart, Vector2 sampleEnd) {
        this.SampleStart = sampleStart;
        this.SampleEnd = sampleEnd;
      }

      public EmittingVelocity(Vector2 velocity, Dynamic changeX, Dynamic changeY) {
        this.SampleStart = velocity;
        this.SampleEnd = velocity;
        this.ChangeX = changeX;
        this.ChangeY = changeY;
      }

      public EmittingVelocity(Vector2 sampleStart, Vector2 sampleEnd, Dynamic changeX, Dynamic changeY) {
        this.SampleStart = sampleStart;
        this.SampleEnd = sampleEnd;
        this.ChangeX = changeX;
        this.ChangeY = changeY;
      }

      /* changeSign */
      public void changeSignX(int fac) {
        // change start and end if their sign is not equal to the given sign
        if (UtilMath.sign(fac) != UtilMath.sign(this.SampleStart.X)) {
          // Both bounds are negated and then reordered with min and max so that SampleStart stays
          // the lower one; for example, an X range of 1 to 3 with a negative fac becomes -3 to -1.
          // Only SampleStart's sign is compared with fac's.
          float start = this.SampleStart.X * -1;
          float end = this.SampleEnd.X * -1;
          this.SampleStart = new Vector2(UtilMath.min(start, end), this.SampleStart.Y);
          this.SampleEnd = new Vector2(UtilMath.max(start, end), this.SampleEnd.Y);
        }
      }

      /// <summary>
      /// Y-axis counterpart of changeSignX; the X components are kept unchanged.
      /// </summary>
      public void changeSignY(int fac) {
        // change start and end if their sign is not equal to the given sign
        if (UtilMath.sign(fac) != UtilMath.sign(this.SampleStart.Y)) {
          float start = this.SampleStart.Y * -1;
          float end = this.SampleEnd.Y * -1;
          this.SampleStart = new Vector2(this.SampleStart.X, UtilMath.min(start, end));
          this.SampleEnd = new Vector2(this.SampleEnd.X, UtilMath.max(start, end));
        }
      }
      
      public EmittingVelocity clone() {
        // Vectors are rebuilt component by component and each Dynamic is cloned if present, so the
        // copy shares no Dynamic instance with this one.
        return new EmittingVelocity(new Vector2(this.SampleStart.X, this.SampleStart.Y), new Vector2(this.SampleEnd.X, this.SampleEnd.Y), this.ChangeX != null ? this.ChangeX.clone() : null, this.ChangeY != null ? this.ChangeY.clone() : null);
      }
    }


    /* class EmittingAcceleration */
    public class EmittingAcceleration
    {
      /// <summary>
      /// Bounds of the random starting acceleration, which Particle adds to its velocity once per
      /// update.
      /// </summary>
      public Vector2 SampleStart;
      public Vector2 SampleEnd;
      public Dynamic ChangeX;
      public Dynamic ChangeY;

      /* constructors */
      public EmittingAcceleration() {
        this.SampleStart = Vector2.Zero;
        this.SampleEnd = Vector2.Zero;
      }

      public EmittingAcceleration(Vector2 acceleration) {
        this.SampleStart = acceleration;
        this.SampleEnd = acceleration;
      }

      public EmittingAcceleration(Vector2 sampleStart, Vector2 sampleEnd) {
        this.SampleStart = sampleStart;
        this.SampleEnd = sampleEnd;
      }

      public EmittingAcceleration(Vector2 acceleration, Dynamic changeX, Dynamic changeY) {
        this.SampleStart = acceleration;
        this.SampleEnd = acceleration;
        this.ChangeX = changeX;
        this.ChangeY = changeY;
      }

      public EmittingAcceleration(Vector2 sampleStart, Vector2 sampleEnd, Dynamic changeX, Dynamic changeY) {
        this.SampleStart = sampleStart;
        this.SampleEnd = sampleEnd;
        this.ChangeX = changeX;
        this.ChangeY = changeY;
      }

      /* changeSign */
      public void changeSignX(int fac) {
        // change start and end if their sign is not equal to the given sign
        if (UtilMath.sign(fac) != UtilMath.sign(this.SampleStart.X)) {
          // Same negate-and-reorder step as for velocity; for example, an X range of -2 to -0.5
          // with a positive fac becomes 0.5 to 2.
          float start = this.SampleStart.X * -1;
          float end = this.SampleEnd.X * -1;
          this.SampleStart = new Vector2(UtilMath.min(start, end), this.SampleStart.Y);
          this.SampleEnd = new Vector2(UtilMath.max(start, end), this.SampleEnd.Y);
        }
      }

      /// <summary>
      /// Y-axis counterpart; the X components stay untouched.
      /// </summary>
      public void changeSignY(int fac) {
        // change start and end if their sign is not equal to the given sign
        if (UtilMath.sign(fac) != UtilMath.sign(this.SampleStart.Y)) {
          float start = this.SampleStart.Y * -1;
          float end = this.SampleEnd.Y * -1;
          this.SampleStart = new Vector2(this.SampleStart.X, UtilMath.min(start, end));
          this.SampleEnd = new Vector2(this.SampleEnd.X, UtilMath.max(start, end));
        }
      }
      
      public EmittingAcceleration clone() {
        return new EmittingAcceleration(new Vector2(this.SampleStart.X, this.SampleStart.Y), new Vector2(this.SampleEnd.X, this.SampleEnd.Y), this.ChangeX != null ? this.ChangeX.clone() : null, this.ChangeY != null ? this.ChangeY.clone() : null);
      }
    }
    
    
    /* class EmittingColor */
    public class EmittingColor
    {
      /// <summary>
      /// Bounds for the random start color passed to UtilRandom.randomColor; both ends default to
      /// white.
      /// </summary>
      public Color SampleStart;
      public Color SampleEnd;

      /// <summary>
      /// Optional per-channel Dynamic values, deep-copied by clone when present.
      /// </summary>
      public Dynamic ChangeRed;
      public Dynamic ChangeGreen;
      public Dynamic ChangeBlue;
      public Dynamic ChangeAlpha;

      /* constructors */
      public EmittingColor() {
        this.SampleStart = Color.White;
        this.SampleEnd = Color.White;
      }

      public EmittingColor(Color color) {
        this.SampleStart = color;
        this.SampleEnd = color;
      }

      public EmittingColor(Color sampleStart, Color sampleEnd) {
        this.SampleStart = sampleStart;
        this.SampleEnd = sampleEnd;
      }

      public EmittingColor(Color color, Dynamic changeRed, Dynamic changeGreen, Dynamic changeBlue, Dynamic changeAlpha) {
        this.SampleStart = color;
        this.SampleEnd = color;
        this.ChangeRed = changeRed;
        this.ChangeGreen = changeGreen;
        this.ChangeBlue = changeBlue;
        this.ChangeAlpha = changeAlpha;
      }

      public EmittingColor(Color sampleStart, Color sampleEnd, Dynamic changeRed, Dynamic changeGreen, Dynamic changeBlue, Dynamic changeAlpha) {
        this.SampleStart = sampleStart;
        this.SampleEnd = sampleEnd;
        this.ChangeRed = changeRed;
        this.ChangeGreen = changeGreen;
        this.ChangeBlue = changeBlue;
        this.ChangeAlpha = changeAlpha;
      }
      
      public EmittingColor clone() {
        // Each Color is rebuilt from its R, G, B and A bytes, and each non-null channel Dynamic is
        // cloned.
        return new EmittingColor(new Color((int)this.SampleStart.R, (int)this.SampleStart.G, (int)this.SampleStart.B, (int)this.SampleStart.A), new Color((int)this.SampleEnd.R, (int)this.SampleEnd.G, (int)this.SampleEnd.B, (int)this.SampleEnd.A), this.ChangeRed != null ? this.ChangeRed.clone() : null, this.ChangeGreen != null ? this.ChangeGreen.clone() : null, this.ChangeBlue != null ? this.ChangeBlue.clone() : null, this.ChangeAlpha != null ? this.ChangeAlpha.clone() : null);
      }
    }
    
    
    /* class EmittingScale */
    public class EmittingScale
    {
      /// <summary>
      /// When true, sampleScale draws one value between the X components only and uses it for both
      /// axes, so the Y components of the bounds are ignored.
      /// </summary>
      public bool ScaleEqual;
      public Vector2 SampleStart;
      public Vector2 SampleEnd;
      /// <summary>
      /// Change goes with uniform scaling and ChangeX/ChangeY with per-axis scaling, matching the
      /// constructors that set them.
      /// </summary>
      public Dynamic Change;
      public Dynamic ChangeX;
      public Dynamic ChangeY;

      /* constructors */
      public EmittingScale() {
        this.ScaleEqual = true;
        this.SampleStart = Vector2.One;
        this.SampleEnd = Vector2.One;
      }

      /// <summary>
      /// Every float-based constructor sets uniform scaling.
      /// </summary>
      public EmittingScale(float scale) {
        this.ScaleEqual = true;
        this.SampleStart = new Vector2(scale);
        this.SampleEnd = new Vector2(scale);
      }

      public EmittingScale(float sampleStart, float sampleEnd) {
        this.ScaleEqual = true;
        this.SampleStart = new Vector2(sampleStart);
        this.SampleEnd = new Vector2(sampleEnd);
      }

      public EmittingScale(float sampleStart, float sampleEnd, Dynamic change) {
        this.ScaleEqual = true;
        this.SampleStart = new Vector2(sampleStart);
        this.SampleEnd = new Vector2(sampleEnd);
        this.Change = change;
      }

      /// <summary>
      /// This vector constructor still sets ScaleEqual, so sampling reads only scale.X; for
      /// example, (2, 5) gives particles a scale of (2, 2).
      /// </summary>
      public EmittingScale(Vector2 scale) {
        this.ScaleEqual = true;
        this.SampleStart = new Vector2(scale.X, scale.Y);
        this.SampleEnd = new Vector2(scale.X, scale.Y);
      }

      /// <summary>
      /// The two-vector constructors turn uniform scaling off, so each axis is drawn on its own.
      /// </summary>
      public EmittingScale(Vector2 sampleStart, Vector2 sampleEnd) {
        this.ScaleEqual = false;
        this.SampleStart = sampleStart;
        this.SampleEnd = sampleEnd;
      }

      public EmittingScale(Vector2 sampleStart, Vector2 sampleEnd, Dynamic changeX, Dynamic changeY) {
        this.ScaleEqual = false;
        this.SampleStart = sampleStart;
        this.SampleEnd = sampleEnd;
        this.ChangeX = changeX;
        this.ChangeY = changeY;
      }
      
      public EmittingScale clone() {
        EmittingScale scale = new EmittingScale(new Vector2(this.SampleStart.X, this.SampleStart.Y), new Vector2(this.SampleEnd.X, this.SampleEnd.Y), this.ChangeX != null ? this.ChangeX.clone() : null, this.ChangeY != null ? this.ChangeY.clone() : null);
        // The constructor used above always sets ScaleEqual to false and leaves Change unset, so
        // both are copied over from this instance afterwards.
        scale.ScaleEqual = this.ScaleEqual;
        scale.Change = this.Change != null ? this.Change.clone() : null;
        return scale;
      }
    }
    
    
    /* class EmittingRotation */
    public class EmittingRotation
    {
      /// <summary>
      /// Bounds of the random starting rotation; both are 0 by default.
      /// </summary>
      public float SampleStart;
      public float SampleEnd;
      public Dynamic Change;

      /* constructors */
      public EmittingRotation() {
        this.SampleStart = 0.0F;
        this.SampleEnd = 0.0F;
      }

      public EmittingRotation(float sampleStart, float sampleEnd) {
        this.SampleStart = sampleStart;
        this.SampleEnd = sampleEnd;
      }

      public EmittingRotation(float sampleStart, float sampleEnd, Dynamic change) {
        this.SampleStart = sampleStart;
        this.SampleEnd = sampleEnd;
        this.Change = change;
      }
      
      public EmittingRotation clone() {
        return new EmittingRotation(this.SampleStart, this.SampleEnd, this.Change != null ? this.Change.clone() : null);
      }
    }
    
    
    /* class EmittingDisplacement */
    public class EmittingDisplacement
    {
      /// <summary>
      /// Bounds of a random offset added once to a particle's spawn location.
      /// </summary>
      public Vector2 SampleStart;
      public Vector2 SampleEnd;

      /* constructors */
      public EmittingDisplacement() {
        this.SampleStart = Vector2.Zero;
        this.SampleEnd = Vector2.Zero;
      }

      public EmittingDisplacement(Vector2 sampleStart, Vector2 sampleEnd) {
        this.SampleStart = sampleStart;
        this.SampleEnd = sampleEnd;
      }
      
      public EmittingDisplacement clone() {
        return new EmittingDisplacement(new Vector2(this.SampleStart.X, this.SampleStart.Y), new Vector2(this.SampleEnd.X, this.SampleEnd.Y));
      }
    }
    
    
    /* variables */
    public EmittingAmount Amount;
    public EmittingChance Chance;
    public EmittingTime Time;
    public EmittingLifespan Lifespan;
    public EmittingSourceOffset SourceOffset;
    public EmittingVelocity Velocity;
    public EmittingAcceleration Acceleration;
    public EmittingColor ParticleColor;
    public EmittingScale Scale;
    public EmittingRotation Rotation;
    public EmittingDisplacement Displacement;
    public ParticleBehavior Behavior;
    
    /* constructors */
    protected EmitterType() {}

    /// <summary>
    /// Without a chance argument, Chance defaults to a new EmittingChance of 1. SourceOffset and
    /// Behavior stay null, so particles keep the unshifted source and get no behavior.
    /// </summary>
    public EmitterType(EmittingAmount amount, EmittingTime time, EmittingLifespan lifespan, EmittingVelocity velocity, EmittingAcceleration acceleration, EmittingColor color, EmittingScale scale, EmittingRotation rotation, EmittingDisplacement displacement) {
      this.Amount = amount;
      this.Chance = new EmittingChance();
      this.Time = time;
      this.Lifespan = lifespan;
      this.Velocity = velocity;
      this.Acceleration = acceleration;
      this.ParticleColor = color;
      this.Scale = scale;
      this.Rotation = rotation;
      this.Displacement = displacement;
    }

    /// <summary>
    /// SourceOffset and Behavior stay null.
    /// </summary>
    public EmitterType(EmittingAmount amount, EmittingChance chance, EmittingTime time, EmittingLifespan lifespan, EmittingVelocity velocity, EmittingAcceleration acceleration, EmittingColor color, EmittingScale scale, EmittingRotation rotation, EmittingDisplacement displacement) {
      this.Amount = amount;
      this.Chance = chance;
      this.Time = time;
      this.Lifespan = lifespan;
      this.Velocity = velocity;
      this.Acceleration = acceleration;
      this.ParticleColor = color;
      this.Scale = scale;
      this.Rotation = rotation;
      this.Displacement = displacement;
    }

    /// <summary>
    /// Behavior stays null.
    /// </summary>
    public EmitterType(EmittingAmount amount, EmittingChance chance, EmittingTime time, EmittingLifespan lifespan, EmittingSourceOffset sourceOffset, EmittingVelocity velocity, EmittingAcceleration acceleration, EmittingColor color, EmittingScale scale, EmittingRotation rotation, EmittingDisplacement displacement) {
      this.Amount = amount;
      this.Chance = chance;
      this.Time = time;
      this.Lifespan = lifespan;
      this.SourceOffset = sourceOffset;
      this.Velocity = velocity;
      this.Acceleration = acceleration;
      this.ParticleColor = color;
      this.Scale = scale;
      this.Rotation = rotation;
      this.Displacement = displacement;
    }

    /// <summary>
    /// SourceOffset stays null, so sampleSource returns the source unchanged.
    /// </summary>
    public EmitterType(EmittingAmount amount, EmittingChance chance, EmittingTime time, EmittingLifespan lifespan, EmittingVelocity velocity, EmittingAcceleration acceleration, EmittingColor color, EmittingScale scale, EmittingRotation rotation, EmittingDisplacement displacement, ParticleBehavior behavior) {
      this.Amount = amount;
      this.Chance = chance;
      this.Time = time;
      this.Lifespan = lifespan;
      this.Velocity = velocity;
      this.Acceleration = acceleration;
      this.ParticleColor = color;
      this.Scale = scale;
      this.Rotation = rotation;
      this.Displacement = displacement;
      this.Behavior = behavior;
    }

    public EmitterType(EmittingAmount amount, EmittingChance chance, EmittingTime time, EmittingLifespan lifespan, EmittingSourceOffset sourceOffset, EmittingVelocity velocity, EmittingAcceleration acceleration, EmittingColor color, EmittingScale scale, EmittingRotation rotation, EmittingDisplacement displacement, ParticleBehavior behavior) {
      this.Amount = amount;
      this.Chance = chance;
      this.Time = time;
      this.Lifespan = lifespan;
      this.SourceOffset = sourceOffset;
      this.Velocity = velocity;
      this.Acceleration = acceleration;
      this.ParticleColor = color;
      this.Scale = scale;
      this.Rotation = rotation;
      this.Displacement = displacement;
      this.Behavior = behavior;
    }
    
    
    /* sample functions */
    public int sampleLifespan() {
      // Draws the lifespan between the two sampling bounds through UtilRandom.randomInt.
      return UtilRandom.randomInt(this.Lifespan.SamplingStart, this.Lifespan.SamplingEnd);
    }

    /// <summary>
    /// Picks a variant column and shifts the rectangle right by the index times its width; for
    /// example, a 16-wide source at X 0 with index 2 moves to X 32. Variants must therefore sit in
    /// the same row, to the right of the given source.
    /// </summary>
    public Rectangle sampleSource(Rectangle source) {
      // return if there is no source offset or there is only one variant
      if (this.SourceOffset == null || this.SourceOffset.VariantCount == 1) {
        return source;
      }
      
      // select index of variant
      int index = UtilRandom.Generator.Next(this.SourceOffset.VariantCount);
      
      // translate and return the source rectangle
      return UtilGeometry.translateRectangle(source, new Point(index * source.Width, 0));
    }

    public Vector2 sampleVelocity() {
      return UtilRandom.randomVector2(this.Velocity.SampleStart, this.Velocity.SampleEnd);
    }

    public Vector2 sampleAcceleration() {
      return UtilRandom.randomVector2(this.Acceleration.SampleStart, this.Acceleration.SampleEnd);
    }

    public Color sampleColor() {
      return UtilRandom.randomColor(this.ParticleColor.SampleStart, this.ParticleColor.SampleEnd);
    }

    public Vector2 sampleScale() {
      // With ScaleEqual, one float is drawn between the X bounds and copied to both axes;
      // otherwise each axis is drawn through randomVector2.
      return this.Scale.ScaleEqual ? new Vector2(UtilRandom.randomFloat(this.Scale.SampleStart.X, this.Scale.SampleEnd.X)) : UtilRandom.randomVector2(this.Scale.SampleStart, this.Scale.SampleEnd);
    }
    
    public float sampleRotation() {
      return UtilRandom.randomFloat(this.Rotation.SampleStart, this.Rotation.SampleEnd);
    }
    
    public Vector2 sampleDisplacement() {
      return UtilRandom.randomVector2(this.Displacement.SampleStart, this.Displacement.SampleEnd);
    }
    
    
    /// <summary>
    /// Behavior is passed on by reference, so every copy shares one behavior object, and Particle
    /// clones it for each particle. SourceOffset is the only settings object that may be null here.
    /// </summary>
    public EmitterType clone() { // also clones Dynamic encapsulations
      return new EmitterType(this.Amount.clone(), this.Chance.clone(), this.Time.clone(), this.Lifespan.clone(), this.SourceOffset != null ? this.SourceOffset.clone() : null, this.Velocity.clone(), this.Acceleration.clone(), this.ParticleColor.clone(), this.Scale.clone(), this.Rotation.clone(), this.Displacement.clone(), this.Behavior);
    }
  }
}
