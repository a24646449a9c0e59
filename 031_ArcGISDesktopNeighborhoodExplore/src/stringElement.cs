/*
 * Pairs a display Value with a Name, and ToString returns Value.
 */
namespace ArcGIS.Desktop.NeighborhoodExplorer
{
    public class StringElement
    {
        public string Name;
        public string Value;

        public StringElement(string value, string name = "")
        {
            // When no name is passed, Name is taken from Value: lowercased, with spaces, double
            // quotes, colons and periods removed, so "Total Pop." becomes "totalpop".
            if (name == string.Empty)
                this.Name = Replace(value.ToLower());
            else
                this.Name = name;
            Value = value;
        }
        public static string Replace(string text)
        {
            return text.Replace(" ", "").Replace("\"", "").Replace(":", "").Replace(".", "");
        }
        public override string ToString()
        {
            return Value;
        }

        
    }
}
