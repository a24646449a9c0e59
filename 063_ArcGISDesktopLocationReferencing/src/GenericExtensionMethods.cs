using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Framework.Dialogs;

namespace ArcGIS.Desktop.LocationReferencing
{
  internal static class GenericExtensionMethods
  {
    /// <summary>Disposes the object when it is disposable (a dialog's view model once its dialog closes); null or not, nothing else.</summary>
    public static void SafeDispose(this object obj)
    {
      (obj as IDisposable)?.Dispose();
    }

    #region IEnumerables

    /// <summary>
    /// turns the item into an IEnumerable containing only that item
    /// </summary>
    public static IEnumerable<T> Yield<T>(this T item)
    {
      yield return item;
    }

    #region IReadOnlyDictionary extensions

    /// <summary>
    /// Gets the value for the specified key from the given dictionary or the default value if it's not found.
    /// </summary>
    public static V GetValueOrDefault<K, V>(this IReadOnlyDictionary<K, V> dic, K key, V defaultVal = default(V))
    {
      V val = defaultVal;
      // On a miss, TryGetValue resets val to default(V), so the ternary is what makes defaultVal
      // come back. A null dictionary also gives defaultVal.
      bool contained = dic != null && dic.TryGetValue(key, out val);

      return contained ? val : defaultVal;
    }

    /// <summary>
    /// Gets the value for the specified key from the given dictionary or the default value if it's not found. If it is found, applies the given function to the value.
    /// </summary>
    public static Y GetValueOrDefault<K, V, Y>(this IReadOnlyDictionary<K, V> dic, K key, Func<V, Y> func, Y defaultVal = default(Y))
    {
      V val = default(V);
      bool contained = dic != null && dic.TryGetValue(key, out val);

      // func runs only when the key exists, even if the stored value is null. On a miss or a null
      // dictionary, defaultVal is returned without calling func.
      return contained ? func(val) : defaultVal;
    }

    #endregion

    #region Sorting Collections

    public static void InPlaceSort<TSource, TKey>(this Collection<TSource> source, Func<TSource, TKey> keySelector, IComparer<TKey> comparer)
    {
      // OrderBy is stable, so equal keys keep their order. The same collection instance is
      // refilled, so an ObservableCollection raises a reset followed by one add per item.
      var sortedList = source.OrderBy(keySelector, comparer).ToList();
      source.Clear();
      foreach (var item in sortedList)
        source.Add(item);
    }

    public static void InPlaceSort<TSource, TKey>(this List<TSource> source, Func<TSource, TKey> keySelector, IComparer<TKey> comparer)
    {
      var sortedList = source.OrderBy(keySelector, comparer).ToList();
      source.Clear();
      foreach (var item in sortedList)
        source.Add(item);
    }

    public static void InPlaceSort<TSource, TKey>(this Collection<TSource> source, Func<TSource, bool> where, Func<TSource, TKey> keySelector, IComparer<TKey> comparer)
    {
      // Items that fail where are dropped from the collection, not only left out of the sort.
      var sortedList = source.Where(where).OrderBy(keySelector, comparer).ToList();
      source.Clear();
      foreach (var item in sortedList)
        source.Add(item);
    }

    #endregion Sorting Collections

    #region Tying together collections

    public static IEnumerable<Tuple<X, Y>> Tie<X, Y>(IEnumerable<X> xs, IEnumerable<Y> ys)
    {
      if (xs == null || ys == null)
        yield break;

      var xarray = xs.ToArray();
      var yarray = ys.ToArray();

      // Lengths 3 and 4 give an empty sequence, not three pairs. Both inputs are fully read on the
      // first enumeration, because this is a lazy iterator.
      if (xarray.Length != yarray.Length)
        yield break;

      for (int i = 0; i < xarray.Length; i++)
        yield return Tuple.Create(xarray[i], yarray[i]);
    }

    #endregion Tying together collections

    #region Misc.

    public static Dictionary<K, V> Clone<K, V>(this Dictionary<K, V> orig)
    {
      // A shallow copy: values are shared with orig, and this constructor uses the default key
      // comparer.
      if (orig != null)
        return new Dictionary<K, V>(orig);
      return new Dictionary<K, V>();
    }

    #endregion

    #endregion IEnumerables

    #region IEnumerable Emptiness Extension Methods

    //shorter version than descriptive enough version "Any(test)" using Contains
    public static bool Contains<T>(this IEnumerable<T> items,  Func<T, bool> test)
    {
      // A null sequence gives false.
      return Safe(items).Any(test);
    }

    //Returns a reference to the given list if list is not null. Otherwise, returns a reference to a new empty list, thereby avoiding having calling code have to perform a null check every time before looping though the given list.
    public static IEnumerable<T> Safe<T>(this IEnumerable<T> list)
    {
      return list ?? Enumerable.Empty<T>();
    }

