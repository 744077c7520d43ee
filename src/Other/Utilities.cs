/*
 * Helpers: boolToYN turns false into N and true into Y for form fields, and Regex returns the
 * first match of a pattern, or null when there is none, writing the outcome to the console.
 */
using System;
using System.Text.RegularExpressions;

namespace RouteFinderParser.Other
{
    static class Utilities
    {

        public static string boolToYN(bool value)
        {
            if (value == false)
            {
                return "N";
            }
            return "Y";
        }

        public static string Regex(string source, string pattern)
        {
            var regex = new Regex(pattern);
            var match = regex.Match(source);
            if (match.Success)
            {
                Console.WriteLine("Found a match: " + match.Value);
                return match.Value;
            }
            else
            {
                Console.WriteLine("No match found.");
                return null;
            }
        }
    }
}
