using System;
using System.Reflection;

namespace ArcGIS.Desktop.Internal.Mapping.LocalResources
{
    /// <summary>
    /// Localization support.
    /// </summary>
    internal class SymbolRes
    {
        /// <summary>
        /// The one ResourceManager shared by every accessor in this class. It stays null until the
        /// first lookup, then is kept for the life of the process. ResourceManager caches the
        /// resource set it loads for each culture, so later lookups in a language already seen do
        /// not reopen the resources.
        /// </summary>
        private static System.Resources.ResourceManager resourceMan;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // ReferenceEquals here is a plain null test, so only the first read builds the
                // manager and every later read returns the same instance.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    // The base name must match the name of the embedded .resources in this
                    // assembly, not this class's namespace. Because it is a literal, moving or
                    // renaming the class leaves it unchanged. If no resources for this base name
                    // are found at all, GetString throws MissingManifestResourceException rather
                    // than returning null.
                    System.Resources.ResourceManager resman = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.SymbolRes", typeof(SymbolRes).Assembly);
                    resourceMan = resman;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Looks up a text by key for the calling thread's UI culture, applies token pairs, then
        /// swaps the product name when the application runs under another name. The steps run in
        /// that order, so text brought in by a token is name-swapped too. Tokens must come in
        /// pairs: each even index is the text to find and the next index is its replacement. An odd
        /// count reads past the end on the last pair and throws IndexOutOfRangeException. Pairs are
        /// applied in order with an ordinal, case-sensitive Replace, so a later pair also sees text
        /// written by an earlier one. For example, the pairs {"{0}", "Fill", "{1}", "Stroke"} turn
        /// "Add {0} and {1}" into "Add Fill and Stroke". An empty find string throws
        /// ArgumentException. Every accessor in this class passes an empty array, so for them only
        /// the lookup and the name swap take effect.
        /// </summary>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            // The culture is read on every call and never stored. A UI culture set on this thread
            // shows on the next lookup, and two threads with different UI cultures get different
            // languages from the same accessor. ResourceManager falls back from a specific culture
            // to its parent and then to the neutral resources. For example, fr-CA can come back as
            // fr text or as neutral text when no closer translation holds the key.
            var culInfo = System.Threading.Thread.CurrentThread.CurrentUICulture;
            // GetString returns null when the key is in none of the resource sets it searched.
            // With no tokens and the default product name, that null is returned to the caller as
            // is. Under another name, Regex.Replace throws ArgumentNullException on the null
            // input, the empty catch swallows it, and null still comes back. With tokens present,
            // the first Replace on a null string throws NullReferenceException before the swap is
            // reached.
            var str = ResourceManager.GetString(key, culInfo);

            // if there are tokens, then replace them with passed info, assuming the
            // tokens are pairs:  i.e. token, replacementstring,  etc.
            // token = most likely something like {1}, {2}, etc.
            for (int i = 0; i < tokens.Length; i += 2)
                str = str.Replace(tokens[i], tokens[i + 1]);

            // == on strings is an ordinal, case-sensitive test. Only the exact name leaves the
            // text untouched; a different case or a trailing space enters the swap. A null AppName
            // also compares unequal and enters the block. The Regex call then throws
            // ArgumentNullException on the null replacement, the catch swallows it, and the text
            // stays as the token step left it.
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                // Scrub the loaded app string.
                // Find and replace: e.g. "ArcGIS Pro" with the new application name
                try
                {
                    // \b on both sides matches only the whole phrase, and the match is
                    // case-sensitive. Every occurrence is replaced. With AppName "Mapper", "Copy
                    // as ArcGIS Pro Symbol" becomes "Copy as Mapper Symbol" and "ArcGIS Pro's"
                    // becomes "Mapper's". "ArcGIS Professional", a bare "ArcGIS", "arcgis pro" and
                    // "ArcGIS  Pro" with two spaces are all left as they are. The name is used as
                    // a replacement pattern, so a "$" sequence in it such as "$0" is read as a
                    // substitution, not as literal text. Any exception here leaves str exactly as
                    // the token step produced it.
                    str = System.Text.RegularExpressions.Regex.Replace(str, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch
                {
                }
            }
            // Null when the key was not found; callers get no fallback text from here.
            return str;
        }

        /// <summary>
        /// Dominant size axis X.
        /// </summary>
        public static string DominantSizeAxisX
        {
            get
            {
                // Every accessor below has this shape: a fresh lookup on each read, never cached,
                // with an empty token array. A change of UI culture therefore shows on the next
                // read. A key missing from the resources gives null rather than an exception, as
                // long as the resources themselves are present. The key string must match the
                // resource name exactly.
                return GetResourceString("DominantSizeAxisX", new string[] {  });
            }
        }

        /// <summary>
        /// Dominant size axis Y.
        /// </summary>
        public static string DominantSizeAxisY
        {
            get
            {
                return GetResourceString("DominantSizeAxisY", new string[] {  });
            }
        }

        /// <summary>
        /// Dominant size axis Z.
        /// </summary>
        public static string DominantSizeAxisZ
        {
            get
            {
                return GetResourceString("DominantSizeAxisZ", new string[] {  });
            }
        }

        /// <summary>
        /// X, Y, Z.
        /// </summary>
        public static string RotationOrderXYZ
        {
            get
            {
                return GetResourceString("RotationOrderXYZ", new string[] {  });
            }
        }

        /// <summary>
        /// Anchor Point XY & Z.
        /// </summary>
        public static string DominantSizeAxis
        {
            get
            {
                return GetResourceString("DominantSizeAxis", new string[] {  });
            }
        }

        /// <summary>
        /// Z, X, Y.
        /// </summary>
        public static string RotationOrderZXY
        {
            get
            {
                return GetResourceString("RotationOrderZXY", new string[] {  });
            }
        }

        /// <summary>
        /// Y, X, Z.
        /// </summary>
        public static string RotationOrderYXZ
        {
            get
            {
                return GetResourceString("RotationOrderYXZ", new string[] {  });
            }
        }

        /// <summary>
        /// Rotation order.
        /// </summary>
        public static string RotationOrder
        {
            get
            {
                return GetResourceString("RotationOrder", new string[] {  });
            }
        }

        /// <summary>
        /// Scale X.
        /// </summary>
        public static string ScaleX
        {
            get
            {
                return GetResourceString("ScaleX", new string[] {  });
            }
        }

        /// <summary>
        /// Scale Y.
        /// </summary>
        public static string ScaleY
        {
            get
            {
                return GetResourceString("ScaleY", new string[] {  });
            }
        }

        /// <summary>
        /// Scale Z.
        /// </summary>
        public static string ScaleZ
        {
            get
            {
                return GetResourceString("ScaleZ", new string[] {  });
            }
        }

        /// <summary>
        /// Apply.
        /// </summary>
        public static string Apply
        {
            get
            {
                return GetResourceString("Apply", new string[] {  });
            }
        }

        /// <summary>
        /// Add.
        /// </summary>
        public static string Add
        {
            get
            {
                return GetResourceString("Add", new string[] {  });
            }
        }

        /// <summary>
        /// Algorithm:.
        /// </summary>
        public static string Algorithm
        {
            get
            {
                return GetResourceString("Algorithm", new string[] {  });
            }
        }

        /// <summary>
        /// Cancel.
        /// </summary>
        public static string Cancel
        {
            get
            {
                return GetResourceString("Cancel", new string[] {  });
            }
        }

        /// <summary>
        /// Color:.
        /// </summary>
        public static string Color
        {
            get
            {
                return GetResourceString("Color", new string[] {  });
            }
        }

        /// <summary>
        /// Continuous:.
        /// </summary>
        public static string ContinuousColorScheme
        {
            get
            {
                return GetResourceString("ContinuousColorScheme", new string[] {  });
            }
        }

        /// <summary>
        /// Discrete:.
        /// </summary>
        public static string DiscreteColorScheme
        {
            get
            {
                return GetResourceString("DiscreteColorScheme", new string[] {  });
            }
        }

        /// <summary>
        /// Evenly distribute:.
        /// </summary>
        public static string EvenlyDistribute
        {
            get
            {
                return GetResourceString("EvenlyDistribute", new string[] {  });
            }
        }

        /// <summary>
        /// Longest Path:.
        /// </summary>
        public static string LongestPath
        {
            get
            {
                return GetResourceString("LongestPath", new string[] {  });
            }
        }

        /// <summary>
        /// Max color:.
        /// </summary>
        public static string MaxColor
        {
            get
            {
                return GetResourceString("MaxColor", new string[] {  });
            }
        }

        /// <summary>
        /// Min color:.
        /// </summary>
        public static string MinColor
        {
            get
            {
                return GetResourceString("MinColor", new string[] {  });
            }
        }

        /// <summary>
        /// Equal # of nodes:.
        /// </summary>
        public static string MultipartEdit
        {
            get
            {
                return GetResourceString("MultipartEdit", new string[] {  });
            }
        }

        /// <summary>
        /// Multi-Part:.
        /// </summary>
        public static string MultiPartColorScheme
        {
            get
            {
                return GetResourceString("MultiPartColorScheme", new string[] {  });
            }
        }

        /// <summary>
        /// OK.
        /// </summary>
        public static string OK
        {
            get
            {
                return GetResourceString("OK", new string[] {  });
            }
        }

        /// <summary>
        /// Polar direction:.
        /// </summary>
        public static string PolarDirection
        {
            get
            {
                return GetResourceString("PolarDirection", new string[] {  });
            }
        }

        /// <summary>
        /// Position:.
        /// </summary>
        public static string Position
        {
            get
            {
                return GetResourceString("Position", new string[] {  });
            }
        }

        /// <summary>
        /// Preview.
        /// </summary>
        public static string Preview
        {
            get
            {
                return GetResourceString("Preview", new string[] {  });
            }
        }

        /// <summary>
        /// Random:.
        /// </summary>
        public static string RandomColorScheme
        {
            get
            {
                return GetResourceString("RandomColorScheme", new string[] {  });
            }
        }

        /// <summary>
        /// Regenerate.
        /// </summary>
        public static string Regenerate
        {
            get
            {
                return GetResourceString("Regenerate", new string[] {  });
            }
        }

        /// <summary>
        /// Settings.
        /// </summary>
        public static string Settings
        {
            get
            {
                return GetResourceString("Settings", new string[] {  });
            }
        }

        /// <summary>
        /// Shortest Path:.
        /// </summary>
        public static string ShortestPath
        {
            get
            {
                return GetResourceString("ShortestPath", new string[] {  });
            }
        }

        /// <summary>
        /// Sub-ramps:.
        /// </summary>
        public static string SubRamps
        {
            get
            {
                return GetResourceString("SubRamps", new string[] {  });
            }
        }

        /// <summary>
        /// Transparency:.
        /// </summary>
        public static string Transparency
        {
            get
            {
                return GetResourceString("Transparency", new string[] {  });
            }
        }

        /// <summary>
        /// Use same color for unselected pages as unselected polygons.
        /// </summary>
        public static string UseSameColor
        {
            get
            {
                return GetResourceString("UseSameColor", new string[] {  });
            }
        }

        /// <summary>
        /// Select a style to save this style item to.
        /// </summary>
        public static string SaveToStyle_Symbol
        {
            get
            {
                return GetResourceString("SaveToStyle_Symbol", new string[] {  });
            }
        }

        /// <summary>
        /// Select a style to save this symbol shape to.
        /// </summary>
        public static string SaveToStyle_EmbeddedSymbol
        {
            get
            {
                return GetResourceString("SaveToStyle_EmbeddedSymbol", new string[] {  });
            }
        }

        /// <summary>
        /// Style references.
        /// </summary>
        public static string StyleReferences
        {
            get
            {
                return GetResourceString("StyleReferences", new string[] {  });
            }
        }

        /// <summary>
        /// Modify selected vertices.
        /// </summary>
        public static string Modify
        {
            get
            {
                return GetResourceString("Modify", new string[] {  });
            }
        }

        /// <summary>
        /// Select or draw vertices to modify.
        /// </summary>
        public static string Select
        {
            get
            {
                return GetResourceString("Select", new string[] {  });
            }
        }

        /// <summary>
        /// Color.
        /// </summary>
        public static string LineSymbolBasicColor
        {
            get
            {
                return GetResourceString("LineSymbolBasicColor", new string[] {  });
            }
        }

        /// <summary>
        /// Size.
        /// </summary>
        public static string LineSymbolBasicSize
        {
            get
            {
                return GetResourceString("LineSymbolBasicSize", new string[] {  });
            }
        }

        /// <summary>
        /// Angle.
        /// </summary>
        public static string PointSymbolBasicAngle
        {
            get
            {
                return GetResourceString("PointSymbolBasicAngle", new string[] {  });
            }
        }

        /// <summary>
        /// Color.
        /// </summary>
        public static string PointSymbolBasicColor
        {
            get
            {
                return GetResourceString("PointSymbolBasicColor", new string[] {  });
            }
        }

        /// <summary>
        /// Size.
        /// </summary>
        public static string PointSymbolBasicSize
        {
            get
            {
                return GetResourceString("PointSymbolBasicSize", new string[] {  });
            }
        }

        /// <summary>
        /// Fill color.
        /// </summary>
        public static string PolygonSymbolBasicFillColor
        {
            get
            {
                return GetResourceString("PolygonSymbolBasicFillColor", new string[] {  });
            }
        }

        /// <summary>
        /// Outline color.
        /// </summary>
        public static string PolygonSymbolBasicOutlineColor
        {
            get
            {
                return GetResourceString("PolygonSymbolBasicOutlineColor", new string[] {  });
            }
        }

        /// <summary>
        /// Outline size.
        /// </summary>
        public static string PolygonSymbolBasicOutlineSize
        {
            get
            {
                return GetResourceString("PolygonSymbolBasicOutlineSize", new string[] {  });
            }
        }

        /// <summary>
        /// Color.
        /// </summary>
        public static string MeshSymbolBasicColor
        {
            get
            {
                return GetResourceString("MeshSymbolBasicColor", new string[] {  });
            }
        }

        /// <summary>
        /// Basic Properties.
        /// </summary>
        public static string BasicProperties
        {
            get
            {
                return GetResourceString("BasicProperties", new string[] {  });
            }
        }

        /// <summary>
        /// Symbol properties.
        /// </summary>
        public static string PointSymbol3DProperties
        {
            get
            {
                return GetResourceString("PointSymbol3DProperties", new string[] {  });
            }
        }

        /// <summary>
        /// Structure.
        /// </summary>
        public static string Modify_Structure
        {
            get
            {
                return GetResourceString("Modify_Structure", new string[] {  });
            }
        }

        /// <summary>
        /// Layers.
        /// </summary>
        public static string Modify_Layers
        {
            get
            {
                return GetResourceString("Modify_Layers", new string[] {  });
            }
        }

        /// <summary>
        /// Options.
        /// </summary>
        public static string Options
        {
            get
            {
                return GetResourceString("Options", new string[] {  });
            }
        }

        /// <summary>
        /// View.
        /// </summary>
        public static string OptionsView
        {
            get
            {
                return GetResourceString("OptionsView", new string[] {  });
            }
        }

        /// <summary>
        /// Compact.
        /// </summary>
        public static string OptionsViewCompact
        {
            get
            {
                return GetResourceString("OptionsViewCompact", new string[] {  });
            }
        }

        /// <summary>
        /// Icon.
        /// </summary>
        public static string OptionsViewIcon
        {
            get
            {
                return GetResourceString("OptionsViewIcon", new string[] {  });
            }
        }

        /// <summary>
        /// List.
        /// </summary>
        public static string OptionsViewList
        {
            get
            {
                return GetResourceString("OptionsViewList", new string[] {  });
            }
        }

        /// <summary>
        /// Choose a style to add.
        /// </summary>
        public static string AddStyleConnection
        {
            get
            {
                return GetResourceString("AddStyleConnection", new string[] {  });
            }
        }

        /// <summary>
        /// All Styles.
        /// </summary>
        public static string AllStyles
        {
            get
            {
                return GetResourceString("AllStyles", new string[] {  });
            }
        }

        /// <summary>
        /// Format Line Symbol.
        /// </summary>
        public static string FormatLineSymbolMenuItem
        {
            get
            {
                // This is a separate key from FormatLineSymbol below even though both summaries
                // read the same. Each is looked up and translated on its own, so the two can
                // differ per language.
                return GetResourceString("FormatLineSymbolMenuItem", new string[] {  });
            }
        }

        /// <summary>
        /// Format Line Symbol.
        /// </summary>
        public static string FormatLineSymbol
        {
            get
            {
                return GetResourceString("FormatLineSymbol", new string[] {  });
            }
        }

        /// <summary>
        /// Format Embedded Line Symbol.
        /// </summary>
        public static string FormatEmbeddedLineSymbol
        {
            get
            {
                return GetResourceString("FormatEmbeddedLineSymbol", new string[] {  });
            }
        }

        /// <summary>
        /// Format Line Symbols.
        /// </summary>
        public static string FormatLineSymbols
        {
            get
            {
                return GetResourceString("FormatLineSymbols", new string[] {  });
            }
        }

        /// <summary>
        /// Format Point Symbol.
        /// </summary>
        public static string FormatPointSymbolMenuItem
        {
            get
            {
                return GetResourceString("FormatPointSymbolMenuItem", new string[] {  });
            }
        }

        /// <summary>
        /// Format Point Symbol.
        /// </summary>
        public static string FormatPointSymbol
        {
            get
            {
                return GetResourceString("FormatPointSymbol", new string[] {  });
            }
        }

        /// <summary>
        /// Format Embedded Point Symbol.
        /// </summary>
        public static string FormatEmbeddedPointSymbol
        {
            get
            {
                return GetResourceString("FormatEmbeddedPointSymbol", new string[] {  });
            }
        }

        /// <summary>
        /// Format Point Symbols.
        /// </summary>
        public static string FormatPointSymbols
        {
            get
            {
                return GetResourceString("FormatPointSymbols", new string[] {  });
            }
        }

        /// <summary>
        /// Format Polygon Symbol.
        /// </summary>
        public static string FormatPolygonSymbolMenuItem
        {
            get
            {
                return GetResourceString("FormatPolygonSymbolMenuItem", new string[] {  });
            }
        }

        /// <summary>
        /// Format Polygon Symbol.
        /// </summary>
        public static string FormatPolygonSymbol
        {
            get
            {
                return GetResourceString("FormatPolygonSymbol", new string[] {  });
            }
        }

        /// <summary>
        /// Format Embedded Polygon Symbol.
        /// </summary>
        public static string FormatEmbeddedPolygonSymbol
        {
            get
            {
                return GetResourceString("FormatEmbeddedPolygonSymbol", new string[] {  });
            }
        }

        /// <summary>
        /// Format Polygon Symbols.
        /// </summary>
        public static string FormatPolygonSymbols
        {
            get
            {
                return GetResourceString("FormatPolygonSymbols", new string[] {  });
            }
        }

        /// <summary>
        /// Format Mesh Symbol.
        /// </summary>
        public static string FormatMeshSymbol
        {
            get
            {
                return GetResourceString("FormatMeshSymbol", new string[] {  });
            }
        }

        /// <summary>
        /// Format Mesh Symbols.
        /// </summary>
        public static string FormatMeshSymbols
        {
            get
            {
                return GetResourceString("FormatMeshSymbols", new string[] {  });
            }
        }

        /// <summary>
        /// Styles in the Project.
        /// </summary>
        public static string ProjectStyles
        {
            get
            {
                return GetResourceString("ProjectStyles", new string[] {  });
            }
        }

        /// <summary>
        /// Remove style connection.
        /// </summary>
        public static string RemoveStyleConnection
        {
            get
            {
                return GetResourceString("RemoveStyleConnection", new string[] {  });
            }
        }

        /// <summary>
        /// The symbol contains uncommitted changes. Save the symbol before applying it to features
        /// </summary>
        public static string FormatSymbolUncommitted
        {
            get
            {
                return GetResourceString("FormatSymbolUncommitted", new string[] {  });
            }
        }

        /// <summary>
        /// Save to Style...
        /// </summary>
        public static string SaveToStyle
        {
            get
            {
                return GetResourceString("SaveToStyle", new string[] {  });
            }
        }

        /// <summary>
        /// Halo.
        /// </summary>
        public static string PointSymbolHalo
        {
            get
            {
                return GetResourceString("PointSymbolHalo", new string[] {  });
            }
        }

        /// <summary>
        /// Color.
        /// </summary>
        public static string PointSymbolHaloColor
        {
            get
            {
                return GetResourceString("PointSymbolHaloColor", new string[] {  });
            }
        }

        /// <summary>
        /// Halo size.
        /// </summary>
        public static string PointSymbolHaloSize
        {
            get
            {
                return GetResourceString("PointSymbolHaloSize", new string[] {  });
            }
        }

        /// <summary>
        /// Gradient Fill.
        /// </summary>
        public static string LayerType_Fill_Gradient
        {
            get
            {
                return GetResourceString("LayerType_Fill_Gradient", new string[] {  });
            }
        }

        /// <summary>
        /// Hatch Fill.
        /// </summary>
        public static string LayerType_Fill_Hatch
        {
            get
            {
                return GetResourceString("LayerType_Fill_Hatch", new string[] {  });
            }
        }

        /// <summary>
        /// Solid Fill.
        /// </summary>
        public static string LayerType_Fill_Solid
        {
            get
            {
                return GetResourceString("LayerType_Fill_Solid", new string[] {  });
            }
        }

        /// <summary>
        /// Tiled Fill.
        /// </summary>
        public static string LayerType_Fill_Tiled
        {
            get
            {
                return GetResourceString("LayerType_Fill_Tiled", new string[] {  });
            }
        }

        /// <summary>
        /// Procedural Fill.
        /// </summary>
        public static string LayerType_Fill_Procedural
        {
            get
            {
                return GetResourceString("LayerType_Fill_Procedural", new string[] {  });
            }
        }

        /// <summary>
        /// Material Mesh.
        /// </summary>
        public static string LayerType_Mesh_Material
        {
            get
            {
                return GetResourceString("LayerType_Mesh_Material", new string[] {  });
            }
        }

        /// <summary>
        /// Procedural Mesh.
        /// </summary>
        public static string LayerType_Mesh_Procedural
        {
            get
            {
                return GetResourceString("LayerType_Mesh_Procedural", new string[] {  });
            }
        }

        /// <summary>
        /// Mode.
        /// </summary>
        public static string MaterialMode
        {
            get
            {
                return GetResourceString("MaterialMode", new string[] {  });
            }
        }

        /// <summary>
        /// Tint.
        /// </summary>
        public static string MaterialMode_Tint
        {
            get
            {
                return GetResourceString("MaterialMode_Tint", new string[] {  });
            }
        }

        /// <summary>
        /// Replace.
        /// </summary>
        public static string MaterialMode_Replace
        {
            get
            {
                return GetResourceString("MaterialMode_Replace", new string[] {  });
            }
        }

        /// <summary>
        /// Multiply.
        /// </summary>
        public static string MaterialMode_Multiply
        {
            get
            {
                return GetResourceString("MaterialMode_Multiply", new string[] {  });
            }
        }

        /// <summary>
        /// Picture Marker.
        /// </summary>
        public static string LayerType_Marker_Picture
        {
            get
            {
                return GetResourceString("LayerType_Marker_Picture", new string[] {  });
            }
        }

        /// <summary>
        /// Width:.
        /// </summary>
        public static string Width
        {
            get
            {
                return GetResourceString("Width", new string[] {  });
            }
        }

        /// <summary>
        /// Line Cap:.
        /// </summary>
        public static string LineCapStyle
        {
            get
            {
                return GetResourceString("LineCapStyle", new string[] {  });
            }
        }

        /// <summary>
        /// Butt.
        /// </summary>
        public static string LineCapStyle_Butt
        {
            get
            {
                return GetResourceString("LineCapStyle_Butt", new string[] {  });
            }
        }

        /// <summary>
        /// Hollow Butt.
        /// </summary>
        public static string LineCapStyle_HollowButt
        {
            get
            {
                return GetResourceString("LineCapStyle_HollowButt", new string[] {  });
            }
        }

        /// <summary>
        /// Hollow Flat.
        /// </summary>
        public static string LineCapStyle_HollowFlat
        {
            get
            {
                return GetResourceString("LineCapStyle_HollowFlat", new string[] {  });
            }
        }

        /// <summary>
        /// Round.
        /// </summary>
        public static string LineCapStyle_Round
        {
            get
            {
                return GetResourceString("LineCapStyle_Round", new string[] {  });
            }
        }

        /// <summary>
        /// Square.
        /// </summary>
        public static string LineCapStyle_Square
        {
            get
            {
                return GetResourceString("LineCapStyle_Square", new string[] {  });
            }
        }

        /// <summary>
        /// Size:.
        /// </summary>
        public static string Size
        {
            get
            {
                return GetResourceString("Size", new string[] {  });
            }
        }

        /// <summary>
        /// Rotate manually.
        /// </summary>
        public static string Rotation3D
        {
            get
            {
                return GetResourceString("Rotation3D", new string[] {  });
            }
        }

        /// <summary>
        /// 3D Marker.
        /// </summary>
        public static string LayerType_Marker_Model3D
        {
            get
            {
                return GetResourceString("LayerType_Marker_Model3D", new string[] {  });
            }
        }

        /// <summary>
        /// Procedural Marker.
        /// </summary>
        public static string LayerType_Marker_Procedural
        {
            get
            {
                return GetResourceString("LayerType_Marker_Procedural", new string[] {  });
            }
        }

        /// <summary>
        /// Line Join:.
        /// </summary>
        public static string LineJoinStyle
        {
            get
            {
                return GetResourceString("LineJoinStyle", new string[] {  });
            }
        }

        /// <summary>
        /// Bevel.
        /// </summary>
        public static string LineJoinStyle_Bevel
        {
            get
            {
                return GetResourceString("LineJoinStyle_Bevel", new string[] {  });
            }
        }

        /// <summary>
        /// Miter.
        /// </summary>
        public static string LineJoinStyle_Miter
        {
            get
            {
                return GetResourceString("LineJoinStyle_Miter", new string[] {  });
            }
        }

        /// <summary>
        /// Round.
        /// </summary>
        public static string LineJoinStyle_Round
        {
            get
            {
                return GetResourceString("LineJoinStyle_Round", new string[] {  });
            }
        }

        /// <summary>
        /// Strip.
        /// </summary>
        public static string LineStyle3D
        {
            get
            {
                return GetResourceString("LineStyle3D", new string[] {  });
            }
        }

        /// <summary>
        /// Strip.
        /// </summary>
        public static string LineStyle3D_Strip
        {
            get
            {
                return GetResourceString("LineStyle3D_Strip", new string[] {  });
            }
        }

        /// <summary>
        /// Tube.
        /// </summary>
        public static string LineStyle3D_Tube
        {
            get
            {
                return GetResourceString("LineStyle3D_Tube", new string[] {  });
            }
        }

        /// <summary>
        /// Wall.
        /// </summary>
        public static string LineStyle3D_Wall
        {
            get
            {
                return GetResourceString("LineStyle3D_Wall", new string[] {  });
            }
        }

        /// <summary>
        /// Miter limit:.
        /// </summary>
        public static string MiterLimit
        {
            get
            {
                return GetResourceString("MiterLimit", new string[] {  });
            }
        }

        /// <summary>
        /// X rotation:.
        /// </summary>
        public static string AngleX
        {
            get
            {
                return GetResourceString("AngleX", new string[] {  });
            }
        }

        /// <summary>
        /// Y rotation:.
        /// </summary>
        public static string AngleY
        {
            get
            {
                return GetResourceString("AngleY", new string[] {  });
            }
        }

        /// <summary>
        /// X:.
        /// </summary>
        public static string OffsetX
        {
            get
            {
                return GetResourceString("OffsetX", new string[] {  });
            }
        }

        /// <summary>
        /// Y:.
        /// </summary>
        public static string OffsetY
        {
            get
            {
                return GetResourceString("OffsetY", new string[] {  });
            }
        }

        /// <summary>
        /// Z:.
        /// </summary>
        public static string OffsetZ
        {
            get
            {
                return GetResourceString("OffsetZ", new string[] {  });
            }
        }

        /// <summary>
        /// Clockwise:.
        /// </summary>
        public static string RotateClockwise
        {
            get
            {
                return GetResourceString("RotateClockwise", new string[] {  });
            }
        }

        /// <summary>
        /// Rotation:.
        /// </summary>
        public static string Rotation2D
        {
            get
            {
                return GetResourceString("Rotation2D", new string[] {  });
            }
        }

        /// <summary>
        /// Scale outlines, outline widths, and hatch spacing with the map display.
        /// </summary>
        public static string ScaleStrokesAndFills
        {
            get
            {
                return GetResourceString("ScaleStrokesAndFills", new string[] {  });
            }
        }

        /// <summary>
        /// Rotate.
        /// </summary>
        public static string Rotate
        {
            get
            {
                return GetResourceString("Rotate", new string[] {  });
            }
        }

        /// <summary>
        /// Search....
        /// </summary>
        public static string SearchHint
        {
            get
            {
                return GetResourceString("SearchHint", new string[] {  });
            }
        }

        /// <summary>
        /// Preview.
        /// </summary>
        public static string SymbolPreview
        {
            get
            {
                return GetResourceString("SymbolPreview", new string[] {  });
            }
        }

