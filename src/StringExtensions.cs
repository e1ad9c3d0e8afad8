using System;
using System.Text.RegularExpressions;

static public class StringExtensions
{
    /// <summary>
    /// Splits a camel case string such as "SplitMeUp" into "Split Me Up".
    /// </summary>
	static public string SplitCamelCase(this string str)
	{
		// The first pass splits a capital run before its last capital when a lowercase letter
		// follows, e.g. "HTMLParser" to "HTML Parser". The second splits after each lowercase
		// letter followed by a non-lowercase one. Digits count as non-lowercase, so "level2"
		// becomes "level 2".
		return Regex.Replace(Regex.Replace(str, @"(\P{Ll})(\P{Ll}\p{Ll})", "$1 $2"), @"(\p{Ll})(\P{Ll})", "$1 $2");
	}

    /// <summary>
    /// Checks if the string contains another string.
    /// </summary>
    static public bool Contains(this string source, string toCheck, bool isCaseSensitive)
	{
	    // Ordinal comparison ignores culture rules. An empty toCheck always returns true.
	    return source.IndexOf(toCheck, isCaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase) >= 0;
	}

    /// <summary>
    /// Truncates a string to a given length.
    /// </summary>
    static public string Truncate(this string original, int length)
	{
		// A negative length makes Substring throw. A length at or above the string's length
		// returns the original unchanged.
		return original.Length > length ? original.Substring(0, length) : original;
	}
}
