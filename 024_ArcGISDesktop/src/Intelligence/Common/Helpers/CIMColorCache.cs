/*
 * Caches WPF colors converted from CIM colors, and frozen SolidColorBrush objects built from WPF
 * colors, so that repeated lookups reuse one instance per distinct color. Each cache has two
 * levels: the outer dictionary is keyed by a hash code and holds a bucket that maps actual keys to
 * values. A lookup scans its bucket with an equality test, so colors that share a hash stay
 * separate. The CIM brush overload chains both caches, resolving the color first and then the
 * brush. ClearCaches empties both, and later calls rebuild the entries.
 */
using System.Collections.Concurrent;
using System.Linq;
using System.Windows.Media;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Internal.Intelligence.Converters;

namespace ArcGIS.Desktop.Intelligence.Common.Helpers
{
    internal static class CIMColorCache
    {
        /// <summary>
        /// The outer key comes from GetMyHashCode, and entries within a bucket are matched with
        /// CIMColor.AreEqual.
        /// </summary>
        private static readonly ConcurrentDictionary<int, ConcurrentDictionary<ArcGIS.Core.CIM.CIMColor, Color>> _cimColorHashToUIColor = new ConcurrentDictionary<int, ConcurrentDictionary<ArcGIS.Core.CIM.CIMColor, Color>>();
        /// <summary>
        /// Buckets are matched with Color.AreClose, so a nearly equal color can return a brush that
        /// is already cached.
        /// </summary>
        private static readonly ConcurrentDictionary<int, ConcurrentDictionary<Color, SolidColorBrush>> _colorHashToBrush = new ConcurrentDictionary<int, ConcurrentDictionary<Color, SolidColorBrush>>();

        internal static void ClearCaches()
        {
            _cimColorHashToUIColor?.Clear();
            _colorHashToBrush?.Clear();
        }

        internal static Color GetOrAddColor(ArcGIS.Core.CIM.CIMColor cimColor)
        {
            var cimColorHashCode = cimColor.GetMyHashCode();
            // For a new hash, AddCIMColor converts the color and registers a one-entry bucket; the
            // bucket is then searched for a key equal to cimColor.
            var itemFound = _cimColorHashToUIColor.GetOrAdd(cimColorHashCode, _ => AddCIMColor(cimColorHashCode, cimColor))
                .FirstOrDefault(p => ArcGIS.Core.CIM.CIMColor.AreEqual(p.Key, cimColor));

            // A null key means no equal color was in the bucket, because a different color with
            // the same hash created it. AddCIMColor then adds cimColor to that bucket, and the
            // indexer reads the entry back.
            return itemFound.Key == null || !ArcGIS.Core.CIM.CIMColor.AreEqual(itemFound.Key, cimColor)
                ? AddCIMColor(cimColorHashCode, cimColor)[cimColor]
                : itemFound.Value;
        }

        internal static SolidColorBrush GetOrAddBrush(Color color)
        {
            int uiColorHash = color.GetHashCode();
            var itemFound = _colorHashToBrush.GetOrAdd(uiColorHash, _ => AddBrushCimColor(uiColorHash, color))
                .FirstOrDefault(p => Color.AreClose(p.Key, color));

            // Color is a struct, so a miss yields default(Color) rather than null. The AreClose
            // test catches the miss, and the brush is then added to the existing bucket.
            return !Color.AreClose(itemFound.Key, color)
                ? AddBrushCimColor(uiColorHash, color)[color]
                : itemFound.Value;
        }

        internal static SolidColorBrush GetOrAddBrush(ArcGIS.Core.CIM.CIMColor cimColor)
        {
            return GetOrAddBrush(GetOrAddColor(cimColor));
        }

        #region private functions

        private static ConcurrentDictionary<ArcGIS.Core.CIM.CIMColor, Color> AddCIMColor(int hash, ArcGIS.Core.CIM.CIMColor cimColor)
        {
            ConcurrentDictionary<ArcGIS.Core.CIM.CIMColor, Color> dict;
            Color c;
            // In test mode the color is built directly from Values. Indexes 0 to 2 become red,
            // green and blue, and index 3 is an alpha from 0 to 100 scaled to 0 to 255; for
            // example, 50 gives 127.
            if (FrameworkApplication.TestMode)
            {
                c = System.Windows.Media.Color.FromArgb((byte)(cimColor.Values[3] * 255 / 100), (byte)cimColor.Values[0], (byte)cimColor.Values[1], (byte)cimColor.Values[2]);
            }
            else
            {
                c = (Color)CIMColorToMediaColorConverter.ConvertBack(cimColor, typeof(Color), System.Globalization.CultureInfo.InvariantCulture);
            }

            if (_cimColorHashToUIColor.TryGetValue(hash, out ConcurrentDictionary<ArcGIS.Core.CIM.CIMColor, Color> d))
            {
                dict = d;
                // The update delegate keeps the value already stored, so concurrent callers
                // converting the same color keep the first result.
                dict?.AddOrUpdate(cimColor, c, (_, v) => v);
            }
            else
            {
                dict = new ConcurrentDictionary<ArcGIS.Core.CIM.CIMColor, Color>(new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<ArcGIS.Core.CIM.CIMColor, Color>>()
                {
                    new System.Collections.Generic.KeyValuePair<ArcGIS.Core.CIM.CIMColor, Color>(cimColor, c)
                });

                _cimColorHashToUIColor.AddOrUpdate(hash, _ => dict, (_, _) => dict);
            }

            return dict;
        }

        /// <summary>
        /// This overload converts the CIM color to a WPF color and then passes it to the Color
        /// overload, which keys the entry by the converted color.
        /// </summary>
        private static ConcurrentDictionary<Color, SolidColorBrush> AddBrushCimColor(int hash, ArcGIS.Core.CIM.CIMColor cimColor)
        {
            Color c;
            if (FrameworkApplication.TestMode)
            {
                // return a white brush
                c = System.Windows.Media.Color.FromRgb(255, 255, 255);
            }
            else
            {

                c = (Color)CIMColorToMediaColorConverter.ConvertBack(cimColor, typeof(Color), System.Globalization.CultureInfo.InvariantCulture);
            }

            return AddBrushCimColor(hash, c);
        }

        private static ConcurrentDictionary<Color, SolidColorBrush> AddBrushCimColor(int hash, System.Windows.Media.Color color)
        {
            // From Microsoft recommending to always freeze a brush -> improvements
            var brush = new SolidColorBrush(color);
            // A frozen brush is immutable and usable from any thread, so one cached instance can
            // be shared by every caller.
            if (brush.CanFreeze && !brush.IsFrozen)
            {
                brush = (SolidColorBrush)brush.GetAsFrozen();
            }

            ConcurrentDictionary<Color, SolidColorBrush> dict = null;

            if (_colorHashToBrush.TryGetValue(hash, out ConcurrentDictionary<Color, SolidColorBrush> d))
            {
                dict = d;
                dict?.AddOrUpdate(color, brush, (_, v) => v);
            }
            else
            {
                dict = new ConcurrentDictionary<Color, SolidColorBrush>(new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<Color, SolidColorBrush>>()
                {
                    new System.Collections.Generic.KeyValuePair<Color, SolidColorBrush>(color, brush)
                });

                _colorHashToBrush.AddOrUpdate(hash, _ => dict, (_, _) => dict);
            }

            return dict;
        }

        #endregion private functions
    }
}