    /// <summary>
    /// Returns all the items from a list that are not null. 
    /// </summary>
    public static IEnumerable<T> SkipDefault<T>(this IEnumerable<T> items) where T : class
    {
      return items == null ? Enumerable.Empty<T>() : items.Where(item => item != null);
    }

    /// <summary>
    /// Returns whether the given IEnumerable is empty. A null list is not considered empty.
    /// </summary>
    public static bool IsEmpty<T>(this IEnumerable<T> list)
    {
      // A null sequence counts as not empty.
      return list == null ? false : !list.Any();
    }

    /// <summary>
    /// For a null argument, this overload returns true and the IEnumerable one returns false. Which
    /// one runs depends on the static type, so a null List&lt;T&gt; counts as empty.
    /// </summary>
    public static bool IsEmpty<T>(this ICollection<T> collection)
    {
      return (collection == null || collection.Count == 0);
    }

    /// <summary>True when the collection holds at least one item (a null one holds none).</summary>
    public static bool IsNotEmpty<T>(this ICollection<T> collection)
    {
      return !collection.IsEmpty();
    }

    public static bool IsSingle<T>(this IEnumerable<T> list)
    {
      int count = 0;
      foreach (var item in list.Safe())
      {
        count++;
        // Enumeration stops at the second item, so long or lazy sequences are not fully read.
        if (count > 1)
          return false;
      }
      return count == 1;
    }

    public static bool IsMultiple<T>(this IEnumerable<T> list)
    {
      int count = 0;
      foreach (var item in list.Safe())
      {
        count++;
        if (count > 1)
          return true;
      }
      return false;
    }

    /// <summary>
    /// Returns default(T) for zero items or for more than one. A single default-valued item can't
    /// be told apart from those cases.
    /// </summary>
    public static T HighlanderOrDefault<T>(this IEnumerable<T> source)
    {
      T foundItem = default(T);
      if (source == null)
        return foundItem;
      var firstItemFound = true;
      foreach (T cur in source)
      {
        if(!firstItemFound)
          return default(T);
        foundItem = cur;
        firstItemFound = false;
      }
      return foundItem;
    }

    public static T HighlanderOrDefault<T>(this IEnumerable<T> source, Func<T, bool> predicate)
    {
      T foundItem = default(T);
      if (source == null)
        return foundItem;
      var firstItemFound = true;
      foreach (T cur in source.Where(predicate))
      {
        if (!firstItemFound)
          return default(T);
        foundItem = cur;
        firstItemFound = false;
      }
      return foundItem;
    }
    public static T ConsistentOrDefault<T>(this IEnumerable<T> source)
    {
      if (source == null)
        return default(T);
      // The source is enumerated twice, once for the first item and again from the second. Empty
      // gives default(T). Any item that is not Equal to the first gives default(T).
      var first = source.FirstOrDefault();
      foreach (var cur in source.Skip(1))
      {
        if (!object.Equals(first, cur))
          return default(T);
      }
      return first;
    }

    /// <summary>
    /// If this list is null or empty will return a list containing the given item
    /// </summary>
    public static IEnumerable<T> AddIfEmpty<T>(this IEnumerable<T> source, T item)
    {
      // The null check is needed because IsEmpty(IEnumerable) returns false for null. Both null
      // and empty give a single-item sequence.
      return (source == null || source.IsEmpty()) ? item.Yield() : source;
    }

    /// <summary>
    /// Converts this collection to an observable collection
    /// </summary>
    public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source)
    {
      if (source == null)
        return new ObservableCollection<T>();
      return new ObservableCollection<T>(source);
    }

    /// <summary>
    /// Converts this collection to a bulk observable collection
    /// </summary>
    public static ObservableCollection<T> ToBulkObservableCollection<T>(this IEnumerable<T> source)
    {
      if (source == null)
        return new ArcGIS.Desktop.Internal.Framework.Utilities.BulkObservableCollection<T>();
      return new ArcGIS.Desktop.Internal.Framework.Utilities.BulkObservableCollection<T>(source);
    }

    public static ISet<T> ToHashSet<T>(this IEnumerable<T> source)
    {
      if (source == null)
        return new HashSet<T>();

      // An existing HashSet is returned as the same instance, with its comparer. Changing the
      // result also changes the source.
      var arr = source as HashSet<T>;
      return arr ?? new HashSet<T>(source);
    }

    public static ISet<T> ToSortedSet<T>(this IEnumerable<T> source)
    {
      if (source == null)
        return new SortedSet<T>();

      // Duplicates collapse, and T must be comparable by the default comparer.
      return new SortedSet<T>(source);
    }

    #endregion IEnumerable Emptiness Extension Methods

