/*
 * A ribbon spinner that shows and edits one nullable double solver property, described by a
 * numeric domain. The first OnUpdate calls Initialize, which loads the value and enabled state
 * through Refresh and subscribes to the analysis context's PropertyChanged. Dispose removes that
 * subscription only if Initialize ran. A matching property change reloads the control through
 * Refresh. A user edit reaches OnValueChanged, which writes to the solver only when the new value
 * differs from the stored one. InitValue raises _ignoreApply around its assignment, so values
 * loaded from the solver return early in OnValueChanged instead of being written back.
 */
using System;
using System.Collections.Immutable;
using System.ComponentModel;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Windows;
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
  #region DoubleValueSpinnerViewModelBase

  internal abstract class DoubleValueSpinnerViewModelBase :
      Spinner,
      IDisposable
  {
    #region IDisposable

    /// <summary>
    /// Unsubscribes from the module-wide context event if the object is collected without an
    /// explicit Dispose call.
    /// </summary>
    ~DoubleValueSpinnerViewModelBase()
    {
      if (!_disposed)
      {
        Dispose();
      }
    }

    /// <summary>
    /// Safe to call repeatedly because _disposed is set first. The handler is removed only when
    /// Initialize had added it.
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
    /// Re-invokes itself synchronously on the UI dispatcher when called from another thread, unless
    /// running in test mode. It then refreshes only if the event names this domain's property.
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
        // For dynamic domains, the watched name is resolved from the context's current solve type
        // each time an event arrives.
        pnp = NASolveTypeConverter.SolveTypeToPropChangedName(NetworkAnalysisTransportationModule.AnalysisContext.SolveType);
      }
      if (pnci == pnp)
        Refresh();
    }

    protected bool _initialized;

    #endregion

    #region Construction

    protected DoubleValueSpinnerViewModelBase(Utility.NANumericPropertyValueDomain<double> domain)
    {
      this.Domain = domain;
    }

    #endregion

    #region Base Class Ext

    protected bool _ignoreApply;

    protected bool _enabled;

    /// <summary>
    /// Enabled comes from _enabled, which is cached by Refresh, rather than being recomputed on
    /// every update.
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

      // A cleared spinner on a non-nullable domain falls back to the stored value, or to MinValue
      // when nothing is stored. For example, if the user clears the box while the solver holds 5,
      // InitValue shows 5 again, cmp becomes 0, and nothing is written.
      if (value == null && Domain.IsNullable == false)
      {
        if (cv != null)
        {
          value = cv;
        }
        else
        {
          value = Domain.MinValue;
        }
        InitValue(value);
      }

      // This returns only when the substitute chosen above is itself still null.
      if (value == null && Domain.IsNullable == false)
        return;

      // When either side is null the two values count as different: a null value gives 1 and a
      // non-null value against a null stored value gives -1, so both cases write.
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
        AnalysisContext.SetSolverPropertyNotify(Domain.PropertyType, value);
      }
      base.OnValueChanged(value);
    }

    #endregion

    #region Properties

    // Readonly after constructor.
    private Utility.NANumericPropertyValueDomain<double> Domain { get; set; }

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
    /// Null when the solver holds no value or when applying the domain through the converter yields
    /// null. Otherwise it is the domain-adjusted stored value.
    /// </summary>
    internal double? PropertyValue
    {
      get
      {
        double? result;
        result = null;
        double? npv = Utility.NAStructHelper.NullableDoublePropertyValue(Domain.PropertyType);
        if (npv != null)
        {
          npv = Utility.Converters.NANumericPropertyValueDomainConverter<double>.ApplyDomain(this.Domain, npv.Value);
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