        /// <summary>
        /// Next Symbol.
        /// </summary>
        public static string SymbolPreviewNextSymbol
        {
            get
            {
                return GetResourceString("SymbolPreviewNextSymbol", new string[] {  });
            }
        }

        /// <summary>
        /// Previous Symbol.
        /// </summary>
        public static string SymbolPreviewPrevSymbol
        {
            get
            {
                return GetResourceString("SymbolPreviewPrevSymbol", new string[] {  });
            }
        }

        /// <summary>
        /// Select a patch shape to preview.
        /// </summary>
        public static string SymbolPreviewSelectPatchShape
        {
            get
            {
                return GetResourceString("SymbolPreviewSelectPatchShape", new string[] {  });
            }
        }

        /// <summary>
        /// Zoom To Fit.
        /// </summary>
        public static string ZoomToFit
        {
            get
            {
                return GetResourceString("ZoomToFit", new string[] {  });
            }
        }

        /// <summary>
        /// CIELab.
        /// </summary>
        public static string CIELab
        {
            get
            {
                return GetResourceString("CIELab", new string[] {  });
            }
        }

        /// <summary>
        /// Linear RGB.
        /// </summary>
        public static string Linear
        {
            get
            {
                return GetResourceString("Linear", new string[] {  });
            }
        }

        /// <summary>
        /// CMYK.
        /// </summary>
        public static string ColorModel_CMYK
        {
            get
            {
                return GetResourceString("ColorModel_CMYK", new string[] {  });
            }
        }

        /// <summary>
        /// Black (0-100):.
        /// </summary>
        public static string CMYK_Black
        {
            get
            {
                return GetResourceString("CMYK_Black", new string[] {  });
            }
        }

        /// <summary>
        /// Cyan (0-100):.
        /// </summary>
        public static string CMYK_Cyan
        {
            get
            {
                return GetResourceString("CMYK_Cyan", new string[] {  });
            }
        }

        /// <summary>
        /// Magenta (0-100):.
        /// </summary>
        public static string CMYK_Magenta
        {
            get
            {
                return GetResourceString("CMYK_Magenta", new string[] {  });
            }
        }

        /// <summary>
        /// Yellow (0-100):.
        /// </summary>
        public static string CMYK_Yellow
        {
            get
            {
                return GetResourceString("CMYK_Yellow", new string[] {  });
            }
        }

        /// <summary>
        /// Color Mode.
        /// </summary>
        public static string ColorEditor_ColorMode
        {
            get
            {
                return GetResourceString("ColorEditor_ColorMode", new string[] {  });
            }
        }

        /// <summary>
        /// Current.
        /// </summary>
        public static string ColorEditor_Current
        {
            get
            {
                return GetResourceString("ColorEditor_Current", new string[] {  });
            }
        }

        /// <summary>
        /// Previous.
        /// </summary>
        public static string ColorEditor_Previous
        {
            get
            {
                return GetResourceString("ColorEditor_Previous", new string[] {  });
            }
        }

        /// <summary>
        /// Spot Color.
        /// </summary>
        public static string ColorEditor_SpotColor
        {
            get
            {
                return GetResourceString("ColorEditor_SpotColor", new string[] {  });
            }
        }

        /// <summary>
        /// Spot Color Name.
        /// </summary>
        public static string ColorEditor_SpotName
        {
            get
            {
                return GetResourceString("ColorEditor_SpotName", new string[] {  });
            }
        }

        /// <summary>
        /// Fallback Color.
        /// </summary>
        public static string ColorEditor_SpotAlternativeColor
        {
            get
            {
                return GetResourceString("ColorEditor_SpotAlternativeColor", new string[] {  });
            }
        }

        /// <summary>
        /// Tint (0-100):.
        /// </summary>
        public static string ColorEditor_SpotTint
        {
            get
            {
                return GetResourceString("ColorEditor_SpotTint", new string[] {  });
            }
        }

        /// <summary>
        /// Gray.
        /// </summary>
        public static string ColorModel_Gray
        {
            get
            {
                return GetResourceString("ColorModel_Gray", new string[] {  });
            }
        }

        /// <summary>
        /// HSL.
        /// </summary>
        public static string ColorModel_HSL
        {
            get
            {
                return GetResourceString("ColorModel_HSL", new string[] {  });
            }
        }

        /// <summary>
        /// HSV.
        /// </summary>
        public static string ColorModel_HSV
        {
            get
            {
                return GetResourceString("ColorModel_HSV", new string[] {  });
            }
        }

        /// <summary>
        /// Hue (0-360):.
        /// </summary>
        public static string HSx_Hue
        {
            get
            {
                return GetResourceString("HSx_Hue", new string[] {  });
            }
        }

        /// <summary>
        /// Lightness (0-100):.
        /// </summary>
        public static string HSx_Lightness
        {
            get
            {
                return GetResourceString("HSx_Lightness", new string[] {  });
            }
        }

        /// <summary>
        /// Saturation (0-100):.
        /// </summary>
        public static string HSx_Saturation
        {
            get
            {
                return GetResourceString("HSx_Saturation", new string[] {  });
            }
        }

        /// <summary>
        /// Value (0-100):.
        /// </summary>
        public static string HSx_Value
        {
            get
            {
                return GetResourceString("HSx_Value", new string[] {  });
            }
        }

        /// <summary>
        /// LAB.
        /// </summary>
        public static string ColorModel_LAB
        {
            get
            {
                return GetResourceString("ColorModel_LAB", new string[] {  });
            }
        }

        /// <summary>
        /// A (-128-127):.
        /// </summary>
        public static string LAB_A
        {
            get
            {
                return GetResourceString("LAB_A", new string[] {  });
            }
        }

        /// <summary>
        /// B (-128-127):.
        /// </summary>
        public static string LAB_B
        {
            get
            {
                return GetResourceString("LAB_B", new string[] {  });
            }
        }

        /// <summary>
        /// L (0-100):.
        /// </summary>
        public static string LAB_L
        {
            get
            {
                return GetResourceString("LAB_L", new string[] {  });
            }
        }

        /// <summary>
        /// No color.
        /// </summary>
        public static string NoColor
        {
            get
            {
                return GetResourceString("NoColor", new string[] {  });
            }
        }

        /// <summary>
        /// RGB.
        /// </summary>
        public static string ColorModel_RGB
        {
            get
            {
                return GetResourceString("ColorModel_RGB", new string[] {  });
            }
        }

        /// <summary>
        /// Blue (0-255):.
        /// </summary>
        public static string RGB_Blue
        {
            get
            {
                return GetResourceString("RGB_Blue", new string[] {  });
            }
        }

        /// <summary>
        /// Green (0-255):.
        /// </summary>
        public static string RGB_Green
        {
            get
            {
                return GetResourceString("RGB_Green", new string[] {  });
            }
        }

        /// <summary>
        /// Red (0-255):.
        /// </summary>
        public static string RGB_Red
        {
            get
            {
                return GetResourceString("RGB_Red", new string[] {  });
            }
        }

        /// <summary>
        /// Category:.
        /// </summary>
        public static string StyleItemTooltipCategory
        {
            get
            {
                return GetResourceString("StyleItemTooltipCategory", new string[] {  });
            }
        }

        /// <summary>
        /// Style:.
        /// </summary>
        public static string StyleItemTooltipStyle
        {
            get
            {
                return GetResourceString("StyleItemTooltipStyle", new string[] {  });
            }
        }

        /// <summary>
        /// Tags:.
        /// </summary>
        public static string StyleItemTooltipTags
        {
            get
            {
                return GetResourceString("StyleItemTooltipTags", new string[] {  });
            }
        }

        /// <summary>
        /// Color Editor.
        /// </summary>
        public static string ColorEditor_DialogTitle
        {
            get
            {
                return GetResourceString("ColorEditor_DialogTitle", new string[] {  });
            }
        }

        /// <summary>
        /// Compact
        /// </summary>
        public static string SymbolSearch_CompactView
        {
            get
            {
                return GetResourceString("SymbolSearch_CompactView", new string[] {  });
            }
        }

        /// <summary>
        /// Group by category
        /// </summary>
        public static string SymbolSearch_GroupByCategory
        {
            get
            {
                return GetResourceString("SymbolSearch_GroupByCategory", new string[] {  });
            }
        }

        /// <summary>
        /// Group by style
        /// </summary>
        public static string SymbolSearch_GroupByStyle
        {
            get
            {
                return GetResourceString("SymbolSearch_GroupByStyle", new string[] {  });
            }
        }

        /// <summary>
        /// Show Icons
        /// </summary>
        public static string SymbolSearch_IconView
        {
            get
            {
                return GetResourceString("SymbolSearch_IconView", new string[] {  });
            }
        }

        /// <summary>
        /// List
        /// </summary>
        public static string SymbolSearch_ListView
        {
            get
            {
                return GetResourceString("SymbolSearch_ListView", new string[] {  });
            }
        }

        /// <summary>
        /// Sort by ID
        /// </summary>
        public static string SymbolSearch_SortByID
        {
            get
            {
                return GetResourceString("SymbolSearch_SortByID", new string[] {  });
            }
        }

        /// <summary>
        /// Sort by Name
        /// </summary>
        public static string SymbolSearch_SortByName
        {
            get
            {
                return GetResourceString("SymbolSearch_SortByName", new string[] {  });
            }
        }

        /// <summary>
        /// Angle:
        /// </summary>
        public static string SymbolSelector_Angle
        {
            get
            {
                return GetResourceString("SymbolSelector_Angle", new string[] {  });
            }
        }

        /// <summary>
        /// Color:
        /// </summary>
        public static string SymbolSelector_Color
        {
            get
            {
                return GetResourceString("SymbolSelector_Color", new string[] {  });
            }
        }

        /// <summary>
        /// Outline color:
        /// </summary>
        public static string SymbolSelector_OutlineColor
        {
            get
            {
                return GetResourceString("SymbolSelector_OutlineColor", new string[] {  });
            }
        }

        /// <summary>
        /// Outline width:
        /// </summary>
        public static string SymbolSelector_OutlineWidth
        {
            get
            {
                return GetResourceString("SymbolSelector_OutlineWidth", new string[] {  });
            }
        }

        /// <summary>
        /// Size:
        /// </summary>
        public static string SymbolSelector_Size
        {
            get
            {
                return GetResourceString("SymbolSelector_Size", new string[] {  });
            }
        }

        /// <summary>
        /// Width:
        /// </summary>
        public static string SymbolSelector_Width
        {
            get
            {
                return GetResourceString("SymbolSelector_Width", new string[] {  });
            }
        }

        /// <summary>
        /// Choose Image
        /// </summary>
        public static string PictureFromFile
        {
            get
            {
                return GetResourceString("PictureFromFile", new string[] {  });
            }
        }

        /// <summary>
        /// Choose Image for Stroke or Fill
        /// </summary>
        public static string BrowsePictureDialogCaption
        {
            get
            {
                return GetResourceString("BrowsePictureDialogCaption", new string[] {  });
            }
        }

        /// <summary>
        /// Image Files (*.ai;*.bmp;*.emf;*.gif;*.jpg;*.png;*.tga;*.tif)|*.ai;*.bmp;*.emf;*.gif;*.jpg;*.png;*.tga;*.tif
        ///
        ///|Adobe Illustrator Files (*.ai)|*.ai|Bitmap Files (*.bmp)|*.bmp|Enhanced Windows Metafiles (*.emf)|*.emf|GIF Files (*.gif)|*.gif|JPEG (*.jpg)|*.jpg|PNG Files (*.png)|*.png|TGA Files (*.tga)|*.tga|TIFF Images (*.tif)|*.tif.
        /// </summary>
        public static string BrowsePictureFileTypes
        {
            get
            {
                return GetResourceString("BrowsePictureFileTypes", new string[] {  });
            }
        }

        /// <summary>
        /// Texture filter
        /// </summary>
        public static string TextureFilter
        {
            get
            {
                return GetResourceString("TextureFilter", new string[] {  });
            }
        }

        /// <summary>
        /// Draft Quality
        /// </summary>
        public static string TextureFilter_Draft
        {
            get
            {
                return GetResourceString("TextureFilter_Draft", new string[] {  });
            }
        }

        /// <summary>
        /// Picture Quality
        /// </summary>
        public static string TextureFilter_Picture
        {
            get
            {
                return GetResourceString("TextureFilter_Picture", new string[] {  });
            }
        }

        /// <summary>
        /// Text Quality
        /// </summary>
        public static string TextureFilter_Text
        {
            get
            {
                return GetResourceString("TextureFilter_Text", new string[] {  });
            }
        }

        /// <summary>
        /// Keep aspect ratio
        /// </summary>
        public static string KeepAspectRatio
        {
            get
            {
                return GetResourceString("KeepAspectRatio", new string[] {  });
            }
        }

        /// <summary>
        /// Depth:
        /// </summary>
        public static string Model3D_Depth
        {
            get
            {
                return GetResourceString("Model3D_Depth", new string[] {  });
            }
        }

        /// <summary>
        /// Height:
        /// </summary>
        public static string Model3D_Height
        {
            get
            {
                return GetResourceString("Model3D_Height", new string[] {  });
            }
        }

        /// <summary>
        /// Shape of 3D model:
        /// </summary>
        public static string Model3D_Shape
        {
            get
            {
                return GetResourceString("Model3D_Shape", new string[] {  });
            }
        }

        /// <summary>
        /// Cone
        /// </summary>
        public static string Model3D_Shape_Cone
        {
            get
            {
                return GetResourceString("Model3D_Shape_Cone", new string[] {  });
            }
        }

        /// <summary>
        /// Cube
        /// </summary>
        public static string Model3D_Shape_Cube
        {
            get
            {
                return GetResourceString("Model3D_Shape_Cube", new string[] {  });
            }
        }

        /// <summary>
        /// Custom
        /// </summary>
        public static string Model3D_Shape_Custom
        {
            get
            {
                return GetResourceString("Model3D_Shape_Custom", new string[] {  });
            }
        }

        /// <summary>
        /// Cylinder
        /// </summary>
        public static string Model3D_Shape_Cylinder
        {
            get
            {
                return GetResourceString("Model3D_Shape_Cylinder", new string[] {  });
            }
        }

        /// <summary>
        /// Diamond
        /// </summary>
        public static string Model3D_Shape_Diamond
        {
            get
            {
                return GetResourceString("Model3D_Shape_Diamond", new string[] {  });
            }
        }

        /// <summary>
        /// Tetrahedron
        /// </summary>
        public static string Model3D_Shape_Tetrahedron
        {
            get
            {
                return GetResourceString("Model3D_Shape_Tetrahedron", new string[] {  });
            }
        }

        /// <summary>
        /// Width:
        /// </summary>
        public static string Model3D_Width
        {
            get
            {
                return GetResourceString("Model3D_Width", new string[] {  });
            }
        }

        /// <summary>
        /// Reset
        /// </summary>
        public static string ResetSizeButton
        {
            get
            {
                return GetResourceString("ResetSizeButton", new string[] {  });
            }
        }

        /// <summary>
        /// Sphere
        /// </summary>
        public static string Model3D_Shape_Sphere
        {
            get
            {
                return GetResourceString("Model3D_Shape_Sphere", new string[] {  });
            }
        }

        /// <summary>
        /// Seed value:
        /// </summary>
        public static string SeedValue
        {
            get
            {
                return GetResourceString("SeedValue", new string[] {  });
            }
        }

        /// <summary>
        /// (Blank for no randomization. A fixed value of 1 is suggested for random symbol orientation per feature.)
        /// </summary>
        public static string SeedExplanation
        {
            get
            {
                return GetResourceString("SeedExplanation", new string[] {  });
            }
        }

        /// <summary>
        /// Angle:
        /// </summary>
        public static string Angle
        {
            get
            {
                return GetResourceString("Angle", new string[] {  });
            }
        }

        /// <summary>
        /// Color scheme:
        /// </summary>
        public static string ColorScheme
        {
            get
            {
                return GetResourceString("ColorScheme", new string[] {  });
            }
        }

        /// <summary>
        /// Gradient method:
        /// </summary>
        public static string GradientMethod
        {
            get
            {
                return GetResourceString("GradientMethod", new string[] {  });
            }
        }

        /// <summary>
        /// Buffered Stroke
        /// </summary>
        public static string GradientMethod_Buffered
        {
            get
            {
                return GetResourceString("GradientMethod_Buffered", new string[] {  });
            }
        }

        /// <summary>
        /// Circular
        /// </summary>
        public static string GradientMethod_Circular
        {
            get
            {
                return GetResourceString("GradientMethod_Circular", new string[] {  });
            }
        }

        /// <summary>
        /// Linear
        /// </summary>
        public static string GradientMethod_Linear
        {
            get
            {
                return GetResourceString("GradientMethod_Linear", new string[] {  });
            }
        }

        /// <summary>
        /// Rectangular
        /// </summary>
        public static string GradientMethod_Rectangular
        {
            get
            {
                return GetResourceString("GradientMethod_Rectangular", new string[] {  });
            }
        }

        /// <summary>
        /// Gradient size:
        /// </summary>
        public static string GradientSize
        {
            get
            {
                return GetResourceString("GradientSize", new string[] {  });
            }
        }

        /// <summary>
        /// Gradient size units:
        /// </summary>
        public static string GradientSizeUnits
        {
            get
            {
                return GetResourceString("GradientSizeUnits", new string[] {  });
            }
        }

        /// <summary>
        /// Points
        /// </summary>
        public static string GradientSizeUnits_Points
        {
            get
            {
                return GetResourceString("GradientSizeUnits_Points", new string[] {  });
            }
        }

        /// <summary>
        /// Map Units
        /// </summary>
        public static string GradientSizeUnits_Relative
        {
            get
            {
                return GetResourceString("GradientSizeUnits_Relative", new string[] {  });
            }
        }

        /// <summary>
        /// Gradient type:
        /// </summary>
        public static string GradientType
        {
            get
            {
                return GetResourceString("GradientType", new string[] {  });
            }
        }

        /// <summary>
        /// Continuous
        /// </summary>
        public static string GradientType_Continuous
        {
            get
            {
                return GetResourceString("GradientType_Continuous", new string[] {  });
            }
        }

        /// <summary>
        /// Discrete
        /// </summary>
        public static string GradientType_Discrete
        {
            get
            {
                return GetResourceString("GradientType_Discrete", new string[] {  });
            }
        }

        /// <summary>
        /// Interval
        /// </summary>
        public static string GradientInterval
        {
            get
            {
                return GetResourceString("GradientInterval", new string[] {  });
            }
        }

        /// <summary>
        /// Line symbol:
        /// </summary>
        public static string LineSymbol
        {
            get
            {
                return GetResourceString("LineSymbol", new string[] {  });
            }
        }

        /// <summary>
        /// Separation
        /// </summary>
        public static string Separation
        {
            get
            {
                return GetResourceString("Separation", new string[] {  });
            }
        }

        /// <summary>
        /// Texture color mix percent
        /// </summary>
        public static string TextureColorMixRatio
        {
            get
            {
                return GetResourceString("TextureColorMixRatio", new string[] {  });
            }
        }

        /// <summary>
        /// Tint color:
        /// </summary>
        public static string TintColor
        {
            get
            {
                return GetResourceString("TintColor", new string[] {  });
            }
        }

        /// <summary>
        /// Stroke pattern is relative to stroke (not curve)
        /// </summary>
        public static string PatternFollowsStroke
        {
            get
            {
                return GetResourceString("PatternFollowsStroke", new string[] {  });
            }
        }

        /// <summary>
        /// Style
        /// </summary>
        public static string Modify_Symbol
        {
            get
            {
                return GetResourceString("Modify_Symbol", new string[] {  });
            }
        }

        /// <summary>
        /// Choose 3D Model
        /// </summary>
        public static string BrowseModel3DDialogCaption
        {
            get
            {
                return GetResourceString("BrowseModel3DDialogCaption", new string[] {  });
            }
        }

        /// <summary>
        /// Spot
        /// </summary>
        public static string ColorModel_Spot
        {
            get
            {
                return GetResourceString("ColorModel_Spot", new string[] {  });
            }
        }

        /// <summary>
        /// Gray
        /// </summary>
        public static string Gray
        {
            get
            {
                return GetResourceString("Gray", new string[] {  });
            }
        }

        /// <summary>
        /// HSV
        /// </summary>
        public static string HSV
        {
            get
            {
                return GetResourceString("HSV", new string[] {  });
            }
        }

        /// <summary>
        /// Select a style to save this color to.
        /// </summary>
        public static string SaveToStyle_Color
        {
            get
            {
                return GetResourceString("SaveToStyle_Color", new string[] {  });
            }
        }

        /// <summary>
        /// Save Color To Style
        /// </summary>
        public static string SaveAsDlgTitle_Color
        {
            get
            {
                return GetResourceString("SaveAsDlgTitle_Color", new string[] {  });
            }
        }

        /// <summary>
        /// Save Color Scheme To Style
        /// </summary>
        public static string SaveAsDlgTitle_ColorScheme
        {
            get
            {
                return GetResourceString("SaveAsDlgTitle_ColorScheme", new string[] {  });
            }
        }

        /// <summary>
        /// Save Symbol To Style
        /// </summary>
        public static string SaveAsDlgTitle_Symbol
        {
            get
            {
                return GetResourceString("SaveAsDlgTitle_Symbol", new string[] {  });
            }
        }

        /// <summary>
        /// Color Locked
        /// </summary>
        public static string ColorLockingToolTip_Locked
        {
            get
            {
                return GetResourceString("ColorLockingToolTip_Locked", new string[] {  });
            }
        }

        /// <summary>
        /// Color Substitutions:
        /// </summary>
        public static string ColorSubstitutions
        {
            get
            {
                return GetResourceString("ColorSubstitutions", new string[] {  });
            }
        }

        /// <summary>
        /// Invert Back Face Image
        /// </summary>
        public static string InvertBackfaceImage
        {
            get
            {
                return GetResourceString("InvertBackfaceImage", new string[] {  });
            }
        }

        /// <summary>
        /// Depth
        /// </summary>
        public static string Depth
        {
            get
            {
                return GetResourceString("Depth", new string[] {  });
            }
        }

        /// <summary>
        /// Shape
        /// </summary>
        public static string Vector_Shape
        {
            get
            {
                return GetResourceString("Vector_Shape", new string[] {  });
            }
        }

        /// <summary>
        /// Circle
        /// </summary>
        public static string Vector_Shape_Circle
        {
            get
            {
                return GetResourceString("Vector_Shape_Circle", new string[] {  });
            }
        }

        /// <summary>
        /// Cross
        /// </summary>
        public static string Vector_Shape_Cross
        {
            get
            {
                return GetResourceString("Vector_Shape_Cross", new string[] {  });
            }
        }

        /// <summary>
        /// Diamond
        /// </summary>
        public static string Vector_Shape_Diamond
        {
            get
            {
                return GetResourceString("Vector_Shape_Diamond", new string[] {  });
            }
        }

        /// <summary>
        /// From Font...
        /// </summary>
        public static string Vector_Shape_FromFont
        {
            get
            {
                return GetResourceString("Vector_Shape_FromFont", new string[] {  });
            }
        }

        /// <summary>
        /// From Style...
        /// </summary>
        public static string Vector_Shape_FromStyle
        {
            get
            {
                // One of several keys whose summary reads "From Style..." (see also
                // Vector_Shape_FromStyle_PointSymbol, Vector_Shape_FromStyle_VectorMarker and
                // PictureFromStyle). Each key is translated and looked up independently.
                return GetResourceString("Vector_Shape_FromStyle", new string[] {  });
            }
        }

        /// <summary>
        /// Square
        /// </summary>
        public static string Vector_Shape_Square
        {
            get
            {
                return GetResourceString("Vector_Shape_Square", new string[] {  });
            }
        }

        /// <summary>
        /// Star
        /// </summary>
        public static string Vector_Shape_Star
        {
            get
            {
                return GetResourceString("Vector_Shape_Star", new string[] {  });
            }
        }

        /// <summary>
        /// Vertical orientation
        /// </summary>
        public static string VerticalOrientation
        {
            get
            {
                return GetResourceString("VerticalOrientation", new string[] {  });
            }
        }

        /// <summary>
        /// No
        /// </summary>
        public static string VerticalOrientation_False
        {
            get
            {
                return GetResourceString("VerticalOrientation_False", new string[] {  });
            }
        }

        /// <summary>
        /// Yes
        /// </summary>
        public static string VerticalOrientation_True
        {
            get
            {
                return GetResourceString("VerticalOrientation_True", new string[] {  });
            }
        }

        /// <summary>
        /// Pushpin
        /// </summary>
        public static string Vector_Shape_Pushpin
        {
            get
            {
                return GetResourceString("Vector_Shape_Pushpin", new string[] {  });
            }
        }

        /// <summary>
        /// Triangle
        /// </summary>
        public static string Vector_Shape_Triangle
        {
            get
            {
                return GetResourceString("Vector_Shape_Triangle", new string[] {  });
            }
        }

        /// <summary>
        /// Polygon
        /// </summary>
        public static string PolygonSymbol
        {
            get
            {
                return GetResourceString("PolygonSymbol", new string[] {  });
            }
        }

        /// <summary>
        /// Mesh
        /// </summary>
        public static string MeshSymbol
        {
            get
            {
                return GetResourceString("MeshSymbol", new string[] {  });
            }
        }

        /// <summary>
        /// Legend
        /// </summary>
        public static string Legend
        {
            get
            {
                return GetResourceString("Legend", new string[] {  });
            }
        }

        /// <summary>
        /// Table Frame
        /// </summary>
        public static string TableFrame
        {
            get
            {
                return GetResourceString("TableFrame", new string[] {  });
            }
        }

        /// <summary>
        /// Surround
        /// </summary>
        public static string MapSurround
        {
            get
            {
                return GetResourceString("MapSurround", new string[] {  });
            }
        }

        /// <summary>
        /// Choose a Polygon Symbol:
        /// </summary>
        public static string ChoosePolygonSymbol
        {
            get
            {
                return GetResourceString("ChoosePolygonSymbol", new string[] {  });
            }
        }

        /// <summary>
        /// More Polygon Symbols
        /// </summary>
        public static string MorePolygonSymbols
        {
            get
            {
                return GetResourceString("MorePolygonSymbols", new string[] {  });
            }
        }

        /// <summary>
        /// Choose a Line Symbol:
        /// </summary>
        public static string ChooseLineSymbol
        {
            get
            {
                return GetResourceString("ChooseLineSymbol", new string[] {  });
            }
        }

        /// <summary>
        /// More Line Symbols
        /// </summary>
        public static string MoreLineSymbols
        {
            get
            {
                return GetResourceString("MoreLineSymbols", new string[] {  });
            }
        }

        /// <summary>
        /// More Point Symbols
        /// </summary>
        public static string MorePointSymbols
        {
            get
            {
                return GetResourceString("MorePointSymbols", new string[] {  });
            }
        }

        /// <summary>
        /// More Text Symbols
        /// </summary>
        public static string MoreTextSymbols
        {
            get
            {
                return GetResourceString("MoreTextSymbols", new string[] {  });
            }
        }

        /// <summary>
        /// Small Fill
        /// </summary>
        public static string HardCodedPolygonSymbolA
        {
            get
            {
                return GetResourceString("HardCodedPolygonSymbolA", new string[] {  });
            }
        }

        /// <summary>
        /// Solid Blue
        /// </summary>
        public static string HardCodedPolygonSymbolB
        {
            get
            {
                return GetResourceString("HardCodedPolygonSymbolB", new string[] {  });
            }
        }

        /// <summary>
        /// Standard
        /// </summary>
        public static string HardCodedPolygonSymbolC
        {
            get
            {
                return GetResourceString("HardCodedPolygonSymbolC", new string[] {  });
            }
        }

        /// <summary>
        /// Solid Green
        /// </summary>
        public static string HardCodedPolygonSymbolD
        {
            get
            {
                return GetResourceString("HardCodedPolygonSymbolD", new string[] {  });
            }
        }

        /// <summary>
        /// Standard White
        /// </summary>
        public static string HardCodedPolygonSymbolE
        {
            get
            {
                return GetResourceString("HardCodedPolygonSymbolE", new string[] {  });
            }
        }

        /// <summary>
        /// Standard Grey
        /// </summary>
        public static string HardCodedPolygonSymbolF
        {
            get
            {
                return GetResourceString("HardCodedPolygonSymbolF", new string[] {  });
            }
        }

        /// <summary>
        /// Double
        /// </summary>
        public static string HardCodedLineSymbolA
        {
            get
            {
                return GetResourceString("HardCodedLineSymbolA", new string[] {  });
            }
        }

        /// <summary>
        /// Very Thick
        /// </summary>
        public static string HardCodedLineSymbolB
        {
            get
            {
                return GetResourceString("HardCodedLineSymbolB", new string[] {  });
            }
        }

        /// <summary>
        /// Solid
        /// </summary>
        public static string HardCodedLineSymbolC
        {
            get
            {
                return GetResourceString("HardCodedLineSymbolC", new string[] {  });
            }
        }

        /// <summary>
        /// Thin
        /// </summary>
        public static string HardCodedLineSymbolD
        {
            get
            {
                return GetResourceString("HardCodedLineSymbolD", new string[] {  });
            }
        }

        /// <summary>
        /// Thick
        /// </summary>
        public static string HardCodedLineSymbolE
        {
            get
            {
                return GetResourceString("HardCodedLineSymbolE", new string[] {  });
            }
        }

        /// <summary>
        /// Dashed
        /// </summary>
        public static string HardCodedLineSymbolF
        {
            get
            {
                return GetResourceString("HardCodedLineSymbolF", new string[] {  });
            }
        }

