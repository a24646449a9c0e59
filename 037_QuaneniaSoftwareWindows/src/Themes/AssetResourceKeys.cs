/*
 * Supplies WPF resource keys for theme assets, one read-only static property per key, each created
 * lazily on its first read and then cached in its own static field. Every key is a
 * ComponentResourceKey that pairs typeof(AssetResourceKeys) with a string id equal to the property
 * name, so code or XAML that builds or references the same pair resolves to the same dictionary
 * entry. The properties share no state and need no call order: any one can be read first, and
 * reading it creates and stores only its own key. The suffix of each id, such as BrushKey,
 * ThicknessKey, CornerRadiusKey or BooleanKey, names the kind of value a dictionary is meant to
 * hold under it, but nothing here checks that.
 */
using System.Windows;

namespace QuaneniaSoftware.Windows.Themes {
	/// <summary>
	/// Defines the resource keys for specific asset parts.
	/// </summary>
	public static partial class AssetResourceKeys {

		/// <summary>
		/// Gets the ActionPopupBackgroundNormal resource key.
		/// </summary>
		public static ResourceKey ActionPopupBackgroundNormalBrushKey {
			// A null field means this key has not been read yet; the first read creates it, and
			// every later read returns that same stored object.
			get { 
				if (actionPopupBackgroundNormalBrushKey == null) 
					actionPopupBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ActionPopupBackgroundNormalBrushKey");
				// Worked trace: the first call finds the field null, builds (AssetResourceKeys,
				// "ActionPopupBackgroundNormalBrushKey"), stores it and returns it; a second call
				// skips the if and returns the identical instance.
				return actionPopupBackgroundNormalBrushKey; 
			}
		}

		/// <summary>
		/// Gets the ActionPopupBorderNormal resource key.
		/// </summary>
		public static ResourceKey ActionPopupBorderNormalBrushKey {
			// A resource dictionary matches on the id string, not the property name, so editing
			// the string here breaks any entry keyed with the old id.
			get { 
				if (actionPopupBorderNormalBrushKey == null) 
					actionPopupBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ActionPopupBorderNormalBrushKey");
				return actionPopupBorderNormalBrushKey; 
			}
		}

		/// <summary>
		/// Gets the AeroWizardPageTitleForegroundNormal resource key.
		/// </summary>
		public static ResourceKey AeroWizardPageTitleForegroundNormalBrushKey {
			// Passing typeof(AssetResourceKeys) makes WPF look for the themed value in this
			// class's assembly, whichever assembly performs the lookup.
			get { 
				if (aeroWizardPageTitleForegroundNormalBrushKey == null) 
					aeroWizardPageTitleForegroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "AeroWizardPageTitleForegroundNormalBrushKey");
				return aeroWizardPageTitleForegroundNormalBrushKey; 
			}
		}

