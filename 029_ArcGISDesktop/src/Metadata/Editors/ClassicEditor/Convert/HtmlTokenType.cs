using System;

namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Convert
{
    /// <summary>
    /// Token kinds produced when splitting markup; a tag name or attribute name comes as Name, its
    /// value as Atom.
    /// </summary>
    internal enum HtmlTokenType
    {
        OpeningTagStart,	// "<"
        ClosingTagStart,	// "</"
        TagEnd,				// ">"
        EmptyTagEnd,		// "/>"
        EqualSign,			// "="
        Name,				// Associated with Atom.  Tag name, attribute name
        Atom,				// Associated with Name.  Attribute value. Inner text
        Text,				// Whitespace and other undefined text (inside <P></P> for example)
        /// <summary>
        /// EOF is the last member and marks that no input remains.
        /// </summary>
        Comment,			// "<!-- -->"
        EOF					// End of file
    } 
}
