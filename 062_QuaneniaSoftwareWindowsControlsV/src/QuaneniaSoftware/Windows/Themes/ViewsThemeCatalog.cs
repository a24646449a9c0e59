using System.Collections.Generic;
using System.Windows;
using QuaneniaSoftware.Windows.Controls.Shared.Themes;

namespace QuaneniaSoftware.Windows.Themes
{
    /// <summary>
    /// Represents a theme catalog that provides theme resources for view elements.
    /// </summary>
    public class ViewsThemeCatalog : SystemThemeCatalogBase
    {
        /// <summary>
        /// Returns an <see cref="IEnumerable{ThemedResourceDictionaryReference}"/> of the <see cref="ThemedResourceDictionaryReference"/> objects that are directly owned by this catalog.
        /// </summary>
        public override IEnumerable<ThemedResourceDictionaryReference> DictionaryReferences
        {
            // This catalog directly owns no dictionary references; the getter returns null, not an
            // empty sequence, so any code enumerating this property must check for null first.
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewsThemeCatalog"/> class.
        /// </summary>
        public ViewsThemeCatalog()
        {
        }
    }
}
