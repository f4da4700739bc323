/*
 * Wraps MonoGame effects as shaders and groups them into a set in which at most one is selected
 * for drawing at a time. ShaderSet keeps an index and an Active flag. ActiveShader and
 * ActiveShaderEffect return null whenever the set is inactive, so callers can pass the result
 * straight through. While the set is active, ShaderSet.update advances every shader in it, not
 * only the selected one. ShaderIntensity drives the effect's weight parameter from a Dynamic on
 * each update, while ShaderWeighted lets callers set that parameter directly.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using LORDELOR.common;

namespace LORDELOR.managers.draw {
  public class Shader {
    protected Effect effect;
    public Effect Effect { get { return this.effect; } }
    
    public Shader(Effect effect) {
      this.effect = effect;
    }
    
    public virtual void update(GameTime gameTime) {}
  }
  
  public class ShaderSet {
    public bool Active;
    private Shader[] shaders;
    
    public Shader ActiveShader {
      get {
        // The length check returns null rather than indexing past the array, for example when the
        // set is empty.
        return (!this.Active || this.shaderPointer >= this.shaders.Length) ? null : this.shaders[this.shaderPointer];
      }
    }

    public Effect ActiveShaderEffect {
      get {
        return this.ActiveShader == null ? null : this.ActiveShader.Effect;
      }
    }
    
    public int ActiveShaderIndex {
      get {
        return this.shaderPointer;
      }
    }
    
    private int _shaderPointer;
    private int shaderPointer {
      get {
        return this._shaderPointer;
      }
      set {
        // Every write is passed through UtilMath.force with the bounds 0 and shaders.Length - 1
        // before it is stored.
        this._shaderPointer = UtilMath.force(value, 0, this.shaders.Length - 1);
      }
    }
    
    public ShaderSet(Shader[] shaders) {
      this.shaders = shaders;
    }
    
    public bool isActive(int index) {
      // Compares against the stored index directly, so the result is false whenever the set is
      // deactivated, even if the index matches.
      return this.Active && index == this._shaderPointer;
    }
    
    public void activateShader(object index) {
      // The unbox needs a boxed int or an int-based enum value; any other boxed type throws
      // InvalidCastException.
      this.shaderPointer = (int)index;
      this.Active = true;
    }
    
    public void deactivateShader() {
      this.Active = false;
    }
    
    public void update(GameTime gameTime) {
      if (this.Active) {
        foreach (Shader shader in this.shaders) {
          shader.update(gameTime);
        }
      }
    }
    
    public Shader get(object index) {
      // Indexes the array directly, without the bounds handling of the pointer setter, so an
      // out-of-range index throws.
      return this.shaders[(int)index];
    }
  }
  
  public class ShaderIntensity : Shader {
    
    private Dynamic intensity;
    private bool cyclic;
    
    public float Intensity {
      get { return this.intensity.Current; }
    }
    
    public bool Cyclic {
      get { return this.cyclic; }
    }
    
    public ShaderIntensity(Effect effect, Dynamic intensity) : base(effect) {
      this.init(intensity, false);
    }

    public ShaderIntensity(Effect effect, Dynamic intensity, bool cyclic) : base(effect) {
      this.init(intensity, cyclic);
    }
    
    private void init(Dynamic intensity, bool cyclic) {
      this.intensity = intensity;
      this.cyclic = cyclic;
    }
  
    /// <summary>
    /// The Dynamic advances first and its value is written to the effect's weight parameter before
    /// a cyclic intensity is reset, so the effect keeps the end value until the next update.
    /// </summary>
    public override void update(GameTime gameTime) {
      
      // apply standard shader functionality
      base.update(gameTime);
      
      // progress intensity
      this.intensity.update(gameTime);

      // pass parameters to effect
      this.effect.Parameters["weight"].SetValue(this.intensity.Current);

      // check if should start from start
      if (this.cyclic && this.intensity.IsEnded) {
        this.intensity.reset();
      }
      
      
    }
    
    public void reset() {
      this.intensity.reset();
    }
  }

  public class ShaderWeighted : Shader {

    public float Weight {
      // Reads and writes go straight to the effect's weight parameter, so the effect is the only
      // place the value is stored.
      get { return this.effect.Parameters["weight"].GetValueSingle(); }
      set { this.effect.Parameters["weight"].SetValue(value); }
    }

    public ShaderWeighted(Effect effect) : base(effect) {}
  }
}
