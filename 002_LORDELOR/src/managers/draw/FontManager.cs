using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace LORDELOR.managers.draw {
  /// <summary>
  /// Loads the sprite fonts of a content folder and hands them out by id or name;
  /// knows the standard font and colour.
  /// </summary>
  public class FontManager {
    protected string folder;
    protected IdFont[] idFonts;
    protected SpriteFont[] fonts;
    protected Dictionary<string, SpriteFont> fontsByName;

    public int StandardFontId;
    public Color StandardColor;
    public SpriteFont StandardFont { get { return fonts[StandardFontId]; } }

    public FontManager(string folder, IdFont[] idFonts, Color standardColor, object standardFontId) {
      this.folder = folder;
      this.idFonts = idFonts;
      StandardColor = standardColor;
      StandardFontId = (int)standardFontId;
      loadFonts("");
    }

    /// <summary>
    /// (Re)loads every font, in the version with the language file suffix ("Normal_japanese") where there is one.
    /// </summary>
    public void loadFonts(string fileSuffix) {
      int count = 0;
      foreach (IdFont idFont in idFonts) count = System.Math.Max(count, idFont.Id + 1);
      fonts = new SpriteFont[count];
      fontsByName = new Dictionary<string, SpriteFont>();

      foreach (IdFont idFont in idFonts) {
        string path = folder + "/" + idFont.FileName;
        SpriteFont font = null;
        if (fileSuffix != "") {
          try { font = Game2D.content.Load<SpriteFont>(path + "_" + fileSuffix); } catch (ContentLoadException) { }
        }
        fonts[idFont.Id] = font ?? Game2D.content.Load<SpriteFont>(path);
        fontsByName[idFont.FileName] = fonts[idFont.Id];
      }
    }

    public SpriteFont get(object fontId) {
      return fonts[(int)fontId];
    }

    public SpriteFont getByName(string name) {
      return fontsByName[name];
    }

    /// <summary>
    /// A font file of the content folder under its id.
    /// </summary>
    public class IdFont {
      public int Id;
      public string FileName;

      public IdFont(object id, string fileName) {
        Id = (int)id;
        FileName = fileName;
      }
    }
  }
}
