/*
 * Supplies WPF resource keys for a set of colour-palette background brushes, one static property
 * per key. Each getter builds a ComponentResourceKey from the AssetResourceKeys type and a string
 * identical to the property's own name on first read, stores it in a static field, and returns
 * that stored instance on later reads. The type argument ties each key to this assembly, so WPF
 * looks for the matching resource in that assembly's theme dictionaries, and a brush defined there
 * must use the same type and identifier. No property reads another, so they can be used in any
 * order and none needs to be read first.
 */
namespace QuaneniaSoftware.Windows.Themes
{
    using System.Windows;
    
    
    public static partial class AssetResourceKeys
    {
        /// <summary>
        /// Returns the key for the indigo "Higher" background brush. The declared type is the
        /// abstract ResourceKey, but the object is a ComponentResourceKey, which is what lets WPF
        /// resolve it against this assembly's theme resources instead of only the element tree.
        /// Being static on a static class, it is reachable from code or from XAML through x:Static
        /// without any instance.
        /// </summary>
        public static ResourceKey ColorPaletteIndigoBackgroundHigherBrushKey
        {
            get
            {
                // The null test makes creation lazy: nothing is allocated until the first read,
                // and after that each read only compares and returns. There is no lock, so two
                // threads making the first read together may each build an instance.
                // ComponentResourceKey equality uses the type and the identifier, not reference
                // identity, so either instance matches the same resource entry.
                if ((colorPaletteIndigoBackgroundHigherBrushKey == null)) {
                    // The identifier string is the lookup name and must match, character for
                    // character, the ResourceId used where the brush is defined. Renaming the
                    // property without editing this string keeps the old key. Editing the string
                    // alone makes lookups miss. The string carries the full "...BrushKey" suffix,
                    // not just the colour and shade.
                    colorPaletteIndigoBackgroundHigherBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteIndigoBackgroundHigherBrushKey");
                }
                // Returns the cached field, so every read after the first yields the same object
                // reference, and reference comparisons between two reads of this property hold.
                return colorPaletteIndigoBackgroundHigherBrushKey;
            }
        }
        