        /// <summary>
        /// Dotted
        /// </summary>
        public static string HardCodedLineSymbolG
        {
            get
            {
                return GetResourceString("HardCodedLineSymbolG", new string[] {  });
            }
        }

        /// <summary>
        /// Choose a Model:
        /// </summary>
        public static string ChooseModel
        {
            get
            {
                return GetResourceString("ChooseModel", new string[] {  });
            }
        }

        /// <summary>
        /// Choose a Point Symbol:
        /// </summary>
        public static string ChoosePointSymbol
        {
            get
            {
                return GetResourceString("ChoosePointSymbol", new string[] {  });
            }
        }

        /// <summary>
        /// More Color Schemes
        /// </summary>
        public static string MoreColorSchemes
        {
            get
            {
                return GetResourceString("MoreColorSchemes", new string[] {  });
            }
        }

        /// <summary>
        /// Properties
        /// </summary>
        public static string ColorSchemeProperties
        {
            get
            {
                return GetResourceString("ColorSchemeProperties", new string[] {  });
            }
        }

        /// <summary>
        /// Choose a Color Scheme:
        /// </summary>
        public static string ChooseColorScheme
        {
            get
            {
                return GetResourceString("ChooseColorScheme", new string[] {  });
            }
        }

        /// <summary>
        /// Colors
        /// </summary>
        public static string Colors
        {
            get
            {
                return GetResourceString("Colors", new string[] {  });
            }
        }

        /// <summary>
        /// Black to White
        /// </summary>
        public static string BlackToWhiteColorScheme
        {
            get
            {
                return GetResourceString("BlackToWhiteColorScheme", new string[] {  });
            }
        }

        /// <summary>
        /// White to Black
        /// </summary>
        public static string WhiteToBlackColorScheme
        {
            get
            {
                return GetResourceString("WhiteToBlackColorScheme", new string[] {  });
            }
        }

        /// <summary>
        /// Test Link
        /// </summary>
        public static string LayerType_Procedural
        {
            get
            {
                return GetResourceString("LayerType_Procedural", new string[] {  });
            }
        }

        /// <summary>
        /// Absolute
        /// </summary>
        public static string AtCenter
        {
            get
            {
                return GetResourceString("AtCenter", new string[] {  });
            }
        }

        /// <summary>
        /// Fills
        /// </summary>
        public static string FillInside
        {
            get
            {
                return GetResourceString("FillInside", new string[] {  });
            }
        }

        /// <summary>
        /// Placement:
        /// </summary>
        public static string Placement
        {
            get
            {
                return GetResourceString("Placement", new string[] {  });
            }
        }

        /// <summary>
        /// From Style...
        /// </summary>
        public static string Vector_Shape_FromStyle_PointSymbol
        {
            get
            {
                return GetResourceString("Vector_Shape_FromStyle_PointSymbol", new string[] {  });
            }
        }

        /// <summary>
        /// From Style...
        /// </summary>
        public static string Vector_Shape_FromStyle_VectorMarker
        {
            get
            {
                return GetResourceString("Vector_Shape_FromStyle_VectorMarker", new string[] {  });
            }
        }

        /// <summary>
        /// Same Side Extremities
        /// </summary>
        public static string Fixed
        {
            get
            {
                return GetResourceString("Fixed", new string[] {  });
            }
        }

        /// <summary>
        /// Random
        /// </summary>
        public static string Random
        {
            get
            {
                return GetResourceString("Random", new string[] {  });
            }
        }

        /// <summary>
        /// Centroid Inside Polygon
        /// </summary>
        public static string ShowOnlyMarkersWithCentroidInside
        {
            get
            {
                return GetResourceString("ShowOnlyMarkersWithCentroidInside", new string[] {  });
            }
        }

        /// <summary>
        /// Fully Inside Polygon
        /// </summary>
        public static string ShowWholeMarkers
        {
            get
            {
                return GetResourceString("ShowWholeMarkers", new string[] {  });
            }
        }

        /// <summary>
        /// Angle:
        /// </summary>
        public static string GridAngle
        {
            get
            {
                return GetResourceString("GridAngle", new string[] {  });
            }
        }

        /// <summary>
        /// Offset marker placement horizontally
        /// </summary>
        public static string ShiftOddRows
        {
            get
            {
                return GetResourceString("ShiftOddRows", new string[] {  });
            }
        }

        /// <summary>
        /// X random offset:
        /// </summary>
        public static string XStdDeviation
        {
            get
            {
                return GetResourceString("XStdDeviation", new string[] {  });
            }
        }

        /// <summary>
        /// X step:
        /// </summary>
        public static string XStep
        {
            get
            {
                return GetResourceString("XStep", new string[] {  });
            }
        }

        /// <summary>
        /// Y random offset:
        /// </summary>
        public static string YStdDeviation
        {
            get
            {
                return GetResourceString("YStdDeviation", new string[] {  });
            }
        }

        /// <summary>
        /// Y step:
        /// </summary>
        public static string YStep
        {
            get
            {
                return GetResourceString("YStep", new string[] {  });
            }
        }

        /// <summary>
        /// Placed Inside & Crossing Polygon
        /// </summary>
        public static string ShowMarkersCrossingBoundary
        {
            get
            {
                return GetResourceString("ShowMarkersCrossingBoundary", new string[] {  });
            }
        }

        /// <summary>
        /// Placed Inside Polygon
        /// </summary>
        public static string ClipMarkerToBoundary
        {
            get
            {
                return GetResourceString("ClipMarkerToBoundary", new string[] {  });
            }
        }

        /// <summary>
        /// Randomness
        /// </summary>
        public static string Randomness
        {
            get
            {
                return GetResourceString("Randomness", new string[] {  });
            }
        }

        /// <summary>
        /// Ignore Symbol Offset
        /// </summary>
        public static string Offset
        {
            get
            {
                return GetResourceString("Offset", new string[] {  });
            }
        }

        /// <summary>
        /// Offset From Edge
        /// </summary>
        public static string OffsetFromEdge
        {
            get
            {
                return GetResourceString("OffsetFromEdge", new string[] {  });
            }
        }

        /// <summary>
        /// Anchor Point
        /// </summary>
        public static string AnchorPoint
        {
            get
            {
                return GetResourceString("AnchorPoint", new string[] {  });
            }
        }

        /// <summary>
        /// Z:
        /// </summary>
        public static string AnchorPoint_X
        {
            get
            {
                return GetResourceString("AnchorPoint_X", new string[] {  });
            }
        }

        /// <summary>
        /// Y:
        /// </summary>
        public static string AnchorPoint_Y
        {
            get
            {
                return GetResourceString("AnchorPoint_Y", new string[] {  });
            }
        }

        /// <summary>
        /// Points
        /// </summary>
        public static string SymbolUnits_Points
        {
            get
            {
                return GetResourceString("SymbolUnits_Points", new string[] {  });
            }
        }

        /// <summary>
        /// Map Units
        /// </summary>
        public static string SymbolUnits_Relative
        {
            get
            {
                return GetResourceString("SymbolUnits_Relative", new string[] {  });
            }
        }

        /// <summary>
        /// Marker Behavior
        /// </summary>
        public static string Billboard
        {
            get
            {
                return GetResourceString("Billboard", new string[] {  });
            }
        }

        /// <summary>
        /// Free Rotation (On X, Y and Z)
        /// </summary>
        public static string Billboard_FullRotation
        {
            get
            {
                return GetResourceString("Billboard_FullRotation", new string[] {  });
            }
        }

        /// <summary>
        /// Upright (Rotate On Z only)
        /// </summary>
        public static string Billboard_UprightRotation
        {
            get
            {
                return GetResourceString("Billboard_UprightRotation", new string[] {  });
            }
        }

        /// <summary>
        /// Anchor Point Presets
        /// </summary>
        public static string AnchorPointPresets
        {
            get
            {
                return GetResourceString("AnchorPointPresets", new string[] {  });
            }
        }

        /// <summary>
        /// Rotation Presets
        /// </summary>
        public static string Orientation3DPresets
        {
            get
            {
                return GetResourceString("Orientation3DPresets", new string[] {  });
            }
        }

        /// <summary>
        /// Height:
        /// </summary>
        public static string AnchorPoint_Z
        {
            get
            {
                return GetResourceString("AnchorPoint_Z", new string[] {  });
            }
        }

        /// <summary>
        /// Bottom (-X)
        /// </summary>
        public static string Preset2D_Bottom
        {
            get
            {
                return GetResourceString("Preset2D_Bottom", new string[] {  });
            }
        }

        /// <summary>
        /// Bottom Left (-X, -Y)
        /// </summary>
        public static string Preset2D_BottomLeft
        {
            get
            {
                return GetResourceString("Preset2D_BottomLeft", new string[] {  });
            }
        }

        /// <summary>
        /// Center
        /// </summary>
        public static string Preset2D_Center
        {
            get
            {
                return GetResourceString("Preset2D_Center", new string[] {  });
            }
        }

        /// <summary>
        /// Left (-Y)
        /// </summary>
        public static string Preset2D_Left
        {
            get
            {
                return GetResourceString("Preset2D_Left", new string[] {  });
            }
        }

        /// <summary>
        /// Right (+Y)
        /// </summary>
        public static string Preset2D_Right
        {
            get
            {
                return GetResourceString("Preset2D_Right", new string[] {  });
            }
        }

        /// <summary>
        /// Top (+X)
        /// </summary>
        public static string Preset2D_Top
        {
            get
            {
                return GetResourceString("Preset2D_Top", new string[] {  });
            }
        }

        /// <summary>
        /// Bottom Edge
        /// </summary>
        public static string Preset2D_FrameBottom
        {
            get
            {
                return GetResourceString("Preset2D_FrameBottom", new string[] {  });
            }
        }

        /// <summary>
        /// Top Edge
        /// </summary>
        public static string Preset2D_FrameTop
        {
            get
            {
                return GetResourceString("Preset2D_FrameTop", new string[] {  });
            }
        }

        /// <summary>
        /// Left Edge
        /// </summary>
        public static string Preset2D_FrameLeft
        {
            get
            {
                return GetResourceString("Preset2D_FrameLeft", new string[] {  });
            }
        }

        /// <summary>
        /// Right Edge
        /// </summary>
        public static string Preset2D_FrameRight
        {
            get
            {
                return GetResourceString("Preset2D_FrameRight", new string[] {  });
            }
        }

        /// <summary>
        /// Anchor on Ground
        /// </summary>
        public static string Preset3D_BillboardAtBase
        {
            get
            {
                return GetResourceString("Preset3D_BillboardAtBase", new string[] {  });
            }
        }

        /// <summary>
        /// Anchor on Surface
        /// </summary>
        public static string Preset3D_BillboardAtCenter
        {
            get
            {
                return GetResourceString("Preset3D_BillboardAtCenter", new string[] {  });
            }
        }

        /// <summary>
        /// Anchor on Top
        /// </summary>
        public static string Preset3D_BillboardAtTop
        {
            get
            {
                return GetResourceString("Preset3D_BillboardAtTop", new string[] {  });
            }
        }

        /// <summary>
        /// Upright on Ground
        /// </summary>
        public static string Preset3D_BillboardUpAtBase
        {
            get
            {
                return GetResourceString("Preset3D_BillboardUpAtBase", new string[] {  });
            }
        }

        /// <summary>
        /// Upright on Surface
        /// </summary>
        public static string Preset3D_BillboardUpAtCenter
        {
            get
            {
                return GetResourceString("Preset3D_BillboardUpAtCenter", new string[] {  });
            }
        }

        /// <summary>
        /// Upright on Top
        /// </summary>
        public static string Preset3D_BillboardUpAtTop
        {
            get
            {
                return GetResourceString("Preset3D_BillboardUpAtTop", new string[] {  });
            }
        }

        /// <summary>
        /// Outward Normal
        /// </summary>
        public static string Preset3D_Flat
        {
            get
            {
                return GetResourceString("Preset3D_Flat", new string[] {  });
            }
        }

        /// <summary>
        /// Upright
        /// </summary>
        public static string Preset3D_Upright
        {
            get
            {
                return GetResourceString("Preset3D_Upright", new string[] {  });
            }
        }

        /// <summary>
        /// Accurate
        /// </summary>
        public static string Accurate
        {
            get
            {
                return GetResourceString("Accurate", new string[] {  });
            }
        }

        /// <summary>
        /// Amplitude:
        /// </summary>
        public static string Amplitude
        {
            get
            {
                return GetResourceString("Amplitude", new string[] {  });
            }
        }

        /// <summary>
        /// Angle Tolerance:
        /// </summary>
        public static string AngleTolerance
        {
            get
            {
                return GetResourceString("AngleTolerance", new string[] {  });
            }
        }

        /// <summary>
        /// Place per Each Geometry Part
        /// </summary>
        public static string PlacePerPart
        {
            get
            {
                return GetResourceString("PlacePerPart", new string[] {  });
            }
        }

        /// <summary>
        /// Angle to Line:
        /// </summary>
        public static string AngleToLine
        {
            get
            {
                return GetResourceString("AngleToLine", new string[] {  });
            }
        }

        /// <summary>
        /// Keep symbol upright
        /// </summary>
        public static string KeepUpright
        {
            get
            {
                return GetResourceString("KeepUpright", new string[] {  });
            }
        }

        /// <summary>
        /// Rule:
        /// </summary>
        public static string ControlMeasureLine_Rule
        {
            get
            {
                return GetResourceString("ControlMeasureLine_Rule", new string[] {  });
            }
        }

        /// <summary>
        /// The orientation, exterior and interior tick marks that are drawn are influenced by the rule that is set.
        /// </summary>
        public static string ControlMeasureLine_Rule_Help
        {
            get
            {
                return GetResourceString("ControlMeasureLine_Rule_Help", new string[] {  });
            }
        }

        /// <summary>
        /// Full Geometry
        /// </summary>
        public static string CMLR_FullGeometry
        {
            get
            {
                return GetResourceString("CMLR_FullGeometry", new string[] {  });
            }
        }

        /// <summary>
        /// Use the last segment for calculations
        /// </summary>
        public static string CMLR_FullGeometry_Desc
        {
            get
            {
                return GetResourceString("CMLR_FullGeometry_Desc", new string[] {  });
            }
        }

        /// <summary>
        /// Perpendicular from first segment
        /// </summary>
        public static string CMLR_PerpendicularFromFirstSegment
        {
            get
            {
                return GetResourceString("CMLR_PerpendicularFromFirstSegment", new string[] {  });
            }
        }

        /// <summary>
        /// Set the first segment to perpendicular to the start of the connecting line.
        /// </summary>
        public static string CMLR_PerpendicularFromFirstSegment_Desc
        {
            get
            {
                return GetResourceString("CMLR_PerpendicularFromFirstSegment_Desc", new string[] {  });
            }
        }

        /// <summary>
        /// Reversed first segment
        /// </summary>
        public static string CMLR_ReversedFirstSegment
        {
            get
            {
                return GetResourceString("CMLR_ReversedFirstSegment", new string[] {  });
            }
        }

        /// <summary>
        /// Repeat the first segment twice in reversed order.
        /// </summary>
        public static string CMLR_ReversedFirstSegment_Desc
        {
            get
            {
                return GetResourceString("CMLR_ReversedFirstSegment_Desc", new string[] {  });
            }
        }

        /// <summary>
        /// Perpendicular to second segment
        /// </summary>
        public static string CMLR_PerpendicularToSecondSegment
        {
            get
            {
                return GetResourceString("CMLR_PerpendicularToSecondSegment", new string[] {  });
            }
        }

        /// <summary>
        /// Set perpendicular tick marks at the ends of the connecting line equal to the orientation of the next segment.
        /// </summary>
        public static string CMLR_PerpendicularToSecondSegment_Desc
        {
            get
            {
                return GetResourceString("CMLR_PerpendicularToSecondSegment_Desc", new string[] {  });
            }
        }

        /// <summary>
        /// Second segment with ticks
        /// </summary>
        public static string CMLR_SecondSegmentWithTicks
        {
            get
            {
                return GetResourceString("CMLR_SecondSegmentWithTicks", new string[] {  });
            }
        }

        /// <summary>
        /// Repeat the second segment with tick marks at the ends of the connecting line.
        /// </summary>
        public static string CMLR_SecondSegmentWithTicks_Desc
        {
            get
            {
                return GetResourceString("CMLR_SecondSegmentWithTicks_Desc", new string[] {  });
            }
        }

        /// <summary>
        /// Double perpendicular
        /// </summary>
        public static string CMLR_DoublePerpendicular
        {
            get
            {
                return GetResourceString("CMLR_DoublePerpendicular", new string[] {  });
            }
        }

        /// <summary>
        /// Oppositely oriented perpendicular tick marks at the start and end of the connecting line.
        /// </summary>
        public static string CMLR_DoublePerpendicular_Desc
        {
            get
            {
                return GetResourceString("CMLR_DoublePerpendicular_Desc", new string[] {  });
            }
        }

        /// <summary>
        /// Opposite to first segment
        /// </summary>
        public static string CMLR_OppositeToFirstSegment
        {
            get
            {
                return GetResourceString("CMLR_OppositeToFirstSegment", new string[] {  });
            }
        }

        /// <summary>
        /// Orient the first segment so that the first endpoint is inside of the curve.
        /// </summary>
        public static string CMLR_OppositeToFirstSegment_Desc
        {
            get
            {
                return GetResourceString("CMLR_OppositeToFirstSegment_Desc", new string[] {  });
            }
        }

        /// <summary>
        /// Triple perpendicular
        /// </summary>
        public static string CMLR_TriplePerpendicular
        {
            get
            {
                return GetResourceString("CMLR_TriplePerpendicular", new string[] {  });
            }
        }

        /// <summary>
        /// Place tick marks at the end and beginning of connecting line.
        /// </summary>
        public static string CMLR_TriplePerpendicular_Desc
        {
            get
            {
                return GetResourceString("CMLR_TriplePerpendicular_Desc", new string[] {  });
            }
        }

        /// <summary>
        /// Half circle with first segment
        /// </summary>
        public static string CMLR_HalfCircleFirstSegment
        {
            get
            {
                return GetResourceString("CMLR_HalfCircleFirstSegment", new string[] {  });
            }
        }

        /// <summary>
        /// Draw the first segment with an equal length arc.
        /// </summary>
        public static string CMLR_HalfCircleFirstSegment_Desc
        {
            get
            {
                return GetResourceString("CMLR_HalfCircleFirstSegment_Desc", new string[] {  });
            }
        }

        /// <summary>
        /// Half circle with second segment
        /// </summary>
        public static string CMLR_HalfCircleSecondSegment
        {
            get
            {
                return GetResourceString("CMLR_HalfCircleSecondSegment", new string[] {  });
            }
        }

        /// <summary>
        /// Set perpendicular tick marks at the ends of the connecting line equal to the orientation of the last segment.
        /// </summary>
        public static string CMLR_HalfCircleSecondSegment_Desc
        {
            get
            {
                return GetResourceString("CMLR_HalfCircleSecondSegment_Desc", new string[] {  });
            }
        }

        /// <summary>
        /// Half circle extended
        /// </summary>
        public static string CMLR_HalfCircleExtended
        {
            get
            {
                return GetResourceString("CMLR_HalfCircleExtended", new string[] {  });
            }
        }

        /// <summary>
        /// Add an arc that is half the diameter of the full arc to close the gap.
        /// </summary>
        public static string CMLR_HalfCircleExtended_Desc
        {
            get
            {
                return GetResourceString("CMLR_HalfCircleExtended_Desc", new string[] {  });
            }
        }

        /// <summary>
        /// Open circle
        /// </summary>
        public static string CMLR_OpenCircle
        {
            get
            {
                return GetResourceString("CMLR_OpenCircle", new string[] {  });
            }
        }

        /// <summary>
        /// Draws the first third of the open arc.
        /// </summary>
        public static string CMLR_OpenCircle_Desc
        {
            get
            {
                return GetResourceString("CMLR_OpenCircle_Desc", new string[] {  });
            }
        }

        /// <summary>
        /// Coverage edges with ticks
        /// </summary>
        public static string CMLR_CoverageEdgesWithTicks
        {
            get
            {
                return GetResourceString("CMLR_CoverageEdgesWithTicks", new string[] {  });
            }
        }

        /// <summary>
        /// Draws the first and last geometries with tick marks at both ends of the connecting line.
        /// </summary>
        public static string CMLR_CoverageEdgesWithTicks_Desc
        {
            get
            {
                return GetResourceString("CMLR_CoverageEdgesWithTicks_Desc", new string[] {  });
            }
        }

        /// <summary>
        /// Gap extent with double ticks
        /// </summary>
        public static string CMLR_GapExtentWithDoubleTicks
        {
            get
            {
                return GetResourceString("CMLR_GapExtentWithDoubleTicks", new string[] {  });
            }
        }

        /// <summary>
        /// Draws tick marks orthogonal to the connecting line at the octile segment midpoints with an extent muliplier applied to the tick's width.
        /// </summary>
        public static string CMLR_GapExtentWithDoubleTicks_Desc
        {
            get
            {
                return GetResourceString("CMLR_GapExtentWithDoubleTicks_Desc", new string[] {  });
            }
        }

        /// <summary>
        /// Gap extent midline
        /// </summary>
        public static string CMLR_GapExtentMidline
        {
            get
            {
                return GetResourceString("CMLR_GapExtentMidline", new string[] {  });
            }
        }

        /// <summary>
        /// Draws a midline across the gap with an extent muliplier applied to the apex opposite the connecting line.
        /// </summary>
        public static string CMLR_GapExtentMidline_Desc
        {
            get
            {
                return GetResourceString("CMLR_GapExtentMidline_Desc", new string[] {  });
            }
        }

        /// <summary>
        /// Chevron
        /// </summary>
        public static string CMLR_Chevron
        {
            get
            {
                return GetResourceString("CMLR_Chevron", new string[] {  });
            }
        }

        /// <summary>
        /// Draws an open triangular bracket to span the gap. The extent multiplier will control the pitch of the chevron.
        /// </summary>
        public static string CMLR_Chevron_Desc
        {
            get
            {
                return GetResourceString("CMLR_Chevron_Desc", new string[] {  });
            }
        }

        /// <summary>
        /// Perpendicular with arc
        /// </summary>
        public static string CMLR_PerpendicularWithArc
        {
            get
            {
                return GetResourceString("CMLR_PerpendicularWithArc", new string[] {  });
            }
        }

        /// <summary>
        /// Reversed tick marks at both ends and an arc with a radius equal to the polyline length.
        /// </summary>
        public static string CMLR_PerpendicularWithArc_Desc
        {
            get
            {
                return GetResourceString("CMLR_PerpendicularWithArc_Desc", new string[] {  });
            }
        }

        /// <summary>
        /// Closed half circle
        /// </summary>
        public static string CMLR_ClosedHalfCircle
        {
            get
            {
                return GetResourceString("CMLR_ClosedHalfCircle", new string[] {  });
            }
        }

        /// <summary>
        /// Draws the first third of the open arc only.
        /// </summary>
        public static string CMLR_ClosedHalfCircle_Desc
        {
            get
            {
                return GetResourceString("CMLR_ClosedHalfCircle_Desc", new string[] {  });
            }
        }

        /// <summary>
        /// Triple parallel extended
        /// </summary>
        public static string CMLR_TripleParallelExtended
        {
            get
            {
                return GetResourceString("CMLR_TripleParallelExtended", new string[] {  });
            }
        }

        /// <summary>
        /// Includes first segment.
        /// </summary>
        public static string CMLR_TripleParallelExtended_Desc
        {
            get
            {
                return GetResourceString("CMLR_TripleParallelExtended_Desc", new string[] {  });
            }
        }

        /// <summary>
        /// From here through CMLR_DoubleCurve_Desc the accessors carry no summary. Their displayed
        /// text comes only from the resource table for this key, with the same null-on-missing-key
        /// and name-swap rules as the rest.
        /// </summary>
        public static string CMLR_ParallelWithTicks
        {
            get
            {
                return GetResourceString("CMLR_ParallelWithTicks", new string[] {  });
            }
        }

        public static string CMLR_ParallelWithTicks_Desc
        {
            get
            {
                return GetResourceString("CMLR_ParallelWithTicks_Desc", new string[] {  });
            }
        }

        public static string CMLR_Parallel
        {
            get
            {
                return GetResourceString("CMLR_Parallel", new string[] {  });
            }
        }

        public static string CMLR_Parallel_Desc
        {
            get
            {
                return GetResourceString("CMLR_Parallel_Desc", new string[] {  });
            }
        }

        public static string CMLR_PerpendicularToFirstSegment
        {
            get
            {
                return GetResourceString("CMLR_PerpendicularToFirstSegment", new string[] {  });
            }
        }

        public static string CMLR_PerpendicularToFirstSegment_Desc
        {
            get
            {
                return GetResourceString("CMLR_PerpendicularToFirstSegment_Desc", new string[] {  });
            }
        }

        public static string CMLR_ParallelOffset
        {
            get
            {
                return GetResourceString("CMLR_ParallelOffset", new string[] {  });
            }
        }

        public static string CMLR_ParallelOffset_Desc
        {
            get
            {
                return GetResourceString("CMLR_ParallelOffset_Desc", new string[] {  });
            }
        }

        public static string CMLR_OffsetOpposite
        {
            get
            {
                return GetResourceString("CMLR_OffsetOpposite", new string[] {  });
            }
        }

        public static string CMLR_OffsetOpposite_Desc
        {
            get
            {
                return GetResourceString("CMLR_OffsetOpposite_Desc", new string[] {  });
            }
        }

        public static string CMLR_OffsetSame
        {
            get
            {
                return GetResourceString("CMLR_OffsetSame", new string[] {  });
            }
        }

        public static string CMLR_OffsetSame_Desc
        {
            get
            {
                return GetResourceString("CMLR_OffsetSame_Desc", new string[] {  });
            }
        }

        public static string CMLR_CircleWithArc
        {
            get
            {
                return GetResourceString("CMLR_CircleWithArc", new string[] {  });
            }
        }

        public static string CMLR_CircleWithArc_Desc
        {
            get
            {
                return GetResourceString("CMLR_CircleWithArc_Desc", new string[] {  });
            }
        }

        public static string CMLR_DoubleJog
        {
            get
            {
                return GetResourceString("CMLR_DoubleJog", new string[] {  });
            }
        }

        public static string CMLR_DoubleJog_Desc
        {
            get
            {
                return GetResourceString("CMLR_DoubleJog_Desc", new string[] {  });
            }
        }

        public static string CMLR_PerpendicularOffset
        {
            get
            {
                return GetResourceString("CMLR_PerpendicularOffset", new string[] {  });
            }
        }

        public static string CMLR_PerpendicularOffset_Desc
        {
            get
            {
                return GetResourceString("CMLR_PerpendicularOffset_Desc", new string[] {  });
            }
        }

        public static string CMLR_LineExcludingLastSegment
        {
            get
            {
                return GetResourceString("CMLR_LineExcludingLastSegment", new string[] {  });
            }
        }

        public static string CMLR_LineExcludingLastSegment_Desc
        {
            get
            {
                return GetResourceString("CMLR_LineExcludingLastSegment_Desc", new string[] {  });
            }
        }

        public static string CMLR_MultivertexArrow
        {
            get
            {
                return GetResourceString("CMLR_MultivertexArrow", new string[] {  });
            }
        }

        public static string CMLR_MultivertexArrow_Desc
        {
            get
            {
                return GetResourceString("CMLR_MultivertexArrow_Desc", new string[] {  });
            }
        }

        public static string CMLR_CrossedArrow
        {
            get
            {
                return GetResourceString("CMLR_CrossedArrow", new string[] {  });
            }
        }

        public static string CMLR_CrossedArrow_Desc
        {
            get
            {
                return GetResourceString("CMLR_CrossedArrow_Desc", new string[] {  });
            }
        }

        public static string CMLR_ChevronArrow
        {
            get
            {
                return GetResourceString("CMLR_ChevronArrow", new string[] {  });
            }
        }

        public static string CMLR_ChevronArrow_Desc
        {
            get
            {
                return GetResourceString("CMLR_ChevronArrow_Desc", new string[] {  });
            }
        }

        public static string CMLR_ChevronArrowOffset
        {
            get
            {
                return GetResourceString("CMLR_ChevronArrowOffset", new string[] {  });
            }
        }

        public static string CMLR_ChevronArrowOffset_Desc
        {
            get
            {
                return GetResourceString("CMLR_ChevronArrowOffset_Desc", new string[] {  });
            }
        }

        public static string CMLR_PartialFirstSegment
        {
            get
            {
                return GetResourceString("CMLR_PartialFirstSegment", new string[] {  });
            }
        }

        public static string CMLR_PartialFirstSegment_Desc
        {
            get
            {
                return GetResourceString("CMLR_PartialFirstSegment_Desc", new string[] {  });
            }
        }

        public static string CMLR_Arch
        {
            get
            {
                return GetResourceString("CMLR_Arch", new string[] {  });
            }
        }

        public static string CMLR_Arch_Desc
        {
            get
            {
                return GetResourceString("CMLR_Arch_Desc", new string[] {  });
            }
        }

        public static string CMLR_CurvedParallelTicks
        {
            get
            {
                return GetResourceString("CMLR_CurvedParallelTicks", new string[] {  });
            }
        }

