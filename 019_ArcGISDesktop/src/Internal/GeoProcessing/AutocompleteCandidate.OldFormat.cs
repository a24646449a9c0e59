namespace ArcGIS.Desktop.Internal.GeoProcessing
{
    internal partial class AutocompleteCandidate
    {
        /// <summary>
        /// Reads a tool written in the old form "[prefix.]Name_alias[(...)]": textA the tool's name, textB its
        /// toolbox alias and textAB the same call in the new form "[prefix.]alias.Name[(...)]", so
        /// "arcpy.Buffer_analysis(" gives "Buffer", "analysis" and "arcpy.analysis.Buffer(". Text not in that
        /// form leaves all three null.
        /// </summary>
        private static void parse_old_format(string text, out string? textAB, out string? textA, out string? textB)
        {
            textAB = textA = textB = null;
            if (string.IsNullOrEmpty(text))
                return;
            int paren = text.IndexOf('(');
            string call = paren >= 0 ? text.Substring(0, paren) : text;
            string args = paren >= 0 ? text.Substring(paren) : string.Empty;
            int dot = call.LastIndexOf('.');
            string prefix = call.Substring(0, dot + 1);
            string name = call.Substring(dot + 1);
            int underscore = name.LastIndexOf('_');
            if (underscore <= 0 || underscore == name.Length - 1)
                return;
            textA = name.Substring(0, underscore);
            textB = name.Substring(underscore + 1);
            textAB = prefix + textB + "." + textA + args;
        }
    }
}