    #region Get the name of the property from its expression

    /// <summary>
    /// Gets the name of the property from the lambda expression. Useful for raising property change events. For example:
    /// Point _selectedPoint;
    /// public Point SelectedPoint { ... }
    /// Calling NotifyPropertyChanged(GetPropertyName(() => SelectedPoint)) will return the name of the property i.e. "SelectedPoint".
    /// See http://stackoverflow.com/questions/2820144/what-causing-extension-method-to-be-unknown-within-same-namespace
    /// for an explanation of why this method must not be eligible for extension method invocation.
    /// This is a hack because you cannot box a static class into an instance, therefore when
    /// invoked as an extension method the expression is treated as an object type.
    /// </summary>
    internal static string GetPropertyName<T>(this Expression<Func<T>> expression)
    {
      return GetPropertyName((LambdaExpression)expression);
    }
    internal static string GetPropertyName<X,Y>(Expression<Func<X,Y>> expression)
    {
      return GetPropertyName((LambdaExpression)expression);
    }
    internal static string GetPropertyName(LambdaExpression lambda)
    {
      MemberExpression memberExpression;
      // A Convert node wraps the member when a value-type property is boxed to the lambda's return
      // type, for example an int property in a Func<object>. A body that is not a member access
      // throws InvalidCastException.
      if (lambda.Body is UnaryExpression)
      {
        var unaryExpression = lambda.Body as UnaryExpression;
        memberExpression = (MemberExpression)unaryExpression.Operand;
      }
      else
      {
        memberExpression = (MemberExpression)lambda.Body;
      }

      return memberExpression.Member.Name;
    }

    #endregion Get the name of the property from its expression

    #region String Extensions

    public static string EscapeSingleQuotes(this string str)
    {
      if (string.IsNullOrEmpty(str))
        return str;

      // Doubles each quote so the value can sit inside a quoted SQL literal: O'Brien becomes
      // O''Brien.
      if (str.Contains("'"))
        return str.Replace("'", "''");

      return str;

    }

    /// <summary>
    /// Wraps this object in single quotes.
    /// This is useful for creating SQL clauses.
    /// </summary>
    /// <param name="enquote"> false skips the enquoting (default is true)  </param>
    public static string Enquote(this string str , bool enquote = true)
    {
      // Does not escape anything, so escape quotes first. A null string becomes two quotes.
      return enquote ? "'" + str + "'" : str;
    }
    public static void Swap<T>(ref T a, ref T b)
    {
      T tmp = a;
      a = b;
      b = tmp;
    }

    public static string StripOwnerInfo(this string fullyQualifiedName)
    {
      if (!string.IsNullOrEmpty(fullyQualifiedName))
      {
        // Keeps the text after the last dot: "db.owner.table" gives "table", and a name without a
        // dot is unchanged.
        var idx = fullyQualifiedName.LastIndexOf('.');
        if (idx > -1)
          return fullyQualifiedName.Substring(idx + 1);
      }
      return fullyQualifiedName;
    }

    /// <summary>
    /// Runs the given function on the queued task.
    /// </summary>
    public static Task StartNew(Func<Task> f)
    {
      return QueuedTask.Run(f);
    }

    #endregion String Extensions

    #region Byte Extension

    /// <summary>
    /// Copies the characters of the string into a byte array without any encoding.
    /// </summary>
    public static byte[] GetBytes(this string str)
    {
      // Raw UTF-16 code units, two bytes per char: "AB" becomes 4 bytes. GetString reverses this
      // exactly.
      var bytes = new byte[str.Length * sizeof(char)];
      Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
      return bytes;
    }


    public static string GetString(this byte[] bytes)
    {
      // Expects an even byte count, as GetBytes produces.
      var chars = new char[bytes.Length / sizeof(char)];
      Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
      return new string(chars);
    }

    #endregion

    #region Double Extensions

    private static readonly Regex _zerosAtEnd = new Regex("0+$");

    /// <summary>
    /// Returns true if the value is either NaN or Infinity.
    /// </summary>
    public static bool IsNaNOrInfinity(this double obj)
    {
      return double.IsNaN(obj) || double.IsInfinity(obj);
    }

    /// <summary>
    /// Template to incorporate logic about when a value is null or DBNull
    /// </summary>
    public static bool IsNullOrDbNull(this object value)
    {
      return (value == null || value == DBNull.Value) ? true : false;
    }

    public static double Round(this double d, int numDigits, MidpointRounding mode= MidpointRounding.ToEven)
    {
      // NaN and infinity pass through unchanged.
      if (IsNaNOrInfinity(d))
        return d;
      var r = Math.Round(d, numDigits, mode);
      // Example: Round(-0.0004, 3) gives -0. Because -0 == 0 is true, the literal 0 is returned
      // instead.
      return (r == 0) ? 0 : r; // to get around weird zero values with 7f. ie -0 != 0
    }