        /// <summary>
        /// Same lazy pattern as the property above, keyed by the indigo "Highest" identifier.
        /// typeof(AssetResourceKeys) is what ties the key to this assembly rather than to the
        /// assembly of the code that reads it. A control in another assembly using this key still
        /// resolves against this assembly's theme resources.
        /// </summary>
        public static ResourceKey ColorPaletteIndigoBackgroundHighestBrushKey
        {
            get
            {
                // A null field means the key has not been created yet. Nothing in this class sets
                // any of these fields back to null, so each one is written on its first read, or
                // on several simultaneous first reads, and only read after that.
                if ((colorPaletteIndigoBackgroundHighestBrushKey == null)) {
                    colorPaletteIndigoBackgroundHighestBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteIndigoBackgroundHighestBrushKey");
                }
                return colorPaletteIndigoBackgroundHighestBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the indigo "Low" background brush. Reading the property only creates or returns
        /// the key; it does not check that a brush exists under it. A missing resource shows up
        /// later, when FindResource throws, when TryFindResource returns null, or when a
        /// DynamicResource reference leaves the target property at its current value.
        /// </summary>
        public static ResourceKey ColorPaletteIndigoBackgroundLowBrushKey
        {
            get
            {
                // Each property tests and assigns its own field, and the field name differs from
                // the property name only in its first letter. When a block is copied to add a key,
                // the field must be renamed in all three places. For example, if this test read
                // the "Lower" field, reading the Lower property first would make this property
                // return the Lower key.
                if ((colorPaletteIndigoBackgroundLowBrushKey == null)) {
                    colorPaletteIndigoBackgroundLowBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteIndigoBackgroundLowBrushKey");
                }
                return colorPaletteIndigoBackgroundLowBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the indigo "Lower" background brush, built lazily like every property in this
        /// class. Because the key is a static value, XAML can reference it directly through
        /// x:Static. A resource dictionary can also rebuild an equal key from the same type and the
        /// identifier "ColorPaletteIndigoBackgroundLowerBrushKey".
        /// </summary>
        public static ResourceKey ColorPaletteIndigoBackgroundLowerBrushKey
        {
            get
            {
                if ((colorPaletteIndigoBackgroundLowerBrushKey == null)) {
                    // Passing the class's own type, not a brush or control type, means every key
                    // here shares one TypeInTargetAssembly. Only the ResourceId separates them, so
                    // two properties given the same string would produce keys that compare equal
                    // and resolve to the same brush.
                    colorPaletteIndigoBackgroundLowerBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteIndigoBackgroundLowerBrushKey");
                }
                return colorPaletteIndigoBackgroundLowerBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the indigo "Lowest" background brush. Its getter follows the three-step check,
        /// create and return sequence used throughout. No value passes between properties, so each
        /// one can be read on its own.
        /// </summary>
        public static ResourceKey ColorPaletteIndigoBackgroundLowestBrushKey
        {
            get
            {
                if ((colorPaletteIndigoBackgroundLowestBrushKey == null)) {
                    // Worked example of equality: the instance stored here compares equal to any
                    // other ComponentResourceKey built from typeof(AssetResourceKeys) and
                    // "ColorPaletteIndigoBackgroundLowestBrushKey". A resource dictionary entry
                    // keyed with that same pair is therefore the one found when this property is
                    // used as a key.
                    colorPaletteIndigoBackgroundLowestBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteIndigoBackgroundLowestBrushKey");
                }
                return colorPaletteIndigoBackgroundLowestBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the indigo "Mid" background brush. The key is created on first use rather than
        /// in a static constructor, so types that reference this class do not pay for creating
        /// every key, only those that are actually read.
        /// </summary>
        public static ResourceKey ColorPaletteIndigoBackgroundMidBrushKey
        {
            get
            {
                // Once assigned, the field keeps the same instance for the life of the application
                // domain, because no code in this class replaces it. Callers may hold on to the
                // returned key and compare it with later reads.
                if ((colorPaletteIndigoBackgroundMidBrushKey == null)) {
                    colorPaletteIndigoBackgroundMidBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteIndigoBackgroundMidBrushKey");
                }
                return colorPaletteIndigoBackgroundMidBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the indigo "MidHigh" background brush. Its identifier differs from the "Mid" and
        /// "MidLow" identifiers only by its suffix. Equality compares the whole string, so "Mid"
        /// never matches "MidHigh".
        /// </summary>
        public static ResourceKey ColorPaletteIndigoBackgroundMidHighBrushKey
        {
            get
            {
                if ((colorPaletteIndigoBackgroundMidHighBrushKey == null)) {
                    // ComponentResourceKey compares the ResourceId as the exact string given here,
                    // so a difference in case or a stray space, such as "colorPaletteIndigo..." in
                    // a dictionary, produces a key that never matches this one.
                    colorPaletteIndigoBackgroundMidHighBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteIndigoBackgroundMidHighBrushKey");
                }
                return colorPaletteIndigoBackgroundMidHighBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the indigo "MidLow" background brush. This is the last indigo key here; the
        /// block after it starts the orange keys with the same layout.
        /// </summary>
        public static ResourceKey ColorPaletteIndigoBackgroundMidLowBrushKey
        {
            get
            {
                if ((colorPaletteIndigoBackgroundMidLowBrushKey == null)) {
                    // Lazily creates the key on first read. The identifier matches the property
                    // name so that code and XAML can refer to the key by one spelling.
                    colorPaletteIndigoBackgroundMidLowBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteIndigoBackgroundMidLowBrushKey");
                }
                return colorPaletteIndigoBackgroundMidLowBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the orange "High" background brush. All orange keys follow the same layout as
        /// the indigo ones: type argument, colour name, "Background", shade, then "BrushKey".
        /// </summary>
        public static ResourceKey ColorPaletteOrangeBackgroundHighBrushKey
        {
            get
            {
                // The null check runs on every read, but after the first read it is only a
                // reference comparison followed by a return, so repeated reads inside bindings or
                // templates do not allocate.
                if ((colorPaletteOrangeBackgroundHighBrushKey == null)) {
                    colorPaletteOrangeBackgroundHighBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteOrangeBackgroundHighBrushKey");
                }
                return colorPaletteOrangeBackgroundHighBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the orange "Higher" background brush. It is created, cached and returned like
        /// the others, and no property here depends on this one.
        /// </summary>
        public static ResourceKey ColorPaletteOrangeBackgroundHigherBrushKey
        {
            get
            {
                if ((colorPaletteOrangeBackgroundHigherBrushKey == null)) {
                    // If this string and the property name ever drift apart, the key keeps the
                    // string's meaning. The name a caller sees would then not be the name a
                    // resource dictionary must use.
                    colorPaletteOrangeBackgroundHigherBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteOrangeBackgroundHigherBrushKey");
                }
                return colorPaletteOrangeBackgroundHigherBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the orange "Highest" background brush. Returned typed as ResourceKey, so callers
        /// can pass it straight to APIs such as FrameworkElement.SetResourceReference or
        /// FindResource.
        /// </summary>
        public static ResourceKey ColorPaletteOrangeBackgroundHighestBrushKey
        {
            get
            {
                if ((colorPaletteOrangeBackgroundHighestBrushKey == null)) {
                    colorPaletteOrangeBackgroundHighestBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteOrangeBackgroundHighestBrushKey");
                }
                return colorPaletteOrangeBackgroundHighestBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the orange "Low" background brush. A dictionary entry defined with a plain
        /// string key "ColorPaletteOrangeBackgroundLowBrushKey" would not match it, because a
        /// string key and a ComponentResourceKey never compare equal.
        /// </summary>
        public static ResourceKey ColorPaletteOrangeBackgroundLowBrushKey
        {
            get
            {
                if ((colorPaletteOrangeBackgroundLowBrushKey == null)) {
                    // The type argument must stay typeof(AssetResourceKeys). Changing it to
                    // another type would move the lookup to that type's assembly, and it would
                    // break equality with any resource that was defined using this class's type.
                    colorPaletteOrangeBackgroundLowBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteOrangeBackgroundLowBrushKey");
                }
                return colorPaletteOrangeBackgroundLowBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the orange "Lower" background brush, created on its first read and reused
        /// afterwards.
        /// </summary>
        public static ResourceKey ColorPaletteOrangeBackgroundLowerBrushKey
        {
            get
            {
                if ((colorPaletteOrangeBackgroundLowerBrushKey == null)) {
                    colorPaletteOrangeBackgroundLowerBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteOrangeBackgroundLowerBrushKey");
                }
                return colorPaletteOrangeBackgroundLowerBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the orange "Lowest" background brush. Like every getter here, it has no setter,
        /// so callers cannot replace the cached key.
        /// </summary>
        public static ResourceKey ColorPaletteOrangeBackgroundLowestBrushKey
        {
            get
            {
                if ((colorPaletteOrangeBackgroundLowestBrushKey == null)) {
                    // The first read assigns the field. Every later read skips this line, because
                    // the field is no longer null.
                    colorPaletteOrangeBackgroundLowestBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteOrangeBackgroundLowestBrushKey");
                }
                return colorPaletteOrangeBackgroundLowestBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the orange "Mid" background brush. Reading it before any theme dictionary is
        /// loaded still works, because creating the key needs no resources.
        /// </summary>
        public static ResourceKey ColorPaletteOrangeBackgroundMidBrushKey
        {
            get
            {
                if ((colorPaletteOrangeBackgroundMidBrushKey == null)) {
                    colorPaletteOrangeBackgroundMidBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteOrangeBackgroundMidBrushKey");
                }
                return colorPaletteOrangeBackgroundMidBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the orange "MidHigh" background brush, with the same lazy creation and caching
        /// as its neighbours.
        /// </summary>
        public static ResourceKey ColorPaletteOrangeBackgroundMidHighBrushKey
        {
            get
            {
                if ((colorPaletteOrangeBackgroundMidHighBrushKey == null)) {
                    colorPaletteOrangeBackgroundMidHighBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteOrangeBackgroundMidHighBrushKey");
                }
                return colorPaletteOrangeBackgroundMidHighBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the orange "MidLow" background brush; the pink keys that follow repeat the same
        /// pattern.
        /// </summary>
        public static ResourceKey ColorPaletteOrangeBackgroundMidLowBrushKey
        {
            get
            {
                if ((colorPaletteOrangeBackgroundMidLowBrushKey == null)) {
                    colorPaletteOrangeBackgroundMidLowBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteOrangeBackgroundMidLowBrushKey");
                }
                return colorPaletteOrangeBackgroundMidLowBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the pink "High" background brush. Resolution happens wherever the key is used;
        /// this getter only supplies the identity that WPF compares against dictionary keys.
        /// </summary>
        public static ResourceKey ColorPalettePinkBackgroundHighBrushKey
        {
            get
            {
                if ((colorPalettePinkBackgroundHighBrushKey == null)) {
                    // The ResourceId passed here is the only part that distinguishes this key from
                    // the other pink keys, since they all share typeof(AssetResourceKeys).
                    colorPalettePinkBackgroundHighBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPalettePinkBackgroundHighBrushKey");
                }
                return colorPalettePinkBackgroundHighBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the pink "Higher" background brush, lazily created and cached in its own static
        /// field.
        /// </summary>
        public static ResourceKey ColorPalettePinkBackgroundHigherBrushKey
        {
            get
            {
                if ((colorPalettePinkBackgroundHigherBrushKey == null)) {
                    colorPalettePinkBackgroundHigherBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPalettePinkBackgroundHigherBrushKey");
                }
                return colorPalettePinkBackgroundHigherBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the pink "Highest" background brush. Because keys compare by value, a separate
        /// instance built elsewhere with the same type and identifier is interchangeable with the
        /// one this returns.
        /// </summary>
        public static ResourceKey ColorPalettePinkBackgroundHighestBrushKey
        {
            get
            {
                if ((colorPalettePinkBackgroundHighestBrushKey == null)) {
                    colorPalettePinkBackgroundHighestBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPalettePinkBackgroundHighestBrushKey");
                }
                return colorPalettePinkBackgroundHighestBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the pink "Low" background brush. The getter can be called from any thread,
        /// because creating a ComponentResourceKey touches no UI object. Using the key to look up a
        /// resource is still bound by the owning element's thread.
        /// </summary>
        public static ResourceKey ColorPalettePinkBackgroundLowBrushKey
        {
            get
            {
                if ((colorPalettePinkBackgroundLowBrushKey == null)) {
                    colorPalettePinkBackgroundLowBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPalettePinkBackgroundLowBrushKey");
                }
                return colorPalettePinkBackgroundLowBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the pink "Lower" background brush, following the same check, create and return
        /// steps.
        /// </summary>
        public static ResourceKey ColorPalettePinkBackgroundLowerBrushKey
        {
            get
            {
                if ((colorPalettePinkBackgroundLowerBrushKey == null)) {
                    colorPalettePinkBackgroundLowerBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPalettePinkBackgroundLowerBrushKey");
                }
                return colorPalettePinkBackgroundLowerBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the pink "Lowest" background brush. It has no dependence on the pink "Low" or
        /// "Lower" keys despite the similar names.
        /// </summary>
        public static ResourceKey ColorPalettePinkBackgroundLowestBrushKey
        {
            get
            {
                if ((colorPalettePinkBackgroundLowestBrushKey == null)) {
                    colorPalettePinkBackgroundLowestBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPalettePinkBackgroundLowestBrushKey");
                }
                return colorPalettePinkBackgroundLowestBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the pink "Mid" background brush, created on its first read.
        /// </summary>
        public static ResourceKey ColorPalettePinkBackgroundMidBrushKey
        {
            get
            {
                if ((colorPalettePinkBackgroundMidBrushKey == null)) {
                    colorPalettePinkBackgroundMidBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPalettePinkBackgroundMidBrushKey");
                }
                return colorPalettePinkBackgroundMidBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the pink "MidHigh" background brush. The identifier string must include
        /// "MidHigh" exactly as it is spelled in the property name.
        /// </summary>
        public static ResourceKey ColorPalettePinkBackgroundMidHighBrushKey
        {
            get
            {
                if ((colorPalettePinkBackgroundMidHighBrushKey == null)) {
                    colorPalettePinkBackgroundMidHighBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPalettePinkBackgroundMidHighBrushKey");
                }
                return colorPalettePinkBackgroundMidHighBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the pink "MidLow" background brush, the last pink entry before the purple keys.
        /// </summary>
        public static ResourceKey ColorPalettePinkBackgroundMidLowBrushKey
        {
            get
            {
                if ((colorPalettePinkBackgroundMidLowBrushKey == null)) {
                    colorPalettePinkBackgroundMidLowBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPalettePinkBackgroundMidLowBrushKey");
                }
                return colorPalettePinkBackgroundMidLowBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the purple "High" background brush. It is cached after first use, so repeated
        /// reads return the same reference.
        /// </summary>
        public static ResourceKey ColorPalettePurpleBackgroundHighBrushKey
        {
            get
            {
                if ((colorPalettePurpleBackgroundHighBrushKey == null)) {
                    colorPalettePurpleBackgroundHighBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPalettePurpleBackgroundHighBrushKey");
                }
                return colorPalettePurpleBackgroundHighBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the purple "Higher" background brush, with the same lazy creation as the rest.
        /// </summary>
        public static ResourceKey ColorPalettePurpleBackgroundHigherBrushKey
        {
            get
            {
                if ((colorPalettePurpleBackgroundHigherBrushKey == null)) {
                    colorPalettePurpleBackgroundHigherBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPalettePurpleBackgroundHigherBrushKey");
                }
                return colorPalettePurpleBackgroundHigherBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the purple "Highest" background brush. As with every key here, a matching
        /// resource must be defined with this class's type and this exact identifier.
        /// </summary>
        public static ResourceKey ColorPalettePurpleBackgroundHighestBrushKey
        {
            get
            {
                if ((colorPalettePurpleBackgroundHighestBrushKey == null)) {
                    colorPalettePurpleBackgroundHighestBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPalettePurpleBackgroundHighestBrushKey");
                }
                return colorPalettePurpleBackgroundHighestBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the purple "Low" background brush, created once and then returned from its
        /// field.
        /// </summary>
        public static ResourceKey ColorPalettePurpleBackgroundLowBrushKey
        {
            get
            {
                if ((colorPalettePurpleBackgroundLowBrushKey == null)) {
                    colorPalettePurpleBackgroundLowBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPalettePurpleBackgroundLowBrushKey");
                }
                return colorPalettePurpleBackgroundLowBrushKey;
            }
        }
        
        public static ResourceKey ColorPalettePurpleBackgroundLowerBrushKey
        {
            get
            {
                if ((colorPalettePurpleBackgroundLowerBrushKey == null)) {
                    colorPalettePurpleBackgroundLowerBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPalettePurpleBackgroundLowerBrushKey");
                }
                return colorPalettePurpleBackgroundLowerBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the purple "Lowest" background brush. Reading the property before its brush
        /// exists still returns a valid key.
        /// </summary>
        public static ResourceKey ColorPalettePurpleBackgroundLowestBrushKey
        {
            get
            {
                if ((colorPalettePurpleBackgroundLowestBrushKey == null)) {
                    colorPalettePurpleBackgroundLowestBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPalettePurpleBackgroundLowestBrushKey");
                }
                return colorPalettePurpleBackgroundLowestBrushKey;
            }
        }
        
        public static ResourceKey ColorPalettePurpleBackgroundMidBrushKey
        {
            get
            {
                if ((colorPalettePurpleBackgroundMidBrushKey == null)) {
                    colorPalettePurpleBackgroundMidBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPalettePurpleBackgroundMidBrushKey");
                }
                return colorPalettePurpleBackgroundMidBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the purple "MidHigh" background brush; its field is separate from the purple
        /// "Mid" field.
        /// </summary>
        public static ResourceKey ColorPalettePurpleBackgroundMidHighBrushKey
        {
            get
            {
                if ((colorPalettePurpleBackgroundMidHighBrushKey == null)) {
                    colorPalettePurpleBackgroundMidHighBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPalettePurpleBackgroundMidHighBrushKey");
                }
                return colorPalettePurpleBackgroundMidHighBrushKey;
            }
        }
        
        public static ResourceKey ColorPalettePurpleBackgroundMidLowBrushKey
        {
            get
            {
                if ((colorPalettePurpleBackgroundMidLowBrushKey == null)) {
                    colorPalettePurpleBackgroundMidLowBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPalettePurpleBackgroundMidLowBrushKey");
                }
                return colorPalettePurpleBackgroundMidLowBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the red "High" background brush, the first of the red keys, laid out like the
        /// purple keys above.
        /// </summary>
        public static ResourceKey ColorPaletteRedBackgroundHighBrushKey
        {
            get
            {
                // Same lazy guard as the others: the field starts as null, is assigned here once,
                // and then short-circuits every later read.
                if ((colorPaletteRedBackgroundHighBrushKey == null)) {
                    colorPaletteRedBackgroundHighBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteRedBackgroundHighBrushKey");
                }
                return colorPaletteRedBackgroundHighBrushKey;
            }
        }
        
        public static ResourceKey ColorPaletteRedBackgroundHigherBrushKey
        {
            get
            {
                if ((colorPaletteRedBackgroundHigherBrushKey == null)) {
                    colorPaletteRedBackgroundHigherBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteRedBackgroundHigherBrushKey");
                }
                return colorPaletteRedBackgroundHigherBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the red "Highest" background brush, typed as ResourceKey for use with lookup
        /// APIs and x:Static.
        /// </summary>
        public static ResourceKey ColorPaletteRedBackgroundHighestBrushKey
        {
            get
            {
                if ((colorPaletteRedBackgroundHighestBrushKey == null)) {
                    colorPaletteRedBackgroundHighestBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteRedBackgroundHighestBrushKey");
                }
                return colorPaletteRedBackgroundHighestBrushKey;
            }
        }
        
        public static ResourceKey ColorPaletteRedBackgroundLowBrushKey
        {
            get
            {
                if ((colorPaletteRedBackgroundLowBrushKey == null)) {
                    colorPaletteRedBackgroundLowBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteRedBackgroundLowBrushKey");
                }
                return colorPaletteRedBackgroundLowBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the red "Lower" background brush. Its field, test and return must all name the
        /// red "Lower" field, or it would share a cached key with another property.
        /// </summary>
        public static ResourceKey ColorPaletteRedBackgroundLowerBrushKey
        {
            get
            {
                if ((colorPaletteRedBackgroundLowerBrushKey == null)) {
                    colorPaletteRedBackgroundLowerBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteRedBackgroundLowerBrushKey");
                }
                return colorPaletteRedBackgroundLowerBrushKey;
            }
        }
        
        public static ResourceKey ColorPaletteRedBackgroundLowestBrushKey
        {
            get
            {
                if ((colorPaletteRedBackgroundLowestBrushKey == null)) {
                    colorPaletteRedBackgroundLowestBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteRedBackgroundLowestBrushKey");
                }
                return colorPaletteRedBackgroundLowestBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the red "Mid" background brush. Its identifier,
        /// "ColorPaletteRedBackgroundMidBrushKey", is the name a resource dictionary must pair with
        /// typeof(AssetResourceKeys).
        /// </summary>
        public static ResourceKey ColorPaletteRedBackgroundMidBrushKey
        {
            get
            {
                if ((colorPaletteRedBackgroundMidBrushKey == null)) {
                    colorPaletteRedBackgroundMidBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteRedBackgroundMidBrushKey");
                }
                return colorPaletteRedBackgroundMidBrushKey;
            }
        }
        
        public static ResourceKey ColorPaletteRedBackgroundMidHighBrushKey
        {
            get
            {
                if ((colorPaletteRedBackgroundMidHighBrushKey == null)) {
                    colorPaletteRedBackgroundMidHighBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteRedBackgroundMidHighBrushKey");
                }
                return colorPaletteRedBackgroundMidHighBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the red "MidLow" background brush, the last red entry before the silver keys.
        /// </summary>
        public static ResourceKey ColorPaletteRedBackgroundMidLowBrushKey
        {
            get
            {
                if ((colorPaletteRedBackgroundMidLowBrushKey == null)) {
                    colorPaletteRedBackgroundMidLowBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteRedBackgroundMidLowBrushKey");
                }
                return colorPaletteRedBackgroundMidLowBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the silver "High" background brush, following the same colour, "Background",
        /// shade and "BrushKey" naming as every other key.
        /// </summary>
        public static ResourceKey ColorPaletteSilverBackgroundHighBrushKey
        {
            get
            {
                if ((colorPaletteSilverBackgroundHighBrushKey == null)) {
                    colorPaletteSilverBackgroundHighBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteSilverBackgroundHighBrushKey");
                }
                return colorPaletteSilverBackgroundHighBrushKey;
            }
        }
        
        public static ResourceKey ColorPaletteSilverBackgroundHigherBrushKey
        {
            get
            {
                if ((colorPaletteSilverBackgroundHigherBrushKey == null)) {
                    colorPaletteSilverBackgroundHigherBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteSilverBackgroundHigherBrushKey");
                }
                return colorPaletteSilverBackgroundHigherBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the silver "Highest" background brush, created lazily and cached.
        /// </summary>
        public static ResourceKey ColorPaletteSilverBackgroundHighestBrushKey
        {
            get
            {
                if ((colorPaletteSilverBackgroundHighestBrushKey == null)) {
                    colorPaletteSilverBackgroundHighestBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteSilverBackgroundHighestBrushKey");
                }
                return colorPaletteSilverBackgroundHighestBrushKey;
            }
        }
        
        public static ResourceKey ColorPaletteSilverBackgroundLowBrushKey
        {
            get
            {
                if ((colorPaletteSilverBackgroundLowBrushKey == null)) {
                    colorPaletteSilverBackgroundLowBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteSilverBackgroundLowBrushKey");
                }
                return colorPaletteSilverBackgroundLowBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the silver "Lower" background brush. The cached instance is returned unchanged
        /// on every read after the first.
        /// </summary>
        public static ResourceKey ColorPaletteSilverBackgroundLowerBrushKey
        {
            get
            {
                if ((colorPaletteSilverBackgroundLowerBrushKey == null)) {
                    colorPaletteSilverBackgroundLowerBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteSilverBackgroundLowerBrushKey");
                }
                return colorPaletteSilverBackgroundLowerBrushKey;
            }
        }
        
        public static ResourceKey ColorPaletteSilverBackgroundLowestBrushKey
        {
            get
            {
                if ((colorPaletteSilverBackgroundLowestBrushKey == null)) {
                    colorPaletteSilverBackgroundLowestBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteSilverBackgroundLowestBrushKey");
                }
                return colorPaletteSilverBackgroundLowestBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the silver "Mid" background brush; no other property reads or writes its field.
        /// </summary>
        public static ResourceKey ColorPaletteSilverBackgroundMidBrushKey
        {
            get
            {
                if ((colorPaletteSilverBackgroundMidBrushKey == null)) {
                    colorPaletteSilverBackgroundMidBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteSilverBackgroundMidBrushKey");
                }
                return colorPaletteSilverBackgroundMidBrushKey;
            }
        }
        
        public static ResourceKey ColorPaletteSilverBackgroundMidHighBrushKey
        {
            get
            {
                if ((colorPaletteSilverBackgroundMidHighBrushKey == null)) {
                    colorPaletteSilverBackgroundMidHighBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteSilverBackgroundMidHighBrushKey");
                }
                return colorPaletteSilverBackgroundMidHighBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the silver "MidLow" background brush, closing the silver group.
        /// </summary>
        public static ResourceKey ColorPaletteSilverBackgroundMidLowBrushKey
        {
            get
            {
                if ((colorPaletteSilverBackgroundMidLowBrushKey == null)) {
                    colorPaletteSilverBackgroundMidLowBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteSilverBackgroundMidLowBrushKey");
                }
                return colorPaletteSilverBackgroundMidLowBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the teal "High" background brush, the start of the teal keys, which use the same
        /// layout.
        /// </summary>
        public static ResourceKey ColorPaletteTealBackgroundHighBrushKey
        {
            get
            {
                if ((colorPaletteTealBackgroundHighBrushKey == null)) {
                    colorPaletteTealBackgroundHighBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteTealBackgroundHighBrushKey");
                }
                return colorPaletteTealBackgroundHighBrushKey;
            }
        }
        
        public static ResourceKey ColorPaletteTealBackgroundHigherBrushKey
        {
            get
            {
                if ((colorPaletteTealBackgroundHigherBrushKey == null)) {
                    colorPaletteTealBackgroundHigherBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteTealBackgroundHigherBrushKey");
                }
                return colorPaletteTealBackgroundHigherBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the teal "Highest" background brush. Equality by type and identifier lets a
        /// dictionary key written separately still match this instance.
        /// </summary>
        public static ResourceKey ColorPaletteTealBackgroundHighestBrushKey
        {
            get
            {
                if ((colorPaletteTealBackgroundHighestBrushKey == null)) {
                    colorPaletteTealBackgroundHighestBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteTealBackgroundHighestBrushKey");
                }
                return colorPaletteTealBackgroundHighestBrushKey;
            }
        }
        
        public static ResourceKey ColorPaletteTealBackgroundLowBrushKey
        {
            get
            {
                if ((colorPaletteTealBackgroundLowBrushKey == null)) {
                    colorPaletteTealBackgroundLowBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteTealBackgroundLowBrushKey");
                }
                return colorPaletteTealBackgroundLowBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the teal "Lower" background brush, created on first access and stored in its own
        /// static field.
        /// </summary>
        public static ResourceKey ColorPaletteTealBackgroundLowerBrushKey
        {
            get
            {
                if ((colorPaletteTealBackgroundLowerBrushKey == null)) {
                    colorPaletteTealBackgroundLowerBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteTealBackgroundLowerBrushKey");
                }
                return colorPaletteTealBackgroundLowerBrushKey;
            }
        }
        
        public static ResourceKey ColorPaletteTealBackgroundLowestBrushKey
        {
            get
            {
                if ((colorPaletteTealBackgroundLowestBrushKey == null)) {
                    colorPaletteTealBackgroundLowestBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteTealBackgroundLowestBrushKey");
                }
                return colorPaletteTealBackgroundLowestBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the teal "Mid" background brush. Reading it never fails, because it only
        /// constructs a key object.
        /// </summary>
        public static ResourceKey ColorPaletteTealBackgroundMidBrushKey
        {
            get
            {
                if ((colorPaletteTealBackgroundMidBrushKey == null)) {
                    colorPaletteTealBackgroundMidBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteTealBackgroundMidBrushKey");
                }
                return colorPaletteTealBackgroundMidBrushKey;
            }
        }
        
        public static ResourceKey ColorPaletteTealBackgroundMidHighBrushKey
        {
            get
            {
                if ((colorPaletteTealBackgroundMidHighBrushKey == null)) {
                    colorPaletteTealBackgroundMidHighBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteTealBackgroundMidHighBrushKey");
                }
                return colorPaletteTealBackgroundMidHighBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the teal "MidLow" background brush, the last teal entry before the yellow keys.
        /// </summary>
        public static ResourceKey ColorPaletteTealBackgroundMidLowBrushKey
        {
            get
            {
                if ((colorPaletteTealBackgroundMidLowBrushKey == null)) {
                    colorPaletteTealBackgroundMidLowBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteTealBackgroundMidLowBrushKey");
                }
                return colorPaletteTealBackgroundMidLowBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the yellow "High" background brush. The yellow group uses the same check, create
        /// and return getter as every group above.
        /// </summary>
        public static ResourceKey ColorPaletteYellowBackgroundHighBrushKey
        {
            get
            {
                if ((colorPaletteYellowBackgroundHighBrushKey == null)) {
                    colorPaletteYellowBackgroundHighBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteYellowBackgroundHighBrushKey");
                }
                return colorPaletteYellowBackgroundHighBrushKey;
            }
        }
        
        public static ResourceKey ColorPaletteYellowBackgroundHigherBrushKey
        {
            get
            {
                if ((colorPaletteYellowBackgroundHigherBrushKey == null)) {
                    colorPaletteYellowBackgroundHigherBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteYellowBackgroundHigherBrushKey");
                }
                return colorPaletteYellowBackgroundHigherBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the yellow "Highest" background brush. The identifier string and the property
        /// name must stay identical so that code and dictionaries refer to it by one name.
        /// </summary>
        public static ResourceKey ColorPaletteYellowBackgroundHighestBrushKey
        {
            get
            {
                if ((colorPaletteYellowBackgroundHighestBrushKey == null)) {
                    colorPaletteYellowBackgroundHighestBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteYellowBackgroundHighestBrushKey");
                }
                return colorPaletteYellowBackgroundHighestBrushKey;
            }
        }
        
        public static ResourceKey ColorPaletteYellowBackgroundLowBrushKey
        {
            get
            {
                if ((colorPaletteYellowBackgroundLowBrushKey == null)) {
                    colorPaletteYellowBackgroundLowBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteYellowBackgroundLowBrushKey");
                }
                return colorPaletteYellowBackgroundLowBrushKey;
            }
        }
        
        /// <summary>
        /// Key for the yellow "Lower" background brush, the final key in this class, lazily created
        /// and cached like all the others.
        /// </summary>
        public static ResourceKey ColorPaletteYellowBackgroundLowerBrushKey
        {
            get
            {
                if ((colorPaletteYellowBackgroundLowerBrushKey == null)) {
                    // As everywhere else, the stored instance compares equal to any
                    // ComponentResourceKey built from typeof(AssetResourceKeys) and
                    // "ColorPaletteYellowBackgroundLowerBrushKey", so a brush defined under that
                    // pair is the one this key finds.
                    colorPaletteYellowBackgroundLowerBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ColorPaletteYellowBackgroundLowerBrushKey");
                }
                return colorPaletteYellowBackgroundLowerBrushKey;
            }
        }
    }
}
