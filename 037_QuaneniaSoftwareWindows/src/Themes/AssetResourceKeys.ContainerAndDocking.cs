/*
 * Supplies WPF resource keys for palette, container, docking and document styling, one static
 * read-only property per key. Each getter returns the key held in its backing static field. On the
 * first read, when that field is null, it builds a ComponentResourceKey from the AssetResourceKeys
 * type and a string id equal to the property name, stores it and returns it. Later reads return
 * the stored instance, so no call order is required, and nothing here ever clears a field. The
 * keys carry no values; a resource must be registered under the same type and id for a lookup
 * through any of them to find something.
 */
using System.Windows;

namespace QuaneniaSoftware.Windows.Themes
{
    public static partial class AssetResourceKeys
    {
        /// <summary>
        /// The first read of this property finds the field null and creates a key whose type is
        /// AssetResourceKeys and whose ResourceId is the string
        /// "ColorPaletteYellowBackgroundLowestBrushKey". It stores that key and returns it. A
        /// second read skips creation and returns that same object, so reference comparisons
        /// between reads hold.
        /// </summary>
        public static ResourceKey ColorPaletteYellowBackgroundLowestBrushKey
        {
            get
            {
                // The parenthesised assignment is an expression whose value is the newly stored
                // key, so one statement both caches and returns it. The right side of ?? runs only
                // while the field is null.
                return AssetResourceKeys.colorPaletteYellowBackgroundLowestBrushKey ?? (AssetResourceKeys.colorPaletteYellowBackgroundLowestBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ColorPaletteYellowBackgroundLowestBrushKey"));
            }
        }

        /// <summary>
        /// Yellow background keys appear in case-insensitive alphabetical order of the level
        /// suffix, which is why Mid, MidHigh and MidLow follow Lowest. Keeping that order makes a
        /// new level easy to place among its neighbours.
        /// </summary>
        public static ResourceKey ColorPaletteYellowBackgroundMidBrushKey
        {
            get
            {
                // The id string is compared exactly, including case, with the ResourceId of the
                // resource entry. Renaming the property alone leaves lookup unchanged, while
                // editing only the string changes the key every consumer of this property
                // receives.
                return AssetResourceKeys.colorPaletteYellowBackgroundMidBrushKey ?? (AssetResourceKeys.colorPaletteYellowBackgroundMidBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ColorPaletteYellowBackgroundMidBrushKey"));
            }
        }

        public static ResourceKey ColorPaletteYellowBackgroundMidHighBrushKey
        {
            get
            {
                // The id is passed as object because the ComponentResourceKey constructor takes
                // the resource id as object. A string is used here, so id equality is string
                // equality, and two separately built keys with the same text and type still
                // compare equal.
                return AssetResourceKeys.colorPaletteYellowBackgroundMidHighBrushKey ?? (AssetResourceKeys.colorPaletteYellowBackgroundMidHighBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ColorPaletteYellowBackgroundMidHighBrushKey"));
            }
        }

        public static ResourceKey ColorPaletteYellowBackgroundMidLowBrushKey
        {
            get
            {
                // When a getter is copied to add a key, both the backing field and the id string
                // have to change. If another property's field were reused, whichever getter ran
                // first would decide the key that both properties return.
                return AssetResourceKeys.colorPaletteYellowBackgroundMidLowBrushKey ?? (AssetResourceKeys.colorPaletteYellowBackgroundMidLowBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ColorPaletteYellowBackgroundMidLowBrushKey"));
            }
        }

        /// <summary>
        /// Container background keys span nine levels: High, Higher, Highest, Low, Lower, Lowest,
        /// Mid, MidHigh and MidLow. Each level has its own field, so lookups for two levels never
        /// share a cached instance.
        /// </summary>
        public static ResourceKey ContainerBackgroundHighBrushKey
        {
            get
            {
                // The property type is the ResourceKey base class, so callers can hand the result
                // to FindResource, TryFindResource or SetResourceReference without depending on it
                // being a ComponentResourceKey.
                return AssetResourceKeys.containerBackgroundHighBrushKey ?? (AssetResourceKeys.containerBackgroundHighBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerBackgroundHighBrushKey"));
            }
        }

        public static ResourceKey ContainerBackgroundHigherBrushKey
        {
            get
            {
                // Passing typeof(AssetResourceKeys) as the type in the target assembly ties the
                // key to the assembly that defines AssetResourceKeys. WPF uses that assembly when
                // it looks for theme resources keyed this way.
                return AssetResourceKeys.containerBackgroundHigherBrushKey ?? (AssetResourceKeys.containerBackgroundHigherBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerBackgroundHigherBrushKey"));
            }
        }

        public static ResourceKey ContainerBackgroundHighestBrushKey
        {
            get
            {
                // No lock guards the null check and the store. If two threads make the first read
                // at the same time, each may build a key and the last store wins. Both keys are
                // equal by type and id, so lookups with either one reach the same resource entry.
                return AssetResourceKeys.containerBackgroundHighestBrushKey ?? (AssetResourceKeys.containerBackgroundHighestBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerBackgroundHighestBrushKey"));
            }
        }

        public static ResourceKey ContainerBackgroundLowBrushKey
        {
            get
            {
                // Trace for this key: on the first call the field is null, so a key with id
                // "ContainerBackgroundLowBrushKey" is created and cached. Any later call returns
                // that key without allocating.
                return AssetResourceKeys.containerBackgroundLowBrushKey ?? (AssetResourceKeys.containerBackgroundLowBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerBackgroundLowBrushKey"));
            }
        }

        public static ResourceKey ContainerBackgroundLowerBrushKey
        {
            get
            {
                return AssetResourceKeys.containerBackgroundLowerBrushKey ?? (AssetResourceKeys.containerBackgroundLowerBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerBackgroundLowerBrushKey"));
            }
        }

        public static ResourceKey ContainerBackgroundLowestBrushKey
        {
            get
            {
                // Lowest sorts after Lower and before Mid under the case-insensitive alphabetical
                // ordering used throughout. A new level inserted here should follow the same rule
                // so neighbouring groups stay aligned.
                return AssetResourceKeys.containerBackgroundLowestBrushKey ?? (AssetResourceKeys.containerBackgroundLowestBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerBackgroundLowestBrushKey"));
            }
        }

        public static ResourceKey ContainerBackgroundMidBrushKey
        {
            get
            {
                return AssetResourceKeys.containerBackgroundMidBrushKey ?? (AssetResourceKeys.containerBackgroundMidBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerBackgroundMidBrushKey"));
            }
        }

        public static ResourceKey ContainerBackgroundMidHighBrushKey
        {
            get
            {
                // Because the field is static, the cached key lives for the lifetime of the
                // application domain. Every window and control that reads this property shares it.
                return AssetResourceKeys.containerBackgroundMidHighBrushKey ?? (AssetResourceKeys.containerBackgroundMidHighBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerBackgroundMidHighBrushKey"));
            }
        }

        public static ResourceKey ContainerBackgroundMidLowBrushKey
        {
            get
            {
                return AssetResourceKeys.containerBackgroundMidLowBrushKey ?? (AssetResourceKeys.containerBackgroundMidLowBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerBackgroundMidLowBrushKey"));
            }
        }

        /// <summary>
        /// Container border keys repeat the same nine levels as the container background keys. Each
        /// has its own field and an id that differs from its background counterpart only in the
        /// word Border.
        /// </summary>
        public static ResourceKey ContainerBorderHighBrushKey
        {
            get
            {
                return AssetResourceKeys.containerBorderHighBrushKey ?? (AssetResourceKeys.containerBorderHighBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerBorderHighBrushKey"));
            }
        }

        public static ResourceKey ContainerBorderHigherBrushKey
        {
            get
            {
                // Higher sorts between High and Highest because, after the shared text "Highe",
                // the letter r comes before s.
                return AssetResourceKeys.containerBorderHigherBrushKey ?? (AssetResourceKeys.containerBorderHigherBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerBorderHigherBrushKey"));
            }
        }

        public static ResourceKey ContainerBorderHighestBrushKey
        {
            get
            {
                return AssetResourceKeys.containerBorderHighestBrushKey ?? (AssetResourceKeys.containerBorderHighestBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerBorderHighestBrushKey"));
            }
        }

        public static ResourceKey ContainerBorderLowBrushKey
        {
            get
            {
                // A border key and a background key at the same level are different objects with
                // different ids. A resource registered under one is never found through the other.
                return AssetResourceKeys.containerBorderLowBrushKey ?? (AssetResourceKeys.containerBorderLowBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerBorderLowBrushKey"));
            }
        }

        public static ResourceKey ContainerBorderLowerBrushKey
        {
            get
            {
                return AssetResourceKeys.containerBorderLowerBrushKey ?? (AssetResourceKeys.containerBorderLowerBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerBorderLowerBrushKey"));
            }
        }

        public static ResourceKey ContainerBorderLowestBrushKey
        {
            get
            {
                return AssetResourceKeys.containerBorderLowestBrushKey ?? (AssetResourceKeys.containerBorderLowestBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerBorderLowestBrushKey"));
            }
        }

        public static ResourceKey ContainerBorderMidBrushKey
        {
            get
            {
                // The getter performs no lookup; it only builds and caches the identifier. Reading
                // it before any resource dictionary is loaded therefore just yields the key.
                return AssetResourceKeys.containerBorderMidBrushKey ?? (AssetResourceKeys.containerBorderMidBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerBorderMidBrushKey"));
            }
        }

        public static ResourceKey ContainerBorderMidHighBrushKey
        {
            get
            {
                return AssetResourceKeys.containerBorderMidHighBrushKey ?? (AssetResourceKeys.containerBorderMidHighBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerBorderMidHighBrushKey"));
            }
        }

        /// <summary>
        /// MidLow is the last border level. The key that follows is the only non-level border key,
        /// and its id ends in ThicknessKey rather than BrushKey.
        /// </summary>
        public static ResourceKey ContainerBorderMidLowBrushKey
        {
            get
            {
                return AssetResourceKeys.containerBorderMidLowBrushKey ?? (AssetResourceKeys.containerBorderMidLowBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerBorderMidLowBrushKey"));
            }
        }

        /// <summary>
        /// Nothing in this getter checks the kind of value stored under the key. The Thickness
        /// suffix exists only inside the id text, so the key matches whatever value a dictionary
        /// stores under the same type and id.
        /// </summary>
        public static ResourceKey ContainerBorderNormalThicknessKey
        {
            get
            {
                return AssetResourceKeys.containerBorderNormalThicknessKey ?? (AssetResourceKeys.containerBorderNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerBorderNormalThicknessKey"));
            }
        }

        /// <summary>
        /// Container foreground keys combine the nine levels with four states, Disabled, Muted,
        /// Normal and Subtle, giving thirty-six keys from here through
        /// ContainerForegroundMidSubtleBrushKey. Under case-insensitive ordering, HighDisabled
        /// comes before all the Higher and Highest keys, and HighMuted comes only after them, so
        /// the level groups interleave.
        /// </summary>
        public static ResourceKey ContainerForegroundHighDisabledBrushKey
        {
            get
            {
                return AssetResourceKeys.containerForegroundHighDisabledBrushKey ?? (AssetResourceKeys.containerForegroundHighDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerForegroundHighDisabledBrushKey"));
            }
        }

        public static ResourceKey ContainerForegroundHigherDisabledBrushKey
        {
            get
            {
                return AssetResourceKeys.containerForegroundHigherDisabledBrushKey ?? (AssetResourceKeys.containerForegroundHigherDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerForegroundHigherDisabledBrushKey"));
            }
        }

        public static ResourceKey ContainerForegroundHigherMutedBrushKey
        {
            get
            {
                return AssetResourceKeys.containerForegroundHigherMutedBrushKey ?? (AssetResourceKeys.containerForegroundHigherMutedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerForegroundHigherMutedBrushKey"));
            }
        }

        /// <summary>
        /// Normal, Muted, Subtle and Disabled are only words inside the id. This getter treats them
        /// no differently from any other key, so any difference between the states comes from the
        /// values registered under them.
        /// </summary>
        public static ResourceKey ContainerForegroundHigherNormalBrushKey
        {
            get
            {
                return AssetResourceKeys.containerForegroundHigherNormalBrushKey ?? (AssetResourceKeys.containerForegroundHigherNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerForegroundHigherNormalBrushKey"));
            }
        }

        public static ResourceKey ContainerForegroundHigherSubtleBrushKey
        {
            get
            {
                return AssetResourceKeys.containerForegroundHigherSubtleBrushKey ?? (AssetResourceKeys.containerForegroundHigherSubtleBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerForegroundHigherSubtleBrushKey"));
            }
        }

        public static ResourceKey ContainerForegroundHighestDisabledBrushKey
        {
            get
            {
                return AssetResourceKeys.containerForegroundHighestDisabledBrushKey ?? (AssetResourceKeys.containerForegroundHighestDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerForegroundHighestDisabledBrushKey"));
            }
        }

        public static ResourceKey ContainerForegroundHighestMutedBrushKey
        {
            get
            {
                return AssetResourceKeys.containerForegroundHighestMutedBrushKey ?? (AssetResourceKeys.containerForegroundHighestMutedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerForegroundHighestMutedBrushKey"));
            }
        }

        /// <summary>
        /// On first access the field is null, so the id "ContainerForegroundHighestNormalBrushKey"
        /// is wrapped with the AssetResourceKeys type and cached. A style and a piece of code that
        /// read this key at different times then get one identical object.
        /// </summary>
        public static ResourceKey ContainerForegroundHighestNormalBrushKey
        {
            get
            {
                return AssetResourceKeys.containerForegroundHighestNormalBrushKey ?? (AssetResourceKeys.containerForegroundHighestNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerForegroundHighestNormalBrushKey"));
            }
        }

        public static ResourceKey ContainerForegroundHighestSubtleBrushKey
        {
            get
            {
                return AssetResourceKeys.containerForegroundHighestSubtleBrushKey ?? (AssetResourceKeys.containerForegroundHighestSubtleBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerForegroundHighestSubtleBrushKey"));
            }
        }

        /// <summary>
        /// HighMuted sorts after every Higher and Highest key. The comparison reaches the letter m
        /// in HighMuted against the letter e in Higher, and e comes first when case is ignored.
        /// </summary>
        public static ResourceKey ContainerForegroundHighMutedBrushKey
        {
            get
            {
                return AssetResourceKeys.containerForegroundHighMutedBrushKey ?? (AssetResourceKeys.containerForegroundHighMutedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerForegroundHighMutedBrushKey"));
            }
        }

        public static ResourceKey ContainerForegroundHighNormalBrushKey
        {
            get
            {
                return AssetResourceKeys.containerForegroundHighNormalBrushKey ?? (AssetResourceKeys.containerForegroundHighNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerForegroundHighNormalBrushKey"));
            }
        }

        public static ResourceKey ContainerForegroundHighSubtleBrushKey
        {
            get
            {
                return AssetResourceKeys.containerForegroundHighSubtleBrushKey ?? (AssetResourceKeys.containerForegroundHighSubtleBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerForegroundHighSubtleBrushKey"));
            }
        }

        /// <summary>
        /// The Low group follows the same pattern. LowDisabled comes first, then the Lower and
        /// Lowest groups, and the remaining Low states, Muted, Normal and Subtle, appear only after
        /// LowestSubtle.
        /// </summary>
        public static ResourceKey ContainerForegroundLowDisabledBrushKey
        {
            get
            {
                return AssetResourceKeys.containerForegroundLowDisabledBrushKey ?? (AssetResourceKeys.containerForegroundLowDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerForegroundLowDisabledBrushKey"));
            }
        }

        public static ResourceKey ContainerForegroundLowerDisabledBrushKey
        {
            get
            {
                return AssetResourceKeys.containerForegroundLowerDisabledBrushKey ?? (AssetResourceKeys.containerForegroundLowerDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerForegroundLowerDisabledBrushKey"));
            }
        }

        public static ResourceKey ContainerForegroundLowerMutedBrushKey
        {
            get
            {
                return AssetResourceKeys.containerForegroundLowerMutedBrushKey ?? (AssetResourceKeys.containerForegroundLowerMutedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerForegroundLowerMutedBrushKey"));
            }
        }

        public static ResourceKey ContainerForegroundLowerNormalBrushKey
        {
            get
            {
                return AssetResourceKeys.containerForegroundLowerNormalBrushKey ?? (AssetResourceKeys.containerForegroundLowerNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerForegroundLowerNormalBrushKey"));
            }
        }

        public static ResourceKey ContainerForegroundLowerSubtleBrushKey
        {
            get
            {
                return AssetResourceKeys.containerForegroundLowerSubtleBrushKey ?? (AssetResourceKeys.containerForegroundLowerSubtleBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerForegroundLowerSubtleBrushKey"));
            }
        }

        /// <summary>
        /// The Lowest group's four keys sit together between the Lower keys and the remaining Low
        /// keys, for the same case-insensitive ordering reason given for the High group.
        /// </summary>
        public static ResourceKey ContainerForegroundLowestDisabledBrushKey
        {
            get
            {
                return AssetResourceKeys.containerForegroundLowestDisabledBrushKey ?? (AssetResourceKeys.containerForegroundLowestDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerForegroundLowestDisabledBrushKey"));
            }
        }

        public static ResourceKey ContainerForegroundLowestMutedBrushKey
        {
            get
            {
                return AssetResourceKeys.containerForegroundLowestMutedBrushKey ?? (AssetResourceKeys.containerForegroundLowestMutedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerForegroundLowestMutedBrushKey"));
            }
        }

        /// <summary>
        /// The id literal and the field are tied only by the text inside this getter. Changing one
        /// without the other leaves the property returning a key under a different id, or storing
        /// into another key's cache.
        /// </summary>
        public static ResourceKey ContainerForegroundLowestNormalBrushKey
        {
            get
            {
                return AssetResourceKeys.containerForegroundLowestNormalBrushKey ?? (AssetResourceKeys.containerForegroundLowestNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerForegroundLowestNormalBrushKey"));
            }
        }

        public static ResourceKey ContainerForegroundLowestSubtleBrushKey
        {
            get
            {
                return AssetResourceKeys.containerForegroundLowestSubtleBrushKey ?? (AssetResourceKeys.containerForegroundLowestSubtleBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerForegroundLowestSubtleBrushKey"));
            }
        }

        public static ResourceKey ContainerForegroundLowMutedBrushKey
        {
            get
            {
                return AssetResourceKeys.containerForegroundLowMutedBrushKey ?? (AssetResourceKeys.containerForegroundLowMutedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerForegroundLowMutedBrushKey"));
            }
        }

        public static ResourceKey ContainerForegroundLowNormalBrushKey
        {
            get
            {
                return AssetResourceKeys.containerForegroundLowNormalBrushKey ?? (AssetResourceKeys.containerForegroundLowNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerForegroundLowNormalBrushKey"));
            }
        }

        public static ResourceKey ContainerForegroundLowSubtleBrushKey
        {
            get
            {
                return AssetResourceKeys.containerForegroundLowSubtleBrushKey ?? (AssetResourceKeys.containerForegroundLowSubtleBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerForegroundLowSubtleBrushKey"));
            }
        }

        /// <summary>
        /// The Mid group begins with MidDisabled, then the MidHigh and MidLow states, and ends with
        /// MidMuted, MidNormal and MidSubtle. This matches the interleaving of the other level
        /// groups.
        /// </summary>
        public static ResourceKey ContainerForegroundMidDisabledBrushKey
        {
            get
            {
                return AssetResourceKeys.containerForegroundMidDisabledBrushKey ?? (AssetResourceKeys.containerForegroundMidDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerForegroundMidDisabledBrushKey"));
            }
        }

        public static ResourceKey ContainerForegroundMidHighDisabledBrushKey
        {
            get
            {
                return AssetResourceKeys.containerForegroundMidHighDisabledBrushKey ?? (AssetResourceKeys.containerForegroundMidHighDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerForegroundMidHighDisabledBrushKey"));
            }
        }

        public static ResourceKey ContainerForegroundMidHighMutedBrushKey
        {
            get
            {
                return AssetResourceKeys.containerForegroundMidHighMutedBrushKey ?? (AssetResourceKeys.containerForegroundMidHighMutedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerForegroundMidHighMutedBrushKey"));
            }
        }

        public static ResourceKey ContainerForegroundMidHighNormalBrushKey
        {
            get
            {
                return AssetResourceKeys.containerForegroundMidHighNormalBrushKey ?? (AssetResourceKeys.containerForegroundMidHighNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerForegroundMidHighNormalBrushKey"));
            }
        }

        public static ResourceKey ContainerForegroundMidHighSubtleBrushKey
        {
            get
            {
                return AssetResourceKeys.containerForegroundMidHighSubtleBrushKey ?? (AssetResourceKeys.containerForegroundMidHighSubtleBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerForegroundMidHighSubtleBrushKey"));
            }
        }

        public static ResourceKey ContainerForegroundMidLowDisabledBrushKey
        {
            get
            {
                return AssetResourceKeys.containerForegroundMidLowDisabledBrushKey ?? (AssetResourceKeys.containerForegroundMidLowDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerForegroundMidLowDisabledBrushKey"));
            }
        }

        public static ResourceKey ContainerForegroundMidLowMutedBrushKey
        {
            get
            {
                return AssetResourceKeys.containerForegroundMidLowMutedBrushKey ?? (AssetResourceKeys.containerForegroundMidLowMutedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerForegroundMidLowMutedBrushKey"));
            }
        }

        /// <summary>
        /// MidLowNormal follows MidLowMuted because n comes after m. Within each level, the states
        /// always run in the order Disabled, Muted, Normal, Subtle.
        /// </summary>
        public static ResourceKey ContainerForegroundMidLowNormalBrushKey
        {
            get
            {
                return AssetResourceKeys.containerForegroundMidLowNormalBrushKey ?? (AssetResourceKeys.containerForegroundMidLowNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerForegroundMidLowNormalBrushKey"));
            }
        }

        public static ResourceKey ContainerForegroundMidLowSubtleBrushKey
        {
            get
            {
                return AssetResourceKeys.containerForegroundMidLowSubtleBrushKey ?? (AssetResourceKeys.containerForegroundMidLowSubtleBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerForegroundMidLowSubtleBrushKey"));
            }
        }

        public static ResourceKey ContainerForegroundMidMutedBrushKey
        {
            get
            {
                return AssetResourceKeys.containerForegroundMidMutedBrushKey ?? (AssetResourceKeys.containerForegroundMidMutedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerForegroundMidMutedBrushKey"));
            }
        }

        public static ResourceKey ContainerForegroundMidNormalBrushKey
        {
            get
            {
                return AssetResourceKeys.containerForegroundMidNormalBrushKey ?? (AssetResourceKeys.containerForegroundMidNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerForegroundMidNormalBrushKey"));
            }
        }

        public static ResourceKey ContainerForegroundMidSubtleBrushKey
        {
            get
            {
                return AssetResourceKeys.containerForegroundMidSubtleBrushKey ?? (AssetResourceKeys.containerForegroundMidSubtleBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"ContainerForegroundMidSubtleBrushKey"));
            }
        }

        /// <summary>
        /// This key names a double value rather than a brush. Its id still equals the property name
        /// exactly, so the same creation and caching path applies.
        /// </summary>
        public static ResourceKey DefaultFontSizeDoubleKey
        {
            get
            {
                return AssetResourceKeys.defaultFontSizeDoubleKey ?? (AssetResourceKeys.defaultFontSizeDoubleKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"DefaultFontSizeDoubleKey"));
            }
        }

        /// <summary>
        /// Six dock guide keys follow: arrow background, guide background and border, and glyph
        /// background, border and foreground. Each is created and cached independently of the
        /// others.
        /// </summary>
        public static ResourceKey DockGuideArrowBackgroundBrushKey
        {
            get
            {
                return AssetResourceKeys.dockGuideArrowBackgroundBrushKey ?? (AssetResourceKeys.dockGuideArrowBackgroundBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"DockGuideArrowBackgroundBrushKey"));
            }
        }

        public static ResourceKey DockGuideBackgroundBrushKey
        {
            get
            {
                return AssetResourceKeys.dockGuideBackgroundBrushKey ?? (AssetResourceKeys.dockGuideBackgroundBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"DockGuideBackgroundBrushKey"));
            }
        }

        public static ResourceKey DockGuideBorderBrushKey
        {
            get
            {
                return AssetResourceKeys.dockGuideBorderBrushKey ?? (AssetResourceKeys.dockGuideBorderBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"DockGuideBorderBrushKey"));
            }
        }

        public static ResourceKey DockGuideGlyphBackgroundBrushKey
        {
            get
            {
                return AssetResourceKeys.dockGuideGlyphBackgroundBrushKey ?? (AssetResourceKeys.dockGuideGlyphBackgroundBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"DockGuideGlyphBackgroundBrushKey"));
            }
        }

        public static ResourceKey DockGuideGlyphBorderBrushKey
        {
            get
            {
                return AssetResourceKeys.dockGuideGlyphBorderBrushKey ?? (AssetResourceKeys.dockGuideGlyphBorderBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"DockGuideGlyphBorderBrushKey"));
            }
        }

        public static ResourceKey DockGuideGlyphForegroundBrushKey
        {
            get
            {
                return AssetResourceKeys.dockGuideGlyphForegroundBrushKey ?? (AssetResourceKeys.dockGuideGlyphForegroundBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"DockGuideGlyphForegroundBrushKey"));
            }
        }

        public static ResourceKey DockHostBackgroundNormalBrushKey
        {
            get
            {
                // The id is built only from the literal text. Two properties with the same literal
                // would yield keys that compare equal and resolve to the same resource, even
                // though their fields differ.
                return AssetResourceKeys.dockHostBackgroundNormalBrushKey ?? (AssetResourceKeys.dockHostBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"DockHostBackgroundNormalBrushKey"));
            }
        }

        public static ResourceKey DockingWindowPreviewBackgroundNormalBrushKey
        {
            get
            {
                return AssetResourceKeys.dockingWindowPreviewBackgroundNormalBrushKey ?? (AssetResourceKeys.dockingWindowPreviewBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"DockingWindowPreviewBackgroundNormalBrushKey"));
            }
        }

        public static ResourceKey DockingWindowPreviewBorderNormalBrushKey
        {
            get
            {
                return AssetResourceKeys.dockingWindowPreviewBorderNormalBrushKey ?? (AssetResourceKeys.dockingWindowPreviewBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"DockingWindowPreviewBorderNormalBrushKey"));
            }
        }

        /// <summary>
        /// This key's id ends in BooleanKey. As with every key here, the getter only creates the
        /// identifier; the value paired with it is whatever the matching resource entry holds.
        /// </summary>
        public static ResourceKey DockSiteAutoHidePopupOpensOnMouseHoverBooleanKey
        {
            get
            {
                return AssetResourceKeys.dockSiteAutoHidePopupOpensOnMouseHoverBooleanKey ?? (AssetResourceKeys.dockSiteAutoHidePopupOpensOnMouseHoverBooleanKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"DockSiteAutoHidePopupOpensOnMouseHoverBooleanKey"));
            }
        }

        public static ResourceKey DockSitePaddingThicknessKey
        {
            get
            {
                return AssetResourceKeys.dockSitePaddingThicknessKey ?? (AssetResourceKeys.dockSitePaddingThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"DockSitePaddingThicknessKey"));
            }
        }

        /// <summary>
        /// Splitter size, like the padding key above it, names a non-brush value. The getter is
        /// identical, so changing the expected value type needs no change here, only in the
        /// resources.
        /// </summary>
        public static ResourceKey DockSiteSplitterSizeDoubleKey
        {
            get
            {
                return AssetResourceKeys.dockSiteSplitterSizeDoubleKey ?? (AssetResourceKeys.dockSiteSplitterSizeDoubleKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"DockSiteSplitterSizeDoubleKey"));
            }
        }

        /// <summary>
        /// Reading all seventy-six properties once creates seventy-six keys, one per property when
        /// no two threads race. A second full pass creates none, because every field is then
        /// non-null.
        /// </summary>
        public static ResourceKey DockSiteToolWindowsHaveImagesOnTabsBooleanKey
        {
            get
            {
                return AssetResourceKeys.dockSiteToolWindowsHaveImagesOnTabsBooleanKey ?? (AssetResourceKeys.dockSiteToolWindowsHaveImagesOnTabsBooleanKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"DockSiteToolWindowsHaveImagesOnTabsBooleanKey"));
            }
        }

        /// <summary>
        /// The three heading keys differ only in the digit embedded in the id. Because the digit is
        /// part of the string, Heading1, Heading2 and Heading3 are distinct keys that never compare
        /// equal.
        /// </summary>
        public static ResourceKey DocumentHeading1ForegroundNormalBrushKey
        {
            get
            {
                return AssetResourceKeys.documentHeading1ForegroundNormalBrushKey ?? (AssetResourceKeys.documentHeading1ForegroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"DocumentHeading1ForegroundNormalBrushKey"));
            }
        }

        public static ResourceKey DocumentHeading2ForegroundNormalBrushKey
        {
            get
            {
                return AssetResourceKeys.documentHeading2ForegroundNormalBrushKey ?? (AssetResourceKeys.documentHeading2ForegroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"DocumentHeading2ForegroundNormalBrushKey"));
            }
        }

        public static ResourceKey DocumentHeading3ForegroundNormalBrushKey
        {
            get
            {
                // This is the last key. Like the rest, its first read allocates and stores the
                // key, and every later read returns the stored instance.
                return AssetResourceKeys.documentHeading3ForegroundNormalBrushKey ?? (AssetResourceKeys.documentHeading3ForegroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), (object)"DocumentHeading3ForegroundNormalBrushKey"));
            }
        }
    }
}