    /// <summary>
    ///   This is a useful method for outputting double values to strings in a locale-independent way 
    ///   when no Formatting provider is required.  Primarily useful for string-based network and parameter passing, or in
    ///   content that must be parsed by code (as with Xml or GP parameters).
    ///   200.5 -> "200.5"
    /// double.ToString uses CurrentCulture for GP client/server parameters, and breaks as is.
    /// If you need rounding, consider using StringFormatter, which can also format and fill with zero to a given # decimals.
    /// </summary>
    /// <param name="value"> The value to convert. </param>
    /// <returns> A culture-independent string representation of the double value. </returns>
    public static string ToInvariantString(this double value)
    {
      return value.ToString(NumberFormatInfo.InvariantInfo);
    }

    /// <summary>
    /// This is a useful method for outputting double values to strings in a locale-independent and non-scientific notiation. Use this method only in cases where
    /// the number of decimal digits is not determined, otherwise repeatedly use StringFormatter instance.
    /// </summary>
    /// <param name="value"> The value to convert. </param>
    /// <param name="digits"> The number of decimal digits </param>
    /// <param name="formatInfo"> If null passed InvariantInfo will be used </param>
    /// <returns> A culture-independent string representation of the double value. </returns>
    public static string ToFixedPointString(this double value, int digits, NumberFormatInfo formatInfo)
    {
      var local = formatInfo;
      if (formatInfo == null)
        local = NumberFormatInfo.InvariantInfo;

      // A negative digit count is clamped to 0, because a negative count is not a valid "F"
      // format.
      if (digits < 0)
        digits = 0;

      var ret = value.ToString("F" + digits.ToString(), local);
      // Trailing zeros are stripped only when a decimal separator is present, so 100 with 0 digits
      // stays "100" and does not become "1". Example: 2.5 with 3 digits gives "2.500", then "2.5".
      if (ret.Contains(local.NumberDecimalSeparator))
      {
        ret = _zerosAtEnd.Replace(ret, "");
        if (ret.EndsWith(local.NumberDecimalSeparator))
        {
          ret = ret.Substring(0, ret.Length -
              local.NumberDecimalSeparator.Length);
          // Fixed-point formatting keeps the sign of values that round to zero: -0.0001 with 2
          // digits gives "-0.00", then "-0", then "0".
          if (string.Equals(ret, "-0", StringComparison.InvariantCulture))
            ret = "0";
        }
      }

      return ret;

    }

    /// <summary>
    /// This is a useful method for outputting double values to strings in non-scientific notiation, using the current culture.
    /// </summary>
    /// <param name="value"> The value to convert. </param>
    /// <returns> A non-scientific string representation of the double value. </returns>
    public static string ToNonScientificString(this double value)
    {
      return value.ToString("0." + new string('#', 339));
    }

    #endregion

    #region LRS

    #region DateTime Extensions

    #region Range Overlaps

    /// <summary>
    /// The times are inclusive (ie [start, end] ) while the dates are exclusive (ie [start, end)
    /// </summary>
    public static bool TimeSpansOverlap(DateTime? dt11, DateTime? dt12, DateTime? dt21, DateTime? dt22)
    {
      // A null start is open back to the earliest possible time and a null end is open forward to
      // the latest. This keeps an unbounded range overlapping every other range.
      if (dt11 == null)
        dt11 = DateTime.MinValue;
      if (dt12 == null)
        dt12 = DateTime.MaxValue;
      if (dt21 == null)
        dt21 = DateTime.MinValue;
      if (dt22 == null)
        dt22 = DateTime.MaxValue;
 
      // Ranges given end-first are swapped, so argument order within a pair doesn't matter.
      if (dt11 > dt12)
        Swap(ref dt11, ref dt12);
      if (dt21 > dt22)
        Swap(ref dt21, ref dt22);

      // if they are equal the first time span ends right before the second one starts, so they don't overlap.
      if (dt12 > dt21)
      {
        // Half-open ranges overlap exactly when each one starts before the other ends. First [T1,
        // T2) and second [T2, T3) share only T2 and give false.
        return dt11 < dt22;
      }
      return false;
    }

    public static int CompareFromDates(DateTime? fromDate1, DateTime? fromDate2)
    {
      // A null from-date sorts as the earliest, equal to DateTime.MinValue.
      if (fromDate1 == null)
        fromDate1 = DateTime.MinValue;
      if (fromDate2 == null)
        fromDate2 = DateTime.MinValue;
      if (fromDate1 > fromDate2)
        return 1;
      if (fromDate1 == fromDate2)
        return 0;

      return -1;
    }

