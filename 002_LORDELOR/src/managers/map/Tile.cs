/*
 * Base for map tiles with a protected constructor, so only subclasses create one; it stores the
 * agent holding the tile and the tile type as text.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

using LORDELOR;
using LORDELOR.common;

namespace LORDELOR.managers.map {
  public class Tile {

    //PROTECTED VARIABLES
    protected agent.Agent holder;
    protected string tileType;

    //CONSTRUCTOR

    protected Tile(
      agent.Agent holder, object tileType) {
      this.holder = holder;
      // Any object is accepted and kept as its ToString text, so an enum value is stored by its
      // name.
      this.tileType = tileType.ToString();
    }

    //PUBLIC PROPERTIES

    public agent.Agent Holder {
      get { return holder; }
    }

    public string TileType {
      get { return tileType; }
    }
  }
}
