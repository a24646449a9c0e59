using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using QuaneniaSoftware.Windows.Themes.Generation;

namespace QuaneniaSoftware.Windows.Themes {

    /// <summary>
    /// A <see cref="ThemeCatalogBase"/> for the system theme.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class SystemThemeCatalog : ThemeCatalogBase {
        
        /// <summary>
        /// Returns null since this is the system theme.
        /// </summary>
        /// <returns>Null</returns>
        public override IEnumerable<ThemedResourceDictionaryReference> DictionaryReferences {
            get {
                // Null means GetDictionaryReferencesForTheme yields nothing for any theme.
                return null;
            }
        }
    }

    /// <summary>
    /// A <see cref="ThemeCatalogRegistrarBase{T}" /> for <see cref="SystemThemeCatalog" />.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class SystemThemeCatalogRegistrar : ThemeCatalogRegistrarBase<SystemThemeCatalog> {
        private bool isSharedLibrary;
        /// <summary>
        /// Gets and sets a value indicating if this <see cref="SystemThemeCatalogRegistrar"/> is the official shared <see cref="SystemThemeCatalog"/> and should
        /// set up Design-Time support.
        /// </summary>
        public bool IsSharedLibrary {
            get {
                return isSharedLibrary;
            }
            set {
                // Work happens only on an actual change, so setting true twice does not merge the
                // generated theme twice.
                if (isSharedLibrary != value) {
                    isSharedLibrary = value;
                    // A fresh DependencyObject is used only to ask whether the code runs in a
                    // designer. At run time nothing is generated.
                    if (isSharedLibrary && DesignerProperties.GetIsInDesignMode(new DependencyObject())) {
                        // The design-time default is the "MetroLight" theme definition.
                        var rd = new ThemeGenerator().Generate(new ThemeDefinition("MetroLight"));
                        // A null generator result is skipped so that no null entry is added to
                        // MergedDictionaries.
                        if (rd != null)
                            MergedDictionaries.Add(rd);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Represents a source of <see cref="ResourceDictionary" />s that contain themed resources.
    /// </summary>
    public abstract class ThemeCatalogBase {
        
        /// <summary>
        /// Gets an enumeration of <see cref="ThemedResourceDictionaryReference" />s owned by this catalog.
        /// </summary>
        public abstract IEnumerable<ThemedResourceDictionaryReference> DictionaryReferences {
            get;
        }

        /// <summary>
        /// Retrieves an enumeration of <see cref="ThemedResourceDictionaryReference" />s owned by this catalog
        /// for a specific theme.
        /// </summary>
        /// <param name="theme">The name of the theme to search for.</param>
        /// <returns>An enumeration of <see cref="ThemedResourceDictionaryReference" />s.</returns>
        public IEnumerable<ThemedResourceDictionaryReference> GetDictionaryReferencesForTheme(string theme) {
            // The property is read once so an overridden getter is evaluated a single time per
            // enumeration.
            IEnumerable<ThemedResourceDictionaryReference> dictionaryReferences = DictionaryReferences;
            // A null DictionaryReferences, as in the system theme catalog, yields an empty
            // sequence rather than throwing.
            if (dictionaryReferences != null) {
                foreach (ThemedResourceDictionaryReference reference in dictionaryReferences) {
                    IEnumerable<string> themes = reference.Themes;
                    // A reference with null or empty Themes, or any reference when the requested
                    // theme is null, is always yielded without filtering.
                    if ((themes != null) && themes.Any() && (theme != null)) {
                        // A reference is skipped when matching the theme equals
                        // AreThemesExclusive. For example, with Themes {"Dark"} and theme "dark"
                        // (case is ignored), an inclusive reference is yielded and an exclusive
                        // one is skipped.
                        if (themes.Any(t => String.Equals(t, theme, StringComparison.OrdinalIgnoreCase)) == reference.AreThemesExclusive)
                            continue;
                    }

                    yield return reference;
                }
            }
        }

        /// <summary>
        /// Gets the priority of this <see cref="ThemeCatalogBase"/>.
        /// </summary>
        public virtual int Priority {
            get {
                // The default priority for catalogs that do not override it.
                return 0;
            }
        }
    }

    /// <summary>
    /// Represents a themed <see cref="ResourceDictionary"/>.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class ThemedResourceDictionary : ResourceDictionary {
    }

    /// <summary>
    /// Represents a container for a <see cref="ResourceDictionary"/> that is located somewhere in the framework codebase.
    /// </summary>
    public class ThemedResourceDictionaryReference {
        
        /// <summary>
        /// Gets or sets whether the <see cref="Themes"/> collection should be exclusive,
        /// meaning that this dictionary reference will be used if the current theme is not in
        /// the <see cref="Themes"/> collection.
        /// </summary>
        public bool AreThemesExclusive {
            get;
            set;
        }

        /// <summary>
        /// Returns a <see cref="ResourceDictionary" /> for the reference.
        /// </summary>
        /// <returns>A <see cref="ResourceDictionary" />.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        protected internal virtual ResourceDictionary GetResourceDictionary() {
            // Each call builds a new dictionary from LocationUri. The dictionary is not cached, so
            // callers that need reuse must keep the result.
            return new ResourceDictionary { Source = LocationUri };
        }

        /// <summary>
        /// Gets or sets the URI to the <see cref="ResourceDictionary" />.
        /// </summary>
        /// <returns>The URI.</returns>
        public Uri LocationUri {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets an enumeration of themes for which this resource dictionary should be included.
        /// </summary>
        /// <returns>An enumeration of themes.</returns>
        /// <remarks>If null or empty, the resources in the dictionary are common for all themes.</remarks>
        public IEnumerable<string> Themes {
            get;
            set;
        }
    }
}
