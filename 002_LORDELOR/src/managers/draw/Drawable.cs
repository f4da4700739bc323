using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LORDELOR.managers.draw {
  /// <summary>
  /// A draw task queued on a layer of the DrawManager and carried out by its drawAll.
  /// </summary>
  public abstract class Drawable {
    public enum Type { String, Texture, Extern, ExternNoBatch, BatchOperation }

    public Type DrawType;

    protected Drawable(Type drawType) {
      DrawType = drawType;
    }
  }

  /// <summary>
  /// Draws a text with a sprite font.
  /// </summary>
  public class DrawStringParams : Drawable {
    public SpriteFont Font;
    public string Text;
    public Vector2 Position;
    public Color Color;
    public float Rotation;
    public Vector2 Origin;
    public Vector2 Scale;
    public SpriteEffects SpriteEffects;

    public DrawStringParams(SpriteFont font, string text, Vector2 position, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects spriteEffects) : base(Type.String) {
      Font = font;
      Text = text;
      Position = position;
      Color = color;
      Rotation = rotation;
      Origin = origin;
      Scale = scale;
      SpriteEffects = spriteEffects;
    }
  }

  /// <summary>
  /// Draws (a source of) a texture at a position, or stretched into a destination if one is given.
  /// </summary>
  public class DrawTextureParams : Drawable {
    public Texture2D Texture;
    public Vector2 Position;
    public Rectangle? Destination;
    public Rectangle? Source;
    public Color Color;
    public float Rotation;
    public Vector2 Origin;
    public Vector2 Scale;
    public SpriteEffects SpriteEffects;

    public DrawTextureParams(Texture2D texture, Vector2 position, Rectangle? destination, Rectangle? source, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects spriteEffects) : base(Type.Texture) {
      Texture = texture;
      Position = position;
      Destination = destination;
      Source = source;
      Color = color;
      Rotation = rotation;
      Origin = origin;
      Scale = scale;
      SpriteEffects = spriteEffects;
    }
  }

  /// <summary>
  /// Calls a draw method of its own, within the running sprite batch or with the batch ended around it.
  /// </summary>
  public class DrawExtern : Drawable {
    public DrawManager.DrawDelegate DrawDelegateMethod;

    public DrawExtern(DrawManager.DrawDelegate drawDelegate, bool withinSpriteBatch) : base(withinSpriteBatch ? Type.Extern : Type.ExternNoBatch) {
      DrawDelegateMethod = drawDelegate;
    }
  }

  /// <summary>
  /// A blend state for the sprite batch, queued by DrawManager.spriteBatchOperation.
  /// </summary>
  public class DrawBatchOperation : Drawable {
    public BlendState BlendState;

    public DrawBatchOperation(BlendState blendState) : base(Type.BatchOperation) {
      BlendState = blendState;
    }
  }
}
