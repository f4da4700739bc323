/*
 * Helpers that pick from or stringify arrays of enum values.
 */
namespace LORDELOR.common
{
  public class UtilEnum
  {
    private UtilEnum()
    {
    }

    /// <summary>
    /// Wraps the chosen element, or returns null when the array is null or index is out of range.
    /// </summary>
    public static UtilEnum.EnumWrapper<T> parseType<T>(int index, T[] types)
    {
      if (types != null && index >= 0 && index < types.Length)
        return new UtilEnum.EnumWrapper<T>(types[index]);
      else
        return null;
    }

    /// <summary>
    /// Throws on a null array or null element.
    /// </summary>
    public static string[] getFlags<T>(T[] names)
    {
      string[] strArray = new string[names.Length];
      for (int index = 0; index < strArray.Length; ++index)
        strArray[index] = names[index].ToString();
      return strArray;
    }

    public class EnumWrapper<T>
    {
      public T EnumType;

      public EnumWrapper(T enumType)
      {
        this.EnumType = enumType;
      }
    }
  }
}
