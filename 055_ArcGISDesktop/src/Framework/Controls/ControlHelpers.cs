using System.Windows;

namespace ArcGIS.Desktop.Framework.Controls;

/// <summary>Attached flag that views set on combo boxes to ask for the framework's extended combo box look.</summary>
public static class ControlsHelper
{
	public static readonly DependencyProperty MaterialDesignExtensionsProperty = DependencyProperty.RegisterAttached("MaterialDesignExtensions", typeof(bool), typeof(ControlsHelper), new FrameworkPropertyMetadata(false));

	public static bool GetMaterialDesignExtensions(DependencyObject obj) => (bool)obj.GetValue(MaterialDesignExtensionsProperty);

	public static void SetMaterialDesignExtensions(DependencyObject obj, bool value) => obj.SetValue(MaterialDesignExtensionsProperty, value);
}

/// <summary>Attached flag that views set on text boxes to ask for a clear-text button.</summary>
public static class TextBoxHelper
{
	public static readonly DependencyProperty ClearTextButtonProperty = DependencyProperty.RegisterAttached("ClearTextButton", typeof(bool), typeof(TextBoxHelper), new FrameworkPropertyMetadata(false));

	public static bool GetClearTextButton(DependencyObject obj) => (bool)obj.GetValue(ClearTextButtonProperty);

	public static void SetClearTextButton(DependencyObject obj, bool value) => obj.SetValue(ClearTextButtonProperty, value);
}

/// <summary>Attached flag that views set on editable combo boxes to ask for a clear-text button.</summary>
public static class TextBoxComboBoxHelper
{
	public static readonly DependencyProperty ClearTextButtonProperty = DependencyProperty.RegisterAttached("ClearTextButton", typeof(bool), typeof(TextBoxComboBoxHelper), new FrameworkPropertyMetadata(false));

	public static bool GetClearTextButton(DependencyObject obj) => (bool)obj.GetValue(ClearTextButtonProperty);

	public static void SetClearTextButton(DependencyObject obj, bool value) => obj.SetValue(ClearTextButtonProperty, value);
}
