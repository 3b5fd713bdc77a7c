/*
 * Never reports two keys equal, so a SortedList using it accepts duplicate keys, but lookups by
 * key can never match.
 */
using System;
using System.Collections.Generic;

public class DuplicateKeyComparer<TKey> :
                 IComparer<TKey> where TKey : IComparable {
    public int Compare(TKey x, TKey y) {
        int result = x.CompareTo(y);

        if (result == 0)
            return -1;
        else
            return result;
    }
}
