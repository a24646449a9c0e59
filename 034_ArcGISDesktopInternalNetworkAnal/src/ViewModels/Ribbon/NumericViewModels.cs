/*
 * Ribbon view models that bind one numeric solver property, described by a numeric domain, either
 * to an edit box for any INumber type or to an integer spinner. Both subscribe on their first
 * OnUpdate and reload when a PropertyChanged name matches the domain's name, or for dynamic
 * domains the name tied to the current solve type. Dispose removes the subscription. The edit box
 * commits on Enter or on focus loss. It parses the text with the domain converter, rewrites it in
 * the converter's described form, and writes to the solver only when the value differs. The
 * spinner's control values are doubles while its stored property is an int.
 */
using System;
using System.Collections.Immutable;
using System.ComponentModel;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
  #region NumericValueEditBoxViewModelBase

  internal abstract class NumericValueEditBoxViewModelBase<T> :
      EditBox,
      IDisposable
      where T : struct, INumber<T>
  {
    #region IDisposable

    ~NumericValueEditBoxViewModelBase()
    {
      if (!_disposed)
      {
        Dispose();
      }
    }

    /// <summary>
    /// Safe to call repeatedly; the handler is removed only when Initialize had added it.
    /// </summary>
    public void Dispose()
    {
      if (!_disposed)
      {
        _disposed = true;
        if (_initialized)
        {
          NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged -= AnalysisContext_PropertyChanged;
        }
      }
    }

    private bool _disposed;

    #endregion

    #region Initialization

    internal void Initialize()
    {
      Refresh();

      NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged += AnalysisContext_PropertyChanged;

      _initialized = true;
    }

    /// <summary>
    /// Marshals to the UI dispatcher unless in test mode, then refreshes only for this domain's
    /// property name.
    /// </summary>
    private void AnalysisContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Ensure we are in the proper thread state.
      if (!FrameworkApplication.TestMode && !Application.Current.Dispatcher.CheckAccess())
      {
        Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action<object, PropertyChangedEventArgs>(AnalysisContext_PropertyChanged), sender, e);
        return;
      }

      // Handle change.
      string pnci = e.PropertyName;
      string pnp = Domain.PropertyChangedName;
      if (Domain.IsDynamicPropertyChangedName)
      {
        pnp = NASolveTypeConverter.SolveTypeToPropChangedName(NetworkAnalysisTransportationModule.AnalysisContext.SolveType);
      }
      if (pnci == pnp)
        Refresh();
    }

    private bool _initialized;

    #endregion

    #region Construction

    protected NumericValueEditBoxViewModelBase(Utility.NANumericPropertyValueDomain<T> domain)
    {
      this.Domain = domain;
    }

    #endregion

    #region Base Class Ext

    /// <summary>
    /// Last committed or described text. Refresh sets it to null, and OnEnter never compares
    /// against null because it normalizes text to non-null, so the first commit after a refresh is
    /// always evaluated.
    /// </summary>
    private string _previousTextValue;

    protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
    {
      base.OnLostKeyboardFocus(e);
      // Losing focus commits the text exactly as pressing Enter does.
      OnEnter();
    }

    protected override void OnEnter()
    {
      string txt = this.Text;
      // Null text is treated as empty, so the comparison and the parser both see the same value.
      if (string.IsNullOrEmpty(txt))
      {
        txt = string.Empty;
      }
      if (txt == _previousTextValue)
        return;

      var nvOld = this.NumericPropertyValue;
      bool changed = false;
      // Both null means unchanged, exactly one null means changed, and two values are compared.
      // For example, stored 10 and typed 12 give changed = true. If parsing fails, nvNew falls
      // back to the stored value, so the text reverts and nothing is written.
      if (NANumericPropertyValueDomainConverter<T>.TryParse(this.Domain, txt, out var nvNew))
      {
        if (nvNew.HasValue == nvOld.HasValue)
        {
          if (nvNew.HasValue)
          {
            changed = nvNew.Value.CompareTo(nvOld.Value) != 0;
          }
        }
        else
        {
          changed = true;
        }
      }
      else
      {
        nvNew = nvOld;
      }

      // Update UI
      txt = NANumericPropertyValueDomainConverter<T>.Describe(Domain, nvNew);
      // Remembers the normalized text, so a second Enter with no edit returns early.
      _previousTextValue = txt;
      if (this.Text != txt)
      {
        this.Text = txt;
      }

      // Update Datasets
      if (changed)
      {
        AnalysisContext.SetSolverPropertyNotify(this.Domain.PropertyType, nvNew);
      }
    }

    protected override void OnUpdate()
    {
      if (!_initialized)
        this.Initialize();
      // Unlike the spinner, the edit box recomputes its enabled state on every update instead of
      // caching it.
      this.Enabled = Utility.NAStructHelper.CanEditValue(Domain);
      base.OnUpdate();
    }

    #endregion

    #region Properties

    // Readonly after constructor.
    private Utility.NANumericPropertyValueDomain<T> Domain { get; set; }

    private void Refresh()
    {
      this.Enabled = Utility.NAStructHelper.CanEditValue(Domain);
      var txt = NANumericPropertyValueDomainConverter<T>.Describe(Domain, this.NumericPropertyValue);
      if (string.IsNullOrEmpty(txt))
      {
        txt = string.Empty;
      }
      _previousTextValue = null;
      this.Text = txt;
    }

    /// <summary>
    /// Reads the stored value only when T is int or double; any other T yields null. The
    /// (T)(object) casts succeed because the typeof checks guarantee the boxed type. The result is
    /// then adjusted by the domain.
    /// </summary>
    internal T? NumericPropertyValue
    {
      get
      {
        T? result;
        result = null;
        if (typeof(T) == typeof(int))
        {
          int? npv = Utility.NAStructHelper.NullableIntPropertyValue(Domain.PropertyType);
          if (npv != null)
            result = (T)(object)npv.Value;
        }
        else if (typeof(T) == typeof(double))
        {
          double? npv = Utility.NAStructHelper.NullableDoublePropertyValue(Domain.PropertyType);
          if (npv != null)
            result = (T)(object)npv.Value;
        }
        if (result != null)
        {
          result = NANumericPropertyValueDomainConverter<T>.ApplyDomain(Domain, result.Value);
        }
        return result;
      }
    }

    #endregion
  }

  #endregion

  #region IntegralValueSpinnerViewModelBase

  /// <summary>
  /// A spinner whose control values are doubles but whose solver property is read as an int and
  /// checked against an int domain.
  /// </summary>
  internal abstract class IntegralValueSpinnerViewModelBase :
      Spinner,
      IDisposable
  {
    #region IDisposable

    /// <summary>
    /// Unsubscribes from the context event if the object is collected without an explicit Dispose
    /// call.
    /// </summary>
    ~IntegralValueSpinnerViewModelBase()
    {
      if (!_disposed)
      {
        Dispose();
      }
    }

    public void Dispose()
    {
      if (!_disposed)
      {
        _disposed = true;
        if (_initialized)
        {
          NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged -= AnalysisContext_PropertyChanged;
        }
      }
    }

    protected bool _disposed;

    #endregion

    #region Initialization

    internal void Initialize()
    {
      Refresh();

      NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged += AnalysisContext_PropertyChanged;

      _initialized = true;
    }

    /// <summary>
    /// Same thread marshalling and name matching as the edit box; a match reloads the value and
    /// enabled state.
    /// </summary>
    private void AnalysisContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Ensure we are in the proper thread state.
      if (!FrameworkApplication.TestMode && !Application.Current.Dispatcher.CheckAccess())
      {
        Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action<object, PropertyChangedEventArgs>(AnalysisContext_PropertyChanged), sender, e);
        return;
      }

      // Handle change.
      string pnci = e.PropertyName;
      string pnp = Domain.PropertyChangedName;
      if (Domain.IsDynamicPropertyChangedName)
      {
        pnp = NASolveTypeConverter.SolveTypeToPropChangedName(NetworkAnalysisTransportationModule.AnalysisContext.SolveType);
      }
      if (pnci == pnp)
        Refresh();
    }

    protected bool _initialized;

    #endregion

    #region Construction

    protected IntegralValueSpinnerViewModelBase(Utility.NANumericPropertyValueDomain<int> domain)
    {
      this.Domain = domain;
    }

    #endregion

    #region Base Class Ext

    protected bool _ignoreApply;

    protected bool _enabled;

    /// <summary>
    /// Enabled is taken from _enabled, which Refresh caches.
    /// </summary>
    protected override void OnUpdate()
    {
      if (!_initialized)
        this.Initialize();
      this.Enabled = _enabled;
      base.OnUpdate();
    }

    // Allow force minvalue/null/clamp on datasource change.
    protected override void OnValueChanged(double? value)
    {
      if (_ignoreApply)
        return;
      var cv = this.PropertyValue;

      // A cleared spinner on a non-nullable domain falls back to the stored int, or to the int
      // MinValue widened to double, and InitValue shows it without writing.
      if (value == null && Domain.IsNullable == false)
      {
        if (cv != null)
        {
          value = cv;
        }
        else
        {
          value = Domain.MinValue; // NOTICE: can not be null, so better to use MinValue
        }
        InitValue(value);
      }

      if (value == null && Domain.IsNullable == false)
        return;

      // Compares the spinner's double against the stored int widened to double. For example, a
      // spinner at 3.0 with 3 stored gives cmp 0 and no write.
      int cmp;
      if (value != null && cv != null)
      {
        cmp = value.Value.CompareTo(cv.Value);
      }
      else
      {
        cmp = value == null ? 1 : -1;
      }
      if (cmp != 0)
      {
        // The new value is passed to the solver as a double?.
        AnalysisContext.SetSolverPropertyNotify(Domain.PropertyType, value);
      }
      base.OnValueChanged(value);
    }

    #endregion

    #region Properties

    private Utility.NANumericPropertyValueDomain<int> Domain { get; set; } // WARNING: READONLY after constructor.

    /// <summary>
    /// Assigns Value with _ignoreApply raised, so OnValueChanged returns immediately for this
    /// assignment.
    /// </summary>
    internal void InitValue(double? value)
    {
      _ignoreApply = true;
      this.Value = value;
      _ignoreApply = false;
    }

    private void Refresh()
    {
      _enabled = Utility.NAStructHelper.CanEditValue(Domain);
      InitValue(this.PropertyValue);
    }

    /// <summary>
    /// Reads the nullable int, applies the domain, then widens it to double for the control. It
    /// returns null when the solver holds no value or the domain yields null.
    /// </summary>
    internal double? PropertyValue
    {
      get
      {
        double? result;
        result = null;
        int? npv = Utility.NAStructHelper.NullableIntPropertyValue(Domain.PropertyType);
        if (npv != null)
        {
          npv = Utility.Converters.NANumericPropertyValueDomainConverter<int>.ApplyDomain(this.Domain, npv.Value);
          if (npv != null)
          {
            result = npv.Value;
          }
        }
        return result;
      }
    }

    #endregion
  }

  #endregion
}
