using System.Collections.Generic;
using UnityEngine;

public static class CowTools
{
    /// <summary>
    /// The blank sprite shown in an empty slot.
    /// </summary>
    public static readonly Sprite nullSprite = new Sprite { name = "Empty" };

    /// <summary>
    /// Parses an enum member by its name; a name that is not a member throws.
    /// </summary>
    public static T StringToEnum<T>(string value) where T : struct, System.Enum
    {
        return System.Enum.Parse<T>(value);
    }

    public static int GetEnumLength<T>() where T : struct, System.Enum
    {
        return System.Enum.GetValues<T>().Length;
    }

    /// <summary>
    /// Returns the index of item in an array or List, or -1 if it is absent.
    /// </summary>
    public static int Locate<T>(T item, IList<T> list)
    {
        return list.IndexOf(item);
    }
}