        public static string CMLR_CurvedParallelTicks_Desc
        {
            get
            {
                return GetResourceString("CMLR_CurvedParallelTicks_Desc", new string[] {  });
            }
        }

        public static string CMLR_Arc90Degrees
        {
            get
            {
                return GetResourceString("CMLR_Arc90Degrees", new string[] {  });
            }
        }

        public static string CMLR_Arc90Degrees_Desc
        {
            get
            {
                return GetResourceString("CMLR_Arc90Degrees_Desc", new string[] {  });
            }
        }

        public static string CMLR_TipWithPerpendicularAndTicks
        {
            get
            {
                return GetResourceString("CMLR_TipWithPerpendicularAndTicks", new string[] {  });
            }
        }

        public static string CMLR_TipWithPerpendicularAndTicks_Desc
        {
            get
            {
                return GetResourceString("CMLR_TipWithPerpendicularAndTicks_Desc", new string[] {  });
            }
        }

        public static string CMLR_ConcentricCircles
        {
            get
            {
                return GetResourceString("CMLR_ConcentricCircles", new string[] {  });
            }
        }

        public static string CMLR_ConcentricCircles_Desc
        {
            get
            {
                return GetResourceString("CMLR_ConcentricCircles_Desc", new string[] {  });
            }
        }

        public static string CMLR_DoubleJogArrow
        {
            get
            {
                return GetResourceString("CMLR_DoubleJogArrow", new string[] {  });
            }
        }

        public static string CMLR_DoubleJogArrow_Desc
        {
            get
            {
                return GetResourceString("CMLR_DoubleJogArrow_Desc", new string[] {  });
            }
        }

        public static string CMLR_LinkedChevrons
        {
            get
            {
                return GetResourceString("CMLR_LinkedChevrons", new string[] {  });
            }
        }

        public static string CMLR_LinkedChevrons_Desc
        {
            get
            {
                return GetResourceString("CMLR_LinkedChevrons_Desc", new string[] {  });
            }
        }

        public static string CMLR_SegmentThenHalfCircle
        {
            get
            {
                return GetResourceString("CMLR_SegmentThenHalfCircle", new string[] {  });
            }
        }

        public static string CMLR_SegmentThenHalfCircle_Desc
        {
            get
            {
                return GetResourceString("CMLR_SegmentThenHalfCircle_Desc", new string[] {  });
            }
        }

        public static string CMLR_LineWithStraightTicks
        {
            get
            {
                return GetResourceString("CMLR_LineWithStraightTicks", new string[] {  });
            }
        }

        public static string CMLR_LineWithStraightTicks_Desc
        {
            get
            {
                return GetResourceString("CMLR_LineWithStraightTicks_Desc", new string[] {  });
            }
        }

        public static string CMLR_DoubleCurve
        {
            get
            {
                return GetResourceString("CMLR_DoubleCurve", new string[] {  });
            }
        }

        public static string CMLR_DoubleCurve_Desc
        {
            get
            {
                return GetResourceString("CMLR_DoubleCurve_Desc", new string[] {  });
            }
        }

        /// <summary>
        /// Parallel with ticks
        /// </summary>
        public static string CMLR_ParallelWithTicksByWidth
        {
            get
            {
                return GetResourceString("CMLR_ParallelWithTicksByWidth", new string[] {  });
            }
        }

        /// <summary>
        /// Symmetrical tick marks on both ends as well as parallel lines positioned with a width factor of -0.5 and 0.5.
        /// </summary>
        public static string CMLR_ParallelWithTicksByWidth_Desc
        {
            get
            {
                return GetResourceString("CMLR_ParallelWithTicksByWidth_Desc", new string[] {  });
            }
        }

        /// <summary>
        /// Enclosing rounded rectangle
        /// </summary>
        public static string CMLR_EnclosingRoundedRectangle
        {
            get
            {
                return GetResourceString("CMLR_EnclosingRoundedRectangle", new string[] {  });
            }
        }

        /// <summary>
        /// Draws a rectangle with rounded corners that encloses all features.
        /// </summary>
        public static string CMLR_EnclosingRoundedRectangle_Desc
        {
            get
            {
                return GetResourceString("CMLR_EnclosingRoundedRectangle_Desc", new string[] {  });
            }
        }

        /// <summary>
        /// Begin Cut
        /// </summary>
        public static string BeginCut
        {
            get
            {
                return GetResourceString("BeginCut", new string[] {  });
            }
        }

        /// <summary>
        /// Beginning Of Line
        /// </summary>
        public static string BeginningOfLine
        {
            get
            {
                return GetResourceString("BeginningOfLine", new string[] {  });
            }
        }

        /// <summary>
        /// Begin Position
        /// </summary>
        public static string BeginPosition
        {
            get
            {
                return GetResourceString("BeginPosition", new string[] {  });
            }
        }

        /// <summary>
        /// Bevel
        /// </summary>
        public static string Bevel
        {
            get
            {
                return GetResourceString("Bevel", new string[] {  });
            }
        }

        /// <summary>
        /// Block Marker
        /// </summary>
        public static string Block
        {
            get
            {
                return GetResourceString("Block", new string[] {  });
            }
        }

        /// <summary>
        /// Close Paths
        /// </summary>
        public static string ClosePath
        {
            get
            {
                return GetResourceString("ClosePath", new string[] {  });
            }
        }

        /// <summary>
        /// On Rings and Paths
        /// </summary>
        public static string ControlPoints
        {
            get
            {
                return GetResourceString("ControlPoints", new string[] {  });
            }
        }

        /// <summary>
        /// On Path Exterior (Convex Hull)
        /// </summary>
        public static string ConvexHull
        {
            get
            {
                return GetResourceString("ConvexHull", new string[] {  });
            }
        }

        /// <summary>
        /// Count
        /// </summary>
        public static string Count
        {
            get
            {
                return GetResourceString("Count", new string[] {  });
            }
        }

        /// <summary>
        /// Crossed Marker
        /// </summary>
        public static string Crossed
        {
            get
            {
                return GetResourceString("Crossed", new string[] {  });
            }
        }

        /// <summary>
        /// Custom
        /// </summary>
        public static string Custom
        {
            get
            {
                return GetResourceString("Custom", new string[] {  });
            }
        }

        /// <summary>
        /// Custom
        /// </summary>
        public static string CustomOffset
        {
            get
            {
                return GetResourceString("CustomOffset", new string[] {  });
            }
        }

        /// <summary>
        /// Dash Template
        /// </summary>
        public static string DashTemplate
        {
            get
            {
                return GetResourceString("DashTemplate", new string[] {  });
            }
        }

        /// <summary>
        /// Deflection
        /// </summary>
        public static string Deflection
        {
            get
            {
                return GetResourceString("Deflection", new string[] {  });
            }
        }

        /// <summary>
        /// On Poly-Path Edges
        /// </summary>
        public static string Edges
        {
            get
            {
                return GetResourceString("Edges", new string[] {  });
            }
        }

        /// <summary>
        /// End Cut
        /// </summary>
        public static string EndCut
        {
            get
            {
                return GetResourceString("EndCut", new string[] {  });
            }
        }

        /// <summary>
        /// Endings
        /// </summary>
        public static string Endings
        {
            get
            {
                return GetResourceString("Endings", new string[] {  });
            }
        }

        /// <summary>
        /// End Of Line
        /// </summary>
        public static string EndOfLine
        {
            get
            {
                return GetResourceString("EndOfLine", new string[] {  });
            }
        }

        /// <summary>
        /// End Position
        /// </summary>
        public static string EndPosition
        {
            get
            {
                return GetResourceString("EndPosition", new string[] {  });
            }
        }

        /// <summary>
        /// Interactive Preview
        /// </summary>
        public static string Fast
        {
            get
            {
                return GetResourceString("Fast", new string[] {  });
            }
        }

        /// <summary>
        /// Flip First Marker
        /// </summary>
        public static string FlipFirst
        {
            get
            {
                return GetResourceString("FlipFirst", new string[] {  });
            }
        }

        /// <summary>
        /// From Width
        /// </summary>
        public static string FromWidth
        {
            get
            {
                return GetResourceString("FromWidth", new string[] {  });
            }
        }

        /// <summary>
        /// Full Gap
        /// </summary>
        public static string FullGap
        {
            get
            {
                return GetResourceString("FullGap", new string[] {  });
            }
        }

        /// <summary>
        /// Full Pattern
        /// </summary>
        public static string FullPattern
        {
            get
            {
                return GetResourceString("FullPattern", new string[] {  });
            }
        }

        /// <summary>
        /// Add Control Points
        /// </summary>
        public static string GeometricEffectAddControlPoints
        {
            get
            {
                return GetResourceString("GeometricEffectAddControlPoints", new string[] {  });
            }
        }

        /// <summary>
        /// Arrow
        /// </summary>
        public static string GeometricEffectArrow
        {
            get
            {
                return GetResourceString("GeometricEffectArrow", new string[] {  });
            }
        }

        /// <summary>
        /// Buffer
        /// </summary>
        public static string GeometricEffectBuffer
        {
            get
            {
                return GetResourceString("GeometricEffectBuffer", new string[] {  });
            }
        }

        /// <summary>
        /// Circular Sector
        /// </summary>
        public static string GeometricEffectCircularSector
        {
            get
            {
                return GetResourceString("GeometricEffectCircularSector", new string[] {  });
            }
        }

        /// <summary>
        /// Control Measure Line
        /// </summary>
        public static string GeometricEffectControlMeasureLine
        {
            get
            {
                return GetResourceString("GeometricEffectControlMeasureLine", new string[] {  });
            }
        }

        /// <summary>
        /// Cut Curve
        /// </summary>
        public static string GeometricEffectCutCurve
        {
            get
            {
                return GetResourceString("GeometricEffectCutCurve", new string[] {  });
            }
        }

        /// <summary>
        /// Dashes
        /// </summary>
        public static string GeometricEffectDashes
        {
            get
            {
                return GetResourceString("GeometricEffectDashes", new string[] {  });
            }
        }

        /// <summary>
        /// Donut
        /// </summary>
        public static string GeometricEffectDonut
        {
            get
            {
                return GetResourceString("GeometricEffectDonut", new string[] {  });
            }
        }

        /// <summary>
        /// Enclosing Polygon
        /// </summary>
        public static string GeometricEffectEnclosingPolygon
        {
            get
            {
                return GetResourceString("GeometricEffectEnclosingPolygon", new string[] {  });
            }
        }

        /// <summary>
        /// Extension
        /// </summary>
        public static string GeometricEffectExtension
        {
            get
            {
                return GetResourceString("GeometricEffectExtension", new string[] {  });
            }
        }

        /// <summary>
        /// Jog
        /// </summary>
        public static string GeometricEffectJog
        {
            get
            {
                return GetResourceString("GeometricEffectJog", new string[] {  });
            }
        }

        /// <summary>
        /// Move
        /// </summary>
        public static string GeometricEffectMove
        {
            get
            {
                return GetResourceString("GeometricEffectMove", new string[] {  });
            }
        }

        /// <summary>
        /// Offset
        /// </summary>
        public static string GeometricEffectOffset
        {
            get
            {
                return GetResourceString("GeometricEffectOffset", new string[] {  });
            }
        }

        /// <summary>
        /// Offset Tangent
        /// </summary>
        public static string GeometricEffectOffsetTangent
        {
            get
            {
                return GetResourceString("GeometricEffectOffsetTangent", new string[] {  });
            }
        }

        /// <summary>
        /// Radial Path
        /// </summary>
        public static string GeometricEffectRadial
        {
            get
            {
                return GetResourceString("GeometricEffectRadial", new string[] {  });
            }
        }

        /// <summary>
        /// Regular Polygon
        /// </summary>
        public static string GeometricEffectRegularPolygon
        {
            get
            {
                return GetResourceString("GeometricEffectRegularPolygon", new string[] {  });
            }
        }

        /// <summary>
        /// Reverse
        /// </summary>
        public static string GeometricEffectReverse
        {
            get
            {
                return GetResourceString("GeometricEffectReverse", new string[] {  });
            }
        }

        /// <summary>
        /// Rotate Geometry
        /// </summary>
        public static string GeometricEffectRotate
        {
            get
            {
                return GetResourceString("GeometricEffectRotate", new string[] {  });
            }
        }

        /// <summary>
        /// Scale
        /// </summary>
        public static string GeometricEffectScale
        {
            get
            {
                return GetResourceString("GeometricEffectScale", new string[] {  });
            }
        }

        /// <summary>
        /// Suppress
        /// </summary>
        public static string GeometricEffectSuppress
        {
            get
            {
                return GetResourceString("GeometricEffectSuppress", new string[] {  });
            }
        }

        /// <summary>
        /// Tapered Polygon
        /// </summary>
        public static string GeometricEffectTaperedPolygon
        {
            get
            {
                return GetResourceString("GeometricEffectTaperedPolygon", new string[] {  });
            }
        }

        /// <summary>
        /// Wave
        /// </summary>
        public static string GeometricEffectWave
        {
            get
            {
                return GetResourceString("GeometricEffectWave", new string[] {  });
            }
        }

        /// <summary>
        /// Localizer Feather Effect
        /// </summary>
        public static string GeometricEffectLocalizerFeather
        {
            get
            {
                return GetResourceString("GeometricEffectLocalizerFeather", new string[] {  });
            }
        }

        /// <summary>
        /// Offset Hatch Effect
        /// </summary>
        public static string GeometricEffectOffsetHatch
        {
            get
            {
                return GetResourceString("GeometricEffectOffsetHatch", new string[] {  });
            }
        }

        /// <summary>
        /// Complete
        /// </summary>
        public static string Complete
        {
            get
            {
                return GetResourceString("Complete", new string[] {  });
            }
        }

        /// <summary>
        /// Left
        /// </summary>
        public static string Left
        {
            get
            {
                return GetResourceString("Left", new string[] {  });
            }
        }

        /// <summary>
        /// Right
        /// </summary>
        public static string Right
        {
            get
            {
                return GetResourceString("Right", new string[] {  });
            }
        }

        /// <summary>
        /// Half Gap
        /// </summary>
        public static string HalfGap
        {
            get
            {
                return GetResourceString("HalfGap", new string[] {  });
            }
        }

        /// <summary>
        /// Half Pattern
        /// </summary>
        public static string HalfPattern
        {
            get
            {
                return GetResourceString("HalfPattern", new string[] {  });
            }
        }

        /// <summary>
        /// Invert
        /// </summary>
        public static string Invert
        {
            get
            {
                return GetResourceString("Invert", new string[] {  });
            }
        }

        /// <summary>
        /// Join Style
        /// </summary>
        public static string JoinStyle
        {
            get
            {
                return GetResourceString("JoinStyle", new string[] {  });
            }
        }

        /// <summary>
        /// Length
        /// </summary>
        public static string Length
        {
            get
            {
                return GetResourceString("Length", new string[] {  });
            }
        }

        /// <summary>
        /// Spacing
        /// </summary>
        public static string Spacing
        {
            get
            {
                return GetResourceString("Spacing", new string[] {  });
            }
        }

        /// <summary>
        /// Max Random Offset
        /// </summary>
        public static string MaxRandomOffset
        {
            get
            {
                return GetResourceString("MaxRandomOffset", new string[] {  });
            }
        }

        /// <summary>
        /// Maximum Zoom
        /// </summary>
        public static string MaximumZoom
        {
            get
            {
                return GetResourceString("MaximumZoom", new string[] {  });
            }
        }

        /// <summary>
        /// Method
        /// </summary>
        public static string Method
        {
            get
            {
                return GetResourceString("Method", new string[] {  });
            }
        }

        /// <summary>
        /// Middle Cut
        /// </summary>
        public static string MiddleCut
        {
            get
            {
                return GetResourceString("MiddleCut", new string[] {  });
            }
        }

        /// <summary>
        /// Minimum Zoom
        /// </summary>
        public static string MinimumZoom
        {
            get
            {
                return GetResourceString("MinimumZoom", new string[] {  });
            }
        }

        /// <summary>
        /// Miter
        /// </summary>
        public static string Miter
        {
            get
            {
                return GetResourceString("Miter", new string[] {  });
            }
        }

        /// <summary>
        /// No Constraint
        /// </summary>
        public static string NoConstraint
        {
            get
            {
                return GetResourceString("NoConstraint", new string[] {  });
            }
        }

        /// <summary>
        /// On Control Points
        /// </summary>
        public static string OnControlPoints
        {
            get
            {
                return GetResourceString("OnControlPoints", new string[] {  });
            }
        }

        /// <summary>
        /// On Extremities
        /// </summary>
        public static string OnExtremities
        {
            get
            {
                return GetResourceString("OnExtremities", new string[] {  });
            }
        }

        /// <summary>
        /// On Regular Vertices
        /// </summary>
        public static string OnRegularVertices
        {
            get
            {
                return GetResourceString("OnRegularVertices", new string[] {  });
            }
        }

        /// <summary>
        /// Open Ended
        /// </summary>
        public static string OpenEnded
        {
            get
            {
                return GetResourceString("OpenEnded", new string[] {  });
            }
        }

        /// <summary>
        /// Origin
        /// </summary>
        public static string Origin
        {
            get
            {
                return GetResourceString("Origin", new string[] {  });
            }
        }

        /// <summary>
        /// Phase
        /// </summary>
        public static string Period
        {
            get
            {
                return GetResourceString("Period", new string[] {  });
            }
        }

        /// <summary>
        /// Perpendicular Offset
        /// </summary>
        public static string PerpendicularOffset
        {
            get
            {
                return GetResourceString("PerpendicularOffset", new string[] {  });
            }
        }

        /// <summary>
        /// Interval
        /// </summary>
        public static string Interval
        {
            get
            {
                return GetResourceString("Interval", new string[] {  });
            }
        }

        /// <summary>
        /// Skip Marker Rate
        /// </summary>
        public static string SkipMarkerRate
        {
            get
            {
                return GetResourceString("SkipMarkerRate", new string[] {  });
            }
        }

        /// <summary>
        /// Place At Extremities
        /// </summary>
        public static string PlaceAtExtremities
        {
            get
            {
                return GetResourceString("PlaceAtExtremities", new string[] {  });
            }
        }

        /// <summary>
        /// Placement Template
        /// </summary>
        public static string PlacementTemplate
        {
            get
            {
                return GetResourceString("PlacementTemplate", new string[] {  });
            }
        }

        /// <summary>
        /// Positions
        /// </summary>
        public static string Positions
        {
            get
            {
                return GetResourceString("Positions", new string[] {  });
            }
        }

        /// <summary>
        /// Radius
        /// </summary>
        public static string Radius
        {
            get
            {
                return GetResourceString("Radius", new string[] {  });
            }
        }

        /// <summary>
        /// Start Angle
        /// </summary>
        public static string StartAngle
        {
            get
            {
                return GetResourceString("StartAngle", new string[] {  });
            }
        }

        /// <summary>
        /// End Angle
        /// </summary>
        public static string EndAngle
        {
            get
            {
                return GetResourceString("EndAngle", new string[] {  });
            }
        }

        /// <summary>
        /// Randomization
        /// </summary>
        public static string Randomization
        {
            get
            {
                return GetResourceString("Randomization", new string[] {  });
            }
        }

        /// <summary>
        /// Rectangular Box
        /// </summary>
        public static string RectangularBox
        {
            get
            {
                return GetResourceString("RectangularBox", new string[] {  });
            }
        }

        /// <summary>
        /// Relative To
        /// </summary>
        public static string RelativeTo
        {
            get
            {
                return GetResourceString("RelativeTo", new string[] {  });
            }
        }

        /// <summary>
        /// Reverse
        /// </summary>
        public static string Reverse
        {
            get
            {
                return GetResourceString("Reverse", new string[] {  });
            }
        }

        /// <summary>
        /// Round Join
        /// </summary>
        public static string Round
        {
            get
            {
                return GetResourceString("Round", new string[] {  });
            }
        }

        /// <summary>
        /// Simplify
        /// </summary>
        public static string Simplify
        {
            get
            {
                return GetResourceString("Simplify", new string[] {  });
            }
        }

        /// <summary>
        /// Sinus
        /// </summary>
        public static string Sinus
        {
            get
            {
                return GetResourceString("Sinus", new string[] {  });
            }
        }

        /// <summary>
        /// Size and Count
        /// </summary>
        public static string SizeCount
        {
            get
            {
                return GetResourceString("SizeCount", new string[] {  });
            }
        }

        /// <summary>
        /// Square Join
        /// </summary>
        public static string Square
        {
            get
            {
                return GetResourceString("Square", new string[] {  });
            }
        }

        /// <summary>
        /// Suppress
        /// </summary>
        public static string Suppress
        {
            get
            {
                return GetResourceString("Suppress", new string[] {  });
            }
        }

        /// <summary>
        /// To Width
        /// </summary>
        public static string ToWidth
        {
            get
            {
                return GetResourceString("ToWidth", new string[] {  });
            }
        }

        /// <summary>
        /// Triangle
        /// </summary>
        public static string Triangle
        {
            get
            {
                return GetResourceString("Triangle", new string[] {  });
            }
        }

        /// <summary>
        /// True Buffer
        /// </summary>
        public static string TrueBuffer
        {
            get
            {
                return GetResourceString("TrueBuffer", new string[] {  });
            }
        }

        /// <summary>
        /// Type
        /// </summary>
        public static string Type
        {
            get
            {
                return GetResourceString("Type", new string[] {  });
            }
        }

        /// <summary>
        /// Waveform
        /// </summary>
        public static string Waveform
        {
            get
            {
                return GetResourceString("Waveform", new string[] {  });
            }
        }

        /// <summary>
        /// Choose a Symbol Layer Package
        /// </summary>
        public static string BrowseRPKDialogCaption
        {
            get
            {
                return GetResourceString("BrowseRPKDialogCaption", new string[] {  });
            }
        }

        /// <summary>
        /// Appearance
        /// </summary>
        public static string Category_Appearance
        {
            get
            {
                return GetResourceString("Category_Appearance", new string[] {  });
            }
        }

        /// <summary>
        /// Caps & Join
        /// </summary>
        public static string Category_CapsJoin
        {
            get
            {
                return GetResourceString("Category_CapsJoin", new string[] {  });
            }
        }

        /// <summary>
        /// Dash & Space
        /// </summary>
        public static string Category_Dash
        {
            get
            {
                return GetResourceString("Category_Dash", new string[] {  });
            }
        }

        /// <summary>
        /// Marker Placement
        /// </summary>
        public static string Category_MarkerPlacement
        {
            get
            {
                return GetResourceString("Category_MarkerPlacement", new string[] {  });
            }
        }

        /// <summary>
        /// Offset
        /// </summary>
        public static string Category_Offset
        {
            get
            {
                return GetResourceString("Category_Offset", new string[] {  });
            }
        }

        /// <summary>
        /// Pattern
        /// </summary>
        public static string Category_Pattern
        {
            get
            {
                return GetResourceString("Category_Pattern", new string[] {  });
            }
        }

        /// <summary>
        /// Placement
        /// </summary>
        public static string Category_Placement
        {
            get
            {
                return GetResourceString("Category_Placement", new string[] {  });
            }
        }

        /// <summary>
        /// Rotation
        /// </summary>
        public static string Category_Rotation
        {
            get
            {
                return GetResourceString("Category_Rotation", new string[] {  });
            }
        }

        /// <summary>
        /// Gradient Stroke
        /// </summary>
        public static string LayerType_Stroke_Gradient
        {
            get
            {
                return GetResourceString("LayerType_Stroke_Gradient", new string[] {  });
            }
        }

        /// <summary>
        /// Picture Stroke
        /// </summary>
        public static string LayerType_Stroke_Picture
        {
            get
            {
                return GetResourceString("LayerType_Stroke_Picture", new string[] {  });
            }
        }

        /// <summary>
        /// Solid Stroke
        /// </summary>
        public static string LayerType_Stroke_Solid
        {
            get
            {
                return GetResourceString("LayerType_Stroke_Solid", new string[] {  });
            }
        }

        /// <summary>
        /// Simple Marker
        /// </summary>
        public static string LayerType_Marker_Vector
        {
            get
            {
                return GetResourceString("LayerType_Marker_Vector", new string[] {  });
            }
        }

        /// <summary>
        /// Layer Group
        /// </summary>
        public static string Category_GlobalEffects
        {
            get
            {
                return GetResourceString("Category_GlobalEffects", new string[] {  });
            }
        }

        /// <summary>
        /// Position
        /// </summary>
        public static string Category_Position
        {
            get
            {
                return GetResourceString("Category_Position", new string[] {  });
            }
        }

        /// <summary>
        /// Choose a Shape:
        /// </summary>
        public static string ChooseShape
        {
            get
            {
                return GetResourceString("ChooseShape", new string[] {  });
            }
        }

        /// <summary>
        /// shape(s) found
        /// </summary>
        public static string ShapesFound
        {
            get
            {
                return GetResourceString("ShapesFound", new string[] {  });
            }
        }

        /// <summary>
        /// color scheme(s) found
        /// </summary>
        public static string ColorSchemesFound
        {
            get
            {
                return GetResourceString("ColorSchemesFound", new string[] {  });
            }
        }

        /// <summary>
        /// symbol(s) found
        /// </summary>
        public static string SymbolsFound
        {
            get
            {
                return GetResourceString("SymbolsFound", new string[] {  });
            }
        }

        /// <summary>
        /// Symmetrical
        /// </summary>
        public static string Preset3D_000
        {
            get
            {
                return GetResourceString("Preset3D_000", new string[] {  });
            }
        }

        /// <summary>
        /// Lofted
        /// </summary>
        public static string Preset3D_00m
        {
            get
            {
                return GetResourceString("Preset3D_00m", new string[] {  });
            }
        }

        /// <summary>
        /// Extruded
        /// </summary>
        public static string Preset3D_00p
        {
            get
            {
                return GetResourceString("Preset3D_00p", new string[] {  });
            }
        }

        /// <summary>
        /// Narrow Frame
        /// </summary>
        public static string Preset3D_0m0
        {
            get
            {
                return GetResourceString("Preset3D_0m0", new string[] {  });
            }
        }

        /// <summary>
        /// Wide Frame
        /// </summary>
        public static string Preset3D_0p0
        {
            get
            {
                return GetResourceString("Preset3D_0p0", new string[] {  });
            }
        }

        /// <summary>
        /// Narrow, Lofted
        /// </summary>
        public static string Preset3D_mmm
        {
            get
            {
                return GetResourceString("Preset3D_mmm", new string[] {  });
            }
        }

        /// <summary>
        /// Wide, Lofted
        /// </summary>
        public static string Preset3D_pmm
        {
            get
            {
                return GetResourceString("Preset3D_pmm", new string[] {  });
            }
        }

        /// <summary>
        /// Wide, Extruded
        /// </summary>
        public static string Preset3D_ppp
        {
            get
            {
                return GetResourceString("Preset3D_ppp", new string[] {  });
            }
        }

        /// <summary>
        /// Hatch line symbol:
        /// </summary>
        public static string HatchLineSymbol
        {
            get
            {
                return GetResourceString("HatchLineSymbol", new string[] {  });
            }
        }

        /// <summary>
        /// Insert model from:
        /// </summary>
        public static string InsertModelFrom
        {
            get
            {
                return GetResourceString("InsertModelFrom", new string[] {  });
            }
        }

        /// <summary>
        /// Insert picture from:
        /// </summary>
        public static string InsertPictureFrom
        {
            get
            {
                return GetResourceString("InsertPictureFrom", new string[] {  });
            }
        }

        /// <summary>
        /// Insert shape from:
        /// </summary>
        public static string InsertShapeFrom
        {
            get
            {
                return GetResourceString("InsertShapeFrom", new string[] {  });
            }
        }

        /// <summary>
        /// Shape fill symbol
        /// </summary>
        public static string ShapeFillSymbol
        {
            get
            {
                return GetResourceString("ShapeFillSymbol", new string[] {  });
            }
        }

        /// <summary>
        /// Choose Shape For Marker
        /// </summary>
        public static string BrowseShapeDialogCaption
        {
            get
            {
                return GetResourceString("BrowseShapeDialogCaption", new string[] {  });
            }
        }

        /// <summary>
        /// Image Files (*.jpg;*.gif;*.png;*.bmp;*.tga;*.tiff;*.pdf;*.emf;*.ai)|*.jpg;*.gif;*.png;*.bmp;*.tga;*.tiff;*.pdf;*.emf;*.ai|Joint Photographic Experts Group (*.jpg) |*.jpg|Graphics Interchange Format (*.gif)|*.gif|Portable Network Graphics (*.png)|*.png|Bitmap (*.bmp)|*.bmp|Truevision TGA (*.tga)|*.tga|Tagged Image File Format (*.tiff)|*.tiff|Portable Document Format (*.pdf)|*.pdf|Enhanced Metafile (*.emf)|*.emf
        ///
        ///Adobe Illustrator (*.ai)|*.ai
        ///.
        /// </summary>
        public static string BrowseShapeFileTypes
        {
            get
            {
                return GetResourceString("BrowseShapeFileTypes", new string[] {  });
            }
        }

        /// <summary>
        /// Form
        /// </summary>
        public static string Form
        {
            get
            {
                return GetResourceString("Form", new string[] {  });
            }
        }

        /// <summary>
        /// Model from file
        /// </summary>
        public static string ModelFromFile
        {
            get
            {
                return GetResourceString("ModelFromFile", new string[] {  });
            }
        }

        /// <summary>
        /// Model from style
        /// </summary>
        public static string ModelFromStyle
        {
            get
            {
                return GetResourceString("ModelFromStyle", new string[] {  });
            }
        }

