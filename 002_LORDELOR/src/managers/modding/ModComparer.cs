using System;
using System.Collections.Generic;

namespace LORDELOR.managers.modding
{
    /// <summary>
    /// Orders the mods (and thereby their processing and texture ids) by identifier.
    /// </summary>
    public class ModComparer : IComparer<Mod>
    {
        public int Compare(Mod x, Mod y)
        {
            return string.CompareOrdinal(x.Identifier, y.Identifier);
        }
    }
}
