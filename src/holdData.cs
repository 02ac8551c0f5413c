/*
 * Pairs a column name with integer counts keyed by string.
 */
using System.Collections.Generic;

namespace BrabeLor
{
    internal class holdData
    {
        public string colname;
        public Dictionary<string, int> dictionary;
    }
}
