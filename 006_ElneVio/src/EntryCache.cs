/*
 * Keeps a process-wide dictionary of cache entries keyed by each entry's gdv() value. The
 * dictionary is created lazily on first use. Every access sits between ThreadGuard.aov and
 * ThreadGuard.aow inside try/finally, so aow runs even when a lookup throws. BuildReport lists
 * every key in case-insensitive order with a value from each entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

internal sealed class EntryCache
{
    /// <summary>
    /// Being volatile makes the unguarded null check in GetInstance read the most recently
    /// published reference.
    /// </summary>
    private static volatile EntryCache instance;

    private readonly Dictionary<string, CacheEntry> entries;

    private EntryCache()
    {
        this.entries = new Dictionary<string, CacheEntry>();
    }

    public static bool TryGetEntry(string key, out CacheEntry entry)
    {
        bool result;
        try
        {
            ThreadGuard.aov();
            result = EntryCache.GetInstance().entries.TryGetValue(key, out entry);
        }
        finally
        {
            ThreadGuard.aow();
        }
        return result;
    }

    public static void AddEntry(CacheEntry entry)
    {
        try
        {
            ThreadGuard.aov();
            EntryCache cache = EntryCache.GetInstance();
            // The first entry for a key wins; a later entry with the same key is ignored rather
            // than replacing the first or throwing.
            if (!cache.entries.ContainsKey(entry.gdv()))
            {
                cache.entries.Add(entry.gdv(), entry);
            }
        }
        finally
        {
            ThreadGuard.aow();
        }
    }

    private static EntryCache GetInstance()
    {
        // The outer check skips the guard once the instance exists. The inner check stops two
        // callers that both passed the outer check from creating two instances.
        if (EntryCache.instance == null)
        {
            try
            {
                ThreadGuard.aov();
                if (EntryCache.instance == null)
                {
                    EntryCache.instance = new EntryCache();
                }
            }
            finally
            {
                ThreadGuard.aow();
            }
        }
        return EntryCache.instance;
    }

    internal static string BuildReport()
    {
        StringBuilder stringBuilder = new StringBuilder(ResourceStrings.Lookup(-1508969410));
        stringBuilder.Append(ResourceStrings.Lookup(-1508983671));
        try
        {
            ThreadGuard.aov();
            Dictionary<string, CacheEntry>.KeyCollection keys = EntryCache.GetInstance().entries.Keys;
            // The keys are copied into an array so they can be sorted.
            string[] sortedKeys = new string[keys.Count];
            keys.CopyTo(sortedKeys, 0);
            // The case-insensitive comparer only affects the listing order. The dictionary itself
            // uses the default comparer, so keys differing only by case remain separate entries.
            Array.Sort<string>(sortedKeys, StringComparer.OrdinalIgnoreCase);
            foreach (string key in sortedKeys)
            {
                stringBuilder.AppendFormat(ResourceStrings.Lookup(-1508969353), key, EntryCache.GetInstance().entries[key].gdx());
            }
        }
        finally
        {
            ThreadGuard.aow();
        }
        stringBuilder.Append('\n');
        return stringBuilder.ToString();
    }
}
