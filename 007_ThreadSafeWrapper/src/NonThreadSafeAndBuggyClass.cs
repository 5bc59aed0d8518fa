/*
 * Returns a random 32-hex-digit string for each integer key, creating it on the first request and
 * returning that same string for the key afterward.
 */
namespace ThreadSafeWrapper
{
    using System;
    using System.Collections.Generic;

    public sealed class NonThreadSafeAndBuggyClass
    {
        /// <summary>
        /// Static, so every instance of the class shares this one map.
        /// </summary>
        private static readonly Dictionary<int, string> Cache = new Dictionary<int, string>();

        public string DoWork(int input)
        {
            if (!Cache.ContainsKey(input))
            {
                var result = Guid.NewGuid().ToString("N");
                Cache.Add(input, result);
                return result;
            }
            else
            {
                return Cache[input];
            }
        }
    }
}
