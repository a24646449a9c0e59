using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Mapping;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// Attached properties that let a PasswordBox, whose Password cannot be bound, be filled from a
  /// SecureString held in the UpdatePassword property.
  /// </summary>
  internal static class PasswordBehavior
  {
    /// <summary>
    /// IsInitialized is for LOAD
    /// </summary>
    public static readonly DependencyProperty IsInitializedProperty =
        DependencyProperty.RegisterAttached("IsInitialized",
                                            typeof(bool?),
                                            typeof(PasswordBehavior),
                                            new FrameworkPropertyMetadata(null,
                                                        OnIsInitializedBindingPropertyChanged));

    // Password I: an attached property (static that references instance object) to 
    // trigger a push when the user initializes the control.
    // Doing it this way keeps the two behaviors (load and save) independent of one another.
    public static void SetIsInitialized(FrameworkElement element, bool? value)
    {
      element.SetValue(IsInitializedProperty, value);
    }
    public static bool? GetIsInitialized(UIElement element)
    {
      return (bool?)element.GetValue(IsInitializedProperty);
    }

    // attached to the DP; fires when the password gets initialized..
    private static void OnIsInitializedBindingPropertyChanged(DependencyObject d,
        DependencyPropertyChangedEventArgs e)
    {     
      // Attaching these properties to anything other than a PasswordBox has no effect.
      var element = d as PasswordBox;
      if (element == null) return;

      bool? oldValue = (bool?)e.OldValue;
      bool? newValue = e.NewValue as bool?;
      // Only a change to true fills the box; false or null leaves the current password untouched.
      if (newValue.HasValue && newValue.Value)
      {
        // Force update
        element.Password = GetUpdatePassword(d as UIElement);
        return;
      }
    }

    //// RefreshToken I: an attached property (static that references instance object) to 
    //// trigger a push when the user initializes the control.
    //// Doing it this way keeps the two behaviors (load and save) independent of one another.
    ////
    public static readonly DependencyProperty IsInitializedRefreshTokenProperty =
      DependencyProperty.RegisterAttached("IsInitializedRefreshToken",
                                            typeof(bool?),
                                            typeof(PasswordBehavior),
                                            new FrameworkPropertyMetadata(null,
                                                        OnIsInitializedRefreshTokenBindingPropertyChanged));
    /// <summary>
    /// The accessor names differ from the registered name "IsInitializedRefreshToken", so XAML that
    /// relies on the Get/Set naming pattern may not resolve this attached property.
    /// </summary>
    public static void SetIsRefreshTokenInitialized(FrameworkElement element, bool? value)
    {
      element.SetValue(IsInitializedRefreshTokenProperty, value);
    }
    public static bool? GetIsRefreshTokenInitialized(UIElement element)
    {
      return (bool?)element.GetValue(IsInitializedRefreshTokenProperty);
    }

    // attached to the DP; fires when the password gets initialized..
    private static void OnIsInitializedRefreshTokenBindingPropertyChanged(DependencyObject d,
        DependencyPropertyChangedEventArgs e)
    {
      var element = d as PasswordBox;
      if (element == null) return;

      bool? oldValue = (bool?)e.OldValue;
      bool? newValue = e.NewValue as bool?;
      // Fills the box from UpdateRefreshTokenPassword.
      if (newValue.HasValue && newValue.Value)
      {
        // Force update
        element.Password = GetUpdateRefreshTokenPassword(d as UIElement);
        return;
      }
    }


    //// Password II: a property bound to the ViewModel's password property with BindingMode.TwoWay
    //// We will respond to "Twoway" messages
    ////
    public static readonly DependencyProperty UpdatePasswordProperty =
        DependencyProperty.RegisterAttached("UpdatePassword",
                                            typeof(System.Security.SecureString),
                                            typeof(PasswordBehavior),
                                            new FrameworkPropertyMetadata(null,
                                                        OnUpdatePasswordBindingPropertyChanged));
    public static void SetUpdatePassword(FrameworkElement element, System.Security.SecureString value)
    {
      element.SetValue(UpdatePasswordProperty, value);
    }
    /// <summary>
    /// Returns plain text converted from the stored SecureString rather than the SecureString
    /// itself.
    /// </summary>
    public static string GetUpdatePassword(UIElement element)
    {
      return DatabaseConnectionUtil.SecureStringToString((System.Security.SecureString)element.GetValue(UpdatePasswordProperty));
    }

    /// <summary>
    /// Changing UpdatePassword does not touch the box by itself; the value is pushed only when
    /// IsInitialized turns true.
    /// </summary>
    private static void OnUpdatePasswordBindingPropertyChanged(DependencyObject d,
        DependencyPropertyChangedEventArgs e)
    {     
    }

    private static void pwdControl_PasswordChanged(object sender, RoutedEventArgs e)
    {
     
    }

    //// RefreshToken II: a property bound to the ViewModel's password property with BindingMode.TwoWay
    //// We will respond to "Twoway" messages
    ////
    public static readonly DependencyProperty UpdateRefreshTokenPasswordProperty =
        DependencyProperty.RegisterAttached("UpdateRefreshTokenPassword",
                                            typeof(System.Security.SecureString),
                                            typeof(PasswordBehavior),
                                            new FrameworkPropertyMetadata(null,
                                                        OnUpdateRefreshTokenPasswordBindingPropertyChanged));
    public static void SetUpdateRefreshTokenPassword(FrameworkElement element, System.Security.SecureString value)
    {
      element.SetValue(UpdateRefreshTokenPasswordProperty, value);
    }
    /// <summary>
    /// Converts the stored SecureString to plain text, like GetUpdatePassword.
    /// </summary>
    public static string GetUpdateRefreshTokenPassword(UIElement element)
    {
      return DatabaseConnectionUtil.SecureStringToString((System.Security.SecureString)element.GetValue(UpdateRefreshTokenPasswordProperty));
    }

    private static void OnUpdateRefreshTokenPasswordBindingPropertyChanged(DependencyObject d,
        DependencyPropertyChangedEventArgs e)
    {     
      return;
    }

    private static void pwdControl_PasswordRefreshTokenChanged(object sender, RoutedEventArgs e)
    {
     
    }

  }
}
