using System.Text.RegularExpressions;

namespace ArcGIS.Desktop.Drone2Map.Sharing
{
    internal class SharingUtils
    {
        public static SharingUtils Instance { get; } = new SharingUtils();

        /// <summary>
        /// A service name holds only letters, digits and underscores. With <paramref name="replaceInvalidCharacters"/>
        /// every other character becomes an underscore; without it a name holding one gives an empty string.
        /// </summary>
        public string ValidateServiceName(string name, bool replaceInvalidCharacters)
        {
            if (string.IsNullOrWhiteSpace(name))
                return string.Empty;
            string valid = Regex.Replace(name.Trim(), "[^A-Za-z0-9_]", "_");
            if (!replaceInvalidCharacters && valid != name)
                return string.Empty;
            return valid;
        }
    }
}
