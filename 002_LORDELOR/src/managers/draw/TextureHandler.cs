using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LORDELOR.managers.draw {
  /// <summary>
  /// Loads the textures of a content folder and hands them out by id; makes the white pixel in code
  /// and a white silhouette of each texture that asks for one.
  /// </summary>
  public class TextureHandler {
    protected Texture2D[] textures;
    protected Texture2D[] silhouettes;

    public int WhitePixelTextureId;
    public Texture2D WhitePixel { get { return textures[WhitePixelTextureId]; } }
    public Texture2D WhitePixel100x100;

    public TextureHandler(Game2D gameRef, string folder, IdTexture[] idTextures, object whitePixelTextureId) {
      WhitePixelTextureId = (int)whitePixelTextureId;

      int count = WhitePixelTextureId + 1;
      foreach (IdTexture idTexture in idTextures) count = Math.Max(count, idTexture.Id + 1);
      textures = new Texture2D[count];
      silhouettes = new Texture2D[count];

      textures[WhitePixelTextureId] = new Texture2D(gameRef.GraphicsDevice, 1, 1);
      textures[WhitePixelTextureId].SetData(new Color[] { Color.White });
      WhitePixel100x100 = new Texture2D(gameRef.GraphicsDevice, 100, 100);
      WhitePixel100x100.SetData(Enumerable.Repeat(Color.White, 100 * 100).ToArray());

      foreach (IdTexture idTexture in idTextures) {
        textures[idTexture.Id] = gameRef.Content.Load<Texture2D>(folder + "/" + idTexture.FileName);
        if (idTexture.HasSilhouette) silhouettes[idTexture.Id] = createSilhouette(textures[idTexture.Id]);
      }
    }

    /// <summary>
    /// A copy of the texture in plain white that keeps its alpha.
    /// </summary>
    private static Texture2D createSilhouette(Texture2D texture) {
      Color[] colors = new Color[texture.Width * texture.Height];
      texture.GetData(colors);
      for (int i = 0; i < colors.Length; i++) colors[i] = new Color(Color.White, colors[i].A);
      Texture2D silhouette = new Texture2D(texture.GraphicsDevice, texture.Width, texture.Height);
      silhouette.SetData(colors);
      return silhouette;
    }

    /// <summary>
    /// Negative ids are mod textures: -id is the global id ModdingManager.registerTextureId gave them.
    /// </summary>
    public Texture2D get(object textureId) {
      if ((int)textureId < 0) return Manager2D.ModdingManager.getTexture(-(int)textureId);
      return textures[(int)textureId];
    }

    public Texture2D getSilhouette(object textureId) {
      if ((int)textureId < 0) return Manager2D.ModdingManager.getSilhouetteTexture(-(int)textureId);
      return silhouettes[(int)textureId];
    }

    /// <summary>
    /// int.MinValue is the id of no texture (Visual.BasicProperties without one).
    /// </summary>
    public bool hasSilhouette(object textureId) {
      int id = (int)textureId;
      return id < 0 ? id != int.MinValue : silhouettes[id] != null;
    }

    /// <summary>
    /// A texture file of the content folder under its id.
    /// </summary>
    public class IdTexture {
      public int Id;
      public string FileName;
      public bool HasSilhouette;

      public IdTexture(object id, string fileName, bool hasSilhouette) {
        Id = (int)id;
        FileName = fileName;
        HasSilhouette = hasSilhouette;
      }
    }
  }
}
