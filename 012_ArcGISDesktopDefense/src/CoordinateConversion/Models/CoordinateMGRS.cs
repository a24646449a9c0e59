using System.Text.RegularExpressions;

namespace ArcGIS.Desktop.Defense.CoordinateConversion.Models
{
    /// <summary>
    /// An MGRS coordinate's grid zone designation (zone number and latitude band, or a polar
    /// UPS letter) and its 100 km grid square.
    /// </summary>
    public class CoordinateMGRS
    {
        public string GZD { get; set; }
        public string GS { get; set; }

        /// <summary>
        /// True for a zone 1 to 60 with a band letter C to X (no I or O), or a polar A, B, Y or Z,
        /// with a two-letter grid square.
        /// </summary>
        public static bool Validate(CoordinateMGRS mgrs)
        {
            if (mgrs == null || string.IsNullOrWhiteSpace(mgrs.GZD) || mgrs.GS == null || !Regex.IsMatch(mgrs.GS, "^[a-hj-np-zA-HJ-NP-Z]{2}$"))
                return false;
            var utm = Regex.Match(mgrs.GZD, "^(?<zone>\\d{1,2})[c-hj-np-xC-HJ-NP-X]$");
            if (utm.Success)
            {
                int zone = int.Parse(utm.Groups["zone"].Value);
                return zone >= 1 && zone <= 60;
            }
            return Regex.IsMatch(mgrs.GZD, "^[abyzABYZ]$");
        }

        public override string ToString()
        {
            return string.Format("{0}{1}", GZD, GS);
        }
    }
}
