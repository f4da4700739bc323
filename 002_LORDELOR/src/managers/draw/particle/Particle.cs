/*
 * Simulates and draws one particle. It is created from a ParticleType, which supplies texture,
 * origin, source rectangle and animation frames, and an optional EmitterType, whose sample methods
 * fix its random starting values. Each update moves it, counts down its life, runs its own copy of
 * the emitter's behavior and advances its animation. draw renders it through the draw manager
 * while it is alive.
 */
using System;
using Microsoft.Xna.Framework;

using LORDELOR.common;
using LORDELOR.managers.draw.particle.behavior;
using Microsoft.Xna.Framework.Graphics;

namespace LORDELOR.managers.draw.particle
{
  public class Particle
  {
    /// <summary>
    /// An animated particle stays alive past its lifespan until its last frame has played; for
    /// example, with Lifespan 0 and 4 frames it lives through frames 0 to 3.
    /// </summary>
    public bool IsAlive { get { return this.LifeLeft > 0 || (this.ParticleType.IsAnimated && this.CurrentAnimationFrame < this.ParticleType.AnimationFrameCount); } }

    public Vector2 RoundedLocation
    {
      get
      {
        return UtilMath.round(this.Location);
      }
    }

    public ParticleType ParticleType;
    public EmitterType Holder;
    
    public Vector2 Location;
    
    public Rectangle Source;
    
    public Vector2 Velocity;
    public Vector2 Acceleration;
    
    public Color Color;
    public Vector2 Scale;
    public float Rotation;
    public bool TransparencyByLifespan;
    
    public ParticleBehavior Behavior;
    
    public int Layer;
    
    public int Lifespan; // in milliseconds
    public int LifeLeft; // in milliseconds
    
    public int CurrentAnimationFrame;
    public int AnimationCounter;
    
    /// <summary>
    /// Width of the random jitter band as a fraction of velocity; half of it is subtracted to
    /// centre the band on zero.
    /// </summary>
    private static double jitterFactor = 0.3;
    private static double jitterFactorHalf = jitterFactor / 2;
    
    public Particle() {
      this.init(null, null, Vector2.Zero, -1);
    }

    public Particle(EmitterType holder) {
      this.init(null, holder, Vector2.Zero, -1);
    }

    /// <summary>
    /// layer is unboxed to int, so it must hold a boxed int or an int-based enum value.
    /// </summary>
    public Particle(ParticleType particleType, EmitterType holder, Vector2 location, object layer) {
      this.init(particleType, holder, location, layer);
    }
    
    private void init(ParticleType particleType, EmitterType holder, Vector2 location, object layer) {
      this.ParticleType = particleType;
      this.Holder = holder;
      this.Location = location;
      this.Layer = (int)layer;
      
      // Without a holder, every sampled field keeps its default, including a Lifespan and LifeLeft
      // of 0, so a non-animated particle counts as dead at once.
      if (holder != null) {
        /* take sample values */
        this.Location += holder.sampleDisplacement();
        this.Lifespan = holder.sampleLifespan();
        if (particleType != null && particleType.Source.HasValue) {
          this.Source = holder.sampleSource(particleType.Source.Value);
        }
        this.Velocity = holder.sampleVelocity();
        this.Acceleration = holder.sampleAcceleration();
        this.Color = holder.sampleColor();
        this.Scale = holder.sampleScale();
        this.Rotation = holder.sampleRotation();
        
        this.TransparencyByLifespan = holder.Lifespan.TransparenceByLifespan;
        
        this.LifeLeft = this.Lifespan;
        
        if (holder.Behavior != null) {
          // Each particle gets its own clone rather than the instance held by the emitter type.
          this.Behavior = holder.Behavior.clone();
        }
      }
      
      this.CurrentAnimationFrame = 0;
      this.AnimationCounter = 0;
    }

    public virtual void update(GameTime gameTime) {
      
      // Acceleration and velocity are applied once per call, not scaled by elapsed time, so motion
      // follows the update rate.
      this.Velocity += this.Acceleration;
      
      // NextDouble times 0.3 minus 0.15 gives a factor from -0.15 up to just under 0.15; for
      // example, Velocity.X 10 shifts X by between -1.5 and just under 1.5. Jitter moves the
      // location only, not the stored velocity.
      float jitterVelocityX = (float)(UtilRandom.Generator.NextDouble() * jitterFactor * this.Velocity.X - jitterFactorHalf * this.Velocity.X);
      float jitterVelocityY = (float)(UtilRandom.Generator.NextDouble() * jitterFactor * this.Velocity.Y - jitterFactorHalf * this.Velocity.Y);
      
      this.Location += this.Velocity + new Vector2(jitterVelocityX, jitterVelocityY);
      
      // A lifespan of 0 is never counted down, and LifeLeft is clamped so it cannot go below zero.
      if (this.Lifespan > 0) {
        this.LifeLeft -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;
        this.LifeLeft = Math.Max(0, this.LifeLeft);
      }
      
      if (this.Behavior != null) {
        this.Behavior.update(gameTime, this);
      }
      
      if (this.ParticleType.IsAnimated && this.IsAlive) {
        this.updateAnimation(gameTime);
      }
    }
    
    private void updateAnimation(GameTime gameTime) {
      this.AnimationCounter += (int)gameTime.ElapsedGameTime.TotalMilliseconds;
      
      // Consumes whole frame durations while the counter allows it, carrying the remainder; for
      // example, speeds 100, 100 and 100 with a counter of 250 from frame 0 end on frame 2 with 50
      // left.
      while (this.CurrentAnimationFrame < this.ParticleType.AnimationFrameSpeeds.Length && this.AnimationCounter >= this.ParticleType.AnimationFrameSpeeds[this.CurrentAnimationFrame]) {
        this.AnimationCounter -= (int)this.ParticleType.AnimationFrameSpeeds[this.CurrentAnimationFrame];
        this.CurrentAnimationFrame += 1;
        
        // Passing the last frame zeroes LifeLeft, which together with the frame index makes
        // IsAlive false.
        if (this.CurrentAnimationFrame >= this.ParticleType.AnimationFrameCount) {
          this.LifeLeft = 0;
        }
      }
    }

    public virtual void draw() {
      if (this.ParticleType != null && this.IsAlive) {

        // Alpha becomes LifeLeft / Lifespan * 255 rounded down; for example, 250 of 1000 ms gives
        // 63. The value is written back into Color but is recomputed from LifeLeft on each draw.
        if (this.TransparencyByLifespan && this.Lifespan > 0) {
          this.Color = new Color(this.Color.R, this.Color.G, this.Color.B, (int)Math.Floor(((float)this.LifeLeft / (float)this.Lifespan * 255)));
        }
        
        // Draws at the rounded location minus the type's origin while also passing that origin to
        // the draw call.
        Manager2D.DrawManager.draw(Manager2D.DrawManager.Textures.get(this.ParticleType.TextureId), RoundedLocation - this.ParticleType.Origin, getCurrentSource(), this.Color, this.Rotation, this.ParticleType.Origin, this.Scale, SpriteEffects.None, this.Layer);
      }
    }

    private Rectangle getCurrentSource() {
      // Animation frames sit side by side to the right of Source, which already includes any
      // sampled variant offset.
      return this.ParticleType.IsAnimated && this.IsAlive ? UtilGeometry.translateRectangle(this.Source, new Point(this.CurrentAnimationFrame * this.Source.Width, 0)) : this.Source;
    }
    
  }
}