        /// <summary>
        /// Orient model
        /// </summary>
        public static string OrientModel
        {
            get
            {
                return GetResourceString("OrientModel", new string[] {  });
            }
        }

        /// <summary>
        /// Orient 3D Model
        /// </summary>
        public static string OrientModelDialogCaption
        {
            get
            {
                return GetResourceString("OrientModelDialogCaption", new string[] {  });
            }
        }

        /// <summary>
        /// type3dmodel2doc
        /// </summary>
        public static string OrientHelpTopicString
        {
            get
            {
                return GetResourceString("OrientHelpTopicString", new string[] {  });
            }
        }

        /// <summary>
        /// Shape from file
        /// </summary>
        public static string ShapeFromFile
        {
            get
            {
                return GetResourceString("ShapeFromFile", new string[] {  });
            }
        }

        /// <summary>
        /// Shape from font
        /// </summary>
        public static string ShapeFromFont
        {
            get
            {
                return GetResourceString("ShapeFromFont", new string[] {  });
            }
        }

        /// <summary>
        /// Shape from style
        /// </summary>
        public static string ShapeFromStyle
        {
            get
            {
                return GetResourceString("ShapeFromStyle", new string[] {  });
            }
        }

        /// <summary>
        /// Browse...
        /// </summary>
        public static string BrowsePictureButton
        {
            get
            {
                return GetResourceString("BrowsePictureButton", new string[] {  });
            }
        }

        /// <summary>
        /// Dash
        /// </summary>
        public static string DashType
        {
            get
            {
                return GetResourceString("DashType", new string[] {  });
            }
        }

        /// <summary>
        /// Mesh Layer
        /// </summary>
        public static string AddLayer_Mesh
        {
            get
            {
                return GetResourceString("AddLayer_Mesh", new string[] {  });
            }
        }

        /// <summary>
        /// Fill Layer
        /// </summary>
        public static string AddLayer_Fill
        {
            get
            {
                return GetResourceString("AddLayer_Fill", new string[] {  });
            }
        }

        /// <summary>
        /// Marker Layer
        /// </summary>
        public static string AddLayer_Marker
        {
            get
            {
                return GetResourceString("AddLayer_Marker", new string[] {  });
            }
        }

        /// <summary>
        /// Stroke Layer
        /// </summary>
        public static string AddLayer_Stroke
        {
            get
            {
                return GetResourceString("AddLayer_Stroke", new string[] {  });
            }
        }

        /// <summary>
        /// Flip Colors in Scheme
        /// </summary>
        public static string FlipColorScheme
        {
            get
            {
                return GetResourceString("FlipColorScheme", new string[] {  });
            }
        }

        /// <summary>
        /// New Color Scheme
        /// </summary>
        public static string NewScheme
        {
            get
            {
                return GetResourceString("NewScheme", new string[] {  });
            }
        }

        /// <summary>
        /// Name:
        /// </summary>
        public static string PrimitiveName
        {
            get
            {
                return GetResourceString("PrimitiveName", new string[] {  });
            }
        }

        /// <summary>
        /// Edit Name
        /// </summary>
        public static string EditPrimitiveName
        {
            get
            {
                return GetResourceString("EditPrimitiveName", new string[] {  });
            }
        }

        /// <summary>
        /// Delete {0}
        /// </summary>
        public static string Effect_Delete
        {
            get
            {
                // No tokens are passed, so a placeholder such as {0} in the stored text is
                // returned unfilled, and the caller must format it. The name swap has already run
                // by then, so a value the caller inserts later is not swapped.
                return GetResourceString("Effect_Delete", new string[] {  });
            }
        }

        /// <summary>
        /// Insert {0}
        /// </summary>
        public static string Effect_InsertLayerEffect
        {
            get
            {
                // Placeholders in this text come back unfilled, because the token array is empty;
                // the caller fills them.
                return GetResourceString("Effect_InsertLayerEffect", new string[] {  });
            }
        }

        /// <summary>
        /// Insert {0}
        /// </summary>
        public static string Effect_InsertSymbolEffect
        {
            get
            {
                // Placeholders in this text come back unfilled, because the token array is empty;
                // the caller fills them.
                return GetResourceString("Effect_InsertSymbolEffect", new string[] {  });
            }
        }

        /// <summary>
        /// Add {0}
        /// </summary>
        public static string Layer_Add
        {
            get
            {
                // Placeholders in this text come back unfilled, because the token array is empty;
                // the caller fills them.
                return GetResourceString("Layer_Add", new string[] {  });
            }
        }

        /// <summary>
        /// Duplicate {0} Below
        /// </summary>
        public static string Layer_Duplicate
        {
            get
            {
                // Placeholders in this text come back unfilled, because the token array is empty;
                // the caller fills them.
                return GetResourceString("Layer_Duplicate", new string[] {  });
            }
        }

        /// <summary>
        /// Remove {0}
        /// </summary>
        public static string Layer_Remove
        {
            get
            {
                // Placeholders in this text come back unfilled, because the token array is empty;
                // the caller fills them.
                return GetResourceString("Layer_Remove", new string[] {  });
            }
        }

        /// <summary>
        /// Along Line
        /// </summary>
        public static string Placement_AlongLine
        {
            get
            {
                return GetResourceString("Placement_AlongLine", new string[] {  });
            }
        }

        /// <summary>
        /// Random Size
        /// </summary>
        public static string Placement_AlongLineWithRandomSize
        {
            get
            {
                return GetResourceString("Placement_AlongLineWithRandomSize", new string[] {  });
            }
        }

        /// <summary>
        /// Variable Size
        /// </summary>
        public static string Placement_AlongLineWithVariableSize
        {
            get
            {
                return GetResourceString("Placement_AlongLineWithVariableSize", new string[] {  });
            }
        }

        /// <summary>
        /// At Center
        /// </summary>
        public static string Placement_AtCenter
        {
            get
            {
                return GetResourceString("Placement_AtCenter", new string[] {  });
            }
        }

        /// <summary>
        /// Around Polygon
        /// </summary>
        public static string Placement_AroundPolygon
        {
            get
            {
                return GetResourceString("Placement_AroundPolygon", new string[] {  });
            }
        }

        /// <summary>
        /// At Line Extremities
        /// </summary>
        public static string Placement_AtExtremities
        {
            get
            {
                return GetResourceString("Placement_AtExtremities", new string[] {  });
            }
        }

        /// <summary>
        /// At Ratio Positions
        /// </summary>
        public static string Placement_AtRatioPositions
        {
            get
            {
                return GetResourceString("Placement_AtRatioPositions", new string[] {  });
            }
        }

        /// <summary>
        /// At Measured Units
        /// </summary>
        public static string Placement_AtMeasuredUnits
        {
            get
            {
                return GetResourceString("Placement_AtMeasuredUnits", new string[] {  });
            }
        }

        /// <summary>
        /// Fill Polygon
        /// </summary>
        public static string Placement_FillPolygon
        {
            get
            {
                return GetResourceString("Placement_FillPolygon", new string[] {  });
            }
        }

        /// <summary>
        /// On Line
        /// </summary>
        public static string Placement_OnLine
        {
            get
            {
                return GetResourceString("Placement_OnLine", new string[] {  });
            }
        }

        /// <summary>
        /// On Line Vertices
        /// </summary>
        public static string Placement_OnVertices
        {
            get
            {
                return GetResourceString("Placement_OnVertices", new string[] {  });
            }
        }

        /// <summary>
        /// Line symbol
        /// </summary>
        public static string ShapeLineSymbol
        {
            get
            {
                return GetResourceString("ShapeLineSymbol", new string[] {  });
            }
        }

        /// <summary>
        /// Point symbol
        /// </summary>
        public static string ShapePointSymbol
        {
            get
            {
                return GetResourceString("ShapePointSymbol", new string[] {  });
            }
        }

        /// <summary>
        /// Text
        /// </summary>
        public static string TextStringLabel
        {
            get
            {
                return GetResourceString("TextStringLabel", new string[] {  });
            }
        }

        /// <summary>
        /// Text symbol
        /// </summary>
        public static string ShapeTextSymbol
        {
            get
            {
                return GetResourceString("ShapeTextSymbol", new string[] {  });
            }
        }

        /// <summary>
        /// Choose Patch Shape
        /// </summary>
        public static string ChoosePatch
        {
            get
            {
                return GetResourceString("ChoosePatch", new string[] {  });
            }
        }

        /// <summary>
        /// Show Geometry
        /// </summary>
        public static string ShowGeometry
        {
            get
            {
                return GetResourceString("ShowGeometry", new string[] {  });
            }
        }

        /// <summary>
        /// Show Axes
        /// </summary>
        public static string ShowAxes
        {
            get
            {
                return GetResourceString("ShowAxes", new string[] {  });
            }
        }

        /// <summary>
        /// Show Frame
        /// </summary>
        public static string ShowFrame
        {
            get
            {
                return GetResourceString("ShowFrame", new string[] {  });
            }
        }

        /// <summary>
        /// Extremities
        /// </summary>
        public static string Extremities
        {
            get
            {
                return GetResourceString("Extremities", new string[] {  });
            }
        }

        /// <summary>
        /// Color Locking Disabled
        /// </summary>
        public static string ColorLockingToolTip_Disabled
        {
            get
            {
                return GetResourceString("ColorLockingToolTip_Disabled", new string[] {  });
            }
        }

        /// <summary>
        /// Color Locking Unlocked
        /// </summary>
        public static string ColorLockingToolTip_Unlocked
        {
            get
            {
                return GetResourceString("ColorLockingToolTip_Unlocked", new string[] {  });
            }
        }

        /// <summary>
        /// Choose a North Arrow Style:
        /// </summary>
        public static string ChooseNorthArrowStyle
        {
            get
            {
                return GetResourceString("ChooseNorthArrowStyle", new string[] {  });
            }
        }

        /// <summary>
        /// Choose a Scale Bar Style:
        /// </summary>
        public static string ChooseScaleBarStyle
        {
            get
            {
                return GetResourceString("ChooseScaleBarStyle", new string[] {  });
            }
        }

        /// <summary>
        /// Choose a Table Frame Style:
        /// </summary>
        public static string ChooseTableFrameStyle
        {
            get
            {
                return GetResourceString("ChooseTableFrameStyle", new string[] {  });
            }
        }

        /// <summary>
        /// Choose a Table Frame Field Style:
        /// </summary>
        public static string ChooseTableFrameFieldStyle
        {
            get
            {
                return GetResourceString("ChooseTableFrameFieldStyle", new string[] {  });
            }
        }

        /// <summary>
        /// Choose a Legend Style:
        /// </summary>
        public static string ChooseLegendStyle
        {
            get
            {
                return GetResourceString("ChooseLegendStyle", new string[] {  });
            }
        }

        /// <summary>
        /// Choose a Legend Item Style:
        /// </summary>
        public static string ChooseLegendItemStyle
        {
            get
            {
                return GetResourceString("ChooseLegendItemStyle", new string[] {  });
            }
        }

        /// <summary>
        /// Choose a Text Symbol:
        /// </summary>
        public static string ChooseTextSymbol
        {
            get
            {
                return GetResourceString("ChooseTextSymbol", new string[] {  });
            }
        }

        /// <summary>
        /// Format
        /// </summary>
        public static string ColorRampPicker_Format
        {
            get
            {
                return GetResourceString("ColorRampPicker_Format", new string[] {  });
            }
        }

        /// <summary>
        /// Show ColorBrewer category or ArcGIS color scheme category
        /// </summary>
        public static string ColorRampPicker_FormatTooltip
        {
            get
            {
                // The swap matches only the whole phrase "ArcGIS Pro", so an "ArcGIS" in this text
                // that is not followed by " Pro" stays as is under another application name.
                return GetResourceString("ColorRampPicker_FormatTooltip", new string[] {  });
            }
        }

        /// <summary>
        /// Show All
        /// </summary>
        public static string ColorRampPicker_ShowAll
        {
            get
            {
                return GetResourceString("ColorRampPicker_ShowAll", new string[] {  });
            }
        }

        /// <summary>
        /// Show all categories or display range of each graphic
        /// </summary>
        public static string ColorRampPicker_ShowAllTooltip
        {
            get
            {
                return GetResourceString("ColorRampPicker_ShowAllTooltip", new string[] {  });
            }
        }

        /// <summary>
        /// Show Names
        /// </summary>
        public static string ColorRampPicker_ShowNames
        {
            get
            {
                return GetResourceString("ColorRampPicker_ShowNames", new string[] {  });
            }
        }

        /// <summary>
        /// Show names of color schemes 
        /// </summary>
        public static string ColorRampPicker_ShowNamesTooltip
        {
            get
            {
                return GetResourceString("ColorRampPicker_ShowNamesTooltip", new string[] {  });
            }
        }

        /// <summary>
        /// Line &Symbols
        /// </summary>
        public static string LineSymbolsString
        {
            get
            {
                return GetResourceString("LineSymbolsString", new string[] {  });
            }
        }

        /// <summary>
        /// No &Line Symbol
        /// </summary>
        public static string NoLineSymbolString
        {
            get
            {
                return GetResourceString("NoLineSymbolString", new string[] {  });
            }
        }

        /// <summary>
        /// No F&ill Symbol
        /// </summary>
        public static string NoPolygonSymbolString
        {
            get
            {
                return GetResourceString("NoPolygonSymbolString", new string[] {  });
            }
        }

        /// <summary>
        /// No &Marker
        /// </summary>
        public static string NoPointSymbolString
        {
            get
            {
                return GetResourceString("NoPointSymbolString", new string[] {  });
            }
        }

        /// <summary>
        /// No &Text Symbol
        /// </summary>
        public static string NoTextSymbolString
        {
            get
            {
                return GetResourceString("NoTextSymbolString", new string[] {  });
            }
        }

        /// <summary>
        /// &Marker Symbols
        /// </summary>
        public static string PointSymbolsString
        {
            get
            {
                return GetResourceString("PointSymbolsString", new string[] {  });
            }
        }

        /// <summary>
        /// Tex&t Symbols
        /// </summary>
        public static string TextSymbolsString
        {
            get
            {
                return GetResourceString("TextSymbolsString", new string[] {  });
            }
        }

        /// <summary>
        /// F&ill Symbols
        /// </summary>
        public static string PolygonSymbolsString
        {
            get
            {
                return GetResourceString("PolygonSymbolsString", new string[] {  });
            }
        }

        /// <summary>
        /// Marker
        /// </summary>
        public static string PointSymbol
        {
            get
            {
                return GetResourceString("PointSymbol", new string[] {  });
            }
        }

        /// <summary>
        /// <None>
        /// </summary>
        public static string FieldCombo_None
        {
            get
            {
                return GetResourceString("FieldCombo_None", new string[] {  });
            }
        }

        /// <summary>
        /// Clipping
        /// </summary>
        public static string Clipping
        {
            get
            {
                return GetResourceString("Clipping", new string[] {  });
            }
        }

        /// <summary>
        /// Clip At Boundary
        /// </summary>
        public static string Clip_ClipAtBoundary
        {
            get
            {
                return GetResourceString("Clip_ClipAtBoundary", new string[] {  });
            }
        }

        /// <summary>
        /// Do Not Clip
        /// </summary>
        public static string Clip_DoNotClip
        {
            get
            {
                return GetResourceString("Clip_DoNotClip", new string[] {  });
            }
        }

        /// <summary>
        /// Do Not Touch Boundary
        /// </summary>
        public static string Clip_DoNotTouchBoundary
        {
            get
            {
                return GetResourceString("Clip_DoNotTouchBoundary", new string[] {  });
            }
        }

        /// <summary>
        /// Remove If Center Outside
        /// </summary>
        public static string Clip_RemoveIfCenterOutside
        {
            get
            {
                return GetResourceString("Clip_RemoveIfCenterOutside", new string[] {  });
            }
        }

        /// <summary>
        /// From Style...
        /// </summary>
        public static string PictureFromStyle
        {
            get
            {
                return GetResourceString("PictureFromStyle", new string[] {  });
            }
        }

        /// <summary>
        /// Choose an Image:
        /// </summary>
        public static string ChoosePicture
        {
            get
            {
                return GetResourceString("ChoosePicture", new string[] {  });
            }
        }

        /// <summary>
        /// image(s) found
        /// </summary>
        public static string PicturesFound
        {
            get
            {
                return GetResourceString("PicturesFound", new string[] {  });
            }
        }

        /// <summary>
        /// Edit Attribute Mapping
        /// </summary>
        public static string AttributeMapping_DialogTitle
        {
            get
            {
                return GetResourceString("AttributeMapping_DialogTitle", new string[] {  });
            }
        }

        /// <summary>
        /// Expression:
        /// </summary>
        public static string AttributeMapping_Expression
        {
            get
            {
                return GetResourceString("AttributeMapping_Expression", new string[] {  });
            }
        }

        /// <summary>
        /// Enter an expression to speed up parsing of style:
        /// </summary>
        public static string AttributeMapping_Hint
        {
            get
            {
                return GetResourceString("AttributeMapping_Hint", new string[] {  });
            }
        }

        /// <summary>
        /// (*none*)
        /// </summary>
        public static string AttributeMapping_None
        {
            get
            {
                return GetResourceString("AttributeMapping_None", new string[] {  });
            }
        }

        /// <summary>
        /// Add more colors
        /// </summary>
        public static string ColorRampEditor_AddColor
        {
            get
            {
                return GetResourceString("ColorRampEditor_AddColor", new string[] {  });
            }
        }

        /// <summary>
        /// Modify Color Ramp
        /// </summary>
        public static string ColorRampEditor_DialogTitle
        {
            get
            {
                return GetResourceString("ColorRampEditor_DialogTitle", new string[] {  });
            }
        }

        /// <summary>
        /// Remove selected color
        /// </summary>
        public static string ColorRampEditor_RemoveColor
        {
            get
            {
                return GetResourceString("ColorRampEditor_RemoveColor", new string[] {  });
            }
        }

        /// <summary>
        /// Reverse color ramp
        /// </summary>
        public static string ColorRampEditor_ReverseRamp
        {
            get
            {
                return GetResourceString("ColorRampEditor_ReverseRamp", new string[] {  });
            }
        }

        /// <summary>
        /// Show/Hide Layer
        /// </summary>
        public static string LayerVisibilityTooltip
        {
            get
            {
                return GetResourceString("LayerVisibilityTooltip", new string[] {  });
            }
        }

        /// <summary>
        /// Invalidate value and recalculate
        /// </summary>
        public static string ProceduralLayer_ResetAttrTooltip
        {
            get
            {
                return GetResourceString("ProceduralLayer_ResetAttrTooltip", new string[] {  });
            }
        }

        /// <summary>
        /// Rule:
        /// </summary>
        public static string ProceduralLayer_Rule
        {
            get
            {
                return GetResourceString("ProceduralLayer_Rule", new string[] {  });
            }
        }

        /// <summary>
        /// Unassigned
        /// </summary>
        public static string ProceduralLayer_Unassigned
        {
            get
            {
                return GetResourceString("ProceduralLayer_Unassigned", new string[] {  });
            }
        }

        /// <summary>
        /// Vertical Orientation
        /// </summary>
        public static string StandVertically
        {
            get
            {
                return GetResourceString("StandVertically", new string[] {  });
            }
        }

        /// <summary>
        /// None
        /// </summary>
        public static string HardCodedHaloSymbolA
        {
            get
            {
                return GetResourceString("HardCodedHaloSymbolA", new string[] {  });
            }
        }

        /// <summary>
        /// Thin White
        /// </summary>
        public static string HardCodedHaloSymbolB
        {
            get
            {
                return GetResourceString("HardCodedHaloSymbolB", new string[] {  });
            }
        }

        /// <summary>
        /// Outlined Bold
        /// </summary>
        public static string HardCodedHaloSymbolC
        {
            get
            {
                return GetResourceString("HardCodedHaloSymbolC", new string[] {  });
            }
        }

        /// <summary>
        /// Bold White
        /// </summary>
        public static string HardCodedHaloSymbolD
        {
            get
            {
                return GetResourceString("HardCodedHaloSymbolD", new string[] {  });
            }
        }

        /// <summary>
        /// Thick White
        /// </summary>
        public static string HardCodedHaloSymbolE
        {
            get
            {
                return GetResourceString("HardCodedHaloSymbolE", new string[] {  });
            }
        }

        /// <summary>
        /// Extra Thick White
        /// </summary>
        public static string HardCodedHaloSymbolF
        {
            get
            {
                return GetResourceString("HardCodedHaloSymbolF", new string[] {  });
            }
        }

        /// <summary>
        /// None
        /// </summary>
        public static string HardCodedBackgroundSymbolA
        {
            get
            {
                return GetResourceString("HardCodedBackgroundSymbolA", new string[] {  });
            }
        }

        /// <summary>
        /// Outlined Streetsign
        /// </summary>
        public static string HardCodedBackgroundSymbolB
        {
            get
            {
                return GetResourceString("HardCodedBackgroundSymbolB", new string[] {  });
            }
        }

        /// <summary>
        /// Offset Shadow
        /// </summary>
        public static string HardCodedBackgroundSymbolC
        {
            get
            {
                return GetResourceString("HardCodedBackgroundSymbolC", new string[] {  });
            }
        }

        /// <summary>
        /// White Streetsign
        /// </summary>
        public static string HardCodedBackgroundSymbolD
        {
            get
            {
                return GetResourceString("HardCodedBackgroundSymbolD", new string[] {  });
            }
        }

        /// <summary>
        /// Blue w/White Outline
        /// </summary>
        public static string HardCodedBackgroundSymbolE
        {
            get
            {
                return GetResourceString("HardCodedBackgroundSymbolE", new string[] {  });
            }
        }

        /// <summary>
        /// Yellow w/Black Outline
        /// </summary>
        public static string HardCodedBackgroundSymbolF
        {
            get
            {
                return GetResourceString("HardCodedBackgroundSymbolF", new string[] {  });
            }
        }

        /// <summary>
        /// Gray w/Black Outline
        /// </summary>
        public static string HardCodedBackgroundSymbolG
        {
            get
            {
                return GetResourceString("HardCodedBackgroundSymbolG", new string[] {  });
            }
        }

        /// <summary>
        /// You are editing a read only color scheme. These changes will not be saved in any style.
        /// </summary>
        public static string ApplyColorError
        {
            get
            {
                return GetResourceString("ApplyColorError", new string[] {  });
            }
        }

        /// <summary>
        /// ArcGIS
        /// </summary>
        public static string ApplyColorErrorTitle
        {
            get
            {
                // The swap matches only the whole phrase "ArcGIS Pro", so a bare "ArcGIS" title
                // stays the same under another application name.
                return GetResourceString("ApplyColorErrorTitle", new string[] {  });
            }
        }

        /// <summary>
        /// The Copy as Mobile Style style conversion could not be applied to all selected style items.
        /// </summary>
        public static string StyleConversionError
        {
            get
            {
                return GetResourceString("StyleConversionError", new string[] {  });
            }
        }

        /// <summary>
        /// Copy as Mobile Style
        /// </summary>
        public static string StyleConversionErrorCaption
        {
            get
            {
                return GetResourceString("StyleConversionErrorCaption", new string[] {  });
            }
        }

        /// <summary>
        /// The style item is in use.
        /// </summary>
        public static string StyleConversionErrorInUse
        {
            get
            {
                return GetResourceString("StyleConversionErrorInUse", new string[] {  });
            }
        }

        /// <summary>
        /// The style is read-only.
        /// </summary>
        public static string StyleConversionErrorReadOnly
        {
            get
            {
                return GetResourceString("StyleConversionErrorReadOnly", new string[] {  });
            }
        }

        /// <summary>
        /// The style item could not be converted.
        /// </summary>
        public static string StyleConversionReasons
        {
            get
            {
                return GetResourceString("StyleConversionReasons", new string[] {  });
            }
        }

        /// <summary>
        /// Favorites Style
        /// </summary>
        public static string Favorite
        {
            get
            {
                return GetResourceString("Favorite", new string[] {  });
            }
        }

        /// <summary>
        /// Style
        /// </summary>
        public static string Style
        {
            get
            {
                return GetResourceString("Style", new string[] {  });
            }
        }

        public static string System_Style
        {
            get
            {
                // No summary is given for this key; its text comes only from the resource table.
                return GetResourceString("System_Style", new string[] {  });
            }
        }

        /// <summary>
        /// Broken Reference
        /// </summary>
        public static string BrokenReference
        {
            get
            {
                return GetResourceString("BrokenReference", new string[] {  });
            }
        }

        /// <summary>
        /// Not Supported
        /// </summary>
        public static string NotSupported
        {
            get
            {
                return GetResourceString("NotSupported", new string[] {  });
            }
        }

        /// <summary>
        /// Description:
        /// </summary>
        public static string Description
        {
            get
            {
                return GetResourceString("Description", new string[] {  });
            }
        }

        /// <summary>
        /// Name
        /// </summary>
        public static string Name
        {
            get
            {
                return GetResourceString("Name", new string[] {  });
            }
        }

        /// <summary>
        /// Read Only
        /// </summary>
        public static string ReadOnly
        {
            get
            {
                return GetResourceString("ReadOnly", new string[] {  });
            }
        }

        /// <summary>
        /// Read Write
        /// </summary>
        public static string ReadWrite
        {
            get
            {
                return GetResourceString("ReadWrite", new string[] {  });
            }
        }

        /// <summary>
        /// Status
        /// </summary>
        public static string Status
        {
            get
            {
                return GetResourceString("Status", new string[] {  });
            }
        }

        /// <summary>
        /// Tags
        /// </summary>
        public static string Tags
        {
            get
            {
                return GetResourceString("Tags", new string[] {  });
            }
        }

        /// <summary>
        /// Key:
        /// </summary>
        public static string Key
        {
            get
            {
                return GetResourceString("Key", new string[] {  });
            }
        }

        /// <summary>
        /// Category:
        /// </summary>
        public static string Category
        {
            get
            {
                return GetResourceString("Category", new string[] {  });
            }
        }

        /// <summary>
        /// Description:
        /// </summary>
        public static string ItemDescription
        {
            get
            {
                return GetResourceString("ItemDescription", new string[] {  });
            }
        }

        /// <summary>
        /// ArcGIS Pro Style Items
        /// </summary>
        public static string Properties
        {
            get
            {
                // Any "ArcGIS Pro" in this text is replaced by the application name when running
                // under another name.
                return GetResourceString("Properties", new string[] {  });
            }
        }

        public static string Bad_String
        {
            get
            {
                // No summary is given for this key; its text comes only from the resource table.
                return GetResourceString("Bad_String", new string[] {  });
            }
        }

        /// <summary>
        /// Attribute Driven Page
        /// </summary>
        public static string AttributeDrivenPage
        {
            get
            {
                return GetResourceString("AttributeDrivenPage", new string[] {  });
            }
        }

        /// <summary>
        /// Non-editable Properties
        /// </summary>
        public static string Non_Editable_Properties
        {
            get
            {
                return GetResourceString("Non_Editable_Properties", new string[] {  });
            }
        }

        /// <summary>
        /// Close caps
        /// </summary>
        public static string CloseCaps3D
        {
            get
            {
                return GetResourceString("CloseCaps3D", new string[] {  });
            }
        }

        /// <summary>
        /// Background Symbol
        /// </summary>
        public static string Renderer_ClassBreaks_BackgroundSymbol
        {
            get
            {
                return GetResourceString("Renderer_ClassBreaks_BackgroundSymbol", new string[] {  });
            }
        }

        /// <summary>
        /// Exclusion Symbol
        /// </summary>
        public static string Renderer_ClassBreaks_ExclusionSymbol
        {
            get
            {
                return GetResourceString("Renderer_ClassBreaks_ExclusionSymbol", new string[] {  });
            }
        }

        /// <summary>
        /// Background Symbol
        /// </summary>
        public static string Renderer_Proportional_BackgroundSymbol
        {
            get
            {
                return GetResourceString("Renderer_Proportional_BackgroundSymbol", new string[] {  });
            }
        }

        /// <summary>
        /// Exclusion Symbol
        /// </summary>
        public static string Renderer_Proportional_ExclusionSymbol
        {
            get
            {
                return GetResourceString("Renderer_Proportional_ExclusionSymbol", new string[] {  });
            }
        }

        /// <summary>
        /// Min Symbol
        /// </summary>
        public static string Renderer_Proportional_MinSymbol
        {
            get
            {
                return GetResourceString("Renderer_Proportional_MinSymbol", new string[] {  });
            }
        }

        /// <summary>
        /// Current Symbol
        /// </summary>
        public static string Renderer_Simple_CurrentSymbol
        {
            get
            {
                return GetResourceString("Renderer_Simple_CurrentSymbol", new string[] {  });
            }
        }

        /// <summary>
        /// Default Symbol
        /// </summary>
        public static string Renderer_UniqueValue_DefaultSymbol
        {
            get
            {
                return GetResourceString("Renderer_UniqueValue_DefaultSymbol", new string[] {  });
            }
        }

        /// <summary>
        /// Line
        /// </summary>
        public static string Line_Geometry
        {
            get
            {
                return GetResourceString("Line_Geometry", new string[] {  });
            }
        }

        /// <summary>
        /// Point
        /// </summary>
        public static string Point_Geometry
        {
            get
            {
                return GetResourceString("Point_Geometry", new string[] {  });
            }
        }

