/*
 * Turns MGRS or UPS coordinate text, or a map point, into grid zone, grid square and a single
 * rounded easting or northing. TryParse first has MapPointBuilder check the text as an MGRS string
 * in WGS84. It then splits the text with a regular expression and keeps only the half of the
 * digits that suits the given side, rounded to a multiple of len. MapPointToCoordinateMGRS runs
 * CanGetMGRS, which writes a point as unrounded MGRS text, and then TryParse. ToString appends
 * easting and northing to the base class text.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Defense.Common.Enums;
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace ArcGIS.Desktop.Defense.ClearingGrids.Models
{
    public class CoordinateMGRS : ArcGIS.Desktop.Defense.CoordinateConversion.Models.CoordinateMGRS
    {
        #region -- ctor --

        /// <summary>
        /// TryParse starts from this instance, so for a side other than East, West, North or South
        /// these easting and northing digits stay in the result.
        /// </summary>
        public CoordinateMGRS()
        {
            GZD = "17T";
            GS = "QQ";
            Easting = "16777";
            Northing = "44511";
        }

        public CoordinateMGRS(string gzd, string gsquare, string easting, string northing)
        {
            GZD = gzd;
            GS = gsquare;
            Northing = northing;
            Easting = easting;
        }

        #endregion -- ctor --

        #region -- public properties --

        public string Easting { get; set; }
        public string Northing { get; set; }

        public override string ToString() => base.ToString() + Easting + Northing;

        #endregion -- public properties --

        #region -- public methods --

        /// <summary>
        /// Returns false on any exception or mismatch; mgrs is assigned even then and may be partly
        /// filled, so only the return value tells success.
        /// </summary>
        public static bool TryParse(string input, out CoordinateMGRS mgrs, Sides direction, int len, bool isRoundingAlowed = false)
        {
            mgrs = new CoordinateMGRS();
            try
            {
                // Separators become spaces before the geometry library checks the text; the
                // patterns below accept them as well.
                input = input.Replace("-", " ");
                input = input.Replace(",", " ");
                input = input.Replace(";", " ");
                input = input.Replace(":", " ");
                var parsedSpatialReference = MapPointBuilder.FromGeoCoordinateString(input, SpatialReferences.WGS84, GeoCoordinateType.MGRS);
                if ((string.IsNullOrWhiteSpace(input)) || (parsedSpatialReference == null))
                {
                    return false;
                }
                else
                {
                    // short version example: 42RCQ7758
                    // long version example:  42RCQ77520058
                    Regex regex = new Regex(@"^\s*(?<gzd>\d{1,2}[c-hj-np-xC-HJ-NP-X])[-,;:\s]*(?<gs1>[a-hj-np-zA-HJ-NP-Z]{1})(?<gs2>[a-hj-np-vA-HJ-NP-V]{1})[-,;:\s]*(?<numlocation>\d{0,10})[-,;:\s]*(?<numlocation2>\d{0,10})\s*");
                    var match = regex.Match(input);
                    // The match must cover the whole input; otherwise the polar UPS form, with a
                    // zone letter A, B, Y or Z, is tried instead.
                    if (!match.Success || match.Length != input.Length)// 60C VZ 64 20, UPS GRID 34L DM 98 20
                    {
                        Regex regexUPS = new Regex(@"^\s*(?<gzd>[abyzABYZ])[-,;:\s]*(?<gs1>[a-hj-np-zA-HJ-NP-Z]{1})(?<gs2>[a-hj-np-zA-HJ-NP-Z]{1})[-,;:\s]*(?<numlocation>\d{0,10})[-,;:\s]*(?<numlocation2>\d{0,10})\s*");
                        match = regexUPS.Match(input);
                    }
                    if (match.Success && match.Length == input.Length)
                    {
                        try
                        {
                            mgrs.GZD = match.Groups["gzd"].Value;
                            mgrs.GS = string.Format("{0}{1}", match.Groups["gs1"].Value, match.Groups["gs2"].Value);
                            // Both digit groups join into one string, so "77 58" and "7758" give
                            // the same digits.
                            string numlocation = string.Format("{0}{1}", match.Groups["numlocation"].Value, match.Groups["numlocation2"].Value);
                            if (numlocation.Length > 0)
                            {
                                // The first half of the digits is easting and the second half
                                // northing; an odd count cannot be split and fails.
                                if (numlocation.Length % 2 == 0)
                                {
                                    int halfLen = numlocation.Length / 2;
                                    // East or West keeps only the northing, the second half, and
                                    // clears the easting.
                                    if (direction == Sides.East || direction == Sides.West)
                                    {
                                        int valueNum = int.Parse(numlocation.Substring(halfLen, halfLen).PadRight(halfLen, '0'));
                                        mgrs.Northing = valueNum.ToString();
                                        mgrs.Easting = "";
                                        // Rounds to the nearest multiple of len: for 1677744511
                                        // and len 100, 44511 / 100 = 445.11 rounds to 445, giving
                                        // 44500. Math.Round sends midpoints to the even value, so
                                        // 250 gives 200.
                                        int valueRound = (int)Math.Round(valueNum / Convert.ToDouble(len)) * len;
                                        mgrs.Northing = valueRound.ToString();
                                        // A rounded zero becomes as many zeros as len has digits,
                                        // so len 100 gives "000".
                                        if (valueRound == 0)
                                        {
                                            StringBuilder sb = new StringBuilder();
                                            sb.Append('0', len.ToString().Count());
                                            mgrs.Northing = sb.ToString();
                                        }
                                    }
                                    else if (direction == Sides.North || direction == Sides.South)
                                    {
                                        // North or South keeps the first half as easting: 16777
                                        // with len 100 gives 167.77, which rounds to 168, giving
                                        // 16800.
                                        int valueNum = int.Parse(numlocation.Substring(0, halfLen).PadRight(halfLen, '0'));
                                        mgrs.Easting = valueNum.ToString();
                                        mgrs.Northing = "";
                                        int valueRound = (int)Math.Round(valueNum / Convert.ToDouble(len)) * len;
                                        mgrs.Easting = valueRound.ToString();
                                        if (valueRound == 0)
                                        {
                                            StringBuilder sb = new StringBuilder();
                                            sb.Append('0', len.ToString().Count());
                                            mgrs.Easting = sb.ToString();
                                        }
                                    }
                                }
                                else
                                {
                                    return false;
                                }
                            }
                            else
                            {
                                // With no digits, only the zone and the square are kept.
                                mgrs.Easting = "";
                                mgrs.Northing = "";
                            }
                        }
                        catch
                        {
                            return false;
                        }
                        // Final acceptance is left to the inherited Validate.
                        return CoordinateMGRS.Validate(mgrs);
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Writes the point as MGRS text with rounding turned off; a null point or a throwing
        /// conversion returns false with an empty string.
        /// </summary>
        public static bool CanGetMGRS(MapPoint point, out string coord)
        {
            coord = string.Empty;
            if (point != null)
            {
                try
                {
                    var tgcParam = new ToGeoCoordinateParameter(GeoCoordinateType.MGRS);
                    tgcParam.Round = false;
                    coord = point.ToGeoCoordinateString(tgcParam);
                    return true;
                }
                catch { }
            }

            return false;
        }

        #endregion -- public methods --

        /// <summary>
        /// Returns null when either step fails; otherwise the parsed parts are copied into a new
        /// instance.
        /// </summary>
        public static CoordinateMGRS MapPointToCoordinateMGRS(MapPoint point, Sides direction, int length)
        {
            CoordinateMGRS mgrs = null;
            if (CanGetMGRS(point, out string coord) && TryParse(coord, out CoordinateMGRS coordinateMGRS, direction, length))
            {
                mgrs = new CoordinateMGRS(coordinateMGRS.GZD, coordinateMGRS.GS, coordinateMGRS.Easting, coordinateMGRS.Northing);
            }

            return mgrs;
        }
    }
}