    public static int CompareToDates(DateTime? toDate1, DateTime? toDate2)
    {
      // A null to-date means open-ended and sorts as the latest, equal to DateTime.MaxValue.
      if (toDate1 == null)
        toDate1 = DateTime.MaxValue;
      if (toDate2 == null)
        toDate2 = DateTime.MaxValue;
      if (toDate1 > toDate2)
        return 1;
      if (toDate1 == toDate2)
        return 0;

      return -1;
    }

    #endregion Range Overlaps
    #endregion DateTime Extensions

    #region Route Extensions

    /// <summary>
    /// Tests if M1 and M2 values are with in tolerance and not NaN/Infinity.
    /// </summary>
    public static bool IsWithinTolerance(this double m1, double m2, double tolerance)
    {
        // NaN or infinite inputs always give false rather than comparing, so two NaN measures
        // never count as equal.
        if(m1.IsNaNOrInfinity() || m2.IsNaNOrInfinity() || tolerance.IsNaNOrInfinity())
            return false;
        return Math.Abs(m1 - m2) <= tolerance;
    }

    /// <param name="m">the m-value to test</param>
    /// <param name="range">the range</param>
    /// <param name="mTolerance">the measure-precision tolerance</param>
    public static bool AtOrBetween(Tuple<double, double> range, double m, double mTolerance)
    {
      // Always compares as a non-reversed route, so Item1 must be the lower measure. Range (0, 10)
      // with tolerance 0.01 accepts m from -0.01 to 10.01.
      return AtOrAfter(m, range.Item1, mTolerance, false) && AtOrBefore(m, range.Item2, mTolerance, false);
    }

    /// <returns>true if M1 is equal to or behind M2 along the given Route (true if M1 is before M2 for a reversed Route)</returns>
    public static bool AtOrBefore(double m1, double m2, double mTolerance, bool isRouteReversed)
    {
      return MaybeAtOrBefore(m1, m2, mTolerance, false, isRouteReversed);
    }

    /// <returns>true if M1 is equal to or ahead of M2 along the given Route (true if M1 is behind M2 for a reversed Route)</returns>
    public static bool AtOrAfter(double m1, double m2, double mTolerance, bool isRouteReversed)
    {
      return MaybeAtOrAfter(m1, m2, mTolerance, false, isRouteReversed);
    }

    /// <param name="excludeAt">true if M1 should exclude being equal to M2</param>
    /// <returns>true if M1 is behind M2 along the given Route (or before/equal to or before M2 if <paramref name="excludeAt"/>)</returns>
    public static bool MaybeAtOrBefore(double m1, double m2, double mTolerance, bool excludeAt, bool isRouteReversed)
    {
      // A negative tolerance is treated like its absolute value. Not reversed, m2 = 10 and
      // tolerance 0.001: m1 = 10.0005 counts as at or before, but with excludeAt m1 has to be
      // below 9.999. A NaN m1 or m2 makes every comparison here false.
      mTolerance = Math.Abs(mTolerance);
      if (isRouteReversed)
      {
        // On a reversed route, measures decrease along the route, so "before" means a larger
        // measure and the inequalities flip.
        return excludeAt ? m1 > m2 + mTolerance : m1 >= m2 - mTolerance;
      }
      else
      {
        return excludeAt ? m1 < m2 - mTolerance : m1 <= m2 + mTolerance;
      }
    }

    /// <param name="excludeAt">true if M1 should exclude being equal to M2</param>
    /// <returns>true if M1 is ahead of M2 along the given Route (or after/equal to or after M2 if <paramref name="excludeAt"/>)</returns>
    public static bool MaybeAtOrAfter(double m1, double m2, double mTolerance, bool excludeAt, bool isRouteReversed)
    {
      // Mirror of MaybeAtOrBefore: with the same inputs and excludeAt false, m1 = 9.9995 still
      // counts as at or after m2 = 10.
      mTolerance = Math.Abs(mTolerance);
      if (isRouteReversed)
      {
        // On a reversed route, "after" means a smaller measure.
        return excludeAt ? m1 < m2 - mTolerance : m1 <= m2 + mTolerance;
      }
      else
      {
        return excludeAt ? m1 > m2 + mTolerance : m1 >= m2 - mTolerance;
      }
    }

    #endregion Route Extensions

    #endregion LRS

    #region Safe Value Getters

    /// <summary>
    /// Converts an nullable object to a double. If the object is null, DBNull.Value, or cannot be parsed, Double.NaN will be returned.
    /// </summary>
    public static double ToDouble(this object value)
    {
      if (value == null || value == DBNull.Value)
        return Double.NaN;

      if(value is double)
        return (double)value;

      if (value is float)
        return Convert.ToDouble(value);

      double val;
      // Other numeric types go through their string form and the current culture. An int 5 becomes
      // 5.0.
      if (double.TryParse(value.ToString(), out val))
        return val;

      return Double.NaN;
    }