        /// <summary>
        /// Polygon
        /// </summary>
        public static string Polygon_Geometry
        {
            get
            {
                return GetResourceString("Polygon_Geometry", new string[] {  });
            }
        }

        /// <summary>
        /// Style item Types
        /// </summary>
        public static string Geometry_Type
        {
            get
            {
                return GetResourceString("Geometry_Type", new string[] {  });
            }
        }

        /// <summary>
        /// Style Manager
        /// </summary>
        public static string StyleManagement
        {
            get
            {
                return GetResourceString("StyleManagement", new string[] {  });
            }
        }

        /// <summary>
        /// Color Scheme Type
        /// </summary>
        public static string ColorSchemeType
        {
            get
            {
                return GetResourceString("ColorSchemeType", new string[] {  });
            }
        }

        /// <summary>
        /// Scaling outlines, outline widths, and hatch spacing with map display. This applies to all values in the symbol and noes not use reference scales.
        /// </summary>
        public static string ScaleStrokesAndFills_ToolTip
        {
            get
            {
                return GetResourceString("ScaleStrokesAndFills_ToolTip", new string[] {  });
            }
        }

        /// <summary>
        /// Connect To Attributes
        /// </summary>
        public static string ConnectAttributes
        {
            get
            {
                return GetResourceString("ConnectAttributes", new string[] {  });
            }
        }

        /// <summary>
        /// Layer Overrides
        /// </summary>
        public static string LayerOverrideToolTip
        {
            get
            {
                return GetResourceString("LayerOverrideToolTip", new string[] {  });
            }
        }

        /// <summary>
        /// Models found
        /// </summary>
        public static string ModelsFound
        {
            get
            {
                return GetResourceString("ModelsFound", new string[] {  });
            }
        }

        /// <summary>
        /// Use the Apply button below to confirm changes, sizes, or symbology that are not direclty reflected in the editor."
        /// </summary>
        public static string SymbolWarning
        {
            get
            {
                return GetResourceString("SymbolWarning", new string[] {  });
            }
        }

        /// <summary>
        /// For more information, see the ArcGIS Pro online documentation for Symbology.
        /// </summary>
        public static string ForMoreInformation
        {
            get
            {
                // Any "ArcGIS Pro" in this text is replaced by the application name when running
                // under another name.
                return GetResourceString("ForMoreInformation", new string[] {  });
            }
        }

        /// <summary>
        /// Band is currently visible in the symbol preview.
        /// </summary>
        public static string BandIsVisible
        {
            get
            {
                return GetResourceString("BandIsVisible", new string[] {  });
            }
        }

        /// <summary>
        /// Control+M; Click; or Alt+Click on the preview to change which band is visible. 
        /// </summary>
        public static string BandSelectionTip
        {
            get
            {
                return GetResourceString("BandSelectionTip", new string[] {  });
            }
        }

        /// <summary>
        /// Type
        /// </summary>
        public static string ArrowType
        {
            get
            {
                return GetResourceString("ArrowType", new string[] {  });
            }
        }

        /// <summary>
        /// Custom
        /// </summary>
        public static string DashCustomOffset
        {
            get
            {
                return GetResourceString("DashCustomOffset", new string[] {  });
            }
        }

        /// <summary>
        /// Endings:
        /// </summary>
        public static string DashEndings
        {
            get
            {
                return GetResourceString("DashEndings", new string[] {  });
            }
        }

        /// <summary>
        /// Offset
        /// </summary>
        public static string DashOffset
        {
            get
            {
                return GetResourceString("DashOffset", new string[] {  });
            }
        }

        /// <summary>
        /// {0} Effect
        /// </summary>
        public static string EffectNameFormat
        {
            get
            {
                // A placeholder in this text is returned unfilled, because no tokens are passed;
                // the caller formats it.
                return GetResourceString("EffectNameFormat", new string[] {  });
            }
        }

        public static string AllSystemStyles
        {
            get
            {
                // No summary is given for this key; its text comes only from the resource table.
                return GetResourceString("AllSystemStyles", new string[] {  });
            }
        }

        /// <summary>
        /// Remove..
        /// </summary>
        public static string Remove
        {
            get
            {
                return GetResourceString("Remove", new string[] {  });
            }
        }

        /// <summary>
        /// Remove All
        /// </summary>
        public static string RemoveAll
        {
            get
            {
                return GetResourceString("RemoveAll", new string[] {  });
            }
        }

        /// <summary>
        /// Are you sure you want to remove all ArcGIS Pro style items that are in the project?
        /// </summary>
        public static string RemoveAllStyles
        {
            get
            {
                // Any "ArcGIS Pro" in this confirmation text is replaced by the application name
                // when running under another name.
                return GetResourceString("RemoveAllStyles", new string[] {  });
            }
        }

        /// <summary>
        /// Are you sure you want to remove the selected ArcGIS Pro style items?
        /// </summary>
        public static string RemoveSelectedStyles
        {
            get
            {
                // Any "ArcGIS Pro" in this confirmation text is replaced by the application name
                // when running under another name.
                return GetResourceString("RemoveSelectedStyles", new string[] {  });
            }
        }

        public static string SystemStyles
        {
            get
            {
                // No summary is given for this key; its text comes only from the resource table.
                return GetResourceString("SystemStyles", new string[] {  });
            }
        }

        public static string SystemStylesInProject
        {
            get
            {
                // No summary is given for this key; its text comes only from the resource table.
                return GetResourceString("SystemStylesInProject", new string[] {  });
            }
        }

        /// <summary>
        /// Choose a Glyph:
        /// </summary>
        public static string ChooseGlyph
        {
            get
            {
                return GetResourceString("ChooseGlyph", new string[] {  });
            }
        }

        /// <summary>
        /// Update Symbol Thumbnail
        /// </summary>
        public static string UpdateSymbolThumbnail
        {
            get
            {
                return GetResourceString("UpdateSymbolThumbnail", new string[] {  });
            }
        }

        /// <summary>
        /// Symbol Markers
        /// </summary>
        public static string SymbolModify
        {
            get
            {
                return GetResourceString("SymbolModify", new string[] {  });
            }
        }

        /// <summary>
        /// On Centers
        /// </summary>
        public static string CenterMethod_OnPolygon
        {
            get
            {
                return GetResourceString("CenterMethod_OnPolygon", new string[] {  });
            }
        }

        /// <summary>
        /// Of Bounding Shape
        /// </summary>
        public static string CenterMethod_BoundingBoxCenter
        {
            get
            {
                return GetResourceString("CenterMethod_BoundingBoxCenter", new string[] {  });
            }
        }

        /// <summary>
        /// Of Mass
        /// </summary>
        public static string CenterMethod_CenterOfMass
        {
            get
            {
                return GetResourceString("CenterMethod_CenterOfMass", new string[] {  });
            }
        }

        /// <summary>
        /// Custom
        /// </summary>
        public static string Endings_Custom
        {
            get
            {
                return GetResourceString("Endings_Custom", new string[] {  });
            }
        }

        /// <summary>
        /// No Constraint
        /// </summary>
        public static string Endings_NoConstraint
        {
            get
            {
                return GetResourceString("Endings_NoConstraint", new string[] {  });
            }
        }

        /// <summary>
        /// With Full Gap
        /// </summary>
        public static string Endings_WithFullGap
        {
            get
            {
                return GetResourceString("Endings_WithFullGap", new string[] {  });
            }
        }

        /// <summary>
        /// With Half Gap
        /// </summary>
        public static string Endings_WithHalfGap
        {
            get
            {
                return GetResourceString("Endings_WithHalfGap", new string[] {  });
            }
        }

        /// <summary>
        /// With Markers
        /// </summary>
        public static string Endings_WithMarkers
        {
            get
            {
                return GetResourceString("Endings_WithMarkers", new string[] {  });
            }
        }

        /// <summary>
        /// Begin Of Line
        /// </summary>
        public static string Extremities_Begin
        {
            get
            {
                return GetResourceString("Extremities_Begin", new string[] {  });
            }
        }

        /// <summary>
        /// Both Extremities
        /// </summary>
        public static string Extremities_Both
        {
            get
            {
                return GetResourceString("Extremities_Both", new string[] {  });
            }
        }

        /// <summary>
        /// End Of Line
        /// </summary>
        public static string Extremities_End
        {
            get
            {
                return GetResourceString("Extremities_End", new string[] {  });
            }
        }

        /// <summary>
        /// None
        /// </summary>
        public static string Extremities_None
        {
            get
            {
                return GetResourceString("Extremities_None", new string[] {  });
            }
        }

        /// <summary>
        /// High
        /// </summary>
        public static string Randomization_High
        {
            get
            {
                return GetResourceString("Randomization_High", new string[] {  });
            }
        }

        /// <summary>
        /// Low
        /// </summary>
        public static string Randomization_Low
        {
            get
            {
                return GetResourceString("Randomization_Low", new string[] {  });
            }
        }

        /// <summary>
        /// Medium
        /// </summary>
        public static string Randomization_Medium
        {
            get
            {
                return GetResourceString("Randomization_Medium", new string[] {  });
            }
        }

        /// <summary>
        /// Beginning
        /// </summary>
        public static string RelativeTo_Beginning
        {
            get
            {
                return GetResourceString("RelativeTo_Beginning", new string[] {  });
            }
        }

        /// <summary>
        /// End
        /// </summary>
        public static string RelativeTo_End
        {
            get
            {
                return GetResourceString("RelativeTo_End", new string[] {  });
            }
        }

        /// <summary>
        /// Middle
        /// </summary>
        public static string RelativeTo_Middle
        {
            get
            {
                return GetResourceString("RelativeTo_Middle", new string[] {  });
            }
        }

        /// <summary>
        /// Decreasing
        /// </summary>
        public static string Variation_Decreasing
        {
            get
            {
                return GetResourceString("Variation_Decreasing", new string[] {  });
            }
        }

        /// <summary>
        /// Increasing
        /// </summary>
        public static string Variation_Increasing
        {
            get
            {
                return GetResourceString("Variation_Increasing", new string[] {  });
            }
        }

        /// <summary>
        /// Increasing then Decreasing
        /// </summary>
        public static string Variation_IncreasingThenDecreasing
        {
            get
            {
                return GetResourceString("Variation_IncreasingThenDecreasing", new string[] {  });
            }
        }

        /// <summary>
        /// Random
        /// </summary>
        public static string Variation_Random
        {
            get
            {
                return GetResourceString("Variation_Random", new string[] {  });
            }
        }

        /// <summary>
        /// Place only once on the top side
        /// </summary>
        public static string AroundPolygonPosition_Top
        {
            get
            {
                return GetResourceString("AroundPolygonPosition_Top", new string[] {  });
            }
        }

        /// <summary>
        /// Place only once on the bottom side
        /// </summary>
        public static string AroundPolygonPosition_Bottom
        {
            get
            {
                return GetResourceString("AroundPolygonPosition_Bottom", new string[] {  });
            }
        }

        /// <summary>
        /// Place only once on the left side
        /// </summary>
        public static string AroundPolygonPosition_Left
        {
            get
            {
                return GetResourceString("AroundPolygonPosition_Left", new string[] {  });
            }
        }

        /// <summary>
        /// Place only once on the right side
        /// </summary>
        public static string AroundPolygonPosition_Right
        {
            get
            {
                return GetResourceString("AroundPolygonPosition_Right", new string[] {  });
            }
        }

        /// <summary>
        /// Place towards the top-left
        /// </summary>
        public static string AroundPolygonPosition_TopLeft
        {
            get
            {
                return GetResourceString("AroundPolygonPosition_TopLeft", new string[] {  });
            }
        }

        /// <summary>
        /// Place towards the top-right
        /// </summary>
        public static string AroundPolygonPosition_TopRight
        {
            get
            {
                return GetResourceString("AroundPolygonPosition_TopRight", new string[] {  });
            }
        }

        /// <summary>
        /// Place towards the bottom-left
        /// </summary>
        public static string AroundPolygonPosition_BottomLeft
        {
            get
            {
                return GetResourceString("AroundPolygonPosition_BottomLeft", new string[] {  });
            }
        }

        /// <summary>
        /// Place towards the bottom-right
        /// </summary>
        public static string AroundPolygonPosition_BottomRight
        {
            get
            {
                return GetResourceString("AroundPolygonPosition_BottomRight", new string[] {  });
            }
        }

        /// <summary>
        /// The renderer will determine which geometry type to use when rendering based on the feature's shape at drawing time.
        /// </summary>
        public static string SymbolWarningGeometry
        {
            get
            {
                return GetResourceString("SymbolWarningGeometry", new string[] {  });
            }
        }

        /// <summary>
        /// Add Effect
        /// </summary>
        public static string Add_Effect
        {
            get
            {
                return GetResourceString("Add_Effect", new string[] {  });
            }
        }

        /// <summary>
        /// Add Symbol Layer
        /// </summary>
        public static string Add_Symbol_Layer
        {
            get
            {
                return GetResourceString("Add_Symbol_Layer", new string[] {  });
            }
        }

        /// <summary>
        /// Group Transforms
        /// </summary>
        public static string Global_Effects
        {
            get
            {
                return GetResourceString("Global_Effects", new string[] {  });
            }
        }

        /// <summary>
        /// Layer Transforms
        /// </summary>
        public static string Layer_Effects
        {
            get
            {
                return GetResourceString("Layer_Effects", new string[] {  });
            }
        }

        /// <summary>
        /// Custom Effect
        /// </summary>
        public static string Other_Effects
        {
            get
            {
                return GetResourceString("Other_Effects", new string[] {  });
            }
        }

        /// <summary>
        /// Suggested Effects
        /// </summary>
        public static string Suggested_Effects
        {
            get
            {
                return GetResourceString("Suggested_Effects", new string[] {  });
            }
        }

        /// <summary>
        /// 3ds (*.3ds)|*.3ds
        /// </summary>
        public static string BrowseModel3DFileTypes_3ds
        {
            get
            {
                return GetResourceString("BrowseModel3DFileTypes_3ds", new string[] {  });
            }
        }

        /// <summary>
        /// Collada (*.dae)|*.dae
        /// </summary>
        public static string BrowseModel3DFileTypes_dae
        {
            get
            {
                return GetResourceString("BrowseModel3DFileTypes_dae", new string[] {  });
            }
        }

        /// <summary>
        /// OpenFlight (*.flt)|*.flt
        /// </summary>
        public static string BrowseModel3DFileTypes_flt
        {
            get
            {
                return GetResourceString("BrowseModel3DFileTypes_flt", new string[] {  });
            }
        }

        /// <summary>
        /// Wavefront Object (*.obj)|*.obj
        /// </summary>
        public static string BrowseModel3DFileTypes_obj
        {
            get
            {
                return GetResourceString("BrowseModel3DFileTypes_obj", new string[] {  });
            }
        }

        /// <summary>
        /// Symbol Layer Package (*.rpk)|*.rpk
        /// </summary>
        public static string BrowseRPKFileTypes
        {
            get
            {
                return GetResourceString("BrowseRPKFileTypes", new string[] {  });
            }
        }

        /// <summary>
        /// The current rule is invalid.  Select a new rule from the dropdown list, using the map preview as a reference for defining your symbol.
        /// </summary>
        public static string ProceduralLayer_Invalid
        {
            get
            {
                return GetResourceString("ProceduralLayer_Invalid", new string[] {  });
            }
        }

        /// <summary>
        /// Contains custom placement. Select 'Placement' button in the symbol layer - Preview tab to view, create, and edit placement definitions.
        /// </summary>
        public static string ContainsCustomPlacement
        {
            get
            {
                return GetResourceString("ContainsCustomPlacement", new string[] {  });
            }
        }

        /// <summary>
        /// The selected symbols have properties that cannot be changed here. Edit these properties in the symbol's layer properties instead.
        /// </summary>
        public static string Non_Editable_Properties_Multiselection
        {
            get
            {
                return GetResourceString("Non_Editable_Properties_Multiselection", new string[] {  });
            }
        }

        /// <summary>
        /// Real World Units
        /// </summary>
        public static string RealWorldUnits
        {
            get
            {
                return GetResourceString("RealWorldUnits", new string[] {  });
            }
        }

        /// <summary>
        /// Invalid Geometry Types
        /// </summary>
        public static string ProceduralLayer_InvalidGeomCaption
        {
            get
            {
                return GetResourceString("ProceduralLayer_InvalidGeomCaption", new string[] {  });
            }
        }

        /// <summary>
        /// Unable to read geometry type, selected rule expects invalid geometry type or the incorrect number of geometry types
        /// </summary>
        public static string ProceduralLayer_InvalidGeomText
        {
            get
            {
                return GetResourceString("ProceduralLayer_InvalidGeomText", new string[] {  });
            }
        }

        /// <summary>
        /// 3 items seleced
        /// </summary>
        public static string StyleMultiSelection
        {
            get
            {
                return GetResourceString("StyleMultiSelection", new string[] {  });
            }
        }

        /// <summary>
        /// Choose a font:
        /// </summary>
        public static string ChooseGlyph_Font
        {
            get
            {
                return GetResourceString("ChooseGlyph_Font", new string[] {  });
            }
        }

        /// <summary>
        /// Choose a glyph subset:
        /// </summary>
        public static string ChooseGlyph_Subset
        {
            get
            {
                return GetResourceString("ChooseGlyph_Subset", new string[] {  });
            }
        }

        /// <summary>
        /// Unicode:
        /// </summary>
        public static string ChooseGlyph_Unicode
        {
            get
            {
                return GetResourceString("ChooseGlyph_Unicode", new string[] {  });
            }
        }

        /// <summary>
        /// Paste To
        /// </summary>
        public static string PasteTo
        {
            get
            {
                return GetResourceString("PasteTo", new string[] {  });
            }
        }

        /// <summary>
        /// Category
        /// </summary>
        public static string SaveAsDlg_Category
        {
            get
            {
                return GetResourceString("SaveAsDlg_Category", new string[] {  });
            }
        }

        /// <summary>
        /// Name
        /// </summary>
        public static string SaveAsDlg_Name
        {
            get
            {
                return GetResourceString("SaveAsDlg_Name", new string[] {  });
            }
        }

        /// <summary>
        /// Style
        /// </summary>
        public static string SaveAsDlg_Style
        {
            get
            {
                return GetResourceString("SaveAsDlg_Style", new string[] {  });
            }
        }

        /// <summary>
        /// Tags
        /// </summary>
        public static string SaveAsDlg_Tags
        {
            get
            {
                return GetResourceString("SaveAsDlg_Tags", new string[] {  });
            }
        }

        /// <summary>
        /// Rounded Square
        /// </summary>
        public static string Vector_Shape_RoundedSquare
        {
            get
            {
                return GetResourceString("Vector_Shape_RoundedSquare", new string[] {  });
            }
        }

        /// <summary>
        /// Rounded Triangle
        /// </summary>
        public static string Vector_Shape_RoundedTriangle
        {
            get
            {
                return GetResourceString("Vector_Shape_RoundedTriangle", new string[] {  });
            }
        }

        /// <summary>
        /// Save Label Placement To Style
        /// </summary>
        public static string SaveAsDlgTitle_LabelPlacement
        {
            get
            {
                return GetResourceString("SaveAsDlgTitle_LabelPlacement", new string[] {  });
            }
        }

        /// <summary>
        /// Save Line Symbol To Style
        /// </summary>
        public static string SaveAsDlgTitle_LineSymbol
        {
            get
            {
                return GetResourceString("SaveAsDlgTitle_LineSymbol", new string[] {  });
            }
        }

        /// <summary>
        /// Save North Arrow To Style
        /// </summary>
        public static string SaveAsDlgTitle_NorthArrow
        {
            get
            {
                return GetResourceString("SaveAsDlgTitle_NorthArrow", new string[] {  });
            }
        }

        /// <summary>
        /// Save Point Symbol To Style
        /// </summary>
        public static string SaveAsDlgTitle_PointSymbol
        {
            get
            {
                return GetResourceString("SaveAsDlgTitle_PointSymbol", new string[] {  });
            }
        }

        /// <summary>
        /// Save Fill Symbol To Style
        /// </summary>
        public static string SaveAsDlgTitle_PolygonSymbol
        {
            get
            {
                return GetResourceString("SaveAsDlgTitle_PolygonSymbol", new string[] {  });
            }
        }

        /// <summary>
        /// Save Mesh Symbol To Style
        /// </summary>
        public static string SaveAsDlgTitle_MeshSymbol
        {
            get
            {
                return GetResourceString("SaveAsDlgTitle_MeshSymbol", new string[] {  });
            }
        }

        /// <summary>
        /// Saved Scale Bar To Style
        /// </summary>
        public static string SaveAsDlgTitle_ScaleBar
        {
            get
            {
                return GetResourceString("SaveAsDlgTitle_ScaleBar", new string[] {  });
            }
        }

        /// <summary>
        /// Save Text Symbol To Style
        /// </summary>
        public static string SaveAsDlgTitle_TextSymbol
        {
            get
            {
                return GetResourceString("SaveAsDlgTitle_TextSymbol", new string[] {  });
            }
        }

        /// <summary>
        /// An error occurred while trying to add a style to the project.  
        /// </summary>
        public static string AddStyleErrorMsg
        {
            get
            {
                return GetResourceString("AddStyleErrorMsg", new string[] {  });
            }
        }

        /// <summary>
        /// Add Style Error
        /// </summary>
        public static string AddStyleErrorMsgTitle
        {
            get
            {
                return GetResourceString("AddStyleErrorMsgTitle", new string[] {  });
            }
        }

        /// <summary>
        /// Format Text Symbol
        /// </summary>
        public static string FormatTextSymbolMenuItem
        {
            get
            {
                return GetResourceString("FormatTextSymbolMenuItem", new string[] {  });
            }
        }

        /// <summary>
        /// Format Text Symbol
        /// </summary>
        public static string FormatTextSymbol
        {
            get
            {
                return GetResourceString("FormatTextSymbol", new string[] {  });
            }
        }

        /// <summary>
        /// Format Embedded Text Symbol
        /// </summary>
        public static string FormatEmbeddedTextSymbol
        {
            get
            {
                return GetResourceString("FormatEmbeddedTextSymbol", new string[] {  });
            }
        }

        /// <summary>
        /// Format Text Symbols
        /// </summary>
        public static string FormatTextSymbols
        {
            get
            {
                return GetResourceString("FormatTextSymbols", new string[] {  });
            }
        }

        /// <summary>
        /// Element:
        /// </summary>
        public static string Element
        {
            get
            {
                return GetResourceString("Element", new string[] {  });
            }
        }

        /// <summary>
        /// Text Symbol
        /// </summary>
        public static string TextSymbol
        {
            get
            {
                return GetResourceString("TextSymbol", new string[] {  });
            }
        }

        /// <summary>
        /// The Symbol has properties that cannot be changed here
        /// </summary>
        public static string NoEditableProperties
        {
            get
            {
                return GetResourceString("NoEditableProperties", new string[] {  });
            }
        }

        /// <summary>
        /// Failed to Import Symbol
        /// </summary>
        public static string StyleImportError
        {
            get
            {
                return GetResourceString("StyleImportError", new string[] {  });
            }
        }

        /// <summary>
        /// Style Import
        /// </summary>
        public static string StyleImportErrorCaption
        {
            get
            {
                return GetResourceString("StyleImportErrorCaption", new string[] {  });
            }
        }

        /// <summary>
        /// An error was encountered while attempting to import one or more symbols.
        /// </summary>
        public static string StyleImportErrorDesc
        {
            get
            {
                return GetResourceString("StyleImportErrorDesc", new string[] {  });
            }
        }

        /// <summary>
        /// Add Styles to Project Error
        /// </summary>
        public static string StyleAddErrorCaption
        {
            get
            {
                return GetResourceString("StyleAddErrorCaption", new string[] {  });
            }
        }

        /// <summary>
        /// Failed to Add Styles to Project
        /// </summary>
        public static string StyleAddError
        {
            get
            {
                return GetResourceString("StyleAddError", new string[] {  });
            }
        }

        /// <summary>
        /// The selected style items were not added to the project. Please verify that it is a valid path to a style (.stylx, .style) and the file has not been moved or deleted.
        /// </summary>
        public static string StyleAddErrorDesc
        {
            get
            {
                return GetResourceString("StyleAddErrorDesc", new string[] {  });
            }
        }

        /// <summary>
        /// Failed to Create Style
        /// </summary>
        public static string StyleCreateError
        {
            get
            {
                return GetResourceString("StyleCreateError", new string[] {  });
            }
        }

        /// <summary>
        /// Style Create
        /// </summary>
        public static string StyleCreateErrorCaption
        {
            get
            {
                return GetResourceString("StyleCreateErrorCaption", new string[] {  });
            }
        }

        /// <summary>
        /// Unable to remove locked ArcGIS Pro style items, please make sure all locked styles are unlocked before trying to remove.
        /// </summary>
        public static string StyleDeletionErrorLocked
        {
            get
            {
                // Any "ArcGIS Pro" in this text is replaced by the application name when running
                // under another name.
                return GetResourceString("StyleDeletionErrorLocked", new string[] {  });
            }
        }

        /// <summary>
        /// Can not download layer content
        /// </summary>
        public static string ProceduralLayer_DownloadError_Caption
        {
            get
            {
                return GetResourceString("ProceduralLayer_DownloadError_Caption", new string[] {  });
            }
        }

        /// <summary>
        /// An error occurred while downloading layer content:  {0}
        /// </summary>
        public static string ProceduralLayer_DownloadError_Msg
        {
            get
            {
                // A placeholder in this text is returned unfilled, so the caller inserts the error
                // detail. That detail is added after the name swap and is never swapped itself.
                return GetResourceString("ProceduralLayer_DownloadError_Msg", new string[] {  });
            }
        }

        /// <summary>
        /// Downloading Layer Content...
        /// </summary>
        public static string ProceduralLayer_Downloading
        {
            get
            {
                return GetResourceString("ProceduralLayer_Downloading", new string[] {  });
            }
        }

        /// <summary>
        /// Style Items Search Results For
        /// </summary>
        public static string Search_Results_For
        {
            get
            {
                return GetResourceString("Search_Results_For", new string[] {  });
            }
        }

        /// <summary>
        /// Analytical
        /// </summary>
        public static string ColorRampAnalytical
        {
            get
            {
                return GetResourceString("ColorRampAnalytical", new string[] {  });
            }
        }

        /// <summary>
        /// Diverging
        /// </summary>
        public static string ColorRampDiverging
        {
            get
            {
                return GetResourceString("ColorRampDiverging", new string[] {  });
            }
        }

        /// <summary>
        /// Multi-hue
        /// </summary>
        public static string ColorRampMultihue
        {
            get
            {
                return GetResourceString("ColorRampMultihue", new string[] {  });
            }
        }

        /// <summary>
        /// Qualitative
        /// </summary>
        public static string ColorRampQualitative
        {
            get
            {
                return GetResourceString("ColorRampQualitative", new string[] {  });
            }
        }

        /// <summary>
        /// Sequential
        /// </summary>
        public static string ColorRampSequential
        {
            get
            {
                return GetResourceString("ColorRampSequential", new string[] {  });
            }
        }

        /// <summary>
        /// Continuous'
        /// </summary>
        public static string ColorRampContinuous
        {
            get
            {
                return GetResourceString("ColorRampContinuous", new string[] {  });
            }
        }

        /// <summary>
        /// Favorite Symbols
        /// </summary>
        public static string PersonalStyleName
        {
            get
            {
                return GetResourceString("PersonalStyleName", new string[] {  });
            }
        }

        /// <summary>
        /// Multiple Values'
        /// </summary>
        public static string Multiple_Values
        {
            get
            {
                return GetResourceString("Multiple_Values", new string[] {  });
            }
        }

        /// <summary>
        /// Multiple Styles'
        /// </summary>
        public static string Multiple_Styles
        {
            get
            {
                return GetResourceString("Multiple_Styles", new string[] {  });
            }
        }

        /// <summary>
        /// From Color:
        /// </summary>
        public static string FromColor
        {
            get
            {
                return GetResourceString("FromColor", new string[] {  });
            }
        }

        /// <summary>
        /// Stop Color:
        /// </summary>
        public static string StopColor
        {
            get
            {
                return GetResourceString("StopColor", new string[] {  });
            }
        }

        /// <summary>
        /// To Color:
        /// </summary>
        public static string ToColor
        {
            get
            {
                return GetResourceString("ToColor", new string[] {  });
            }
        }

        /// <summary>
        /// Weight:
        /// </summary>
        public static string Weight
        {
            get
            {
                return GetResourceString("Weight", new string[] {  });
            }
        }

        /// <summary>
        /// Respect Framing
        /// </summary>
        public static string RespectFrame
        {
            get
            {
                return GetResourceString("RespectFrame", new string[] {  });
            }
        }

        /// <summary>
        /// Copy as ArcGIS Pro Symbol
        /// </summary>
        public static string UpgradeStyle
        {
            get
            {
                // Any "ArcGIS Pro" in this text is replaced by the application name when running
                // under another name.
                return GetResourceString("UpgradeStyle", new string[] {  });
            }
        }

        /// <summary>
        /// Creates a copy of the selected Mobile Style symbols in your project, upgrading as necessary to ArcGIS Pro symbols and saving to the destination style you specify. 
        /// </summary>
        public static string UpgradeStyleDescription
        {
            get
            {
                // Any "ArcGIS Pro" in this text is replaced by the application name when running
                // under another name.
                return GetResourceString("UpgradeStyleDescription", new string[] {  });
            }
        }

