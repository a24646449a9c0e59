/*
 * Edits the parameters of an evaluate check in a WPF user control, showing one value or a
 * lower/upper range in integer or double form, depending on the selected item. The selection can
 * be driven by SelectedItem or by SelectedItemKey, and one shared callback keeps the two in step.
 * Minimum and Maximum are mirrored into read-only integer bounds. Errors are reported through
 * INotifyDataErrorInfo. They merge binding errors on the control with built-in rules (values
 * strictly positive, upper above lower), and every property change recomputes HasValidationErrors
 * and re-raises ErrorsChanged for the six value properties. Template parts are shown or collapsed
 * once the template is applied and after each selection change.
 */
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using QuaneniaSoftware.Windows.Controls.Editors;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  internal partial class EvaluateCheckParametersView : UserControl, INotifyDataErrorInfo
  {
    #region Private Fields
    /// <summary>
    /// Name of the template part that holds the whole editor; it is collapsed whenever SelectedItem
    /// is not an EvaluateCheckParameterViewModel.
    /// </summary>
    private const string PART_MainGrid = "PART_EditBoxMainContainer";

    /// <summary>
    /// Template parts shown only in range mode (IsSingleValue false) and collapsed in single mode;
    /// parts the template lacks are skipped.
    /// </summary>
    private static readonly string[] rangesItems = new string[]
    {
      "PART_UpperTextBlock",
      "PART_LowerTextBlock",
      "PART_UpperGridEditBox",
      "PART_LowerGridEditBox",
    };

    /// <summary>
    /// Template parts shown only in single-value mode, the inverse of rangesItems.
    /// </summary>
    private static readonly string[] singleItems = new string[]
    {
      "PART_ValueLimitGridEditBox",
    };
    #endregion Private Fields

    #region Private methods
    /// <summary>
    /// Shared change callback for SelectedItem and SelectedItemKey. A new SelectedItem refreshes
    /// visibility, raises ErrorsChanged for all six value properties because which rules apply
    /// depends on IsSingleValue, then copies the item's Key into SelectedItemKey. That SetValue
    /// re-enters this method for the key property, where the equality check below returns at once,
    /// so the loop stops after one round.
    /// </summary>
    private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (e.Property == SelectedItemProperty)
      {
        if (d is EvaluateCheckParametersView view)
        {
          view.UpdateVisibility();
          view.ErrorsChanged?.Invoke(d, new DataErrorsChangedEventArgs(DoubleValueProperty.Name));
          view.ErrorsChanged?.Invoke(d, new DataErrorsChangedEventArgs(DoubleUpperValueProperty.Name));
          view.ErrorsChanged?.Invoke(d, new DataErrorsChangedEventArgs(DoubleLowerValueProperty.Name));
          view.ErrorsChanged?.Invoke(d, new DataErrorsChangedEventArgs(IntValueProperty.Name));
          view.ErrorsChanged?.Invoke(d, new DataErrorsChangedEventArgs(IntUpperValueProperty.Name));
          view.ErrorsChanged?.Invoke(d, new DataErrorsChangedEventArgs(IntLowerValueProperty.Name));
        }

        // An item that is not a view model (or null) yields a null key, which clears
        // SelectedItemKey.
        object key = (e.NewValue as EvaluateCheckParameterViewModel)?.Key;
        // The comparison skips the write when the key already matches, avoiding a redundant
        // re-entry.
        if (!Equals(key, d.GetValue(SelectedItemKeyProperty)))
        {
          d.SetValue(SelectedItemKeyProperty, key);
        }
      }
      else if (e.Property == SelectedItemKeyProperty)
      {
        // Ignore remnant events on the Property value
        // (we're about to update our own loop, and don't need any cascading events)
        if (Equals((d.GetValue(SelectedItemProperty) as EvaluateCheckParameterViewModel)?.Key, e.NewValue))
        {
          return;
        }
        // A null key clears the selection; that change re-enters with SelectedItemProperty and
        // finds the key already null.
        if (e.NewValue is null)
        {
          d.SetValue(SelectedItemProperty, null);
          return;
        }

        // Update Source from Property Key
        IEnumerable<EvaluateCheckParameterViewModel> sources = d.GetValue(ItemsSourceProperty) is IEnumerable items
          ? items.OfType<EvaluateCheckParameterViewModel>()
          : null;
        // A null or non-enumerable ItemsSource becomes an empty sequence, so an unmatched key
        // leaves SelectedItem unchanged while SelectedItemKey keeps the new value.
        sources ??= Array.Empty<EvaluateCheckParameterViewModel>();
        // Items that are not view models are dropped by OfType. The first item with an equal key
        // wins when keys are duplicated, and setting it re-enters the callback, which finds the
        // key already equal.
        foreach (EvaluateCheckParameterViewModel source in sources)
        {
          if (Equals(e.NewValue, source?.Key))
          {
            d.SetValue(SelectedItemProperty, source);
            return;
          }
        }
      }
    }

    /// <summary>
    /// When IsPositiveOnly turns true, Minimum is raised to 0 if it is below zero; turning it off
    /// does not restore the old Minimum. Example: the default double.MinValue becomes 0, and
    /// OnMinimumChanged then sets IntMinimum to 0.
    /// </summary>
    private static void OnIsPositiveOnly(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (!(d is null))
      {
        object newValue = e.NewValue;
        if (newValue is bool b && b && -0d > (double)d.GetValue(MinimumProperty))
        {
          d.SetValue(MinimumProperty, 0d);
        }
      }
    }

    /// <summary>
    /// Mirrors Maximum into IntMaximum, clamped to the int range and rounded down so the integer
    /// bound never exceeds the double one. Example: 7.9 gives 7, -2.5 gives -3, and the default
    /// double.MaxValue gives int.MaxValue.
    /// </summary>
    private static void OnMaximumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      object newValue = e.NewValue;
      if (newValue is double value)
      {
        if (value >= int.MaxValue)
        {
          d.SetValue(IntMaximumPropertyKey, int.MaxValue);
        }
        else if (value <= int.MinValue)
        {
          d.SetValue(IntMaximumPropertyKey, int.MinValue);
        }
        else
        {
          d.SetValue(IntMaximumPropertyKey, (int)Math.Floor(value));
        }
      }
    }

    /// <summary>
    /// Mirrors Minimum into IntMinimum, clamped and rounded up so the integer bound never falls
    /// below the double one. Example: 2.1 gives 3, -2.5 gives -2.
    /// </summary>
    private static void OnMinimumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      object newValue = e.NewValue;
      if (newValue is double value)
      {
        if (value >= int.MaxValue)
        {
          d.SetValue(IntMinimumPropertyKey, int.MaxValue);
        }
        else if (value <= int.MinValue)
        {
          d.SetValue(IntMinimumPropertyKey, int.MinValue);
        }
        else
        {
          d.SetValue(IntMinimumPropertyKey, (int)Math.Ceiling(value));
        }
      }
    }

    /// <summary>
    /// Used by both lower-value properties. The upper-above-lower rule is reported on the upper
    /// property, so a lower change must make listeners re-query the upper properties.
    /// </summary>
    private static void OnLowerValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (d is EvaluateCheckParametersView view)
      {
        view.ErrorsChanged?.Invoke(d, new DataErrorsChangedEventArgs(DoubleUpperValueProperty.Name));
        view.ErrorsChanged?.Invoke(d, new DataErrorsChangedEventArgs(IntUpperValueProperty.Name));
      }
    }

    /// <summary>
    /// Read-only bounds derived from Maximum and Minimum; only the change callbacks above write
    /// them, through these keys.
    /// </summary>
    private static readonly DependencyPropertyKey IntMaximumPropertyKey =
      DependencyProperty.RegisterReadOnly(nameof(IntMaximum), typeof(int), typeof(EvaluateCheckParametersView), new PropertyMetadata(int.MaxValue));

    private static readonly DependencyPropertyKey IntMinimumPropertyKey =
      DependencyProperty.RegisterReadOnly(nameof(IntMinimum), typeof(int), typeof(EvaluateCheckParametersView), new PropertyMetadata(int.MinValue));

    /// <summary>
    /// Chooses which set of value properties (Int* or Double*) the built-in rules check.
    /// </summary>
    public static readonly DependencyProperty IsIntegerProperty = DependencyProperty.Register(
      nameof(IsInteger),
      typeof(bool),
      typeof(EvaluateCheckParametersView),
      new PropertyMetadata(false));

    public static readonly DependencyProperty IsPositiveOnlyProperty = DependencyProperty.Register(
      nameof(IsPositiveOnly),
      typeof(bool),
      typeof(EvaluateCheckParametersView),
      new PropertyMetadata(false, OnIsPositiveOnly));

    public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register(
      nameof(Maximum),
      typeof(double),
      typeof(EvaluateCheckParametersView),
      new PropertyMetadata(double.MaxValue, OnMaximumChanged));

    public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register(
      nameof(Minimum),
      typeof(double),
      typeof(EvaluateCheckParametersView),
      new PropertyMetadata(double.MinValue, OnMinimumChanged));

    public static readonly DependencyProperty IntMaximumProperty = IntMaximumPropertyKey.DependencyProperty;

    public static readonly DependencyProperty IntMinimumProperty = IntMinimumPropertyKey.DependencyProperty;

    /// <summary>
    /// Turns the built-in rules in GetErrors and HasErrors on or off; binding errors on the control
    /// are reported either way.
    /// </summary>
    public static readonly DependencyProperty UseDefaultValidationProperty = DependencyProperty.Register(
      nameof(UseDefaultValidation),
      typeof(bool),
      typeof(EvaluateCheckParametersView),
      new PropertyMetadata(true));

    /// <summary>
    /// Kept equal to HasErrors by OnPropertyChanged through SetValue; its CLR setter throws
    /// NotSupportedException.
    /// </summary>
    public static readonly DependencyProperty HasValidationErrorsProperty = DependencyProperty.Register(
      nameof(HasValidationErrors),
      typeof(bool),
      typeof(EvaluateCheckParametersView),
      new PropertyMetadata(false));

    public static readonly DependencyProperty DoubleValueProperty = DependencyProperty.Register(
      nameof(DoubleValue),
      typeof(double),
      typeof(EvaluateCheckParametersView),
      new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.Journal));

    public static readonly DependencyProperty DoubleLowerValueProperty = DependencyProperty.Register(
      nameof(DoubleLowerValue),
      typeof(double),
      typeof(EvaluateCheckParametersView),
      new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.Journal, OnLowerValueChanged));

    public static readonly DependencyProperty DoubleUpperValueProperty = DependencyProperty.Register(
      nameof(DoubleUpperValue),
      typeof(double),
      typeof(EvaluateCheckParametersView),
      new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.Journal));

    public static readonly DependencyProperty IntValueProperty = DependencyProperty.Register(
      nameof(IntValue),
      typeof(int),
      typeof(EvaluateCheckParametersView),
      new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.Journal));

    public static readonly DependencyProperty IntLowerValueProperty = DependencyProperty.Register(
      nameof(IntLowerValue),
      typeof(int),
      typeof(EvaluateCheckParametersView),
      new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.Journal, OnLowerValueChanged));

    public static readonly DependencyProperty IntUpperValueProperty = DependencyProperty.Register(
      nameof(IntUpperValue),
      typeof(int),
      typeof(EvaluateCheckParametersView),
      new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.Journal));

    /// <summary>
    /// The default list is the value held in ReviewerRulesUtilities.DefaultEvaluateCheckParameters.
    /// </summary>
    public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
      nameof(ItemsSource),
      typeof(IEnumerable),
      typeof(EvaluateCheckParametersView),
      new PropertyMetadata(ReviewerRulesUtilities.DefaultEvaluateCheckParameters));

    /// <summary>
    /// Registered with the same callback as SelectedItemKeyProperty; the callback tells the two
    /// apart by e.Property.
    /// </summary>
    public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
      nameof(SelectedItem),
      typeof(object),
      typeof(EvaluateCheckParametersView),
      new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Journal, OnSelectedItemChanged));

    public static readonly DependencyProperty SelectedItemKeyProperty = DependencyProperty.Register(
      nameof(SelectedItemKey),
      typeof(object),
      typeof(EvaluateCheckParametersView),
      new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Journal, OnSelectedItemChanged));

    public static readonly DependencyProperty EnableItemSelectionProperty = DependencyProperty.Register(
      nameof(EnableItemSelection),
      typeof(bool),
      typeof(EvaluateCheckParametersView),
      new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.Journal));
    #endregion Private methods

    #region Constructor
    public EvaluateCheckParametersView() => InitializeComponent();
    #endregion

    public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

    #region Properties
    public bool IsInteger
    {
      get => (bool)GetValue(IsIntegerProperty);
      set => SetValue(IsIntegerProperty, value);
    }

    public bool IsPositiveOnly
    {
      get => (bool)GetValue(IsPositiveOnlyProperty);
      set => SetValue(IsPositiveOnlyProperty, value);
    }

    public double Maximum
    {
      get => (double)GetValue(MaximumProperty);
      set => SetValue(MaximumProperty, value);
    }

    public double Minimum
    {
      get => (double)GetValue(MinimumProperty);
      set => SetValue(MinimumProperty, value);
    }

    public int IntMaximum
    {
      get => (int)GetValue(IntMaximumProperty);
      private set => SetValue(IntMaximumPropertyKey, value);
    }

    public int IntMinimum
    {
      get => (int)GetValue(IntMinimumProperty);
      private set => SetValue(IntMinimumPropertyKey, value);
    }

    public bool UseDefaultValidation
    {
      get => (bool)GetValue(UseDefaultValidationProperty);
      set => SetValue(UseDefaultValidationProperty, value);
    }

    public bool HasValidationErrors
    {
      get => (bool)GetValue(HasValidationErrorsProperty);
      set => throw new NotSupportedException();
    }

    public double DoubleValue
    {
      get => (double)GetValue(DoubleValueProperty);
      set => SetValue(DoubleValueProperty, value);
    }

    public double DoubleLowerValue
    {
      get => (double)GetValue(DoubleLowerValueProperty);
      set => SetValue(DoubleLowerValueProperty, value);
    }

    public double DoubleUpperValue
    {
      get => (double)GetValue(DoubleUpperValueProperty);
      set => SetValue(DoubleUpperValueProperty, value);
    }

    public int IntValue
    {
      get => (int)GetValue(IntValueProperty);
      set => SetValue(IntValueProperty, value);
    }

    public int IntLowerValue
    {
      get => (int)GetValue(IntLowerValueProperty);
      set => SetValue(IntLowerValueProperty, value);
    }

    public int IntUpperValue
    {
      get => (int)GetValue(IntUpperValueProperty);
      set => SetValue(IntUpperValueProperty, value);
    }

    public IEnumerable ItemsSource
    {
      get => (IEnumerable)GetValue(ItemsSourceProperty);
      set => SetValue(ItemsSourceProperty, value);
    }

    public object SelectedItem
    {
      get => GetValue(SelectedItemProperty);
      set => SetValue(SelectedItemProperty, value);
    }

    public object SelectedItemKey
    {
      get => GetValue(SelectedItemKeyProperty);
      set => SetValue(SelectedItemKeyProperty, value);
    }

    public bool EnableItemSelection
    {
      get => (bool)GetValue(EnableItemSelectionProperty);
      set => SetValue(EnableItemSelectionProperty, value);
    }

    #endregion

    #region Public methods
    /// <summary>
    /// Template children only exist once the template is applied, so part visibility is set here as
    /// well as on selection change.
    /// </summary>
    public override void OnApplyTemplate()
    {
      base.OnApplyTemplate();
      UpdateVisibility();
    }

    protected override void OnTemplateChanged(ControlTemplate oldTemplate, ControlTemplate newTemplate)
    {
      base.OnTemplateChanged(oldTemplate, newTemplate);
      UpdateVisibility();
    }

    /// <summary>
    /// After any property change, HasErrors is recomputed and, when it differs, stored and
    /// announced for all six value properties. HasValidationErrors itself is excluded, because its
    /// SetValue calls this method again.
    /// </summary>
    protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
    {
      base.OnPropertyChanged(e);
      if (e.Property != HasValidationErrorsProperty && HasValidationErrors != HasErrors)
      {
        SetValue(HasValidationErrorsProperty, HasErrors);
        ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(DoubleValueProperty.Name));
        ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(DoubleUpperValueProperty.Name));
        ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(DoubleLowerValueProperty.Name));
        ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(IntValueProperty.Name));
        ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(IntUpperValueProperty.Name));
        ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(IntLowerValueProperty.Name));
      }
    }

    /// <summary>
    /// Returns the errors for one property: binding errors on this control whose target property
    /// has that name, then the built-in rule messages, or null when there are none. Example:
    /// integer range mode with IsPositiveOnly, lower 5 and upper 0 gives two messages for
    /// IntUpperValue, the upper-bound one and the zero one.
    /// </summary>
    public IEnumerable GetErrors(string propertyName)
    {
      // When Validation reports no error, an empty array stands in, so the loop simply adds
      // nothing.
      ValidationError[] validationErrors = (Validation.GetHasError(this)
          ? Validation.GetErrors(this)
          ?.ToArray()
          : null)
        ?? Array.Empty<ValidationError>();
      List<object> errorContents = new List<object>();
      foreach (ValidationError item in validationErrors)
      {
        // Only single and multi binding expressions are matched; any other binding type is not
        // reported under a property name.
        if (item.BindingInError is BindingExpression bindingExpression && bindingExpression.TargetProperty?.Name == propertyName)
        {
          errorContents.Add(item.ErrorContent);
        }
        else if (item.BindingInError is MultiBindingExpression multiBindingExpression && multiBindingExpression.TargetProperty?.Name == propertyName)
        {
          errorContents.Add(item.ErrorContent);
        }
      }
      if (UseDefaultValidation)
      {
        // Cases match the value property names; any other name gets only binding errors. Positive
        // means strictly greater than zero, and the upper bound must be strictly above the lower.
        switch (propertyName)
        {
          case "IntValue":
            if (IsSingle() && IsInteger && IsPositiveOnly && IntValue <= 0)
            {
              errorContents.Add(ReviewerRulesRes.EvaluateCheckParametersView_ZeroErrorTooltip);
            }
            break;
          case "IntLowerValue":
            if (!IsSingle() && IsInteger && IsPositiveOnly && IntLowerValue <= 0)
            {
              errorContents.Add(ReviewerRulesRes.EvaluateCheckParametersView_ZeroErrorTooltip);
            }
            break;
          case "IntUpperValue":
            if (!IsSingle() && IsInteger && IntUpperValue <= IntLowerValue)
            {
              errorContents.Add(ReviewerRulesRes.EvaluateCheckParametersView_UpperErrorTooltip);
            }
            if (!IsSingle() && IsInteger && IsPositiveOnly && IntUpperValue <= 0)
            {
              errorContents.Add(ReviewerRulesRes.EvaluateCheckParametersView_ZeroErrorTooltip);
            }
            break;
          case "DoubleValue":
            if (IsSingle() && !IsInteger && IsPositiveOnly && DoubleValue <= 0.0)
            {
              errorContents.Add(ReviewerRulesRes.EvaluateCheckParametersView_ZeroErrorTooltip);
            }
            break;
          case "DoubleLowerValue":
            if (!IsSingle() && !IsInteger && IsPositiveOnly && DoubleLowerValue <= 0.0)
            {
              errorContents.Add(ReviewerRulesRes.EvaluateCheckParametersView_ZeroErrorTooltip);
            }
            break;
          case "DoubleUpperValue":
            if (!IsSingle() && !IsInteger && DoubleUpperValue <= DoubleLowerValue)
            {
              errorContents.Add(ReviewerRulesRes.EvaluateCheckParametersView_UpperErrorTooltip);
            }
            if (!IsSingle() && !IsInteger && IsPositiveOnly && DoubleUpperValue <= 0.0)
            {
              errorContents.Add(ReviewerRulesRes.EvaluateCheckParametersView_ZeroErrorTooltip);
            }
            break;
        }
      }
      if (errorContents.Count == 0)
      {
        return null;
      }
      return errorContents;
    }

    /// <summary>
    /// Applies the same rules as GetErrors across all value properties at once, or'd with any
    /// Validation error on the control. When nothing is selected, IsSingle is true, so only the
    /// single-value rules can fail. Example: single double mode, positive only, DoubleValue 0 gives
    /// true.
    /// </summary>
    public bool HasErrors
    {
      get
      {
        bool hasErrors = UseDefaultValidation;
        if (hasErrors)
        {
          bool isSingle = IsSingle();
          bool isInteger = IsInteger;
          bool isPositiveOnly = IsPositiveOnly;
          // Each of the four branches pairs one mode (single or range) with one type (int or
          // double), so only the values visible in the current mode are checked.
          hasErrors = ((isSingle && isInteger && isPositiveOnly && IntValue <= 0) || (isSingle && !isInteger && isPositiveOnly && DoubleValue <= 0.0) || (!isSingle && isInteger && ((isPositiveOnly && (IntLowerValue <= 0 || IntUpperValue <= 0)) || IntUpperValue <= IntLowerValue)) || (!isSingle && !isInteger && ((isPositiveOnly && (DoubleLowerValue <= 0.0 || DoubleUpperValue <= 0.0)) || DoubleUpperValue <= DoubleLowerValue))) ? true : false;
        }
        return hasErrors
          || (
            Validation.GetHasError(this)
            && Validation.GetErrors(this)?.Count > 0
          );
      }
    }
    #endregion
    #region Private methods
    /// <summary>
    /// Shows either the range parts or the single part, following IsSingleValue, and hides the main
    /// container when no view model is selected. Parts absent from the template are ignored.
    /// </summary>
    private void UpdateVisibility()
    {
      if (SelectedItem is EvaluateCheckParameterViewModel item)
      {
        bool isSingle = item.IsSingleValue;
        foreach (string name in rangesItems)
        {
          if (GetTemplateChild(name) is UIElement element)
          {
            element.Visibility = isSingle ? Visibility.Collapsed : Visibility.Visible;
          }
        }
        foreach (string name in singleItems)
        {
          if (GetTemplateChild(name) is UIElement element)
          {
            element.Visibility = isSingle ? Visibility.Visible : Visibility.Collapsed;
          }
        }
        if (GetTemplateChild(PART_MainGrid) is UIElement mainContainer)
        {
          mainContainer.Visibility = Visibility.Visible;
        }
      }
      else if (GetTemplateChild(PART_MainGrid) is UIElement container)
      {
        container.Visibility = Visibility.Collapsed;
      }
    }

    /// <summary>
    /// With no selected view model this defaults to true, which matches single mode in HasErrors
    /// and GetErrors.
    /// </summary>
    private bool IsSingle() => (SelectedItem as EvaluateCheckParameterViewModel)?.IsSingleValue ?? true;

    /// <summary>
    /// Rejects typed text for the double editor. Multi-character input must parse as a double (so
    /// "1e5" passes), and a single character must be a digit, '.' or '-', so a lone 'e' or '+' is
    /// blocked. Empty text passes.
    /// </summary>
    private void DoubleEditBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
    {
      if ((e.Text.Length > 1 && !double.TryParse(e.Text, NumberStyles.Float, null, out _)) || (char.TryParse(e.Text, out char val) && !char.IsAsciiDigit(val) && val is not '.' and not '-'))
      {
        e.Handled = true;
      }
    }

    /// <summary>
    /// Integer version of the same filter. Multi-character text must parse as an int, and single
    /// characters are limited to digits and '-', so "1.5" and '.' are blocked.
    /// </summary>
    private void Int32EditBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
    {
      if ((e.Text.Length > 1 && !int.TryParse(e.Text, NumberStyles.Integer, null, out _)) || (char.TryParse(e.Text, out char val) && !char.IsAsciiDigit(val) && val != '-'))
      {
        e.Handled = true;
      }
    }

    /// <summary>
    /// Handles value changes from either editor type by assigning its current Value back through
    /// the Value setter.
    /// </summary>
    private void EditBox_ValueChanged(object sender, EventArgs e)
    {
      if (sender is DoubleEditBox dbl)
      {
        dbl.Value = dbl.Value;
      }
      else if (sender is Int32EditBox int32)
      {
        int32.Value = int32.Value;
      }
    }
    #endregion
  }
}