    /// <summary>
    /// Converts an nullable object to a float. If the object is null, DBNull.Value, or cannot be parsed, Single.NaN will be returned.
    /// </summary>
    public static float ToFloat(this object value)
    {
      if (value == null || value == DBNull.Value)
        return Single.NaN;

      if (value is float)
        return (float)value;
   
      float val;
      if (float.TryParse(value.ToString(), out val))
        return val;

      return Single.NaN;
    }

    /// <summary>
    /// Converts an nullable object to a int. If the object is null, DBNull.Value, or cannot be parsed, Int32.MinValue will be returned.
    /// </summary>
    public static int ToInt(this object value)
    {
      if (value == null || value == DBNull.Value)
        return Int32.MinValue;
      
      if (value is Int32)
        return (Int32)value;
      if (value is Int16)
        return Convert.ToInt32(value);
      
      Int32 val;
      // A long or double that isn't a whole Int32 fails to parse: 3.0 gives 3, but 3.5 gives the
      // sentinel.
      if (Int32.TryParse(value.ToString(), out val))
        return val;

      // A real Int32.MinValue can't be told apart from a failed conversion.
      return Int32.MinValue;
    }

    /// <summary>
    /// Converts an nullable object to a long. If the object is null, DBNull.Value, or cannot be parsed, Int64.MinValue will be returned.
    /// </summary>
    public static long ToLong(this object value)
    {
      if (value == null || value == DBNull.Value)
        return Int64.MinValue;

      if (value is Int64)
        return (Int64)value;

      if (value is Int16 || value is Int32)
        return Convert.ToInt64(value);

      Int64 val;
      if (Int64.TryParse(value.ToString(), out val))
        return val;

      return Int64.MinValue;
    }

    /// <summary>
    /// Converts an nullable object to a guid. If the object is null, DBNull.Value, or cannot be parsed, Guid.Empty will be returned.
    /// </summary>
    public static Guid ToGuid(this object value)
    {
      var guid = Guid.Empty;
      if (value == null || value == DBNull.Value)
        return guid;

      // A failed parse leaves Guid.Empty in guid.
      Guid.TryParse(value.ToString(), out guid);

      return guid;
    }

    /// <summary>
    /// Converts an nullable object to a DateTime. If the object is null, DBNull.Value, or cannot be parsed, DateTime.MinValue will be returned.
    /// </summary>
    public static DateTime ToDateTime(this object value)
    {
      if (value == null || value == DBNull.Value)
        return DateTime.MinValue;

      if (value is DateTime)
        return (DateTime)value;

      DateTime val;
      if (DateTime.TryParse(value.ToString(), out val))
        return val;

      return DateTime.MinValue;
    }

    /// <summary>
    /// Converts an nullable object to a nullable int. If the object is null, DBNull.Value, or cannot be parsed, null will be returned.
    /// </summary>
    public static int? ToNullableInt(this object value)
    {
      if (value == null || value == DBNull.Value)
        return null;

      if (value is int)
        return (int)value;

      if (value is short)
        return Convert.ToInt32(value);

      int val;
      if (int.TryParse(value.ToString(), out val))
        return val;

      return null;
    }

    public static long? ToNullableLong(this object value)
    {
      if (value == null || value == DBNull.Value)
        return null;

      if (value is long)
        return (long)value;

      if (value is short || value is int)
        return Convert.ToInt64(value);

      long val;
      if (long.TryParse(value.ToString(), out val))
        return val;

      return null;
    }

    /// <summary>
    /// Converts an nullable object to a nullable double. If the object is null, DBNull.Value, or cannot be parsed, null will be returned.
    /// </summary>
    public static double? ToNullableDouble(this object value)
    {
      if (value == null || value == DBNull.Value)
        return null;

      if (value is double)
        return (double)value;

      if (value is float)
        return Convert.ToDouble(value);

      double val;
      if (double.TryParse(value.ToString(), NumberStyles.Float, CultureInfo.CurrentCulture, out val))
        return val;

      return null;
    }

    /// <summary>
    /// this is temporary!!! this is for creating measures on the fly from user input for things like events
    /// </summary>
    public static double? ToNullableDouble(this string value, bool stationSeriesFormat)
    {
      // A null string passes through as null, because the object overload returns null for it.
      var val = value.ToNullableDouble();

      if( !string.IsNullOrEmpty(value) && val == null && stationSeriesFormat)
      {
        // Station notation such as "12+34.5" becomes 1234.5. This is only tried after the plain
        // parse fails, with exactly one '+' that comes before the decimal separator. Without a
        // separator the index is -1, so "12+34" stays null.
        var count = value.Count(s => s == '+');

        var plusIndex = value.IndexOf("+");
        var decIndex = value.IndexOf(GlobalizationHelper.GetNumberDecimalSeparator());
        if (plusIndex >= 0 && plusIndex < decIndex && count == 1)
          val = value.Remove(plusIndex, 1).ToNullableDouble();
      }

      return val;
    }