        /// <summary>
        /// ArcGIS 10x Styles are read-only.  Use the Copy as ArcGIS Pro Symbol option available from the context menu on the element selector.
        /// </summary>
        public static string ReadOnlyBecauseUpgradable
        {
            get
            {
                // Under another name, only a whole "ArcGIS Pro" is replaced. Text such as "ArcGIS
                // 10x" does not match the phrase and stays as is.
                return GetResourceString("ReadOnlyBecauseUpgradable", new string[] {  });
            }
        }

        /// <summary>
        /// Copy as ArcGIS Pro Symbol
        /// </summary>
        public static string Upgrade
        {
            get
            {
                // Any "ArcGIS Pro" in this text is replaced by the application name when running
                // under another name.
                return GetResourceString("Upgrade", new string[] {  });
            }
        }

        /// <summary>
        /// Angle Alignment:
        /// </summary>
        public static string AngleAlignment
        {
            get
            {
                return GetResourceString("AngleAlignment", new string[] {  });
            }
        }

        /// <summary>
        /// Display
        /// </summary>
        public static string AngleAlignment_Display
        {
            get
            {
                return GetResourceString("AngleAlignment_Display", new string[] {  });
            }
        }

        /// <summary>
        /// Map
        /// </summary>
        public static string AngleAlignment_Map
        {
            get
            {
                return GetResourceString("AngleAlignment_Map", new string[] {  });
            }
        }

        /// <summary>
        /// Color:
        /// </summary>
        public static string ColorProperties
        {
            get
            {
                return GetResourceString("ColorProperties", new string[] {  });
            }
        }

        /// <summary>
        /// Segment Midpoint
        /// </summary>
        public static string RelativeTo_SegmentMidpoint
        {
            get
            {
                return GetResourceString("RelativeTo_SegmentMidpoint", new string[] {  });
            }
        }

        /// <summary>
        /// Test '^' color and '@' size\n'&lt;Geometric&gt;' color\n'&lt;Color&gt;'\n'&lt;General&gt;'\n'&lt;Set Defaults&gt;'\nSelect color '8'\n'&lt;S&gt;elect color' and '|'\n'&lt;N&gt;ear'\n'&lt;I&gt;llegal Data'\nRemove zeros 0505050505050 \nSELECT %_size 1\nSELECT % angle 45\nSELECT % offset 12\nSELECT % spaceadj 0.01\nIf % color eq 88 Then\nAngle random 0 45\nSize Gridsize 10\nEndif \nIf % color eq 9 Then\nAngle random 0 90\nSLEECT % spaceadj 0.11\nEndif\nIf % color eq 2 Then\nAngle random 45 90\nSize Gridsize 100\nEndif\nIf % color gt 0 Then\nColor gray 50\nElseif % color lt 24 Then\nColor gray 90\nElse\nAngle rando 0 90\next
        /// </summary>
        public static string ProceduralLayer_LeafShapeText
        {
            get
            {
                return GetResourceString("ProceduralLayer_LeafShapeText", new string[] {  });
            }
        }

        /// <summary>
        /// Upgrading '{0}' from 10.x to Pro
        /// </summary>
        public static string UpgradingStyle
        {
            get
            {
                // A placeholder in this text is returned unfilled, so the caller supplies the
                // value after the name swap has run.
                return GetResourceString("UpgradingStyle", new string[] {  });
            }
        }

        /// <summary>
        /// Change to pattern begins inside instead of outside
        /// </summary>
        public static string Suppress_invert
        {
            get
            {
                return GetResourceString("Suppress_invert", new string[] {  });
            }
        }

        /// <summary>
        /// Disco Rectangle
        /// </summary>
        public static string Vector_Shape_DiscoRectangle
        {
            get
            {
                return GetResourceString("Vector_Shape_DiscoRectangle", new string[] {  });
            }
        }

        /// <summary>
        /// Hexagon
        /// </summary>
        public static string Vector_Shape_Hexagon
        {
            get
            {
                return GetResourceString("Vector_Shape_Hexagon", new string[] {  });
            }
        }

        /// <summary>
        /// Rectangle
        /// </summary>
        public static string Vector_Shape_Rectangle
        {
            get
            {
                return GetResourceString("Vector_Shape_Rectangle", new string[] {  });
            }
        }

        /// <summary>
        /// Rod
        /// </summary>
        public static string Vector_Shape_Rod
        {
            get
            {
                return GetResourceString("Vector_Shape_Rod", new string[] {  });
            }
        }

        /// <summary>
        /// Rounded Rectangle
        /// </summary>
        public static string Vector_Shape_RoundedRectangle
        {
            get
            {
                return GetResourceString("Vector_Shape_RoundedRectangle", new string[] {  });
            }
        }

        /// <summary>
        /// Stretched Hexagon
        /// </summary>
        public static string Vector_Shape_StretchedHexagon
        {
            get
            {
                return GetResourceString("Vector_Shape_StretchedHexagon", new string[] {  });
            }
        }

        /// <summary>
        /// Add Stop to Continue Edit
        /// </summary>
        public static string MultiSliderStop_Add
        {
            get
            {
                return GetResourceString("MultiSliderStop_Add", new string[] {  });
            }
        }

        /// <summary>
        /// Remove Stop to Delete
        /// </summary>
        public static string MultiSliderStop_Delete
        {
            get
            {
                return GetResourceString("MultiSliderStop_Delete", new string[] {  });
            }
        }

        /// <summary>
        /// Override Scale Sizing
        /// </summary>
        public static string ScaleSizingOverrideToolTip
        {
            get
            {
                return GetResourceString("ScaleSizingOverrideToolTip", new string[] {  });
            }
        }

        /// <summary>
        /// Color scheme contains colors of extra-low or extra-high chroma. It may not display well.
        /// </summary>
        public static string ColorSchemeWarning
        {
            get
            {
                return GetResourceString("ColorSchemeWarning", new string[] {  });
            }
        }

        /// <summary>
        /// Enable Scale Sizing to resize symbols with the map as it is zoomed in or out.
        /// </summary>
        public static string EnableScaleSizing
        {
            get
            {
                return GetResourceString("EnableScaleSizing", new string[] {  });
            }
        }

        /// <summary>
        /// Creates a copy of the selected ArcGIS Pro symbols in your project, down-converting as necessary to Mobile Styles symbols and saving to the selected Mobile Style. 
        /// </summary>
        public static string DowngradeStyleDescription
        {
            get
            {
                // Any "ArcGIS Pro" in this text is replaced by the application name when running
                // under another name.
                return GetResourceString("DowngradeStyleDescription", new string[] {  });
            }
        }

        /// <summary>
        /// Mobile Style is read-only.  Use the Copy as Mobile Style option available from the context menu on the element selector.
        /// </summary>
        public static string ReadOnlyBecauseDowngraded
        {
            get
            {
                return GetResourceString("ReadOnlyBecauseDowngraded", new string[] {  });
            }
        }

        /// <summary>
        /// Unknown Color Scheme
        /// </summary>
        public static string UnknownColorScheme
        {
            get
            {
                return GetResourceString("UnknownColorScheme", new string[] {  });
            }
        }

        /// <summary>
        /// Fill Layer
        /// </summary>
        public static string FillSymbolLayer
        {
            get
            {
                return GetResourceString("FillSymbolLayer", new string[] {  });
            }
        }

        /// <summary>
        /// Marker Layer
        /// </summary>
        public static string MarkerSymbolLayer
        {
            get
            {
                return GetResourceString("MarkerSymbolLayer", new string[] {  });
            }
        }

        /// <summary>
        /// Procedural Layer
        /// </summary>
        public static string ProceduralSymbolLayer
        {
            get
            {
                return GetResourceString("ProceduralSymbolLayer", new string[] {  });
            }
        }

        /// <summary>
        /// Material Layer
        /// </summary>
        public static string MaterialSymbolLayer
        {
            get
            {
                return GetResourceString("MaterialSymbolLayer", new string[] {  });
            }
        }

        /// <summary>
        /// Stroke Layer
        /// </summary>
        public static string StrokeSymbolLayer
        {
            get
            {
                return GetResourceString("StrokeSymbolLayer", new string[] {  });
            }
        }

        /// <summary>
        /// Failed to Create Style. The supplied name may not contain any of the characters '{0}'
        /// </summary>
        public static string StyleCreateErrorInvalidName
        {
            get
            {
                // A placeholder in this text is returned unfilled, so the caller supplies the
                // value after the name swap has run.
                return GetResourceString("StyleCreateErrorInvalidName", new string[] {  });
            }
        }

        /// <summary>
        /// Save Legend To Style
        /// </summary>
        public static string SaveAsDlgTitle_Legend
        {
            get
            {
                return GetResourceString("SaveAsDlgTitle_Legend", new string[] {  });
            }
        }

        /// <summary>
        /// Save Table Frame To Style
        /// </summary>
        public static string SaveAsDlgTitle_TableFrame
        {
            get
            {
                return GetResourceString("SaveAsDlgTitle_TableFrame", new string[] {  });
            }
        }

        /// <summary>
        /// Save Legend Item To Style
        /// </summary>
        public static string SaveAsDlgTitle_LegendItem
        {
            get
            {
                return GetResourceString("SaveAsDlgTitle_LegendItem", new string[] {  });
            }
        }

        /// <summary>
        /// Save Table Frame Field To Style
        /// </summary>
        public static string SaveAsDlgTitle_TableFrameField
        {
            get
            {
                return GetResourceString("SaveAsDlgTitle_TableFrameField", new string[] {  });
            }
        }

        /// <summary>
        /// Save Grid To Style
        /// </summary>
        public static string SaveAsDlgTitle_Grid
        {
            get
            {
                return GetResourceString("SaveAsDlgTitle_Grid", new string[] {  });
            }
        }

        /// <summary>
        /// Save Map Surround To Style
        /// </summary>
        public static string SaveAsDlgTitle_MapSurround
        {
            get
            {
                return GetResourceString("SaveAsDlgTitle_MapSurround", new string[] {  });
            }
        }

        /// <summary>
        /// Sample Tinted Image
        /// </summary>
        public static string TintModel
        {
            get
            {
                return GetResourceString("TintModel", new string[] {  });
            }
        }

        /// <summary>
        /// The current Font properties cannot be displayed because the symbol has been authored in To be confirmed units."
        /// </summary>
        public static string SymbolWarningUnits
        {
            get
            {
                return GetResourceString("SymbolWarningUnits", new string[] {  });
            }
        }

        /// <summary>
        /// any symbol property that is preceded by an asterisk (*)
        /// </summary>
        public static string SymbolWarningUnitsLink
        {
            get
            {
                return GetResourceString("SymbolWarningUnitsLink", new string[] {  });
            }
        }

        /// <summary>
        /// Link to Other Dimensions Size
        /// </summary>
        public static string LinkSizeButton
        {
            get
            {
                return GetResourceString("LinkSizeButton", new string[] {  });
            }
        }

        /// <summary>
        /// Advanced
        /// </summary>
        public static string Advanced
        {
            get
            {
                return GetResourceString("Advanced", new string[] {  });
            }
        }

        /// <summary>
        /// The key field has been disabled, please enter a unique value.
        /// </summary>
        public static string SaveAsSymbol_EnterUniqueValue
        {
            get
            {
                return GetResourceString("SaveAsSymbol_EnterUniqueValue", new string[] {  });
            }
        }

        /// <summary>
        /// Auto Generate Key
        /// </summary>
        public static string AutoGenerateSymbolKey
        {
            get
            {
                return GetResourceString("AutoGenerateSymbolKey", new string[] {  });
            }
        }

        /// <summary>
        /// New keys generated for the symbols for saving.
        /// </summary>
        public static string NewKeysGeneratedMessage
        {
            get
            {
                return GetResourceString("NewKeysGeneratedMessage", new string[] {  });
            }
        }

        /// <summary>
        /// Mobile Style
        /// </summary>
        public static string MobileStyle
        {
            get
            {
                return GetResourceString("MobileStyle", new string[] {  });
            }
        }

        /// <summary>
        /// When copying to a Mobile Style, the symbol will be downgraded to be compatible with a Mobile environment. Editing a symbol may alter the appearance on Mobile.
        /// </summary>
        public static string MobileStyleDowngradeWarning
        {
            get
            {
                return GetResourceString("MobileStyleDowngradeWarning", new string[] {  });
            }
        }

        /// <summary>
        /// Saving to a Mobile Style, the symbol will be downgraded to be compatible with a Mobile environment. Editing a symbol may alter the appearance on Mobile.
        /// </summary>
        public static string MobileStyleSaveSymbolAsWarning
        {
            get
            {
                return GetResourceString("MobileStyleSaveSymbolAsWarning", new string[] {  });
            }
        }

        /// <summary>
        /// When copying to a Mobile Style, the symbol will be downgraded to be compatible with a Mobile environment. Symbol properties may have changed.
        /// </summary>
        public static string SymbolDowngrade
        {
            get
            {
                return GetResourceString("SymbolDowngrade", new string[] {  });
            }
        }

        /// <summary>
        /// Create Mobile Style..
        /// </summary>
        public static string CreateMobileStyle
        {
            get
            {
                return GetResourceString("CreateMobileStyle", new string[] {  });
            }
        }

        /// <summary>
        /// Key and category are used to organize and group symbols.\n\nEach symbol in a style must have a unique key. When you share the style with others, they can find and use symbols with keys just like any other style searching operation.\n\nSupported characters are alphanumerics, hyphens(-), and underscores(_).\n\nWhere category is a simple category name \\n\nor, for symbols highly application-specific, a hierarchy of categories such as \\n\nTransmission\\Circuit Breaker\\Schneider\n
        /// </summary>
        public static string SymbolKeyInfo
        {
            get
            {
                return GetResourceString("SymbolKeyInfo", new string[] {  });
            }
        }

        /// <summary>
        /// Symbol Key Information
        /// </summary>
        public static string SymbolKeyInfoHeader
        {
            get
            {
                return GetResourceString("SymbolKeyInfoHeader", new string[] {  });
            }
        }

        /// <summary>
        /// Read-only styles cannot be edited and are indicated by an open lock on the style in the Gallery panel. Symbol tasks, such as  copy, paste, and drag and drop are not supported. \n\nReference styles are blocked on disk and cannot be updated until all references to them are removed from the project. Use the Mobile Style format when working with symbols on mobile.
        /// </summary>
        public static string StyleStatusInfo
        {
            get
            {
                return GetResourceString("StyleStatusInfo", new string[] {  });
            }
        }

        /// <summary>
        /// Style Status Information
        /// </summary>
        public static string StyleStatusInfoHeader
        {
            get
            {
                return GetResourceString("StyleStatusInfoHeader", new string[] {  });
            }
        }

        /// <summary>
        /// Channel to the design system
        /// </summary>
        public static string NavigateToStyleClass
        {
            get
            {
                return GetResourceString("NavigateToStyleClass", new string[] {  });
            }
        }

        /// <summary>
        /// Failed to convert the vector marker on rotation. Please check the symbol layer properties. The symbol layer will be disabled on saving.
        /// </summary>
        public static string VectorMarker_ConversionError_Msg
        {
            get
            {
                return GetResourceString("VectorMarker_ConversionError_Msg", new string[] {  });
            }
        }

        /// <summary>
        /// If Hex number(s) are displayed in this field, the color is highly dynamic and it cannot be modified.
        /// </summary>
        public static string ColorToolTipForComplex
        {
            get
            {
                return GetResourceString("ColorToolTipForComplex", new string[] {  });
            }
        }

        /// <summary>
        /// To modify color: click (a) or (b).
        /// </summary>
        public static string ColorTooTipForNull
        {
            get
            {
                return GetResourceString("ColorTooTipForNull", new string[] {  });
            }
        }

        /// <summary>
        /// Hex:
        /// </summary>
        public static string ColorEditor_Hex
        {
            get
            {
                return GetResourceString("ColorEditor_Hex", new string[] {  });
            }
        }

        /// <summary>
        /// Add Style
        /// </summary>
        public static string AddStyle
        {
            get
            {
                return GetResourceString("AddStyle", new string[] {  });
            }
        }

        /// <summary>
        /// Anchor Point
        /// </summary>
        public static string UserModelAnchorPoint
        {
            get
            {
                return GetResourceString("UserModelAnchorPoint", new string[] {  });
            }
        }

        public static string HardCodedTextSymbolA
        {
            get
            {
                // No summary is given for this key; its text comes only from the resource table.
                return GetResourceString("HardCodedTextSymbolA", new string[] {  });
            }
        }

        /// <summary>
        /// {0}
        /// </summary>
        public static string HardCodedTextSymbolB
        {
            get
            {
                // If the stored text is only a placeholder, this returns it unfilled, and the
                // caller supplies the whole visible text.
                return GetResourceString("HardCodedTextSymbolB", new string[] {  });
            }
        }

        /// <summary>
        /// Symbol Name Tester
        /// </summary>
        public static string HardCodedTextSymbolC
        {
            get
            {
                return GetResourceString("HardCodedTextSymbolC", new string[] {  });
            }
        }

        /// <summary>
        /// This tests the ability of a style manager to handle text characters.
        /// </summary>
        public static string HardCodedTextSymbolD
        {
            get
            {
                return GetResourceString("HardCodedTextSymbolD", new string[] {  });
            }
        }

        /// <summary>
        /// Black Text
        /// </summary>
        public static string HardCodedTextSymbolE
        {
            get
            {
                return GetResourceString("HardCodedTextSymbolE", new string[] {  });
            }
        }

        /// <summary>
        /// Black and White Text + Halo
        /// </summary>
        public static string HardCodedTextSymbolF
        {
            get
            {
                return GetResourceString("HardCodedTextSymbolF", new string[] {  });
            }
        }

        /// <summary>
        /// White Highlight & Black Border
        /// </summary>
        public static string HardCodedTextSymbolG
        {
            get
            {
                return GetResourceString("HardCodedTextSymbolG", new string[] {  });
            }
        }

        /// <summary>
        /// Size
        /// </summary>
        public static string PointSize
        {
            get
            {
                return GetResourceString("PointSize", new string[] {  });
            }
        }

        /// <summary>
        /// Mesh Edge Layer
        /// </summary>
        public static string AddLayer_MeshEdge
        {
            get
            {
                return GetResourceString("AddLayer_MeshEdge", new string[] {  });
            }
        }

        /// <summary>
        /// Solid Mesh Edge
        /// </summary>
        public static string LayerType_MeshEdge_Solid
        {
            get
            {
                return GetResourceString("LayerType_MeshEdge_Solid", new string[] {  });
            }
        }

        /// <summary>
        /// All Pictures (*.bmp, *.tiff, *.gif, *.jpeg, *.jpg, *.png, *.tga; *.ai, *.emf, *.pdf)|*.*
        /// </summary>
        public static string AllPictureFiles
        {
            get
            {
                return GetResourceString("AllPictureFiles", new string[] {  });
            }
        }

        /// <summary>
        /// Cannot add a Mesh Edge layer when one already exists.
        /// </summary>
        public static string AddLayer_MeshEdge_MeshEdgeExists_Tooltip
        {
            get
            {
                return GetResourceString("AddLayer_MeshEdge_MeshEdgeExists_Tooltip", new string[] {  });
            }
        }

        /// <summary>
        /// Cannot add a Mesh Edge layer when a Procedural Fill or Marker layer exists.
        /// </summary>
        public static string AddLayer_MeshEdge_ProceduralSymbolExists_Tooltip
        {
            get
            {
                return GetResourceString("AddLayer_MeshEdge_ProceduralSymbolExists_Tooltip", new string[] {  });
            }
        }

        /// <summary>
        /// Format Symbol
        /// </summary>
        public static string FormatSymbolTitle
        {
            get
            {
                return GetResourceString("FormatSymbolTitle", new string[] {  });
            }
        }

        /// <summary>
        /// Format Dimension Style
        /// </summary>
        public static string FormatDimensionStyle
        {
            get
            {
                return GetResourceString("FormatDimensionStyle", new string[] {  });
            }
        }

        /// <summary>
        /// Format Dimension Styles
        /// </summary>
        public static string FormatDimensionStyles
        {
            get
            {
                return GetResourceString("FormatDimensionStyles", new string[] {  });
            }
        }

        /// <summary>
        /// No Dimension Styles were found in the project.
        /// </summary>
        public static string EmptySymbolList
        {
            get
            {
                return GetResourceString("EmptySymbolList", new string[] {  });
            }
        }

        /// <summary>
        /// Incorrect symbol type. Supported Dimension Style symbols found only.
        /// </summary>
        public static string IncorrectSymbolType
        {
            get
            {
                return GetResourceString("IncorrectSymbolType", new string[] {  });
            }
        }

        /// <summary>
        /// Choose a Dimension Style:
        /// </summary>
        public static string ChooseDimensionStyle
        {
            get
            {
                return GetResourceString("ChooseDimensionStyle", new string[] {  });
            }
        }

        /// <summary>
        /// Save Dimension Style To Style
        /// </summary>
        public static string SaveAsDlgTitle_DimensionStyle
        {
            get
            {
                return GetResourceString("SaveAsDlgTitle_DimensionStyle", new string[] {  });
            }
        }

        /// <summary>
        /// Angled
        /// </summary>
        public static string Angled
        {
            get
            {
                return GetResourceString("Angled", new string[] {  });
            }
        }

        /// <summary>
        /// Arc
        /// </summary>
        public static string Arc
        {
            get
            {
                return GetResourceString("Arc", new string[] {  });
            }
        }

        /// <summary>
        /// Building
        /// </summary>
        public static string Building
        {
            get
            {
                return GetResourceString("Building", new string[] {  });
            }
        }

        /// <summary>
        /// Cork-screw
        /// </summary>
        public static string CorkScrew
        {
            get
            {
                return GetResourceString("CorkScrew", new string[] {  });
            }
        }

        /// <summary>
        /// Curve
        /// </summary>
        public static string Curve
        {
            get
            {
                return GetResourceString("Curve", new string[] {  });
            }
        }

        /// <summary>
        /// Ellipse
        /// </summary>
        public static string Ellipse
        {
            get
            {
                return GetResourceString("Ellipse", new string[] {  });
            }
        }

        /// <summary>
        /// Natural Area
        /// </summary>
        public static string NaturalArea
        {
            get
            {
                return GetResourceString("NaturalArea", new string[] {  });
            }
        }

        /// <summary>
        /// Square Area
        /// </summary>
        public static string SquareArea
        {
            get
            {
                return GetResourceString("SquareArea", new string[] {  });
            }
        }

        /// <summary>
        /// Hexagon Flat Area
        /// </summary>
        public static string HexagonFlatArea
        {
            get
            {
                return GetResourceString("HexagonFlatArea", new string[] {  });
            }
        }

        /// <summary>
        /// Hexagon Pointy Area
        /// </summary>
        public static string HexagonPointyArea
        {
            get
            {
                return GetResourceString("HexagonPointyArea", new string[] {  });
            }
        }

        /// <summary>
        /// River
        /// </summary>
        public static string River
        {
            get
            {
                return GetResourceString("River", new string[] {  });
            }
        }

        /// <summary>
        /// Trail
        /// </summary>
        public static string Trail
        {
            get
            {
                return GetResourceString("Trail", new string[] {  });
            }
        }

        /// <summary>
        /// Water Body
        /// </summary>
        public static string WaterBody
        {
            get
            {
                return GetResourceString("WaterBody", new string[] {  });
            }
        }

        /// <summary>
        /// Zig-Zag
        /// </summary>
        public static string ZigZag
        {
            get
            {
                return GetResourceString("ZigZag", new string[] {  });
            }
        }

        /// <summary>
        /// The specified glTF requires an required extension ('{0}') that is not supported.
        /// </summary>
        public static string glTF_RequiresUnsupportedExtension_Msg
        {
            get
            {
                // A placeholder in this text is returned unfilled, so the caller supplies the
                // value after the name swap has run.
                return GetResourceString("glTF_RequiresUnsupportedExtension_Msg", new string[] {  });
            }
        }

        /// <summary>
        /// Output
        /// </summary>
        public static string Category_Output
        {
            get
            {
                return GetResourceString("Category_Output", new string[] {  });
            }
        }

        /// <summary>
        /// Overprint
        /// </summary>
        public static string Category_Output_Overprint
        {
            get
            {
                return GetResourceString("Category_Output_Overprint", new string[] {  });
            }
        }

        /// <summary>
        /// Animated Fill
        /// </summary>
        public static string LayerType_Fill_Animated
        {
            get
            {
                return GetResourceString("LayerType_Fill_Animated", new string[] {  });
            }
        }

        /// <summary>
        /// Water
        /// </summary>
        public static string AnimatedFillTypeWater
        {
            get
            {
                return GetResourceString("AnimatedFillTypeWater", new string[] {  });
            }
        }

        /// <summary>
        /// Large
        /// </summary>
        public static string WaterbodySizeLarge
        {
            get
            {
                return GetResourceString("WaterbodySizeLarge", new string[] {  });
            }
        }

        /// <summary>
        /// Medium
        /// </summary>
        public static string WaterbodySizeMedium
        {
            get
            {
                return GetResourceString("WaterbodySizeMedium", new string[] {  });
            }
        }

        /// <summary>
        /// Small
        /// </summary>
        public static string WaterbodySizeSmall
        {
            get
            {
                return GetResourceString("WaterbodySizeSmall", new string[] {  });
            }
        }

        /// <summary>
        /// Waterbody Size
        /// </summary>
        public static string WaterbodySize
        {
            get
            {
                return GetResourceString("WaterbodySize", new string[] {  });
            }
        }

        /// <summary>
        /// Direction (degrees from north)
        /// </summary>
        public static string WaveDirection
        {
            get
            {
                return GetResourceString("WaveDirection", new string[] {  });
            }
        }

        /// <summary>
        /// Has direction
        /// </summary>
        public static string WaveHasDirection
        {
            get
            {
                return GetResourceString("WaveHasDirection", new string[] {  });
            }
        }

        /// <summary>
        /// Strength
        /// </summary>
        public static string WaveStrength
        {
            get
            {
                return GetResourceString("WaveStrength", new string[] {  });
            }
        }

        /// <summary>
        /// Calm
        /// </summary>
        public static string WaveStrengthCalm
        {
            get
            {
                return GetResourceString("WaveStrengthCalm", new string[] {  });
            }
        }

        /// <summary>
        /// Moderate
        /// </summary>
        public static string WaveStrengthModerate
        {
            get
            {
                return GetResourceString("WaveStrengthModerate", new string[] {  });
            }
        }

        /// <summary>
        /// Rippled
        /// </summary>
        public static string WaveStrengthRippled
        {
            get
            {
                return GetResourceString("WaveStrengthRippled", new string[] {  });
            }
        }

        /// <summary>
        /// Slight
        /// </summary>
        public static string WaveStrengthSlight
        {
            get
            {
                return GetResourceString("WaveStrengthSlight", new string[] {  });
            }
        }

        /// <summary>
        /// Fill Type
        /// </summary>
        public static string Category_FillType
        {
            get
            {
                return GetResourceString("Category_FillType", new string[] {  });
            }
        }

        /// <summary>
        /// AnimationType
        /// </summary>
        public static string AnimatedType
        {
            get
            {
                return GetResourceString("AnimatedType", new string[] {  });
            }
        }

        /// <summary>
        /// {0} %
        /// </summary>
        public static string Percentage_Format
        {
            get
            {
                // A placeholder in this text is returned unfilled. With the text as summarized,
                // formatting it with 25 gives "25 %".
                return GetResourceString("Percentage_Format", new string[] {  });
            }
        }

        /// <summary>
        /// {0} % of {1} %
        /// </summary>
        public static string Percentage2_Format
        {
            get
            {
                // Both placeholders are returned unfilled. With the text as summarized, formatting
                // it with 20 and 80 gives "20 % of 80 %".
                return GetResourceString("Percentage2_Format", new string[] {  });
            }
        }

        /// <summary>
        /// Change...
        /// </summary>
        public static string Change
        {
            get
            {
                return GetResourceString("Change", new string[] {  });
            }
        }

        /// <summary>
        /// Represents how the spot color will be output when exported as a graphics format (that is, exporting to a PDF, typically for printing) that does not support alternative colors.
        /// </summary>
        public static string ColorEditor_SpotAlternativeColorPreview
        {
            get
            {
                return GetResourceString("ColorEditor_SpotAlternativeColorPreview", new string[] {  });
            }
        }

        /// <summary>
        /// Spot Color Alternative Color Editor
        /// </summary>
        public static string SpotColorAlternativeColorEditor_DialogTitle
        {
            get
            {
                return GetResourceString("SpotColorAlternativeColorEditor_DialogTitle", new string[] {  });
            }
        }

        /// <summary>
        /// Spot Color Editor
        /// </summary>
        public static string SpotColorEditor_DialogTitle
        {
            get
            {
                return GetResourceString("SpotColorEditor_DialogTitle", new string[] {  });
            }
        }

        /// <summary>
        /// This spot color is associated with the alternative color {0}. The alternative color might be changed accidentally by modifying {1} values.\n\nDo you  want to continue?
        /// </summary>
        public static string ColorEditor_ChangeAlternativeColorWarning
        {
            get
            {
                // Both placeholders are returned unfilled, so the caller must pass two values when
                // formatting.
                return GetResourceString("ColorEditor_ChangeAlternativeColorWarning", new string[] {  });
            }
        }

        /// <summary>
        /// Bivariate
        /// </summary>
        public static string BivariateColorScheme
        {
            get
            {
                return GetResourceString("BivariateColorScheme", new string[] {  });
            }
        }

