using System;

namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Validation
{
    /// <summary>A fault of the metadata editor, such as a rule set on an element it cannot check.</summary>
    public class MetadataException : Exception
    {
        public MetadataException(string message) : base(message)
        {
        }
    }
}