    /// <summary>
    /// Parses a measure as entered, plain or in station notation ("12+34.5" is 1234.5); false (and
    /// NaN) when it is neither.
    /// </summary>
    public static bool TryParseStation(this string value, out double result)
    {
      var parsed = value.ToNullableDouble(true);
      result = parsed ?? double.NaN;
      return parsed.HasValue;
    }

    /// <summary>
    /// Converts an nullable object to a nullable DateTime. If the object is null, DBNull.Value, or cannot be parsed, null will be returned.
    /// </summary>
    public static DateTime? ToNullableDateTime(this object value)
    {
      if (value == null || value == DBNull.Value)
        return null;

      if (value is DateTime)
        return (DateTime)value;

      DateTime val;
      if (DateTime.TryParse(value.ToString(), out val))
        return val;

      return null;
    }

    /// <summary>
    /// This method is specific for geodatabase data. In geodatabase, DateTime is stored as a double value.
    /// </summary>
    /// <param name="value"> double value received from Geodatabase </param>
    /// <returns> DateTime </returns>
    public static DateTime? ToNullableDateTime(this double value)
    {
      // 0 means no value. Other values are OLE Automation dates, and an out-of-range value makes
      // FromOADate throw.
      if (value == 0)
        return null;

      return DateTime.FromOADate(value);
    }

    /// <summary>
    /// Converts an nullable object to a nullable guid. If the object is null, DBNull.Value, or cannot be parsed, null will be returned.
    /// </summary>
    public static Guid? ToNullableGuid(this object value)
    {
      if (value == null || value == DBNull.Value)
        return null;

      Guid val;
      if (Guid.TryParse(value.ToString(), out val))
        return val;

      return null;
    }

    public static string ToBracketedUpperCaseString(this Guid? guid)
    {
      // "B" format gives the braced 32-digit form, upper-cased so string comparisons don't depend
      // on case.
      return guid.HasValue ? guid.Value.ToString("B").ToUpper() : null;
    }

    public static string ToBracketedUpperCaseString(this Guid guid)
    {
      return guid.ToString("B").ToUpper();
    }

    /// <summary>
    /// Actucally not a nullable value but a convenience method to handler DBNull.Value conversion
    /// </summary>
    public static string ToNullableString(this object value)
    {
      if (value == null || value == DBNull.Value)
        return null;
      return value.ToString();
    }

    #endregion Safe Value Getters

    #region misc

    /// <summary>
    /// This function is created to remove sub seconds due to rounding error in Postgres database
    /// </summary>
    public static DateTime Round(this System.DateTime dateTime)
    {
      // Truncates rather than rounds: 12.7 seconds becomes 12. Kind is kept.
      TimeSpan d = new TimeSpan(dateTime.Ticks%TimeSpan.TicksPerSecond);
      dateTime = dateTime.Add(-d);
      return dateTime;
    }

    /// <summary>
    /// Can be used to show GUIDs in whatever representation is currently being used. Can head off bugs where
    /// GUIDs are treated as cased sensitive strings vs coerced into a type where equality logic is different.
    /// some GUID representations ie "D" have no braces
    /// see http://msdn.microsoft.com/en-us/library/97af8hh4(VS.85).aspx
    /// </summary>
    public static string AsCommaSeparatedString<T>(this IEnumerable<T> list, bool isStringType, bool isEscapeSingleQuotes = true)
    {
      if (list == null)
        return "";

      //if the field type is guid, we need to wrap single quotes around each guid.
      bool isGuidType = typeof(T) == typeof(Guid) || typeof(T) == typeof(Guid?);
      var optSb = new StringBuilder();
      foreach (var item in list)
      {
        // Guids always use the braced upper-case form, quoted only when isStringType is set.
        if (isGuidType)
          optSb.Append(ToBracketedUpperCaseString(item.ToNullableGuid()).Enquote(isStringType)).Append(',');
        else if (item != null)
        {
          string fieldValue = item.ToString();

          //In the case of text fields with substitution values, we need to escape the
          //substituted string. The source table might have been corrupted with data with apostrophe's (ie  A' S) at the time they were imported.

          //Examples from manifest.gdb -- non laundered or laundered:
          //'Random", "Substitutions"
          //'Buzzati', 'Buzzati'

          //It is a bad assumption that the end developer knows if they have substitued values
          //with apostrophes in them in their source data.
          //It would be great to have an isSubstituted property of a field accessible from the GIS table, but it is not the case

          if (isStringType && isEscapeSingleQuotes)
            fieldValue = fieldValue.EscapeSingleQuotes();

          // Example: {"O'Brien", "A"} as strings gives 'O''Brien','A'. The numbers {1, 2, 3} give
          // 1,2,3. Null items are skipped.
          optSb.Append(fieldValue.Enquote(isStringType)).Append(',');
        }
      }

      // Removes the trailing comma.
      if (optSb.Length > 1)
        return optSb.ToString(0, optSb.Length - 1);

      return "";
    }