        /// <summary>
        /// Bivariate
        /// </summary>
        public static string ColorRampBivariate
        {
            get
            {
                return GetResourceString("ColorRampBivariate", new string[] {  });
            }
        }

        /// <summary>
        /// Bivariate Diverging-Sequential
        /// </summary>
        public static string ColorRampBivariateDivergingSequential
        {
            get
            {
                return GetResourceString("ColorRampBivariateDivergingSequential", new string[] {  });
            }
        }

        /// <summary>
        /// Bivariate Qualitative-Sequential
        /// </summary>
        public static string ColorRampBivariateQualitativeSequential
        {
            get
            {
                return GetResourceString("ColorRampBivariateQualitativeSequential", new string[] {  });
            }
        }

        /// <summary>
        /// Bivariate Sequential-Sequential
        /// </summary>
        public static string ColorRampBivariateSequentialSequential
        {
            get
            {
                return GetResourceString("ColorRampBivariateSequentialSequential", new string[] {  });
            }
        }

        /// <summary>
        /// Web Style
        /// </summary>
        public static string WebStyle
        {
            get
            {
                return GetResourceString("WebStyle", new string[] {  });
            }
        }

        /// <summary>
        /// Sequential
        /// </summary>
        public static string ColorRampVoxelSequential
        {
            get
            {
                return GetResourceString("ColorRampVoxelSequential", new string[] {  });
            }
        }

        /// <summary>
        /// Qualitative
        /// </summary>
        public static string ColorRampVoxelQualitative
        {
            get
            {
                return GetResourceString("ColorRampVoxelQualitative", new string[] {  });
            }
        }

        /// <summary>
        /// {0}\n{1}
        /// </summary>
        public static string ColorPropertiesTooltip
        {
            get
            {
                // Both placeholders are returned unfilled, so the caller must pass two values when
                // formatting.
                return GetResourceString("ColorPropertiesTooltip", new string[] {  });
            }
        }

        /// <summary>
        /// Class Break:
        /// </summary>
        public static string ColorPropertiesTooltipHeading
        {
            get
            {
                return GetResourceString("ColorPropertiesTooltipHeading", new string[] {  });
            }
        }

        /// <summary>
        /// > Currently previewed symbol
        /// </summary>
        public static string SymbolPreviewCurrentSymbolIndicator
        {
            get
            {
                return GetResourceString("SymbolPreviewCurrentSymbolIndicator", new string[] {  });
            }
        }

        /// <summary>
        /// Pantone and other digital color standards are approximations of the physical colors and are subject to target platform performance and color fidelity. \nArcGIS Pro uses pre-defined alternative colors to represent Spot colors, not the Spot color definition.
        /// </summary>
        public static string PantoneStatement
        {
            get
            {
                // Any "ArcGIS Pro" in this text is replaced by the application name when running
                // under another name.
                return GetResourceString("PantoneStatement", new string[] {  });
            }
        }

        /// <summary>
        /// Reorder Symbol Layer
        /// </summary>
        public static string ReorderSymbolLayer
        {
            get
            {
                return GetResourceString("ReorderSymbolLayer", new string[] {  });
            }
        }

        /// <summary>
        /// {0}%
        /// </summary>
        public static string TransparencySliderFormat
        {
            get
            {
                // A placeholder in this text is returned unfilled. With the text as summarized,
                // formatting it with 40 gives "40%".
                return GetResourceString("TransparencySliderFormat", new string[] {  });
            }
        }

        /// <summary>
        /// Loop
        /// </summary>
        public static string AnimationRepeatTypeLoop
        {
            get
            {
                return GetResourceString("AnimationRepeatTypeLoop", new string[] {  });
            }
        }

        /// <summary>
        /// None
        /// </summary>
        public static string AnimationRepeatTypeNone
        {
            get
            {
                return GetResourceString("AnimationRepeatTypeNone", new string[] {  });
            }
        }

        /// <summary>
        /// Oscillate
        /// </summary>
        public static string AnimationRepeatTypeOscillate
        {
            get
            {
                return GetResourceString("AnimationRepeatTypeOscillate", new string[] {  });
            }
        }

        /// <summary>
        /// Animation Duration:
        /// </summary>
        public static string AnimationDuration
        {
            get
            {
                return GetResourceString("AnimationDuration", new string[] {  });
            }
        }

        /// <summary>
        /// ANIMATION DURATION\n\nThis is the duration of the looping part of the animation, or the entire animation if the Repeat Type is set to None.
        /// </summary>
        public static string AnimationDurationTooltip
        {
            get
            {
                return GetResourceString("AnimationDurationTooltip", new string[] {  });
            }
        }

        /// <summary>
        /// Ending Duration:
        /// </summary>
        public static string AnimationEndingDuration
        {
            get
            {
                return GetResourceString("AnimationEndingDuration", new string[] {  });
            }
        }

        /// <summary>
        /// ENDING ANIMATION DURATION\n\nThis is the duration of the final portion of this animation when it is set to stop looping.  Adjust the final portion's speed independently of the looping part of the animation.
        /// </summary>
        public static string AnimationEndingDurationTooltip
        {
            get
            {
                return GetResourceString("AnimationEndingDurationTooltip", new string[] {  });
            }
        }

        /// <summary>
        /// Manual Position:
        /// </summary>
        public static string AnimationManualOffset
        {
            get
            {
                return GetResourceString("AnimationManualOffset", new string[] {  });
            }
        }

        /// <summary>
        /// Enter a value between 0% and 100% to manually set the current position of the animation.
        /// </summary>
        public static string AnimationManualOffsetBoxTooltip
        {
            get
            {
                return GetResourceString("AnimationManualOffsetBoxTooltip", new string[] {  });
            }
        }

        /// <summary>
        /// MANUAL POSITION\n\nUse this field to manually position animation in the maps.  This can be useful for analytic animation animations which are hard to distinguish from each other when placed in a map.  For example, differentiating snow cover from a snow mask polygon that are overlapping in a map.  \n\nManually positioning a snow mask at 20% and the snow cover animation at 80% position allows the user to access more of that range of the animation and more effectively distinguished each other.
        /// </summary>
        public static string AnimationManualOffsetTooltip
        {
            get
            {
                return GetResourceString("AnimationManualOffsetTooltip", new string[] {  });
            }
        }

        /// <summary>
        /// Animate
        /// </summary>
        public static string AnimationPlay
        {
            get
            {
                return GetResourceString("AnimationPlay", new string[] {  });
            }
        }

        /// <summary>
        /// PLAY BUTTON
        /// </summary>
        public static string AnimationPlayTootip
        {
            get
            {
                return GetResourceString("AnimationPlayTootip", new string[] {  });
            }
        }

        /// <summary>
        /// Randomized on Start
        /// </summary>
        public static string AnimationRandomized
        {
            get
            {
                return GetResourceString("AnimationRandomized", new string[] {  });
            }
        }

        /// <summary>
        /// RANDOMIZED START\n\nWhen checked, this symbol's animation start time is randomized so it starts at a random time each time it is animated.\n\nWhen unchecked, the symbol animation starts at the time specified in the Start Time Offset.
        /// </summary>
        public static string AnimationRandomizedTooltip
        {
            get
            {
                return GetResourceString("AnimationRandomizedTooltip", new string[] {  });
            }
        }

        /// <summary>
        /// Repeat Delay:
        /// </summary>
        public static string AnimationRepeatDelay
        {
            get
            {
                return GetResourceString("AnimationRepeatDelay", new string[] {  });
            }
        }

        /// <summary>
        /// REPEAT DELAY\n\nEnter a value in seconds to control the wait in between repeats of a looped animation.
        /// </summary>
        public static string AnimationRepeatDelayTooltip
        {
            get
            {
                return GetResourceString("AnimationRepeatDelayTooltip", new string[] {  });
            }
        }

        /// <summary>
        /// Animation Type:
        /// </summary>
        public static string AnimationRepeatType
        {
            get
            {
                return GetResourceString("AnimationRepeatType", new string[] {  });
            }
        }

        /// <summary>
        /// ANIMATION TYPE\n\nSelect how the animation behaviors: none, looping or oscillating.
        /// </summary>
        public static string AnimationRepeatTypeTooltip
        {
            get
            {
                return GetResourceString("AnimationRepeatTypeTooltip", new string[] {  });
            }
        }

        /// <summary>
        /// Reverse Direction
        /// </summary>
        public static string AnimationReverse
        {
            get
            {
                return GetResourceString("AnimationReverse", new string[] {  });
            }
        }

        /// <summary>
        /// REVERSE DIRECTION\n\nChecking this reverses the animation direction from 1st frame to last in a clockwise direction, to last frame to 1st in a counter-clockwise direction.  If the animation type is set to oscillating, then the animation will start at the final frame and play in reverse towards the first frame before oscillating between the first and last frames over time. \n\nRe-activate the symbol by deselecting and then selecting it in the Symbol Selector, so the Symbol Preview data refreshes and displays to match the new settings (Bug #BUG-000132635).
        /// </summary>
        public static string AnimationReverseTooltip
        {
            get
            {
                return GetResourceString("AnimationReverseTooltip", new string[] {  });
            }
        }

        /// <summary>
        /// Start Time Offset:
        /// </summary>
        public static string AnimationStartTimeOffset
        {
            get
            {
                return GetResourceString("AnimationStartTimeOffset", new string[] {  });
            }
        }

        /// <summary>
        /// Reset
        /// </summary>
        public static string AnimationReset
        {
            get
            {
                return GetResourceString("AnimationReset", new string[] {  });
            }
        }

        /// <summary>
        /// The exported GIF animation may appear incomplete because the layer has too many frames for the chosen size. \n\nTo fix this problem, use an image editor or other software to adjust the size of the animation, or decrease the number of frames by deleting some frames, or decreasing the number of frames per second.
        /// </summary>
        public static string LargeGIFWarning
        {
            get
            {
                return GetResourceString("LargeGIFWarning", new string[] {  });
            }
        }

        /// <summary>
        /// Placed animated symbols cannot be scaled using Scale Sizing. To place an animated symbol, add it to a 3D scene or to a Mobile Map Package.
        /// </summary>
        public static string AnimatedSymbols2DWarning
        {
            get
            {
                return GetResourceString("AnimatedSymbols2DWarning", new string[] {  });
            }
        }

        /// <summary>
        /// Symbol Classes
        /// </summary>
        public static string StyleClasses
        {
            get
            {
                return GetResourceString("StyleClasses", new string[] {  });
            }
        }

        /// <summary>
        /// Import Layers from Style
        /// </summary>
        public static string ImportLayersFromSymbolMenuOption
        {
            get
            {
                return GetResourceString("ImportLayersFromSymbolMenuOption", new string[] {  });
            }
        }

        /// <summary>
        /// Choose a symbol to see its layers
        /// </summary>
        public static string ChooseSymbolToSeeLayers
        {
            get
            {
                return GetResourceString("ChooseSymbolToSeeLayers", new string[] {  });
            }
        }

        /// <summary>
        /// Import Symbol
        /// </summary>
        public static string ImportLayersFromSymbol
        {
            get
            {
                return GetResourceString("ImportLayersFromSymbol", new string[] {  });
            }
        }

        /// <summary>
        /// Symbol Type:
        /// </summary>
        public static string SymbolType
        {
            get
            {
                return GetResourceString("SymbolType", new string[] {  });
            }
        }

        /// <summary>
        /// Import
        /// </summary>
        public static string Import
        {
            get
            {
                return GetResourceString("Import", new string[] {  });
            }
        }

        /// <summary>
        /// Layer {0}
        /// </summary>
        public static string LayerNameFormat
        {
            get
            {
                // A placeholder in this text is returned unfilled, so the caller supplies the
                // value.
                return GetResourceString("LayerNameFormat", new string[] {  });
            }
        }

        /// <summary>
        /// Add {0}
        /// </summary>
        public static string AddFormat
        {
            get
            {
                // A placeholder in this text is returned unfilled, so the caller supplies the
                // value.
                return GetResourceString("AddFormat", new string[] {  });
            }
        }

        /// <summary>
        /// Add Transform
        /// </summary>
        public static string AddGlobalEffect
        {
            get
            {
                return GetResourceString("AddGlobalEffect", new string[] {  });
            }
        }

        /// <summary>
        /// Add Transform
        /// </summary>
        public static string AddLayerEffect
        {
            get
            {
                return GetResourceString("AddLayerEffect", new string[] {  });
            }
        }

        /// <summary>
        /// Delete {0}
        /// </summary>
        public static string DeleteFormat
        {
            get
            {
                // A placeholder in this text is returned unfilled, so the caller supplies the
                // value.
                return GetResourceString("DeleteFormat", new string[] {  });
            }
        }

        /// <summary>
        /// Group Transform {0}
        /// </summary>
        public static string GlobalEffectNameFormat
        {
            get
            {
                // A placeholder in this text is returned unfilled, so the caller supplies the
                // value.
                return GetResourceString("GlobalEffectNameFormat", new string[] {  });
            }
        }

        /// <summary>
        /// Layer Transform {0}
        /// </summary>
        public static string LayerEffectNameFormat
        {
            get
            {
                // A placeholder in this text is returned unfilled, so the caller supplies the
                // value.
                return GetResourceString("LayerEffectNameFormat", new string[] {  });
            }
        }

        /// <summary>
        /// Symbol Component
        /// </summary>
        public static string SymbolLayer
        {
            get
            {
                return GetResourceString("SymbolLayer", new string[] {  });
            }
        }

        /// <summary>
        /// Use the forward and backward buttons to switch layers.
        /// </summary>
        public static string SymbolLayerListControl_HelpText
        {
            get
            {
                return GetResourceString("SymbolLayerListControl_HelpText", new string[] {  });
            }
        }

        /// <summary>
        /// Learn more about Transforms
        /// </summary>
        public static string SymbolContainsGlobalEffectsLearnMore
        {
            get
            {
                return GetResourceString("SymbolContainsGlobalEffectsLearnMore", new string[] {  });
            }
        }

        /// <summary>
        /// This symbol contains layer transforms but not layer groups. The symbol seen in the currrent view does not have transforms and no layers will be imported.
        /// </summary>
        public static string SymbolContainsGlobalEffectsWarning
        {
            get
            {
                return GetResourceString("SymbolContainsGlobalEffectsWarning", new string[] {  });
            }
        }

        /// <summary>
        /// To import layers, add a colored marker or stroke layer
        /// to the Symbol Definition.
        /// </summary>
        public static string ImportSymbolLayersDisabled
        {
            get
            {
                return GetResourceString("ImportSymbolLayersDisabled", new string[] {  });
            }
        }

        /// <summary>
        /// The glTF is too large to be loaded onto a 3D scene. It will be applied to 2D and Authoring scenes.
        /// </summary>
        public static string glTF_TooLarge
        {
            get
            {
                return GetResourceString("glTF_TooLarge", new string[] {  });
            }
        }

        /// <summary>
        /// Height
        /// </summary>
        public static string Height
        {
            get
            {
                return GetResourceString("Height", new string[] {  });
            }
        }

        /// <summary>
        /// Rectangle
        /// </summary>
        public static string LineStyle3D_Rectangle
        {
            get
            {
                return GetResourceString("LineStyle3D_Rectangle", new string[] {  });
            }
        }

        /// <summary>
        /// Square
        /// </summary>
        public static string LineStyle3D_Square
        {
            get
            {
                return GetResourceString("LineStyle3D_Square", new string[] {  });
            }
        }

        /// <summary>
        /// Reset the width of the picture stroke layer. \n\n(The width is important when adjusting parts of the stroke that should remain the same (e.g. pattern coordinates) or proportional (repeat counts) to the layer's width.) 
        /// </summary>
        public static string ResetWidth
        {
            get
            {
                return GetResourceString("ResetWidth", new string[] {  });
            }
        }

        /// <summary>
        /// The width of the texture will match the values of Width and Maximum Repeat. The width of the texture must be known to compute the texture bounds (for the other properties to work).  You may want to check the  texture's size in an image editor or by examining its properties.  \n\nResetting the width of this layer will help scale the texture correctly.
        /// </summary>
        public static string ResetWidthForPictureStrokeInfo
        {
            get
            {
                return GetResourceString("ResetWidthForPictureStrokeInfo", new string[] {  });
            }
        }

        /// <summary>
        /// Selected Dash Type
        /// </summary>
        public static string SelectedDashType
        {
            get
            {
                return GetResourceString("SelectedDashType", new string[] {  });
            }
        }

        /// <summary>
        /// Selected End Color
        /// </summary>
        public static string SelectedEndColor
        {
            get
            {
                return GetResourceString("SelectedEndColor", new string[] {  });
            }
        }

        /// <summary>
        /// Selected Gradient Method
        /// </summary>
        public static string SelectedGradientMethod
        {
            get
            {
                return GetResourceString("SelectedGradientMethod", new string[] {  });
            }
        }

        /// <summary>
        /// Selected Gradient Size Units
        /// </summary>
        public static string SelectedGradientSizeUnits
        {
            get
            {
                return GetResourceString("SelectedGradientSizeUnits", new string[] {  });
            }
        }

        /// <summary>
        /// Selected Gradient Type
        /// </summary>
        public static string SelectedGradientType
        {
            get
            {
                return GetResourceString("SelectedGradientType", new string[] {  });
            }
        }

        /// <summary>
        /// Selected Line Cap Type
        /// </summary>
        public static string SelectedLineCapStyle
        {
            get
            {
                return GetResourceString("SelectedLineCapStyle", new string[] {  });
            }
        }

        /// <summary>
        /// Selected Line Join Type
        /// </summary>
        public static string SelectedLineJoinStyle
        {
            get
            {
                return GetResourceString("SelectedLineJoinStyle", new string[] {  });
            }
        }

        /// <summary>
        /// Selected Mesh Edge Style
        /// </summary>
        public static string SelectedLineStyle3D
        {
            get
            {
                return GetResourceString("SelectedLineStyle3D", new string[] {  });
            }
        }

        /// <summary>
        /// Selected Start Color
        /// </summary>
        public static string SelectedStartColor
        {
            get
            {
                return GetResourceString("SelectedStartColor", new string[] {  });
            }
        }

        /// <summary>
        /// Selected Symbol Layer Type
        /// </summary>
        public static string SelectedSymbolLayerType
        {
            get
            {
                return GetResourceString("SelectedSymbolLayerType", new string[] {  });
            }
        }

        /// <summary>
        /// Selected Texture Filter
        /// </summary>
        public static string SelectedTextureFilter
        {
            get
            {
                return GetResourceString("SelectedTextureFilter", new string[] {  });
            }
        }

        /// <summary>
        /// Mesh Edge Layer
        /// </summary>
        public static string MeshEdgeSymbolLayer
        {
            get
            {
                return GetResourceString("MeshEdgeSymbolLayer", new string[] {  });
            }
        }

        /// <summary>
        /// Mesh Layer
        /// </summary>
        public static string MeshSymbolLayer
        {
            get
            {
                return GetResourceString("MeshSymbolLayer", new string[] {  });
            }
        }

        /// <summary>
        /// Selected Tint Color
        /// </summary>
        public static string SelectedTintColor
        {
            get
            {
                return GetResourceString("SelectedTintColor", new string[] {  });
            }
        }

        /// <summary>
        /// Anchor
        /// </summary>
        public static string Anchor
        {
            get
            {
                return GetResourceString("Anchor", new string[] {  });
            }
        }

        /// <summary>
        /// Bottom
        /// </summary>
        public static string Anchor_Bottom
        {
            get
            {
                return GetResourceString("Anchor_Bottom", new string[] {  });
            }
        }

        /// <summary>
        /// Center
        /// </summary>
        public static string Anchor_Center
        {
            get
            {
                return GetResourceString("Anchor_Center", new string[] {  });
            }
        }

        /// <summary>
        /// Top
        /// </summary>
        public static string Anchor_Top
        {
            get
            {
                return GetResourceString("Anchor_Top", new string[] {  });
            }
        }

        /// <summary>
        /// Selected Anchor
        /// </summary>
        public static string SelectedAnchor
        {
            get
            {
                return GetResourceString("SelectedAnchor", new string[] {  });
            }
        }

        /// <summary>
        /// Trapezium Area
        /// </summary>
        public static string TrapeziumArea
        {
            get
            {
                return GetResourceString("TrapeziumArea", new string[] {  });
            }
        }

        /// <summary>
        /// Save Symbols to a Style...
        /// </summary>
        public static string SaveItemsToStyle
        {
            get
            {
                return GetResourceString("SaveItemsToStyle", new string[] {  });
            }
        }

        /// <summary>
        /// The style item(s) will be saved to the following path and name. If the file does not currently exist, it will be created. New style items will be added to an existing style; possibly overwriting an existing style item.
        /// </summary>
        public static string StylePathTitle
        {
            get
            {
                return GetResourceString("StylePathTitle", new string[] {  });
            }
        }

        /// <summary>
        /// Include Duplicate Style Items
        /// </summary>
        public static string IncludeDuplicateStyleItems
        {
            get
            {
                return GetResourceString("IncludeDuplicateStyleItems", new string[] {  });
            }
        }

        /// <summary>
        /// If checked, duplicate symbols will be added to the saved existing style. If unchecked, duplicate symbols will not be added to the saved existing style.
        /// </summary>
        public static string IncludeDuplicateStyleItemsTooltip
        {
            get
            {
                return GetResourceString("IncludeDuplicateStyleItemsTooltip", new string[] {  });
            }
        }

        /// <summary>
        /// Save
        /// </summary>
        public static string SaveStyleItems
        {
            get
            {
                return GetResourceString("SaveStyleItems", new string[] {  });
            }
        }

        /// <summary>
        /// Saving item(s) to the selected style.
        /// </summary>
        public static string SavingItemsToStyle
        {
            get
            {
                return GetResourceString("SavingItemsToStyle", new string[] {  });
            }
        }

        /// <summary>
        /// A style save error occurred. The directory for the file to be saved to does not exist or is not accessible.
        /// </summary>
        public static string DirectoryNotFound
        {
            get
            {
                return GetResourceString("DirectoryNotFound", new string[] {  });
            }
        }

        /// <summary>
        /// No file path specified. Provide a valid save path.
        /// </summary>
        public static string EmptyPathError
        {
            get
            {
                return GetResourceString("EmptyPathError", new string[] {  });
            }
        }

        /// <summary>
        /// The file path provided is incorrect. The style file must have the following extensions: *.style, *.stylx.
        /// </summary>
        public static string InvalidStyleExtension
        {
            get
            {
                return GetResourceString("InvalidStyleExtension", new string[] {  });
            }
        }

        /// <summary>
        /// An error occurred while saving to the style.
        /// </summary>
        public static string SavingStyleItemsError
        {
            get
            {
                return GetResourceString("SavingStyleItemsError", new string[] {  });
            }
        }

        /// <summary>
        /// MyStyle.stylx
        /// </summary>
        public static string SaveItemsToStyle_DefaultStyleName
        {
            get
            {
                return GetResourceString("SaveItemsToStyle_DefaultStyleName", new string[] {  });
            }
        }

        /// <summary>
        /// Auto-apply Symbol
        /// </summary>
        public static string AutoApplySymbol
        {
            get
            {
                return GetResourceString("AutoApplySymbol", new string[] {  });
            }
        }

        /// <summary>
        /// Auto-apply Symbol will cause this symbol to be automatically applied to all 3D features added to the current 3D view." &amp;crlf; &amp;crlf &amp; "Modifying layer definition when the symbol is set to auto-apply will cause visuals in 3D view to change.
        /// </summary>
        public static string AutoApplySymbolTooltip
        {
            get
            {
                return GetResourceString("AutoApplySymbolTooltip", new string[] {  });
            }
        }

        /// <summary>
        /// Angle Tolerance
        /// </summary>
        public static string ThresholdAngle
        {
            get
            {
                return GetResourceString("ThresholdAngle", new string[] {  });
            }
        }

        /// <summary>
        /// Apply To Both Sides of Faces
        /// </summary>
        public static string ApplyThresholdAngleToBothSidesOfFaces
        {
            get
            {
                return GetResourceString("ApplyThresholdAngleToBothSidesOfFaces", new string[] {  });
            }
        }

        /// <summary>
        /// Apply Angle Tolerance to both sides of faces forming the feature's boundary.
        /// </summary>
        public static string ApplyThresholdAngleToBothSidesOfFacesTooltip
        {
            get
            {
                return GetResourceString("ApplyThresholdAngleToBothSidesOfFacesTooltip", new string[] {  });
            }
        }

        /// <summary>
        /// Minimum angle between two faces that should be combined to form the feature's boundary.
        /// </summary>
        public static string ThresholdAngleTooltip
        {
            get
            {
                return GetResourceString("ThresholdAngleTooltip", new string[] {  });
            }
        }

        /// <summary>
        /// Sequential Flood Simulation
        /// </summary>
        public static string ColorRampFloodSimulationSequential
        {
            get
            {
                return GetResourceString("ColorRampFloodSimulationSequential", new string[] {  });
            }
        }

        /// <summary>
        /// Save Area Legend Patch To Style
        /// </summary>
        public static string SaveAsDlgTitle_AreaLegendPatch
        {
            get
            {
                return GetResourceString("SaveAsDlgTitle_AreaLegendPatch", new string[] {  });
            }
        }

        /// <summary>
        /// Save Line Legend Patch To Style
        /// </summary>
        public static string SaveAsDlgTitle_LineLegendPatch
        {
            get
            {
                return GetResourceString("SaveAsDlgTitle_LineLegendPatch", new string[] {  });
            }
        }

        /// <summary>
        /// Canceling search...
        /// </summary>
        public static string CancelingSearch
        {
            get
            {
                return GetResourceString("CancelingSearch", new string[] {  });
            }
        }

        /// <summary>
        /// More... {0} more can be found with a search
        /// </summary>
        public static string MoreColorSchemesTooltip
        {
            get
            {
                // A placeholder in this text is returned unfilled, so the caller inserts the count
                // after the name swap has run.
                return GetResourceString("MoreColorSchemesTooltip", new string[] {  });
            }
        }

        /// <summary>
        /// More Colors
        /// </summary>
        public static string MoreColors
        {
            get
            {
                return GetResourceString("MoreColors", new string[] {  });
            }
        }

        /// <summary>
        /// Choose color(s):
        /// </summary>
        public static string ChooseColor
        {
            get
            {
                return GetResourceString("ChooseColor", new string[] {  });
            }
        }

        /// <summary>
        /// colors(s) found
        /// </summary>
        public static string ColorsFound
        {
            get
            {
                return GetResourceString("ColorsFound", new string[] {  });
            }
        }

        /// <summary>
        /// More Colors
        /// </summary>
        public static string MoreColorsTooltipHeading
        {
            get
            {
                return GetResourceString("MoreColorsTooltipHeading", new string[] {  });
            }
        }

        /// <summary>
        /// Browse or search for a color.
        /// </summary>
        public static string MoreColorsTooltipDescription
        {
            get
            {
                return GetResourceString("MoreColorsTooltipDescription", new string[] {  });
            }
        }

        /// <summary>
        /// Edit
        /// </summary>
        public static string Edit
        {
            get
            {
                return GetResourceString("Edit", new string[] {  });
            }
        }

        /// <summary>
        /// Add Sub-scheme
        /// </summary>
        public static string AddSubScheme
        {
            get
            {
                return GetResourceString("AddSubScheme", new string[] {  });
            }
        }

        /// <summary>
        /// Weight
        /// </summary>
        public static string ChangeSubSchemeWeight
        {
            get
            {
                return GetResourceString("ChangeSubSchemeWeight", new string[] {  });
            }
        }

        /// <summary>
        /// Back to Color Schemes
        /// </summary>
        public static string Back
        {
            get
            {
                return GetResourceString("Back", new string[] {  });
            }
        }

        /// <summary>
        /// Select Features
        /// </summary>
        public static string SelectFeatures
        {
            get
            {
                return GetResourceString("SelectFeatures", new string[] {  });
            }
        }

        /// <summary>
        /// Select all features symbolized with the active symbol or symbols in the active map.
        /// </summary>
        public static string SelectFeaturesTooltip
        {
            get
            {
                return GetResourceString("SelectFeaturesTooltip", new string[] {  });
            }
        }

        /// <summary>
        /// Add to Selection
        /// </summary>
        public static string AddToSelection
        {
            get
            {
                return GetResourceString("AddToSelection", new string[] {  });
            }
        }

        /// <summary>
        /// Add all features symbolized with the active symbol or symbols in the active map to the existing feature selection.
        /// </summary>
        public static string AddToSelectionTooltip
        {
            get
            {
                return GetResourceString("AddToSelectionTooltip", new string[] {  });
            }
        }

        /// <summary>
        /// Remove from Selection
        /// </summary>
        public static string RemoveFromSelection
        {
            get
            {
                return GetResourceString("RemoveFromSelection", new string[] {  });
            }
        }

        /// <summary>
        /// Remove all features symbolized with the active symbol or symbols in the active map from the existing feature selection.
        /// </summary>
        public static string RemoveFromSelectionTooltip
        {
            get
            {
                return GetResourceString("RemoveFromSelectionTooltip", new string[] {  });
            }
        }

        /// <summary>
        /// You can only select by legend when a single map related to the symbol in view is present in the contents pane.
        /// </summary>
        public static string SelectByLegendWarning
        {
            get
            {
                return GetResourceString("SelectByLegendWarning", new string[] {  });
            }
        }
    }
}
