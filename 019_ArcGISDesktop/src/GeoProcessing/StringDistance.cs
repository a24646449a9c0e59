using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.GeoProcessing {
  /// <summary>
  /// Edit distances between strings. LD and DLD2 fill the full table, DLD keeps only three rows and
  /// stops early past a limit, and words compares phrases word by word.
  /// </summary>
  static class StringDistance {
    /// <summary>
    /// Calculates the Levenshtein distance between two strings of characters.
    /// <para>
    /// The Levenshtein distance (also called it edit distance) is the minimum number of 
    /// deletion, insertion and substitution operations that are required to transform one
    /// character array into the other.
    /// </para><para>
    /// Calculates the "incomplete Levenshtein distance", when argument s_incomplete is enabled
    /// the function finishes when t is a substring of s (string t is complete, but string s is incomplete).
    /// </para><para>
    /// Based on the classic dynamic programming algorithm but modified it to
    /// support incomplete distances.
    /// </para><para>
    /// Example:
    /// s = "String 1"
    /// t = "String 2"
    /// Levenshtein distance("String 1"/"String 2") == 1
    /// Levenshtein distance("String 1"/"1") == 7
    /// Levenshtein distance("String 1"/"1", true) == 0
    /// Levenshtein distance("String 1"/"2", true) == 1
    /// </para>
    /// </summary>
    public static int LD(this string s, string t, bool s_incomplete = false) {
      if (s == null) {
        throw new ArgumentNullException("s");
      }
      if (t == null) {
        throw new ArgumentNullException("t");
      }

      // Clear, basic, conditions
      int n = s.Length; // length of s '
      int m = t.Length; // length of t
      if (n == 0 || m == 0) {
        // One length is zero here, so the OR gives the other length, e.g. n = 0, m = 5 gives 5.
        return n | m;
      }

      // Create an array of int's.
      // Step 1
      int[,] LevDistance = new int[n + 1, m + 1];

      // Step 2
      for (int i = 0; i <= n; LevDistance[i, 0] = i++) {
        ;
      }

      // The increment stores j before advancing it, so cell [0, j] gets j; the loop needs no body.
      for (int j = 0; j <= m; LevDistance[0, j] = j++) {
        ;
      }

      // Step 3
      for (int i = 0; i < n; i++) {
        // Step 4
        for (int j = 0; j < m; j++) {
          // Step 5
          int cost = (t[j] == s[i]) ? 0 : 1;

          // Step 6
          int deletion = LevDistance[i + 0, j + 1] + 1; // deletion cost
          int insertion = LevDistance[i + 1, j + 0] + 1; // insertion cost
          int substitution = LevDistance[i + 0, j + 0] + cost; // substitution cost
          int val = ((deletion < insertion) ? ((deletion < substitution) ? deletion : substitution) : ((insertion < substitution) ? insertion : substitution));
          LevDistance[i + 1, j + 1] = val;
        }
      }

      if (!s_incomplete) {
        return LevDistance[n, m];
      } else {
        // Takes the smallest distance between all of s and any prefix of t, including the empty
        // prefix, which costs n.
        int min = LevDistance[n, 0];
        for (int j = 1; j <= m; j++) {
          int val = LevDistance[n, j];
          if (val < min) {
            min = val;
          }
        }
        return min;
      }
    }

    /// <summary>
    /// Calculates the Damerau-Levenshtein distance between two strings of characters.
    /// <para>
    /// The Damerau-Levenshtein distance (also called it restricted edit distance) is 
    /// the minimum number of operations (deletion, insertion, substitution and transposition) 
    /// that are required to transform one character array into the other.
    /// </para><para>
    /// Calculates the "incomplete Damerau-Levenshtein distance", when argument s_incomplete is enabled
    /// the function finishes when t is a substring of s (string t is complete, but string s is incomplete).
    /// </para><para>
    /// Based on the classic dynamic programming algorithm but
    /// modified it to support incomplete distances.
    /// </para><para>
    /// Example:
    /// s = "String 1"
    /// t = "String 2"
    /// Damerau-Levenshtein distance("String 1"/"String 2") == 1
    /// Damerau-Levenshtein distance("String 1"/"1") == 7
    /// Damerau-Levenshtein distance("String 1"/"1", true) == 0
    /// Damerau-Levenshtein distance("String 1"/"2", true) == 1
    /// </para>
    /// </summary>
    public static int DLD2(this string s, string t, bool s_incomplete = false) {
      if (s == null) {
        throw new ArgumentNullException("s");
      }
      if (t == null) {
        throw new ArgumentNullException("t");
      }

      // Clear, basic, conditions
      int n = s.Length; // length of s
      int m = t.Length; // length of t
      if (n == 0 || m == 0) {
        return n | m;
      }

      // Create an array of int's.
      // Step 1
      int[,] LevDistance = new int[n + 1, m + 1];

      // Step 2
      for (int i = 0; i <= n; LevDistance[i, 0] = i++) {
        ;
      }

      for (int j = 0; j <= m; LevDistance[0, j] = j++) {
        ;
      }

      // Step 3
      for (int i = 0; i < n; i++) {
        // Step 4
        for (int j = 0; j < m; j++) {
          // Step 5
          int cost = (s[i] == t[j]) ? 0 : 1;

          int val = System.Math.Min(System.Math.Min(LevDistance[i, j + 1] + 1, LevDistance[i + 1, j] + 1), LevDistance[i, j] + cost);
          if (0 < i && 0 < j) {
            // Custom code added for Damerau-Levenshtein distance
            int transposition = LevDistance[i - 1, j - 1] + 1;
            // Two adjacent characters appear swapped, so one transposition from two cells back can
            // beat the three-step result.
            if (s[i - 1] == t[j] && s[i] == t[j - 1] && transposition < val) { // Step 7
              val = transposition;
            }
          }

          // Step 6
          LevDistance[i + 1, j + 1] = val;
        }
      }

      if (!s_incomplete) {
        return LevDistance[n, m];
      } else {
        int min = LevDistance[n, 0];
        for (int j = 1; j <= m; j++) {
          int val = LevDistance[n, j];
          if (val < min) {
            min = val;
          }
        }
        return min;
      }
    }

    #region Faster string distance calculation
    static void Swap<T>(ref T arg1, ref T arg2) {
      T temp = arg1;
      arg1 = arg2;
      arg2 = temp;
    }

    public static int DLD(string source, string target, int threshold = 16) {
      int n = source.Length;
      int m = target.Length;

      int lengthDiff = Math.Abs(n - m);

      // Any alignment needs at least this many insertions or deletions, so the limit is already
      // exceeded. int.MaxValue signals that case.
      if (lengthDiff > threshold) {
        return int.MaxValue;
      }

      // Keeps source as the shorter string, so each row has min(n, m) + 1 cells.
      if (n > m) {
        Swap(ref target, ref source);
        Swap(ref n, ref m);
      }

      int sourceLength = n;
      int targetLength = m;

      var row = new int[sourceLength + 1];
      var temp0 = new int[sourceLength + 1];
      var temp2 = new int[sourceLength + 1];

      for (int i = 0; i <= sourceLength; ++i) {
        row[i] = i;
      }

      int targetIndex = 0;
      int sourceIndex = 0;
      // Trails j by two, as sourceIndex trails j by one and targetIndex trails i by one.
      int temp2Index = -1;
      for (int i = 1; i <= targetLength; ++i) {
        // Rotates the rows without allocating: temp0 becomes the previous row and temp2 the one
        // before it.
        var tmp = temp2;
        temp2 = temp0;
        temp0 = row;
        row = tmp;
        int currentRowMin = i;

        row[0] = i;

        sourceIndex = 0;
        temp2Index = -1;
        for (int j = 1; j <= sourceLength; ++j) {
          int cost = (source[sourceIndex] != target[targetIndex]) ? 1 : 0;

          int del = row[sourceIndex] + 1;
          int ins = temp0[j] + 1;
          int sub = temp0[sourceIndex] + cost;
          int min = (del > ins) ? (ins > sub ? sub : ins) : (del > sub) ? sub : del;
          // Damerau-Levenshtein
          if (j > 1 && i > 1) {
            if (source[temp2Index] == target[targetIndex] && source[sourceIndex] == target[i - 2]) {
              // For a real swap the two characters differ, so cost is 1 and the transposition
              // counts as one edit.
              min = Math.Min(min, temp2[temp2Index] + cost);
            }
          }

          row[j] = min;
          if (min < currentRowMin) {
            currentRowMin = min;
          }

          sourceIndex += 1;
          temp2Index += 1;
        }
        targetIndex += 1;

        // No later row can drop below this row's smallest value, so the final distance would also
        // exceed the limit.
        if (currentRowMin > threshold) {
          return int.MaxValue;
        }
      }

      int result = row[sourceLength];
      return result <= threshold ? result : int.MaxValue;
    }

    /// <summary>
    /// Built once on first use. Entries are lowercased to match the lowercased words they are
    /// checked against.
    /// </summary>
    internal static readonly Lazy<HashSet<String>> _skip = new Lazy<HashSet<string>>(() => {
      return new HashSet<string>(ArcGIS.Desktop.Internal.GeoProcessing.LocalResources.GpResources.tool_search_ignore.ToLower().Split(','));
    });


    /// <summary>
    /// Returns the smallest distance between any pair of kept words plus the difference in kept
    /// word counts. For "buffer analysis" and "buffer", with no word skipped, this is 0 + 1 = 1.
    /// </summary>
    public static int words(string A, string B) {
      var AW = A.ToLower().Split(' ').Where(it => !_skip.Value.Contains(it)).ToArray();
      var BW = B.ToLower().Split(' ').Where(it => !_skip.Value.Contains(it)).ToArray();
      // if most of the words are the same, give a max distance that is still useful
      int max = Math.Max(A.Length, B.Length);
      int lengthdiff = Math.Abs(AW.Length - BW.Length);
      foreach (var a in AW) {
        foreach (var b in BW) {
          var dist = DLD(a, b);
          // DLD returns int.MaxValue past its limit, but max never exceeds its start, so the sum
          // below cannot overflow.
          max = Math.Min(max, dist);
        }
      }
      return max + lengthdiff;
    }

    #endregion
  }
}