    #endregion misc

    #region AllMaps/AllLayers

    /// <summary>
    /// Gets all the map project items of the current project
    /// </summary>
    public static IEnumerable<MapProjectItem> AllMapProjectItems()
    {
      Project project = Project.Current;
      if (project == null)
        return Enumerable.Empty<MapProjectItem>(); //Noticeable when we no project loaded

      return project.GetMaps();
    }

    /// <summary>
    /// gets all the Layers of all the Maps in the TOC (flattened)
    /// </summary>
    public static IEnumerable<Layer> AllLayers()
    {
      // Null maps and null layers are skipped. The flattened list includes layers nested inside
      // group layers.
      return Safe(MapUtilities.InternalMapping.Maps).
          SkipDefault().
          SelectMany(map => map.GetLayersAsFlattenedList().SkipDefault());
    }

    /// <summary>
    /// gets the layer with the given path from e AllLayers() set
    /// </summary>
    public static Layer FindLayerByPath(string path)
    {
      // Returns the first layer across all maps whose URI matches exactly. Case matters.
      return AllLayers().FirstOrDefault(l => l.URI == path);
    }

    public static IEnumerable<Layer> GetLayers(IEnumerable<string> layerPaths)
    {
      // Paths that match no layer are dropped, so the result can be shorter than the input and
      // positions don't line up.
      return Safe(layerPaths).
          Select(FindLayerByPath).
          SkipDefault();
    }

    /// <summary>searches the flattened list of Layers in the given Map (including Layers in any nested LIF-files) to find the Layer with the given path/Uri</summary>
    /// <param name="map">(the function works against the flattened list of Layers of the given Map, not applicable to tables)</param>
    /// <param name="uri">for datasets this will look like a file path, for services it will be the Url</param>
    public static Layer GetLayerByURI(Map map, string uri)
    {
      return uri == null || map == null ? null : Safe(map.GetLayersAsFlattenedList()).FirstOrDefault(l => l != null && l.URI == uri);
    }

    public static Layer GetLayerByName(Map map, string name)
    {
      // Names need not be unique, so this returns the first match in flattened order.
      return name == null || map == null ? null : Safe(map.GetLayersAsFlattenedList()).FirstOrDefault(l => l != null && l.Name == name);
    }

    #endregion AllMaps/AllLayers

    #region Map Helpers

    public static Map GetMap(IMapPane mapPane)
    {
      return mapPane == null || mapPane.MapView == null ? null : mapPane.MapView.Map;
    }

    /// <summary>Gets the Map of the given member. Works based on MapMember.Map.URI being filled-in.</summary>
    public static Map GetMap(this MapMember member)
    {
      return member == null || String.IsNullOrEmpty(member.Map.URI) ? 
        null : MapUtilities.InternalMapping.FindMap(member.Map.URI);
    }

    public static Map GetMap(MapViewInternal mapView)
    {
      return mapView == null ? null : mapView.Map;
    }

    /// <summary>
    /// Given a map returns whether it is a 3D map.
    /// </summary>
    public static bool Is3D(this Map map)
    {
      // A null map is neither 3D nor 2D.
      return map != null && map.IsScene;
    }

    /// <summary>
    ///  Given a map returns whether it is a 2D map.
    /// </summary>
    public static bool Is2D(this Map map)
    {
      return map != null && !map.IsScene;
    }

    #endregion Map Helpers

    #region Safe ID getters

    public static int GetMapID(Map map)
    {
      // -1 stands for no map. The map must implement IInternalMap, or the cast throws.
      return (map != null) ? ((IInternalMap)map).ID : -1;
    }

    public static int GetLayerID(Layer layer)
    {
      return GetMapMemberID(layer);
    }

    public static int GetMapMemberID(MapMember member)
    {
      return (member != null) ? ((IInternalMapMember)(member)).ID : -1;
    }

    public static string GetMapMemberURI(MapMember member)
    {
      // Returns an empty string, not null, for a null member.
      return (member != null) ? member.URI : "";
    }
    #endregion Safe ID getters

    #region Selection

    public static SketchGeometryType CurrentSelectionGeometryType
    {
      get { return SketchGeometryType.Polygon; }
    }
    #endregion

  }
}
