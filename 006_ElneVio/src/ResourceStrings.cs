/*
 * The project's hidden strings are looked up by id. Nothing is decoded here: each lookup returns
 * an opaque token made from the id (its decimal text), distinct for every id.
 */
using System.Globalization;

internal static class ResourceStrings
{
    internal static string Lookup(int id)
    {
        return id.ToString(CultureInfo.InvariantCulture);
    }

    internal static string GetString(int id)
    {
        return Lookup(id);
    }
}

internal static class StringTable
{
    internal static string GetString(int id)
    {
        return ResourceStrings.Lookup(id);
    }
}
