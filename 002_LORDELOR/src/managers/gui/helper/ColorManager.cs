/*
 * Keeps a fixed number of color slots addressed by an identifier cast to int, where each slot
 * holds one color or an indexed set of variants. set replaces a whole slot, and the get overloads
 * read one and can swap in a new alpha. Slots start out null, so each must be set before it is
 * read.
 */
using Microsoft.Xna.Framework;

namespace LORDELOR.managers.gui.helper
{
    public class ColorManager
    {
        public ColorEntry[] Colors;

        public ColorManager(int colorCount)
        {
            Colors = new ColorEntry[colorCount];
        }

        public Color get(object identifier)
        {
            // identifier must box an int or an int-based enum; any other boxed type makes this
            // cast throw.
            return Colors[(int)identifier].get();
        }

        public Color get(object identifier, int index)
        {
            return Colors[(int)identifier].get(index);
        }

        public Color get(object identifier, float alpha)
        {
            // ToVector3 keeps only RGB, so the stored alpha is dropped and replaced; e.g. alpha
            // 0.5 returns the same RGB at half opacity.
            Vector3 tmp = get(identifier).ToVector3();
            return new Color(tmp.X, tmp.Y, tmp.Z, alpha);
        }

        public Color get(object identifier, int index, float alpha)
        {
            Vector3 tmp = get(identifier, index).ToVector3();
            return new Color(tmp.X, tmp.Y, tmp.Z, alpha);
        }

        public void set(object identifier, Color color)
        {
            Colors[(int)identifier] = new ColorEntry(color);
        }

        public void set(object identifier, Color[] colors)
        {
            Colors[(int)identifier] = new ColorEntry(colors);
        }

        public class ColorEntry
        {
            public Color[] Colors;

            public ColorEntry(Color color)
            {
                this.Colors = new Color[] {color};
            }

            public ColorEntry(Color[] colors)
            {
                this.Colors = colors;
            }

            public Color get()
            {
                return Colors[0];
            }

            public Color get(int index)
            {
                return Colors[index];
            }
        }
    }
}
