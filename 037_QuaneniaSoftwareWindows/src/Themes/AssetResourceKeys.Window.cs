/*
 * Supplies WPF resource keys for windows, tool-window containers, title bars and their buttons.
 * Each key is a static read-only property that builds a ComponentResourceKey the first time it is
 * read and caches it in its own static field. Every key pairs the AssetResourceKeys type with a
 * string id that matches the property's name, so a lookup through the property and a dictionary
 * entry declared under the same type and id refer to the same resource. The properties share no
 * state, and no call order is needed: whichever read finds its field empty creates the key, and
 * later reads reuse it. The brushes, sizes and flags behind the keys come from the resource
 * dictionaries that define them, not from this code.
 */
namespace QuaneniaSoftware.Windows.Themes {
	public static partial class AssetResourceKeys {
		/// <summary>
		/// Every property uses the same null-coalescing form. While the field is null, the
		/// assignment inside the parentheses builds the key, stores it and yields it as the value
		/// of the whole expression. Once the field is set, the left operand is returned directly.
		/// For example, the first read here creates a key with type AssetResourceKeys and id
		/// "ToolWindowContainerTabItemForegroundSelectedBrushKey". A second read finds the field
		/// filled and returns that same object.
		/// </summary>
		public static global::System.Windows.ResourceKey ToolWindowContainerTabItemForegroundSelectedBrushKey => toolWindowContainerTabItemForegroundSelectedBrushKey ?? (toolWindowContainerTabItemForegroundSelectedBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolWindowContainerTabItemForegroundSelectedBrushKey"));
		/// <summary>
		/// The key carries no value of its own, and the "Double" ending is only part of the id
		/// string. A lookup returns whatever a resource dictionary registered under this key,
		/// whether or not it is a number. Any conversion is up to the code that reads it.
		/// </summary>
		public static global::System.Windows.ResourceKey ToolWindowContainerTabItemSpacingNormalDoubleKey => toolWindowContainerTabItemSpacingNormalDoubleKey ?? (toolWindowContainerTabItemSpacingNormalDoubleKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolWindowContainerTabItemSpacingNormalDoubleKey"));
		public static global::System.Windows.ResourceKey ToolWindowContainerTabItemTopMarginNormalThicknessKey => toolWindowContainerTabItemTopMarginNormalThicknessKey ?? (toolWindowContainerTabItemTopMarginNormalThicknessKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolWindowContainerTabItemTopMarginNormalThicknessKey"));
		/// <summary>
		/// The active and inactive title bar backgrounds are separate keys with distinct ids and
		/// separate cached fields. A style can therefore switch between them, and reading one never
		/// creates the other.
		/// </summary>
		public static global::System.Windows.ResourceKey ToolWindowContainerTitleBarBackgroundActiveBrushKey => toolWindowContainerTitleBarBackgroundActiveBrushKey ?? (toolWindowContainerTitleBarBackgroundActiveBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolWindowContainerTitleBarBackgroundActiveBrushKey"));
		public static global::System.Windows.ResourceKey ToolWindowContainerTitleBarBackgroundInactiveBrushKey => toolWindowContainerTitleBarBackgroundInactiveBrushKey ?? (toolWindowContainerTitleBarBackgroundInactiveBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolWindowContainerTitleBarBackgroundInactiveBrushKey"));
		/// <summary>
		/// Keep this id identical to the one used where the resource is defined.
		/// ComponentResourceKey equality compares both the type and the ResourceId. Changing one
		/// character, such as shortening "CornerRadius" to "Radius", produces a key that no longer
		/// matches the defined entry, and lookups for it fail to find the resource.
		/// </summary>
		public static global::System.Windows.ResourceKey ToolWindowContainerTitleBarBorderNormalCornerRadiusKey => toolWindowContainerTitleBarBorderNormalCornerRadiusKey ?? (toolWindowContainerTitleBarBorderNormalCornerRadiusKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolWindowContainerTitleBarBorderNormalCornerRadiusKey"));
		public static global::System.Windows.ResourceKey ToolWindowContainerTitleBarForegroundActiveBrushKey => toolWindowContainerTitleBarForegroundActiveBrushKey ?? (toolWindowContainerTitleBarForegroundActiveBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolWindowContainerTitleBarForegroundActiveBrushKey"));
		public static global::System.Windows.ResourceKey ToolWindowContainerTitleBarForegroundInactiveBrushKey => toolWindowContainerTitleBarForegroundInactiveBrushKey ?? (toolWindowContainerTitleBarForegroundInactiveBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolWindowContainerTitleBarForegroundInactiveBrushKey"));
		/// <summary>
		/// When a key is added by copying a line, all three references must name this property's
		/// own field: the one left of ??, the assignment target and the id string. If the copy
		/// still points at a neighbour's field, this property returns the neighbour's key once that
		/// field is filled.
		/// </summary>
		public static global::System.Windows.ResourceKey ToolWindowContainerTitleBarGlyphBackgroundActiveBrushKey => toolWindowContainerTitleBarGlyphBackgroundActiveBrushKey ?? (toolWindowContainerTitleBarGlyphBackgroundActiveBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolWindowContainerTitleBarGlyphBackgroundActiveBrushKey"));
		public static global::System.Windows.ResourceKey ToolWindowContainerTitleBarGlyphBackgroundInactiveBrushKey => toolWindowContainerTitleBarGlyphBackgroundInactiveBrushKey ?? (toolWindowContainerTitleBarGlyphBackgroundInactiveBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolWindowContainerTitleBarGlyphBackgroundInactiveBrushKey"));
		/// <summary>
		/// Flag keys such as this gripper setting are still plain ResourceKey objects. A resource
		/// lookup returns object, so the consumer must cast or convert the result to a bool itself.
		/// </summary>
		public static global::System.Windows.ResourceKey ToolWindowContainerTitleBarHasGripperBooleanKey => toolWindowContainerTitleBarHasGripperBooleanKey ?? (toolWindowContainerTitleBarHasGripperBooleanKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolWindowContainerTitleBarHasGripperBooleanKey"));
		public static global::System.Windows.ResourceKey ToolWindowContainerTitleBarMinHeightNormalDoubleKey => toolWindowContainerTitleBarMinHeightNormalDoubleKey ?? (toolWindowContainerTitleBarMinHeightNormalDoubleKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolWindowContainerTitleBarMinHeightNormalDoubleKey"));
		/// <summary>
		/// The font size value lives only in the defining dictionary. Changing the size means
		/// editing that entry; this property and its id stay the same.
		/// </summary>
		public static global::System.Windows.ResourceKey ToolWindowContainerTitleFontSizeDoubleKey => toolWindowContainerTitleFontSizeDoubleKey ?? (toolWindowContainerTitleFontSizeDoubleKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolWindowContainerTitleFontSizeDoubleKey"));
		public static global::System.Windows.ResourceKey ToolWindowTitleBarButtonBorderNormalCornerRadiusKey => toolWindowTitleBarButtonBorderNormalCornerRadiusKey ?? (toolWindowTitleBarButtonBorderNormalCornerRadiusKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "ToolWindowTitleBarButtonBorderNormalCornerRadiusKey"));
		/// <summary>
		/// typeof(AssetResourceKeys) becomes the key's TypeInTargetAssembly. WPF uses that type's
		/// assembly to decide whose theme dictionaries to search when the key is resolved as a
		/// theme resource. Every key in this class names the same type, so they all resolve against
		/// that one assembly.
		/// </summary>
		public static global::System.Windows.ResourceKey WindowBackgroundNormalBrushKey => windowBackgroundNormalBrushKey ?? (windowBackgroundNormalBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowBackgroundNormalBrushKey"));
		public static global::System.Windows.ResourceKey WindowBorderActiveBrushKey => windowBorderActiveBrushKey ?? (windowBorderActiveBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowBorderActiveBrushKey"));
		public static global::System.Windows.ResourceKey WindowBorderInactiveBrushKey => windowBorderInactiveBrushKey ?? (windowBorderInactiveBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowBorderInactiveBrushKey"));
		/// <summary>
		/// Nothing here checks the type of the stored resource. Whether the entry is really a
		/// CornerRadius, a Thickness or something else only matters where a setter or binding
		/// consumes the value.
		/// </summary>
		public static global::System.Windows.ResourceKey WindowBorderNormalCornerRadiusKey => windowBorderNormalCornerRadiusKey ?? (windowBorderNormalCornerRadiusKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowBorderNormalCornerRadiusKey"));
		public static global::System.Windows.ResourceKey WindowBorderNormalThicknessKey => windowBorderNormalThicknessKey ?? (windowBorderNormalThicknessKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowBorderNormalThicknessKey"));
		/// <summary>
		/// This thickness key and WindowHasOuterGlowBooleanKey are independent. The code links them
		/// only through their names, so any rule tying the glow thickness to the flag belongs to
		/// whatever reads both keys.
		/// </summary>
		public static global::System.Windows.ResourceKey WindowBorderOuterGlowNormalThicknessKey => windowBorderOuterGlowNormalThicknessKey ?? (windowBorderOuterGlowNormalThicknessKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowBorderOuterGlowNormalThicknessKey"));
		public static global::System.Windows.ResourceKey WindowControlBorderNormalCornerRadiusKey => windowControlBorderNormalCornerRadiusKey ?? (windowControlBorderNormalCornerRadiusKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowControlBorderNormalCornerRadiusKey"));
		public static global::System.Windows.ResourceKey WindowForegroundNormalBrushKey => windowForegroundNormalBrushKey ?? (windowForegroundNormalBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowForegroundNormalBrushKey"));
		/// <summary>
		/// The flag keeps its own cached field. Reading it does not create the thickness key above,
		/// and reading the thickness key does not create this one.
		/// </summary>
		public static global::System.Windows.ResourceKey WindowHasOuterGlowBooleanKey => windowHasOuterGlowBooleanKey ?? (windowHasOuterGlowBooleanKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowHasOuterGlowBooleanKey"));
		/// <summary>
		/// The inner-border keys come as a set of eight: bottom, left, right and top, each with an
		/// active and an inactive id. All eight are built the same way and cached in eight separate
		/// fields.
		/// </summary>
		public static global::System.Windows.ResourceKey WindowInnerBorderBottomActiveBrushKey => windowInnerBorderBottomActiveBrushKey ?? (windowInnerBorderBottomActiveBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowInnerBorderBottomActiveBrushKey"));
		public static global::System.Windows.ResourceKey WindowInnerBorderBottomInactiveBrushKey => windowInnerBorderBottomInactiveBrushKey ?? (windowInnerBorderBottomInactiveBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowInnerBorderBottomInactiveBrushKey"));
		public static global::System.Windows.ResourceKey WindowInnerBorderLeftActiveBrushKey => windowInnerBorderLeftActiveBrushKey ?? (windowInnerBorderLeftActiveBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowInnerBorderLeftActiveBrushKey"));
		public static global::System.Windows.ResourceKey WindowInnerBorderLeftInactiveBrushKey => windowInnerBorderLeftInactiveBrushKey ?? (windowInnerBorderLeftInactiveBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowInnerBorderLeftInactiveBrushKey"));
		public static global::System.Windows.ResourceKey WindowInnerBorderRightActiveBrushKey => windowInnerBorderRightActiveBrushKey ?? (windowInnerBorderRightActiveBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowInnerBorderRightActiveBrushKey"));
		public static global::System.Windows.ResourceKey WindowInnerBorderRightInactiveBrushKey => windowInnerBorderRightInactiveBrushKey ?? (windowInnerBorderRightInactiveBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowInnerBorderRightInactiveBrushKey"));
		public static global::System.Windows.ResourceKey WindowInnerBorderTopActiveBrushKey => windowInnerBorderTopActiveBrushKey ?? (windowInnerBorderTopActiveBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowInnerBorderTopActiveBrushKey"));
		public static global::System.Windows.ResourceKey WindowInnerBorderTopInactiveBrushKey => windowInnerBorderTopInactiveBrushKey ?? (windowInnerBorderTopInactiveBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowInnerBorderTopInactiveBrushKey"));
		/// <summary>
		/// A null field is the only trigger for creating a key. Nothing in these properties clears
		/// a field, so once a key is built it stays in its field and is the instance every later
		/// caller receives.
		/// </summary>
		public static global::System.Windows.ResourceKey WindowResizeBorderNormalThicknessKey => windowResizeBorderNormalThicknessKey ?? (windowResizeBorderNormalThicknessKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowResizeBorderNormalThicknessKey"));
		/// <summary>
		/// The null check and the assignment are not locked. If two threads read an empty field at
		/// the same moment, each may build a key and the later store wins. Both keys still compare
		/// equal, because ComponentResourceKey equality uses the type and the ResourceId rather
		/// than object identity.
		/// </summary>
		public static global::System.Windows.ResourceKey WindowTitleBarBackdropAllowedBooleanKey => windowTitleBarBackdropAllowedBooleanKey ?? (windowTitleBarBackdropAllowedBooleanKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowTitleBarBackdropAllowedBooleanKey"));
		public static global::System.Windows.ResourceKey WindowTitleBarBackgroundActiveBrushKey => windowTitleBarBackgroundActiveBrushKey ?? (windowTitleBarBackgroundActiveBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowTitleBarBackgroundActiveBrushKey"));
		public static global::System.Windows.ResourceKey WindowTitleBarBackgroundInactiveBrushKey => windowTitleBarBackgroundInactiveBrushKey ?? (windowTitleBarBackgroundInactiveBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowTitleBarBackgroundInactiveBrushKey"));
		/// <summary>
		/// The title bar button backgrounds span six keys. Four are active states (Disabled, Hover,
		/// Normal and Pressed) and two are inactive states (Disabled and Normal). There is no
		/// inactive Hover or Pressed id in this set.
		/// </summary>
		public static global::System.Windows.ResourceKey WindowTitleBarButtonBackgroundActiveDisabledBrushKey => windowTitleBarButtonBackgroundActiveDisabledBrushKey ?? (windowTitleBarButtonBackgroundActiveDisabledBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowTitleBarButtonBackgroundActiveDisabledBrushKey"));
		public static global::System.Windows.ResourceKey WindowTitleBarButtonBackgroundActiveHoverBrushKey => windowTitleBarButtonBackgroundActiveHoverBrushKey ?? (windowTitleBarButtonBackgroundActiveHoverBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowTitleBarButtonBackgroundActiveHoverBrushKey"));
		public static global::System.Windows.ResourceKey WindowTitleBarButtonBackgroundActiveNormalBrushKey => windowTitleBarButtonBackgroundActiveNormalBrushKey ?? (windowTitleBarButtonBackgroundActiveNormalBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowTitleBarButtonBackgroundActiveNormalBrushKey"));
		public static global::System.Windows.ResourceKey WindowTitleBarButtonBackgroundActivePressedBrushKey => windowTitleBarButtonBackgroundActivePressedBrushKey ?? (windowTitleBarButtonBackgroundActivePressedBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowTitleBarButtonBackgroundActivePressedBrushKey"));
		public static global::System.Windows.ResourceKey WindowTitleBarButtonBackgroundInactiveDisabledBrushKey => windowTitleBarButtonBackgroundInactiveDisabledBrushKey ?? (windowTitleBarButtonBackgroundInactiveDisabledBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowTitleBarButtonBackgroundInactiveDisabledBrushKey"));
		public static global::System.Windows.ResourceKey WindowTitleBarButtonBackgroundInactiveNormalBrushKey => windowTitleBarButtonBackgroundInactiveNormalBrushKey ?? (windowTitleBarButtonBackgroundInactiveNormalBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowTitleBarButtonBackgroundInactiveNormalBrushKey"));
		/// <summary>
		/// The button border brushes repeat the same six state combinations as the backgrounds. A
		/// style that pairs a background with a border for one state should take both keys from the
		/// same combination.
		/// </summary>
		public static global::System.Windows.ResourceKey WindowTitleBarButtonBorderActiveDisabledBrushKey => windowTitleBarButtonBorderActiveDisabledBrushKey ?? (windowTitleBarButtonBorderActiveDisabledBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowTitleBarButtonBorderActiveDisabledBrushKey"));
		public static global::System.Windows.ResourceKey WindowTitleBarButtonBorderActiveHoverBrushKey => windowTitleBarButtonBorderActiveHoverBrushKey ?? (windowTitleBarButtonBorderActiveHoverBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowTitleBarButtonBorderActiveHoverBrushKey"));
		public static global::System.Windows.ResourceKey WindowTitleBarButtonBorderActiveNormalBrushKey => windowTitleBarButtonBorderActiveNormalBrushKey ?? (windowTitleBarButtonBorderActiveNormalBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowTitleBarButtonBorderActiveNormalBrushKey"));
		public static global::System.Windows.ResourceKey WindowTitleBarButtonBorderActivePressedBrushKey => windowTitleBarButtonBorderActivePressedBrushKey ?? (windowTitleBarButtonBorderActivePressedBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowTitleBarButtonBorderActivePressedBrushKey"));
		public static global::System.Windows.ResourceKey WindowTitleBarButtonBorderInactiveDisabledBrushKey => windowTitleBarButtonBorderInactiveDisabledBrushKey ?? (windowTitleBarButtonBorderInactiveDisabledBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowTitleBarButtonBorderInactiveDisabledBrushKey"));
		public static global::System.Windows.ResourceKey WindowTitleBarButtonBorderInactiveNormalBrushKey => windowTitleBarButtonBorderInactiveNormalBrushKey ?? (windowTitleBarButtonBorderInactiveNormalBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowTitleBarButtonBorderInactiveNormalBrushKey"));
		/// <summary>
		/// The corner radius and thickness for the title bar button border are single keys, not
		/// split by active state or interaction state. The one value serves every state of the
		/// button.
		/// </summary>
		public static global::System.Windows.ResourceKey WindowTitleBarButtonBorderNormalCornerRadiusKey => windowTitleBarButtonBorderNormalCornerRadiusKey ?? (windowTitleBarButtonBorderNormalCornerRadiusKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowTitleBarButtonBorderNormalCornerRadiusKey"));
		public static global::System.Windows.ResourceKey WindowTitleBarButtonBorderNormalThicknessKey => windowTitleBarButtonBorderNormalThicknessKey ?? (windowTitleBarButtonBorderNormalThicknessKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowTitleBarButtonBorderNormalThicknessKey"));
		/// <summary>
		/// The button foreground brushes complete the third six-key group, with the same four
		/// active states and two inactive states as the background and border sets.
		/// </summary>
		public static global::System.Windows.ResourceKey WindowTitleBarButtonForegroundActiveDisabledBrushKey => windowTitleBarButtonForegroundActiveDisabledBrushKey ?? (windowTitleBarButtonForegroundActiveDisabledBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowTitleBarButtonForegroundActiveDisabledBrushKey"));
		public static global::System.Windows.ResourceKey WindowTitleBarButtonForegroundActiveHoverBrushKey => windowTitleBarButtonForegroundActiveHoverBrushKey ?? (windowTitleBarButtonForegroundActiveHoverBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowTitleBarButtonForegroundActiveHoverBrushKey"));
		public static global::System.Windows.ResourceKey WindowTitleBarButtonForegroundActiveNormalBrushKey => windowTitleBarButtonForegroundActiveNormalBrushKey ?? (windowTitleBarButtonForegroundActiveNormalBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowTitleBarButtonForegroundActiveNormalBrushKey"));
		public static global::System.Windows.ResourceKey WindowTitleBarButtonForegroundActivePressedBrushKey => windowTitleBarButtonForegroundActivePressedBrushKey ?? (windowTitleBarButtonForegroundActivePressedBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowTitleBarButtonForegroundActivePressedBrushKey"));
		public static global::System.Windows.ResourceKey WindowTitleBarButtonForegroundInactiveDisabledBrushKey => windowTitleBarButtonForegroundInactiveDisabledBrushKey ?? (windowTitleBarButtonForegroundInactiveDisabledBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowTitleBarButtonForegroundInactiveDisabledBrushKey"));
		public static global::System.Windows.ResourceKey WindowTitleBarButtonForegroundInactiveNormalBrushKey => windowTitleBarButtonForegroundInactiveNormalBrushKey ?? (windowTitleBarButtonForegroundInactiveNormalBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowTitleBarButtonForegroundInactiveNormalBrushKey"));
		/// <summary>
		/// The margin and padding are separate Thickness-named keys. Each can be defined and
		/// changed without affecting the other, since their ids and fields differ.
		/// </summary>
		public static global::System.Windows.ResourceKey WindowTitleBarButtonMarginNormalThicknessKey => windowTitleBarButtonMarginNormalThicknessKey ?? (windowTitleBarButtonMarginNormalThicknessKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowTitleBarButtonMarginNormalThicknessKey"));
		public static global::System.Windows.ResourceKey WindowTitleBarButtonPaddingNormalThicknessKey => windowTitleBarButtonPaddingNormalThicknessKey ?? (windowTitleBarButtonPaddingNormalThicknessKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowTitleBarButtonPaddingNormalThicknessKey"));
		/// <summary>
		/// The title bar extension backgrounds form their own active and inactive pair, with ids
		/// distinct from the title bar backgrounds at WindowTitleBarBackgroundActiveBrushKey. A
		/// dictionary may give the two regions different brushes.
		/// </summary>
		public static global::System.Windows.ResourceKey WindowTitleBarExtensionBackgroundActiveBrushKey => windowTitleBarExtensionBackgroundActiveBrushKey ?? (windowTitleBarExtensionBackgroundActiveBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowTitleBarExtensionBackgroundActiveBrushKey"));
		public static global::System.Windows.ResourceKey WindowTitleBarExtensionBackgroundInactiveBrushKey => windowTitleBarExtensionBackgroundInactiveBrushKey ?? (windowTitleBarExtensionBackgroundInactiveBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowTitleBarExtensionBackgroundInactiveBrushKey"));
		/// <summary>
		/// The id is compared with ordinary string equality, which is case-sensitive.
		/// "WindowTitleBarFontWeightKey" and "WindowTitlebarFontWeightKey" would be two different
		/// keys, and only the one matching the defined entry finds it.
		/// </summary>
		public static global::System.Windows.ResourceKey WindowTitleBarFontWeightKey => windowTitleBarFontWeightKey ?? (windowTitleBarFontWeightKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowTitleBarFontWeightKey"));
		public static global::System.Windows.ResourceKey WindowTitleBarForegroundActiveBrushKey => windowTitleBarForegroundActiveBrushKey ?? (windowTitleBarForegroundActiveBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowTitleBarForegroundActiveBrushKey"));
		public static global::System.Windows.ResourceKey WindowTitleBarForegroundInactiveBrushKey => windowTitleBarForegroundInactiveBrushKey ?? (windowTitleBarForegroundInactiveBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowTitleBarForegroundInactiveBrushKey"));
		/// <summary>
		/// The window and tool-window minimum heights use separate keys: this one and
		/// ToolWindowContainerTitleBarMinHeightNormalDoubleKey. Either can be resized on its own.
		/// </summary>
		public static global::System.Windows.ResourceKey WindowTitleBarMinHeightNormalDoubleKey => windowTitleBarMinHeightNormalDoubleKey ?? (windowTitleBarMinHeightNormalDoubleKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowTitleBarMinHeightNormalDoubleKey"));
		/// <summary>
		/// This accent flag is another boolean-named key whose value comes from the resource
		/// dictionary. Reading the property only supplies the key; it does not read or apply the
		/// flag.
		/// </summary>
		public static global::System.Windows.ResourceKey WindowTitleBarUseAccentBooleanKey => windowTitleBarUseAccentBooleanKey ?? (windowTitleBarUseAccentBooleanKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowTitleBarUseAccentBooleanKey"));
		public static global::System.Windows.ResourceKey WindowTitleFontSizeDoubleKey => windowTitleFontSizeDoubleKey ?? (windowTitleFontSizeDoubleKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WindowTitleFontSizeDoubleKey"));
		/// <summary>
		/// Reading this property touches only its own field. Unlike the other ids in this class,
		/// its id begins with "Workspace", and it is built by the same first-read rule.
		/// </summary>
		public static global::System.Windows.ResourceKey WorkspaceScrollBarButtonBorderDisabledBrushKey => workspaceScrollBarButtonBorderDisabledBrushKey ?? (workspaceScrollBarButtonBorderDisabledBrushKey = new global::System.Windows.ComponentResourceKey(typeof(AssetResourceKeys), "WorkspaceScrollBarButtonBorderDisabledBrushKey"));
	}
}
