using System.Globalization;

namespace BelneVel.KrcFileLib.Code {
    /// <summary>
    ///      This class is used to look up a string constant (it ignores start position and length).
    /// </summary>
    internal class FixedStringLookup {
        public FixedStringLookup() { }

        //
        // A table of fixed sorted strings. In case of case insensitivity, the caller
        // should pass the table sorted using a case insensitive comparison routine.
        // The string value is lookup'ed in the table:
        // return true if the value was found in the table, false otherwise.
        // In the search is performed with case sensitivity or not depending on
        // the boolean input flag.
        //
        internal static bool Contains(string[][] lookupTable, string value, bool ignoreCase) {
            // Buckets are indexed by length minus one, so "abc" is only searched in
            // lookupTable[2]. An empty value, a length beyond the table or a null bucket gives
            // false. A null value throws.
            int length = value.Length;
            if (length > 0 && length - 1 < lookupTable.Length) {
                string[] array = lookupTable[length - 1];
                if (array != null)
                    return Contains(array, value, ignoreCase);
            }
            return false;
        }

        /// <summary>
        /// Narrows the half-open candidate range [min, max) one character at a time. Every entry in
        /// a bucket has the value's length, so indexing by pos stays in bounds. With ignoreCase
        /// only the value is lowercased, so such a table must hold lowercase entries.
        /// </summary>
        private static bool Contains(string[] array, string value, bool ignoreCase) {
            int min = 0;
            int max = array.Length;
            for (int pos = 0; pos < value.Length; pos++) {
                char c;
                if (ignoreCase) {
                    c = char.ToLower(value[pos], CultureInfo.InvariantCulture);
                } else {
                    c = value[pos];
                }
                // Once one candidate is left, the remaining characters are compared directly
                // against it.
                if (max - min <= 1) {
                    if (c != (array[min])[pos]) {
                        return false;
                    }
                }
                else if (!FindCharacter(array, c, pos, ref min, ref max)) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Binary search on the character at pos. On a hit, min and max widen to every neighbour
        /// sharing it, never past the incoming range. Example: {"ab","ac","bd"} with 'a' at pos 0
        /// gives [0, 2).
        /// </summary>
        private static bool FindCharacter(string[] array, char value, int pos, ref int min, ref int max) {
            int oldMin = min;
            int oldMax = max;
            int middle = min;
            while (min < max) {
                middle = (min + max) / 2;
                char c = array[middle][pos];
                if (value == c) {
                    min = middle;
                    while ((min > oldMin) && (array[min - 1])[pos] == value)
                        min--;
                    max = middle + 1;
                    while ((max < oldMax) && (array[max])[pos] == value)
                        max++;
                    return true;
                }
                // Ordinal char comparison, so each bucket must be sorted by character code, not by
                // culture.
                if (value < c)
                    max = middle;
                else
                    min = middle + 1;
            }
            return false;
        }
    }
}
