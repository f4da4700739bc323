/*
 * Cached value of one Steam stat with its declared type; int stats are held as float, and ToString
 * prints "flag = value".
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

using LORDELOR;
using LORDELOR.common;

namespace LORDELOR.managers.steam {
  public class SteamStatEntry {

    //PUBLIC VARIABLES

    public SteamStatHandler.DataTypeFlag DataType;
    public string Flag;
    /// <summary>
    /// For int stats changeStat truncates this value before sending it.
    /// </summary>
    public float Value;

    //CONSTRUCTORS

    public SteamStatEntry(SteamStatHandler.DataTypeFlag dataType, string flag, float value) {
      DataType = dataType;
      Flag = flag;
      Value = value;
    }

    //PUBLIC METHODS

    public override string ToString() { 
      return Flag + " = " + Value.toString();
    }

  }
}