		/// <summary>
		/// Gets the AlternateWindowTitleBarBackgroundActive resource key.
		/// </summary>
		public static ResourceKey AlternateWindowTitleBarBackgroundActiveBrushKey {
			// ComponentResourceKey compares by type and id, so a key written in XAML with
			// TypeInTargetAssembly set to this class and the same ResourceId finds the same
			// resource as this cached instance.
			get { 
				if (alternateWindowTitleBarBackgroundActiveBrushKey == null) 
					alternateWindowTitleBarBackgroundActiveBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "AlternateWindowTitleBarBackgroundActiveBrushKey");
				return alternateWindowTitleBarBackgroundActiveBrushKey; 
			}
		}

		/// <summary>
		/// Gets the AlternateWindowTitleBarBackgroundInactive resource key.
		/// </summary>
		public static ResourceKey AlternateWindowTitleBarBackgroundInactiveBrushKey {
			// Active and Inactive variants are separate ids, so each needs its own dictionary
			// entry; defining only one leaves lookups for the other without a match.
			get { 
				if (alternateWindowTitleBarBackgroundInactiveBrushKey == null) 
					alternateWindowTitleBarBackgroundInactiveBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "AlternateWindowTitleBarBackgroundInactiveBrushKey");
				return alternateWindowTitleBarBackgroundInactiveBrushKey; 
			}
		}

		/// <summary>
		/// Gets the AlternateWindowTitleBarButtonBackgroundActiveDisabled resource key.
		/// </summary>
		public static ResourceKey AlternateWindowTitleBarButtonBackgroundActiveDisabledBrushKey {
			// The return type is the base ResourceKey, so callers can pass it straight to
			// FindResource, SetResourceReference or a DynamicResource reference without casting.
			get { 
				if (alternateWindowTitleBarButtonBackgroundActiveDisabledBrushKey == null) 
					alternateWindowTitleBarButtonBackgroundActiveDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "AlternateWindowTitleBarButtonBackgroundActiveDisabledBrushKey");
				return alternateWindowTitleBarButtonBackgroundActiveDisabledBrushKey; 
			}
		}

		/// <summary>
		/// Gets the AlternateWindowTitleBarButtonBackgroundActiveHover resource key.
		/// </summary>
		public static ResourceKey AlternateWindowTitleBarButtonBackgroundActiveHoverBrushKey {
			// No lock surrounds the null check, but even if two instances were built for this id
			// they would compare equal, so lookups match either way.
			get { 
				if (alternateWindowTitleBarButtonBackgroundActiveHoverBrushKey == null) 
					alternateWindowTitleBarButtonBackgroundActiveHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "AlternateWindowTitleBarButtonBackgroundActiveHoverBrushKey");
				return alternateWindowTitleBarButtonBackgroundActiveHoverBrushKey; 
			}
		}

		/// <summary>
		/// Gets the AlternateWindowTitleBarButtonBackgroundActiveNormal resource key.
		/// </summary>
		public static ResourceKey AlternateWindowTitleBarButtonBackgroundActiveNormalBrushKey {
			// Each Active button background state (Disabled, Hover, Normal, Pressed) has a
			// distinct id, so a theme must supply one entry per state for all four to resolve.
			get { 
				if (alternateWindowTitleBarButtonBackgroundActiveNormalBrushKey == null) 
					alternateWindowTitleBarButtonBackgroundActiveNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "AlternateWindowTitleBarButtonBackgroundActiveNormalBrushKey");
				return alternateWindowTitleBarButtonBackgroundActiveNormalBrushKey; 
			}
		}

		/// <summary>
		/// Gets the AlternateWindowTitleBarButtonBackgroundActivePressed resource key.
		/// </summary>
		public static ResourceKey AlternateWindowTitleBarButtonBackgroundActivePressedBrushKey {
			// The constructor runs only while the field is null, so in single-threaded use each
			// key object is allocated at most once for the life of the process.
			get { 
				if (alternateWindowTitleBarButtonBackgroundActivePressedBrushKey == null) 
					alternateWindowTitleBarButtonBackgroundActivePressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "AlternateWindowTitleBarButtonBackgroundActivePressedBrushKey");
				return alternateWindowTitleBarButtonBackgroundActivePressedBrushKey; 
			}
		}

		/// <summary>
		/// Gets the AlternateWindowTitleBarButtonBackgroundInactiveDisabled resource key.
		/// </summary>
		public static ResourceKey AlternateWindowTitleBarButtonBackgroundInactiveDisabledBrushKey {
			// Ids must stay unique across the class; two properties sharing a string would return
			// keys that compare equal and resolve to one entry.
			get { 
				if (alternateWindowTitleBarButtonBackgroundInactiveDisabledBrushKey == null) 
					alternateWindowTitleBarButtonBackgroundInactiveDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "AlternateWindowTitleBarButtonBackgroundInactiveDisabledBrushKey");
				return alternateWindowTitleBarButtonBackgroundInactiveDisabledBrushKey; 
			}
		}

		/// <summary>
		/// Gets the AlternateWindowTitleBarButtonBackgroundInactiveNormal resource key.
		/// </summary>
		public static ResourceKey AlternateWindowTitleBarButtonBackgroundInactiveNormalBrushKey {
			// Only reading the property fills this field, so code in this class that reads the
			// field directly before any property access sees null.
			get { 
				if (alternateWindowTitleBarButtonBackgroundInactiveNormalBrushKey == null) 
					alternateWindowTitleBarButtonBackgroundInactiveNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "AlternateWindowTitleBarButtonBackgroundInactiveNormalBrushKey");
				return alternateWindowTitleBarButtonBackgroundInactiveNormalBrushKey; 
			}
		}

		/// <summary>
		/// Gets the AlternateWindowTitleBarButtonBorderActiveDisabled resource key.
		/// </summary>
		public static ResourceKey AlternateWindowTitleBarButtonBorderActiveDisabledBrushKey {
			// The BrushKey ending only labels the intended value; a dictionary can store any
			// object under this key and WPF hands that object to whatever consumes it.
			get { 
				if (alternateWindowTitleBarButtonBorderActiveDisabledBrushKey == null) 
					alternateWindowTitleBarButtonBorderActiveDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "AlternateWindowTitleBarButtonBorderActiveDisabledBrushKey");
				return alternateWindowTitleBarButtonBorderActiveDisabledBrushKey; 
			}
		}

		/// <summary>
		/// Gets the AlternateWindowTitleBarButtonBorderActiveHover resource key.
		/// </summary>
		public static ResourceKey AlternateWindowTitleBarButtonBorderActiveHoverBrushKey {
			// A hover lookup resolves only if the theme defines an entry with exactly this id; the
			// neighbouring Normal key is a different, unequal key.
			get { 
				if (alternateWindowTitleBarButtonBorderActiveHoverBrushKey == null) 
					alternateWindowTitleBarButtonBorderActiveHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "AlternateWindowTitleBarButtonBorderActiveHoverBrushKey");
				return alternateWindowTitleBarButtonBorderActiveHoverBrushKey; 
			}
		}

		/// <summary>
		/// Gets the AlternateWindowTitleBarButtonBorderActiveNormal resource key.
		/// </summary>
		public static ResourceKey AlternateWindowTitleBarButtonBorderActiveNormalBrushKey {
			// Example: new ComponentResourceKey(typeof(AssetResourceKeys),
			// "AlternateWindowTitleBarButtonBorderActiveNormalBrushKey") built anywhere equals
			// this property's value, while the same id paired with another type does not.
			get { 
				if (alternateWindowTitleBarButtonBorderActiveNormalBrushKey == null) 
					alternateWindowTitleBarButtonBorderActiveNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "AlternateWindowTitleBarButtonBorderActiveNormalBrushKey");
				return alternateWindowTitleBarButtonBorderActiveNormalBrushKey; 
			}
		}

		/// <summary>
		/// Gets the AlternateWindowTitleBarButtonBorderActivePressed resource key.
		/// </summary>
		public static ResourceKey AlternateWindowTitleBarButtonBorderActivePressedBrushKey {
			// Because the field is never reset here, two reads of this property return the same
			// reference in single-threaded use.
			get { 
				if (alternateWindowTitleBarButtonBorderActivePressedBrushKey == null) 
					alternateWindowTitleBarButtonBorderActivePressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "AlternateWindowTitleBarButtonBorderActivePressedBrushKey");
				return alternateWindowTitleBarButtonBorderActivePressedBrushKey; 
			}
		}

		/// <summary>
		/// Gets the AlternateWindowTitleBarButtonBorderInactiveDisabled resource key.
		/// </summary>
		public static ResourceKey AlternateWindowTitleBarButtonBorderInactiveDisabledBrushKey {
			// Border keys are separate from the background and foreground keys of the same state,
			// so one button state draws from three independent dictionary entries.
			get { 
				if (alternateWindowTitleBarButtonBorderInactiveDisabledBrushKey == null) 
					alternateWindowTitleBarButtonBorderInactiveDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "AlternateWindowTitleBarButtonBorderInactiveDisabledBrushKey");
				return alternateWindowTitleBarButtonBorderInactiveDisabledBrushKey; 
			}
		}

		/// <summary>
		/// Gets the AlternateWindowTitleBarButtonBorderInactiveNormal resource key.
		/// </summary>
		public static ResourceKey AlternateWindowTitleBarButtonBorderInactiveNormalBrushKey {
			// Reading this property has no effect beyond filling its own field; no other key is
			// created or touched.
			get { 
				if (alternateWindowTitleBarButtonBorderInactiveNormalBrushKey == null) 
					alternateWindowTitleBarButtonBorderInactiveNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "AlternateWindowTitleBarButtonBorderInactiveNormalBrushKey");
				return alternateWindowTitleBarButtonBorderInactiveNormalBrushKey; 
			}
		}

		/// <summary>
		/// Gets the AlternateWindowTitleBarButtonForegroundActiveDisabled resource key.
		/// </summary>
		public static ResourceKey AlternateWindowTitleBarButtonForegroundActiveDisabledBrushKey {
			// Disabled keys exist in both the Active and Inactive groups with their own strings,
			// so changing one id leaves the other still resolving.
			get { 
				if (alternateWindowTitleBarButtonForegroundActiveDisabledBrushKey == null) 
					alternateWindowTitleBarButtonForegroundActiveDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "AlternateWindowTitleBarButtonForegroundActiveDisabledBrushKey");
				return alternateWindowTitleBarButtonForegroundActiveDisabledBrushKey; 
			}
		}

		/// <summary>
		/// Gets the AlternateWindowTitleBarButtonForegroundActiveHover resource key.
		/// </summary>
		public static ResourceKey AlternateWindowTitleBarButtonForegroundActiveHoverBrushKey {
			// ResourceId equality uses string comparison, which is case-sensitive, so a XAML key
			// with different casing will not match this one.
			get { 
				if (alternateWindowTitleBarButtonForegroundActiveHoverBrushKey == null) 
					alternateWindowTitleBarButtonForegroundActiveHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "AlternateWindowTitleBarButtonForegroundActiveHoverBrushKey");
				return alternateWindowTitleBarButtonForegroundActiveHoverBrushKey; 
			}
		}

		/// <summary>
		/// Gets the AlternateWindowTitleBarButtonForegroundActiveNormal resource key.
		/// </summary>
		public static ResourceKey AlternateWindowTitleBarButtonForegroundActiveNormalBrushKey {
			// On the first read the key is built with this exact id; every read after that returns
			// the stored key without building anything.
			get { 
				if (alternateWindowTitleBarButtonForegroundActiveNormalBrushKey == null) 
					alternateWindowTitleBarButtonForegroundActiveNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "AlternateWindowTitleBarButtonForegroundActiveNormalBrushKey");
				return alternateWindowTitleBarButtonForegroundActiveNormalBrushKey; 
			}
		}

		/// <summary>
		/// Gets the AlternateWindowTitleBarButtonForegroundActivePressed resource key.
		/// </summary>
		public static ResourceKey AlternateWindowTitleBarButtonForegroundActivePressedBrushKey {
			// Pressed is one of four Active foreground states here; each resolves only where the
			// theme dictionary has an entry under its own id.
			get { 
				if (alternateWindowTitleBarButtonForegroundActivePressedBrushKey == null) 
					alternateWindowTitleBarButtonForegroundActivePressedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "AlternateWindowTitleBarButtonForegroundActivePressedBrushKey");
				return alternateWindowTitleBarButtonForegroundActivePressedBrushKey; 
			}
		}

		/// <summary>
		/// Gets the AlternateWindowTitleBarButtonForegroundInactiveDisabled resource key.
		/// </summary>
		public static ResourceKey AlternateWindowTitleBarButtonForegroundInactiveDisabledBrushKey {
			// After the first read the null test is the only work done, so repeated lookups
			// through this property allocate nothing.
			get { 
				if (alternateWindowTitleBarButtonForegroundInactiveDisabledBrushKey == null) 
					alternateWindowTitleBarButtonForegroundInactiveDisabledBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "AlternateWindowTitleBarButtonForegroundInactiveDisabledBrushKey");
				return alternateWindowTitleBarButtonForegroundInactiveDisabledBrushKey; 
			}
		}

		/// <summary>
		/// Gets the AlternateWindowTitleBarButtonForegroundInactiveNormal resource key.
		/// </summary>
		public static ResourceKey AlternateWindowTitleBarButtonForegroundInactiveNormalBrushKey {
			// Inactive Normal and Active Normal differ only in their id strings, and that
			// difference alone keeps them from comparing equal.
			get { 
				if (alternateWindowTitleBarButtonForegroundInactiveNormalBrushKey == null) 
					alternateWindowTitleBarButtonForegroundInactiveNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "AlternateWindowTitleBarButtonForegroundInactiveNormalBrushKey");
				return alternateWindowTitleBarButtonForegroundInactiveNormalBrushKey; 
			}
		}

		/// <summary>
		/// Gets the AlternateWindowTitleBarExtensionBackgroundActive resource key.
		/// </summary>
		public static ResourceKey AlternateWindowTitleBarExtensionBackgroundActiveBrushKey {
			// The Extension keys follow the same Active and Inactive split; each member of the
			// pair is created independently of the other.
			get { 
				if (alternateWindowTitleBarExtensionBackgroundActiveBrushKey == null) 
					alternateWindowTitleBarExtensionBackgroundActiveBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "AlternateWindowTitleBarExtensionBackgroundActiveBrushKey");
				return alternateWindowTitleBarExtensionBackgroundActiveBrushKey; 
			}
		}

		/// <summary>
		/// Gets the AlternateWindowTitleBarExtensionBackgroundInactive resource key.
		/// </summary>
		public static ResourceKey AlternateWindowTitleBarExtensionBackgroundInactiveBrushKey {
			// Reading the Inactive key does not create the Active one; a field fills only when its
			// own property is read.
			get { 
				if (alternateWindowTitleBarExtensionBackgroundInactiveBrushKey == null) 
					alternateWindowTitleBarExtensionBackgroundInactiveBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "AlternateWindowTitleBarExtensionBackgroundInactiveBrushKey");
				return alternateWindowTitleBarExtensionBackgroundInactiveBrushKey; 
			}
		}

		/// <summary>
		/// Gets the AlternateWindowTitleBarForegroundActive resource key.
		/// </summary>
		public static ResourceKey AlternateWindowTitleBarForegroundActiveBrushKey {
			// If the theme has no entry under this id, the getter still returns normally; only the
			// later resource lookup finds nothing.
			get { 
				if (alternateWindowTitleBarForegroundActiveBrushKey == null) 
					alternateWindowTitleBarForegroundActiveBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "AlternateWindowTitleBarForegroundActiveBrushKey");
				return alternateWindowTitleBarForegroundActiveBrushKey; 
			}
		}

		/// <summary>
		/// Gets the AlternateWindowTitleBarForegroundInactive resource key.
		/// </summary>
		public static ResourceKey AlternateWindowTitleBarForegroundInactiveBrushKey {
			// The id is a literal string, so a misspelling here compiles without error and shows
			// up only as a lookup that never matches.
			get { 
				if (alternateWindowTitleBarForegroundInactiveBrushKey == null) 
					alternateWindowTitleBarForegroundInactiveBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "AlternateWindowTitleBarForegroundInactiveBrushKey");
				return alternateWindowTitleBarForegroundInactiveBrushKey; 
			}
		}

		/// <summary>
		/// Gets the ApplicationMenuBackgroundNormal resource key.
		/// </summary>
		public static ResourceKey ApplicationMenuBackgroundNormalBrushKey {
			// Code and x:Static references in XAML both go through this getter, so they receive
			// the same cached ResourceKey object.
			get { 
				if (applicationMenuBackgroundNormalBrushKey == null) 
					applicationMenuBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ApplicationMenuBackgroundNormalBrushKey");
				return applicationMenuBackgroundNormalBrushKey; 
			}
		}

		/// <summary>
		/// Gets the ApplicationMenuBorderNormal resource key.
		/// </summary>
		public static ResourceKey ApplicationMenuBorderNormalBrushKey {
			// Example: reading ApplicationMenuBorderNormalBrushKey twice yields one object; the
			// second read sees a non-null field and returns it at once.
			get { 
				if (applicationMenuBorderNormalBrushKey == null) 
					applicationMenuBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ApplicationMenuBorderNormalBrushKey");
				return applicationMenuBorderNormalBrushKey; 
			}
		}

		/// <summary>
		/// Gets the ApplicationMenuFooterBackgroundNormal resource key.
		/// </summary>
		public static ResourceKey ApplicationMenuFooterBackgroundNormalBrushKey {
			// Footer and header keys are distinct ids under the ApplicationMenu prefix; the prefix
			// lives only in the string and groups nothing at runtime.
			get { 
				if (applicationMenuFooterBackgroundNormalBrushKey == null) 
					applicationMenuFooterBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ApplicationMenuFooterBackgroundNormalBrushKey");
				return applicationMenuFooterBackgroundNormalBrushKey; 
			}
		}

		/// <summary>
		/// Gets the ApplicationMenuHeaderBackgroundNormal resource key.
		/// </summary>
		public static ResourceKey ApplicationMenuHeaderBackgroundNormalBrushKey {
			// Equality ignores the C# property a key came from; renaming the property while
			// keeping this string keeps existing dictionary entries matching.
			get { 
				if (applicationMenuHeaderBackgroundNormalBrushKey == null) 
					applicationMenuHeaderBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "ApplicationMenuHeaderBackgroundNormalBrushKey");
				return applicationMenuHeaderBackgroundNormalBrushKey; 
			}
		}

		/// <summary>
		/// Gets the AutoHideTabControlBackgroundNormal resource key.
		/// </summary>
		public static ResourceKey AutoHideTabControlBackgroundNormalBrushKey {
			// Control-level and item-level AutoHide keys are separate ids, so a theme sets each
			// brush through its own entry.
			get { 
				if (autoHideTabControlBackgroundNormalBrushKey == null) 
					autoHideTabControlBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "AutoHideTabControlBackgroundNormalBrushKey");
				return autoHideTabControlBackgroundNormalBrushKey; 
			}
		}

		/// <summary>
		/// Gets the AutoHideTabItemBackgroundHover resource key.
		/// </summary>
		public static ResourceKey AutoHideTabItemBackgroundHoverBrushKey {
			// The Hover and Normal item backgrounds differ only in the state word inside the id,
			// which is enough to make them unequal keys.
			get { 
				if (autoHideTabItemBackgroundHoverBrushKey == null) 
					autoHideTabItemBackgroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "AutoHideTabItemBackgroundHoverBrushKey");
				return autoHideTabItemBackgroundHoverBrushKey; 
			}
		}

		/// <summary>
		/// Gets the AutoHideTabItemBackgroundNormal resource key.
		/// </summary>
		public static ResourceKey AutoHideTabItemBackgroundNormalBrushKey {
			// Because creation is lazy, no key object exists for this id until some code reads the
			// property.
			get { 
				if (autoHideTabItemBackgroundNormalBrushKey == null) 
					autoHideTabItemBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "AutoHideTabItemBackgroundNormalBrushKey");
				return autoHideTabItemBackgroundNormalBrushKey; 
			}
		}

		/// <summary>
		/// Gets the AutoHideTabItemBorderHover resource key.
		/// </summary>
		public static ResourceKey AutoHideTabItemBorderHoverBrushKey {
			// The Hover border key is created independently of the Normal border key below;
			// reading one leaves the other's field null.
			get { 
				if (autoHideTabItemBorderHoverBrushKey == null) 
					autoHideTabItemBorderHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "AutoHideTabItemBorderHoverBrushKey");
				return autoHideTabItemBorderHoverBrushKey; 
			}
		}

		/// <summary>
		/// Gets the AutoHideTabItemBorderNormal resource key.
		/// </summary>
		public static ResourceKey AutoHideTabItemBorderNormalBrushKey {
			// Like every brush key here, this one holds no brush; it only names where in a
			// resource dictionary the brush is looked up.
			get { 
				if (autoHideTabItemBorderNormalBrushKey == null) 
					autoHideTabItemBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "AutoHideTabItemBorderNormalBrushKey");
				return autoHideTabItemBorderNormalBrushKey; 
			}
		}

		/// <summary>
		/// Gets the AutoHideTabItemBorderNormalCornerRadius resource key.
		/// </summary>
		public static ResourceKey AutoHideTabItemBorderNormalCornerRadiusKey {
			// The CornerRadiusKey ending marks a non-brush value, but the key accepts any stored
			// object, so the consumer gets whatever type the theme stored.
			get { 
				if (autoHideTabItemBorderNormalCornerRadiusKey == null) 
					autoHideTabItemBorderNormalCornerRadiusKey = new ComponentResourceKey(typeof(AssetResourceKeys), "AutoHideTabItemBorderNormalCornerRadiusKey");
				return autoHideTabItemBorderNormalCornerRadiusKey; 
			}
		}

		/// <summary>
		/// Gets the AutoHideTabItemBorderNormalThickness resource key.
		/// </summary>
		public static ResourceKey AutoHideTabItemBorderNormalThicknessKey {
			// Thickness keys point at layout values rather than brushes, yet they are built and
			// cached by the same null-check path.
			get { 
				if (autoHideTabItemBorderNormalThicknessKey == null) 
					autoHideTabItemBorderNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "AutoHideTabItemBorderNormalThicknessKey");
				return autoHideTabItemBorderNormalThicknessKey; 
			}
		}

		/// <summary>
		/// Gets the AutoHideTabItemForegroundHover resource key.
		/// </summary>
		public static ResourceKey AutoHideTabItemForegroundHoverBrushKey {
			// Foreground Hover and Foreground Normal are separate entries; the theme must define
			// both for text in each state to resolve.
			get { 
				if (autoHideTabItemForegroundHoverBrushKey == null) 
					autoHideTabItemForegroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "AutoHideTabItemForegroundHoverBrushKey");
				return autoHideTabItemForegroundHoverBrushKey; 
			}
		}

		/// <summary>
		/// Gets the AutoHideTabItemForegroundNormal resource key.
		/// </summary>
		public static ResourceKey AutoHideTabItemForegroundNormalBrushKey {
			// Example: a first read here builds (AssetResourceKeys,
			// "AutoHideTabItemForegroundNormalBrushKey"); any later read returns that stored key.
			get { 
				if (autoHideTabItemForegroundNormalBrushKey == null) 
					autoHideTabItemForegroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "AutoHideTabItemForegroundNormalBrushKey");
				return autoHideTabItemForegroundNormalBrushKey; 
			}
		}

		/// <summary>
		/// Gets the AutoHideTabItemMarginNormalThickness resource key.
		/// </summary>
		public static ResourceKey AutoHideTabItemMarginNormalThicknessKey {
			// Margin and padding keys are separate ids, so each thickness needs its own dictionary
			// entry.
			get { 
				if (autoHideTabItemMarginNormalThicknessKey == null) 
					autoHideTabItemMarginNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "AutoHideTabItemMarginNormalThicknessKey");
				return autoHideTabItemMarginNormalThicknessKey; 
			}
		}

		/// <summary>
		/// Gets the AutoHideTabItemPaddingNormalThickness resource key.
		/// </summary>
		public static ResourceKey AutoHideTabItemPaddingNormalThicknessKey {
			// The id must match the theme's key exactly, ThicknessKey suffix included, or the
			// lookup finds nothing.
			get { 
				if (autoHideTabItemPaddingNormalThicknessKey == null) 
					autoHideTabItemPaddingNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "AutoHideTabItemPaddingNormalThicknessKey");
				return autoHideTabItemPaddingNormalThicknessKey; 
			}
		}

		/// <summary>
		/// Gets the BackstageButtonBackgroundNormal resource key.
		/// </summary>
		public static ResourceKey BackstageButtonBackgroundNormalBrushKey {
			// The Backstage ids begin a new prefix group; lookup treats each id as an opaque
			// whole, so the prefix carries no meaning by itself.
			get { 
				if (backstageButtonBackgroundNormalBrushKey == null) 
					backstageButtonBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BackstageButtonBackgroundNormalBrushKey");
				return backstageButtonBackgroundNormalBrushKey; 
			}
		}

		/// <summary>
		/// Gets the BackstageButtonBorderNormal resource key.
		/// </summary>
		public static ResourceKey BackstageButtonBorderNormalBrushKey {
			// Background and border keys for the same Backstage button are independent, so the
			// theme must define both for both to resolve.
			get { 
				if (backstageButtonBorderNormalBrushKey == null) 
					backstageButtonBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BackstageButtonBorderNormalBrushKey");
				return backstageButtonBorderNormalBrushKey; 
			}
		}

		/// <summary>
		/// Gets the BackstageHeaderSeparatorBorderNormal resource key.
		/// </summary>
		public static ResourceKey BackstageHeaderSeparatorBorderNormalBrushKey {
			// This separator key is cached in its own field like the rest and does not depend on
			// any other Backstage key being read first.
			get { 
				if (backstageHeaderSeparatorBorderNormalBrushKey == null) 
					backstageHeaderSeparatorBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BackstageHeaderSeparatorBorderNormalBrushKey");
				return backstageHeaderSeparatorBorderNormalBrushKey; 
			}
		}

		/// <summary>
		/// Gets the BackstageTabControlBackgroundNormal resource key.
		/// </summary>
		public static ResourceKey BackstageTabControlBackgroundNormalBrushKey {
			// Reading this property before or after any other Backstage key gives the same result;
			// the getters share no state.
			get { 
				if (backstageTabControlBackgroundNormalBrushKey == null) 
					backstageTabControlBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BackstageTabControlBackgroundNormalBrushKey");
				return backstageTabControlBackgroundNormalBrushKey; 
			}
		}

		/// <summary>
		/// Gets the BackstageTabControlBorderNormal resource key.
		/// </summary>
		public static ResourceKey BackstageTabControlBorderNormalBrushKey {
			// Brush and thickness keys for the tab control border are distinct ids with distinct
			// values, matched separately in the dictionary.
			get { 
				if (backstageTabControlBorderNormalBrushKey == null) 
					backstageTabControlBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BackstageTabControlBorderNormalBrushKey");
				return backstageTabControlBorderNormalBrushKey; 
			}
		}

		/// <summary>
		/// Gets the BackstageTabControlBorderNormalThickness resource key.
		/// </summary>
		public static ResourceKey BackstageTabControlBorderNormalThicknessKey {
			// Example: (AssetResourceKeys, "BackstageTabControlBorderNormalThicknessKey") differs
			// from the BorderNormalBrushKey pair only in its suffix, and that suffix is enough to
			// make the two keys unequal.
			get { 
				if (backstageTabControlBorderNormalThicknessKey == null) 
					backstageTabControlBorderNormalThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BackstageTabControlBorderNormalThicknessKey");
				return backstageTabControlBorderNormalThicknessKey; 
			}
		}

		/// <summary>
		/// Gets the BackstageTabControlForegroundNormal resource key.
		/// </summary>
		public static ResourceKey BackstageTabControlForegroundNormalBrushKey {
			// Once created, this key stays in its field; later changes to the theme dictionary
			// alter what it resolves to, not the key itself.
			get { 
				if (backstageTabControlForegroundNormalBrushKey == null) 
					backstageTabControlForegroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BackstageTabControlForegroundNormalBrushKey");
				return backstageTabControlForegroundNormalBrushKey; 
			}
		}

		/// <summary>
		/// Gets the BackstageTabControlHeaderBackgroundNormal resource key.
		/// </summary>
		public static ResourceKey BackstageTabControlHeaderBackgroundNormalBrushKey {
			// The header keys nest a second name level inside the id string, but
			// ComponentResourceKey still sees one flat string.
			get { 
				if (backstageTabControlHeaderBackgroundNormalBrushKey == null) 
					backstageTabControlHeaderBackgroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BackstageTabControlHeaderBackgroundNormalBrushKey");
				return backstageTabControlHeaderBackgroundNormalBrushKey; 
			}
		}

		/// <summary>
		/// Gets the BackstageTabControlHeaderBorderNormal resource key.
		/// </summary>
		public static ResourceKey BackstageTabControlHeaderBorderNormalBrushKey {
			// Like the other header keys, this border key resolves only if the theme stores an
			// entry under exactly this string.
			get { 
				if (backstageTabControlHeaderBorderNormalBrushKey == null) 
					backstageTabControlHeaderBorderNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BackstageTabControlHeaderBorderNormalBrushKey");
				return backstageTabControlHeaderBorderNormalBrushKey; 
			}
		}

		/// <summary>
		/// Gets the BackstageTabControlHeaderHighlightNormal resource key.
		/// </summary>
		public static ResourceKey BackstageTabControlHeaderHighlightNormalBrushKey {
			// The Highlight key is independent of the header's background and border keys; each
			// fills its own field on first read.
			get { 
				if (backstageTabControlHeaderHighlightNormalBrushKey == null) 
					backstageTabControlHeaderHighlightNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BackstageTabControlHeaderHighlightNormalBrushKey");
				return backstageTabControlHeaderHighlightNormalBrushKey; 
			}
		}

		/// <summary>
		/// Gets the BackstageTabItemBackgroundHover resource key.
		/// </summary>
		public static ResourceKey BackstageTabItemBackgroundHoverBrushKey {
			// The Hover and Selected backgrounds for Backstage tab items are separate ids and
			// resolve to separate entries.
			get { 
				if (backstageTabItemBackgroundHoverBrushKey == null) 
					backstageTabItemBackgroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BackstageTabItemBackgroundHoverBrushKey");
				return backstageTabItemBackgroundHoverBrushKey; 
			}
		}

		/// <summary>
		/// Gets the BackstageTabItemBackgroundSelected resource key.
		/// </summary>
		public static ResourceKey BackstageTabItemBackgroundSelectedBrushKey {
			// Selected-state keys follow the same lazy pattern; the state word inside the id is
			// what tells them apart from Hover.
			get { 
				if (backstageTabItemBackgroundSelectedBrushKey == null) 
					backstageTabItemBackgroundSelectedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BackstageTabItemBackgroundSelectedBrushKey");
				return backstageTabItemBackgroundSelectedBrushKey; 
			}
		}

		/// <summary>
		/// Gets the BackstageTabItemBorderHover resource key.
		/// </summary>
		public static ResourceKey BackstageTabItemBorderHoverBrushKey {
			// An unmatched key has no effect on the others; a missing Hover border entry leaves
			// the Selected border lookup unaffected.
			get { 
				if (backstageTabItemBorderHoverBrushKey == null) 
					backstageTabItemBorderHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BackstageTabItemBorderHoverBrushKey");
				return backstageTabItemBorderHoverBrushKey; 
			}
		}

		/// <summary>
		/// Gets the BackstageTabItemBorderSelected resource key.
		/// </summary>
		public static ResourceKey BackstageTabItemBorderSelectedBrushKey {
			// The field keeps the first key built, so code reading this property from several
			// places shares one object.
			get { 
				if (backstageTabItemBorderSelectedBrushKey == null) 
					backstageTabItemBorderSelectedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BackstageTabItemBorderSelectedBrushKey");
				return backstageTabItemBorderSelectedBrushKey; 
			}
		}

		/// <summary>
		/// Gets the BackstageTabItemDecorationSelected resource key.
		/// </summary>
		public static ResourceKey BackstageTabItemDecorationSelectedBrushKey {
			// The Decoration key is one more independent brush key; it needs its own theme entry
			// to resolve.
			get { 
				if (backstageTabItemDecorationSelectedBrushKey == null) 
					backstageTabItemDecorationSelectedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BackstageTabItemDecorationSelectedBrushKey");
				return backstageTabItemDecorationSelectedBrushKey; 
			}
		}

		/// <summary>
		/// Gets the BackstageTabItemForegroundHover resource key.
		/// </summary>
		public static ResourceKey BackstageTabItemForegroundHoverBrushKey {
			// Foreground keys for Hover, Normal and Selected are three distinct ids, each matched
			// on its own.
			get { 
				if (backstageTabItemForegroundHoverBrushKey == null) 
					backstageTabItemForegroundHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BackstageTabItemForegroundHoverBrushKey");
				return backstageTabItemForegroundHoverBrushKey; 
			}
		}

		/// <summary>
		/// Gets the BackstageTabItemForegroundNormal resource key.
		/// </summary>
		public static ResourceKey BackstageTabItemForegroundNormalBrushKey {
			// Example: the first read builds (AssetResourceKeys,
			// "BackstageTabItemForegroundNormalBrushKey") and stores it; the next read returns it
			// untouched.
			get { 
				if (backstageTabItemForegroundNormalBrushKey == null) 
					backstageTabItemForegroundNormalBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BackstageTabItemForegroundNormalBrushKey");
				return backstageTabItemForegroundNormalBrushKey; 
			}
		}

		/// <summary>
		/// Gets the BackstageTabItemForegroundSelected resource key.
		/// </summary>
		public static ResourceKey BackstageTabItemForegroundSelectedBrushKey {
			// The Selected foreground key compares unequal to the Normal and Hover ones because
			// only the id strings differ.
			get { 
				if (backstageTabItemForegroundSelectedBrushKey == null) 
					backstageTabItemForegroundSelectedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BackstageTabItemForegroundSelectedBrushKey");
				return backstageTabItemForegroundSelectedBrushKey; 
			}
		}

		/// <summary>
		/// Gets the BackstageTabItemHighlightSelected resource key.
		/// </summary>
		public static ResourceKey BackstageTabItemHighlightSelectedBrushKey {
			// The Highlight and Decoration keys for the Selected state are independent; defining
			// one in a theme does not supply the other.
			get { 
				if (backstageTabItemHighlightSelectedBrushKey == null) 
					backstageTabItemHighlightSelectedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BackstageTabItemHighlightSelectedBrushKey");
				return backstageTabItemHighlightSelectedBrushKey; 
			}
		}

		/// <summary>
		/// Gets the BackstageTabItemInnerBorderHover resource key.
		/// </summary>
		public static ResourceKey BackstageTabItemInnerBorderHoverBrushKey {
			// The InnerBorder ids are separate from the plain Border ids, so hover state alone
			// draws from two border entries.
			get { 
				if (backstageTabItemInnerBorderHoverBrushKey == null) 
					backstageTabItemInnerBorderHoverBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BackstageTabItemInnerBorderHoverBrushKey");
				return backstageTabItemInnerBorderHoverBrushKey; 
			}
		}

		/// <summary>
		/// Gets the BackstageTabItemInnerBorderSelected resource key.
		/// </summary>
		public static ResourceKey BackstageTabItemInnerBorderSelectedBrushKey {
			// Each field here is filled only by its own getter, so the InnerBorderSelected key is
			// unaffected by reads of the InnerBorderHover key.
			get { 
				if (backstageTabItemInnerBorderSelectedBrushKey == null) 
					backstageTabItemInnerBorderSelectedBrushKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BackstageTabItemInnerBorderSelectedBrushKey");
				return backstageTabItemInnerBorderSelectedBrushKey; 
			}
		}

		/// <summary>
		/// Gets the BackstageTaskTabItemMarginThickness resource key.
		/// </summary>
		public static ResourceKey BackstageTaskTabItemMarginThicknessKey {
			// The TaskTabItem margin key is a ThicknessKey, built and cached exactly like the
			// brush keys above it.
			get { 
				if (backstageTaskTabItemMarginThicknessKey == null) 
					backstageTaskTabItemMarginThicknessKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BackstageTaskTabItemMarginThicknessKey");
				return backstageTaskTabItemMarginThicknessKey; 
			}
		}

		/// <summary>
		/// Gets the BackstageWindowIsRibbonVisible resource key.
		/// </summary>
		public static ResourceKey BackstageWindowIsRibbonVisibleBooleanKey {
			// The BooleanKey ending names a Boolean resource, but nothing here checks the stored
			// type; the consumer receives whatever the theme put under this id.
			get { 
				if (backstageWindowIsRibbonVisibleBooleanKey == null) 
					backstageWindowIsRibbonVisibleBooleanKey = new ComponentResourceKey(typeof(AssetResourceKeys), "BackstageWindowIsRibbonVisibleBooleanKey");
				return backstageWindowIsRibbonVisibleBooleanKey; 
			}
		}
	}
}
