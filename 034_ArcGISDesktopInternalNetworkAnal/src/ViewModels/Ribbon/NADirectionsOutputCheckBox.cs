/*
 * A ribbon check box that mirrors and edits the analysis's output-directions flag. It subscribes
 * to the analysis context lazily on its first update. After that it refreshes its enabled and
 * checked state from the flag whenever the generic properties change. Dispose unsubscribes only if
 * that subscription was made. A click turns the check state back into a flag and sends it to the
 * solver properties only when it differs from the current flag.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon;

internal sealed class NADirectionsOutputCheckBox : CheckBox, IDisposable
{
	private bool _disposed;
	private bool _initialized;

	private NADirectionsOutputCheckBox()
	{
	}

	~NADirectionsOutputCheckBox()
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
			// No handler was attached if Initialize never ran, so there is nothing to remove.
			if (_initialized)
			{
				NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged -= AnalysisContext_PropertyChanged;
			}
		}
	}

	internal void Initialize()
	{
		// State is read before subscribing, so the box shows the current flag even if no change
		// event follows.
		RefreshProperties();
		NetworkAnalysisTransportationModule.AnalysisContext.PropertyChanged += AnalysisContext_PropertyChanged;
		_initialized = true;
	}

	private void RefreshProperties()
	{
		NAToggleItemStateFlag outputDirectionsToggleItemStateFlag = NetworkAnalysisTransportationModule.AnalysisContext.NAGenericProperties.OutputDirectionsToggleItemStateFlag;
		// The ReadOnly bit only controls Enabled, and the remaining bits pick the check state. For
		// example, On combined with ReadOnly gives a disabled, checked box, and any value other
		// than plain On or Off shows as indeterminate.
		bool enabled = (outputDirectionsToggleItemStateFlag & NAToggleItemStateFlag.ReadOnly) == 0;
		NAToggleItemStateFlag condition = outputDirectionsToggleItemStateFlag & ~NAToggleItemStateFlag.ReadOnly;
		bool? isChecked;
		switch (condition)
		{
		case NAToggleItemStateFlag.Off:
			isChecked = false;
			break;
		case NAToggleItemStateFlag.On:
			isChecked = true;
			break;
		default:
			isChecked = null;
			break;
		}
		base.Enabled = enabled;
		base.IsChecked = isChecked;
	}

	protected override void OnClick()
	{
		NAToggleItemStateFlag outputDirectionsToggleItemStateFlag = NetworkAnalysisTransportationModule.AnalysisContext.NAGenericProperties.OutputDirectionsToggleItemStateFlag;
		if ((outputDirectionsToggleItemStateFlag & NAToggleItemStateFlag.ReadOnly) != 0)
		{
			return;
		}
		NAToggleItemStateFlag nAToggleItemStateFlag = NAToggleItemStateFlag.Undefined;
		bool? isChecked = base.IsChecked;
		// Null (indeterminate) maps to Mixed, checked to On and unchecked to Off. Read-only flags
		// have already returned above, so comparing against the full flag sends a change only when
		// the state really differs.
		nAToggleItemStateFlag = (isChecked.HasValue ? (isChecked.GetValueOrDefault() ? NAToggleItemStateFlag.On : NAToggleItemStateFlag.Off) : NAToggleItemStateFlag.Mixed);
		base.Enabled = true;
		if (nAToggleItemStateFlag != outputDirectionsToggleItemStateFlag)
		{
			AnalysisContext.SetSolverPropertyNotify(NAPropertyType.OutputDirectionsToggleItemStateFlag, nAToggleItemStateFlag);
		}
	}

	protected override void OnUpdate()
	{
		// Initialization runs on the first update rather than in the constructor, and only once,
		// because Initialize sets _initialized.
		if (!_initialized)
		{
			Initialize();
		}
		base.OnUpdate();
	}

	private void AnalysisContext_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
	{
		// Events raised off the UI thread are re-dispatched synchronously to the application
		// dispatcher with the same arguments, so RefreshProperties runs on the UI thread. In test
		// mode the check is skipped and the handler continues on the current thread.
		if (!FrameworkApplication.TestMode && !Application.Current.Dispatcher.CheckAccess())
		{
			Application.Current.Dispatcher.Invoke(new Action<object, System.ComponentModel.PropertyChangedEventArgs>(AnalysisContext_PropertyChanged), DispatcherPriority.Normal, sender, e);
		}
		else if (e.PropertyName == "NAGenericProperties")
		{
			RefreshProperties();
		}
	}
}
