/*
 * Compares two lists element by element, in order, using each element's Equals. A null list counts
 * as length -1, so two nulls are equal but null and an empty list are not.
 */
using System;
using System.Collections.Generic;

namespace SeldeRia
{
    public class DataUtil
    {
        public static bool IsEqual<T>(List<T> t1, List<T> t2)
        {
            var count1 = t1 == null ? -1 : t1.Count;
            var count2 = t2 == null ? -1 : t2.Count;
            if (count1 != count2)
            {
                return false;
            }

            for (var i = 0; i < count1; i++)
            {
                if (t1[i].Equals(t2[i]) == false)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
