/*
 * Base for ribbon check boxes that show and set one property across the selected scale bars. The
 * constructor subscribes to element selection and element change events, and Dispose removes both
 * subscriptions. Those events, and each update until a first successful pass, call Initialize,
 * which has the subclass's QueryAsync refresh the checked state. Subclasses edit the CIM
 * definitions on click and then call the base click, whose ApplyAsync sends the selected scale
 * bars' CIM elements through an UpdateElementsOperation on the layout's operation manager.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
	internal abstract class ScaleBarCheckBox : CheckBox, IDisposable
	{

		#region Variables

		/// <summary>
		/// True only while QueryAsync runs; the base click returns without applying while it is
		/// set.
		/// </summary>
		protected bool _initializing;
		/// <summary>
		/// Set by the first Initialize that finds an active view with a selection; until then every
		/// OnUpdate retries.
		/// </summary>
		private bool _initialized;

		#endregion

		#region Constructors


		internal ScaleBarCheckBox()
		{
			ElementSelectionChangedEvent.Subscribe(OnElementSelectionChanged);
			ElementEvent.Subscribe(OnElementEvent);
		}

		#endregion

		#region Events 

		public void Dispose()
		{
			ElementSelectionChangedEvent.Unsubscribe(OnElementSelectionChanged);
			ElementEvent.Unsubscribe(OnElementEvent);
		}

		/// <summary>
		/// Handles updates happening via Ribbon.
		/// </summary>
		private void OnElementSelectionChanged(ElementSelectionChangedEventArgs args)
		{
			if (LayoutsModule.ActiveLayoutView == null || LayoutsModule.ActiveLayoutView.ElementSelectionCount == 0)
				return;

			if (0 >= LayoutsModule.ActiveLayoutView.ElementSelectionCount)
				return;

			Initialize();
		}

		/// <summary>
		/// Handles updates happening via Graphcis list and Element Properties pane.
		/// </summary>
		protected void OnElementEvent(ElementEventArgs args)
		{
			// A null argument gives a null hint and matches no case.
			switch (args?.Hint)
			{
				case ElementEventHint.PropertyChanged:
				case ElementEventHint.ElementAdded:
				case ElementEventHint.ElementRemoved:
					Initialize();
					break;
			}
		}

		#endregion

		internal void Initialize()
		{
			if (LayoutsModule.ActiveLayoutView == null)
				return;

			if (0 >= LayoutsModule.ActiveLayoutView.ElementSelectionCount)
				return;

			_initialized = true;
			_initializing = true;
			// QueryAsync is called synchronously, so the flag is cleared as soon as it returns.
			QueryAsync();
			_initializing = false;
		}

		protected abstract void QueryAsync();

		protected override void OnUpdate()
		{
			if (!_initialized)
				Initialize();
		}

		protected override async void OnClick()
		{
			if (_initializing)
				return;

			await ApplyAsync();
		}

		internal async Task ApplyAsync()
		{
			if (LayoutsModule.ActiveLayoutView == null || LayoutsModule.ActiveLayoutView.Layout == null)
				return;

			if (0 >= LayoutsModule.ActiveLayoutView.ElementSelectionCount)
				return;

			var elements = ElementUtil.SelectedElements;

			var selectedScaleBarElements = elements?.OfType<ScaleBar>();
			if (selectedScaleBarElements == null || !selectedScaleBarElements.Any())
				return;

			var layout = LayoutsModule.ActiveLayoutView.Layout;
			var view = LayoutsModule.ActiveLayoutView;
			var names = selectedScaleBarElements.Select(sb => sb.Name)?.ToArray();
			var cimElements = selectedScaleBarElements.Select(sb => sb.CIMElement)?.ToArray();
			await view.Layout.OperationManager.DoAsync(new UpdateElementsOperation(layout, names, cimElements, Resources.OperationUpdateScaleBars, false, true));
		}

		internal abstract void OnClickAsync();
	}
}
