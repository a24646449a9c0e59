/*
 * Three attached boolean properties for ComboBox. When one is set true it hooks an event (Return
 * key-up, drop-down closing, or keyboard focus loss), and the handler pushes the Text binding's
 * value to its source even where the binding's UpdateSourceTrigger would not. Setting the property
 * false unhooks the same static handler. Each property's change callback does the wiring. Only a
 * binding on Text is pushed, so a combo box bound only through SelectedItem gets no update.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace ArcGIS.Desktop.Maritime.Controls {
  internal class ComboBoxExtension : DependencyObject {
    #region UpdateOnEnter

    /// <summary>
    /// The default is false, so nothing is hooked until the property is set true; the callback runs
    /// only when the value actually changes, so setting true twice does not subscribe twice.
    /// </summary>
    public static readonly DependencyProperty UpdateOnEnterProperty =
      DependencyProperty.RegisterAttached(
        "UpdateOnEnter",
        typeof(bool),
        typeof(ComboBoxExtension),
        new PropertyMetadata(false, new PropertyChangedCallback(UpdateOnEnterPropertyChanged))
      );

    /// <summary>
    /// Targets that are not ComboBox are ignored without error. Unsubscribing works because
    /// delegates for the same static method compare equal, so the new delegate matches the one
    /// added earlier.
    /// </summary>
    private static void UpdateOnEnterPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
      ComboBox element = d as ComboBox;
      if (element == null)
        return;

      // The boxed value is read as a nullable bool and treated as false if null.
      if (((bool?)e.NewValue).GetValueOrDefault(false))
        element.KeyUp += new KeyEventHandler(Element_KeyUp);
      else
        element.KeyUp -= new KeyEventHandler(Element_KeyUp);
    }

    private static void Element_KeyUp(object sender, KeyEventArgs e) {
      ComboBox cb = (ComboBox)sender;
      // Only Return commits; other keys leave the source unchanged until another enabled trigger
      // fires.
      if (e.Key == Key.Return) {
        // If Text has no binding, this is null and the key press does nothing.
        BindingExpression bindingExpression = cb.GetBindingExpression(ComboBox.TextProperty);
        if (bindingExpression != null)
          bindingExpression.UpdateSource();
      }
    }

    /// <summary>
    /// These attributes limit designer browsing of the property to ComboBox elements themselves,
    /// not their descendants.
    /// </summary>
    [AttachedPropertyBrowsableForChildren(IncludeDescendants = false)]
    [AttachedPropertyBrowsableForType(typeof(ComboBox))]
    public static bool GetUpdateOnEnter(DependencyObject _object) {
      return (bool)_object.GetValue(UpdateOnEnterProperty);
    }

    public static void SetUpdateOnEnter(DependencyObject _object, bool value) {
      _object.SetValue(UpdateOnEnterProperty, value);
    }

    #endregion UpdateOnEnter

    #region UpdateOnSelect

    public static readonly DependencyProperty UpdateOnSelectProperty =
      DependencyProperty.RegisterAttached(
        "UpdateOnSelect",
        typeof(bool),
        typeof(ComboBoxExtension),
        new PropertyMetadata(false, new PropertyChangedCallback(UpdateOnSelectPropertyChanged))
      );

    private static void UpdateOnSelectPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
      ComboBox element = d as ComboBox;
      if (element == null)
        return;

      if (((bool?)e.NewValue).GetValueOrDefault(false))
        element.DropDownClosed += new EventHandler(ElementOnDropDownClosed);
      else
        element.DropDownClosed -= new EventHandler(ElementOnDropDownClosed);
    }

    /// <summary>
    /// DropDownClosed fires whether or not a new item was chosen, so closing without a change still
    /// writes the current Text back to the source.
    /// </summary>
    private static void ElementOnDropDownClosed(object sender, EventArgs eventArgs) {
      // Only ComboBox instances are subscribed, so this cast yields a non-null element.
      ComboBox element = sender as ComboBox;
      BindingExpression bindingExpression = element.GetBindingExpression(ComboBox.TextProperty);
      if (bindingExpression != null)
        bindingExpression.UpdateSource();
    }

    [AttachedPropertyBrowsableForChildren(IncludeDescendants = false)]
    [AttachedPropertyBrowsableForType(typeof(ComboBox))]
    public static bool GetUpdateOnSelect(DependencyObject _object) {
      return (bool)_object.GetValue(UpdateOnSelectProperty);
    }

    public static void SetUpdateOnSelect(DependencyObject _object, bool value) {
      _object.SetValue(UpdateOnSelectProperty, value);
    }

    #endregion UpdateOnSelect

    #region UpdateOnLostKeyboardFocus

    public static readonly DependencyProperty UpdateOnLostKeyboardFocusProperty =
      DependencyProperty.RegisterAttached(
        "UpdateOnLostKeyboardFocus",
        typeof(bool),
        typeof(ComboBoxExtension),
        new PropertyMetadata(false, new PropertyChangedCallback(UpdateOnLostKeyboardFocusPropertyChanged))
      );

    private static void UpdateOnLostKeyboardFocusPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
      ComboBox element = d as ComboBox;
      if (element == null)
        return;

      if (((bool?)e.NewValue).GetValueOrDefault(false))
        element.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(Element_LostKeyboardFocus);
      else
        element.LostKeyboardFocus -= new KeyboardFocusChangedEventHandler(Element_LostKeyboardFocus);
    }

    /// <summary>
    /// LostKeyboardFocus is a bubbling routed event, so this handler also runs when a focused
    /// element inside the combo box, such as its editable text part, loses focus.
    /// </summary>
    private static void Element_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e) {
      ComboBox element = sender as ComboBox;
      BindingExpression bindingExpression = element.GetBindingExpression(ComboBox.TextProperty);
      if (bindingExpression != null)
        bindingExpression.UpdateSource();
    }

    [AttachedPropertyBrowsableForChildren(IncludeDescendants = false)]
    [AttachedPropertyBrowsableForType(typeof(ComboBox))]
    public static bool GetUpdateOnLostKeyboardFocus(DependencyObject _object) {
      return (bool)_object.GetValue(UpdateOnLostKeyboardFocusProperty);
    }

    public static void SetUpdateOnLostKeyboardFocus(DependencyObject _object, bool value) {
      _object.SetValue(UpdateOnLostKeyboardFocusProperty, value);
    }

    #endregion UpdateOnLostKeyboardFocus
  }
}
