/*
 * A view model for a dock pane panel that edits meter reference guide elements on a layout. Create
 * fills the four product specification choices and selects the first. Query loads the selected
 * elements' map frame, specification, line symbol and line color into the backing fields, raising
 * change notifications as it goes. Most setters write one named value and commit it under the
 * meter reference guides operation caption. The color setter instead applies a color style to the
 * elements directly. Property setters start their async work without awaiting it.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Layouts.Events;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Topographic.LocalResources;
using ServiceContracts;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
	internal class MeterReferenceGuidePanelVM : TopoSurroundPanelVM
	{
		/// <summary>
		/// The order of these items matters, because Create selects index 0 as the default, which
		/// is TLM.
		/// </summary>
		private ObservableCollection<MeterReferenceTypeItem> _typeItems = new ObservableCollection<MeterReferenceTypeItem>();

		/// <summary>
		/// Set only while Query loads fields. SetMapFrameNameAsync checks it and skips writing and
		/// committing during that time.
		/// </summary>
		private bool _querying;
		private string _mapFrameName;
		private MeterReferenceTypeItem _typeItem;
		private CIMColor _selectedColor;
		private CIMSymbolReference _lineSymbol;
		private CIMSymbolReference _textSymbol;

		internal override void Create()
		{
			base.Create();

			_typeItems.Add(new MeterReferenceTypeItem(MapProductSpecType.TLM));
			_typeItems.Add(new MeterReferenceTypeItem(MapProductSpecType.ICM));
			_typeItems.Add(new MeterReferenceTypeItem(MapProductSpecType.JointOperationGraphics));
			_typeItems.Add(new MeterReferenceTypeItem(MapProductSpecType.USTOPO));

			NotifyPropertyChanged(() => TypeItems);

			// Assigned to the field rather than the property, so choosing the default does not
			// write or commit anything.
			_typeItem = _typeItems[0];

			NotifyPropertyChanged(() => TypeItem);
		}

		internal override void Dispose()
		{
			if (LineSymbolCmd != null)
			{
				LineSymbolCmd.Disconnect();
				LineSymbolCmd = null;
			}

			base.Dispose();
		}

		internal override string Caption
		{
			get
			{
				return Resources.MeterReferenceGuide;
			}
		}

		internal override async Task Query()
		{
			// With no elements, nothing is loaded and base.Query is not reached.
			if (_elements == null || _elements.Length < 1)
				return;

			_querying = true;

			_mapFrameName = InitialValue("MapFrame", string.Empty);
			NotifyPropertyChanged(() => MapFrameName);

			var specType = InitialValue("ProductSpecification", MapProductSpecType.TLM);
			// FirstOrDefault yields null if the stored specification is none of the four listed
			// types, and TypeToolTip then returns an empty string.
			_typeItem = _typeItems.Where(item => item.ProductSpecification == specType).FirstOrDefault();
			NotifyPropertyChanged(() => TypeItem);

			_lineSymbol = InitialValue("LineSymbol", default(CIMSymbolReference));
			NotifyPropertyChanged(() => LineSymbol);
			NotifyPropertyChanged(() => LineSymbolCmd);

			// This second read compares line symbols only by their color. The swatch color can
			// then come from elements whose symbols differ but whose colors match.
			var lineTestSymbol = InitialValue("LineSymbol", default(CIMSymbolReference), (x, y) => 
			{
				return CIMColor.AreEqual(SymbolUtil.GetColor(x?.Symbol, false), SymbolUtil.GetColor(y?.Symbol, false));
			});

			_selectedColor = SymbolUtil.GetColor(lineTestSymbol?.Symbol, false);
			NotifyPropertyChanged(() => SelectedColor);

			// Cleared before base.Query runs, so anything the base class triggers writes normally.
			_querying = false;

			await base.Query();
		}

		public override string MapFrameName
		{
			get
			{
				return _mapFrameName;
			}
			set
			{
				if (SetProperty(ref _mapFrameName, value, () => MapFrameName))
				{
					// Not awaited: the setter returns before the commit finishes.
					SetMapFrameNameAsync(value);
				}
			}
		}

		internal override async Task SetMapFrameNameAsync(string name)
		{
			if (_querying)
				return;

			WriteValue("MapFrame", name);
			await CommitAsync(Resources.OperationUpdateMeterReferenceGuides, false);
		}

		public ObservableCollection<MeterReferenceTypeItem> TypeItems => _typeItems;

		public MeterReferenceTypeItem TypeItem
		{
			get
			{
				return _typeItem;
			}
			set
			{
				SetProductSpecificationAsync(value);
			}
		}

		internal Task SetProductSpecificationAsync(MeterReferenceTypeItem value)
		{
			// A null or unlicensed item is ignored: the field stays unchanged, no write happens,
			// and a completed task is returned.
			if (value != null && value.IsLicensed && SetProperty(ref _typeItem, value, () => TypeItem))
			{
				WriteValue("ProductSpecification", value.ProductSpecification);
				NotifyPropertyChanged(() => TypeToolTip);
				return CommitAsync(Resources.OperationUpdateMeterReferenceGuides, false);
			}

			return Task.FromResult(0);
		}

		public CIMColor SelectedColor
		{
			get
			{
				return _selectedColor;
			}
			set
			{
				SetColorAsync(value);
			}
		}

		internal async Task SetColorAsync(CIMColor value)
		{
			// Computed before SetProperty overwrites _selectedColor. AreEqual compares content, so
			// a new but equal color object updates the field without restyling the elements.
			var changed = !CIMColor.AreEqual(_selectedColor, value);

			if (SetProperty(ref _selectedColor, value, () => SelectedColor) && changed)
			{
				// The color goes to every element as XML for all substyles, with "color" passed as
				// the attribute to apply.
				await Element.ApplyStyleAsync(_view, _elements, value.ToXml(), ServiceContracts.SubStyle.All, false, "color");
			}
		}

		public CIMSymbolReference LineSymbol
		{
			get
			{
				return _lineSymbol;
			}
			set
			{
				SetLineSymbolAsync(value);
			}
		}

		internal async Task SetLineSymbolAsync(CIMSymbolReference value)
		{
			if (SetProperty(ref _lineSymbol, value, () => LineSymbol))
			{
				WriteValue("LineSymbol", value);

				await CommitAsync(Resources.OperationUpdateMeterReferenceGuides, false);
			}
		}

		public CIMSymbolReference TextSymbol
		{
			get
			{
				return _textSymbol;
			}
			set
			{
				SetTextSymbolAsync(value);
			}
		}

		internal async Task SetTextSymbolAsync(CIMSymbolReference value)
		{
			if (SetProperty(ref _textSymbol, value, () => TextSymbol))
			{
				WriteValue("TextSymbol", value);

				await CommitAsync(Resources.OperationUpdateMeterReferenceGuides, false);
			}
		}

		public string TypeToolTip
		{
			get
			{
				// With no type item selected, the tooltip falls through to an empty string.
				if (_typeItem != null)
				{
					switch (_typeItem.ProductSpecification)
					{
						case MapProductSpecType.TLM:
							return Resources.TopographicMaps;
						case MapProductSpecType.ICM:
							return Resources.ImageCityMaps;
						case MapProductSpecType.JointOperationGraphics:
							return Resources.JointOperationGraphics;
						case MapProductSpecType.USTOPO:
							return TopographicRes.USTopographicMaps;
					}
				}

				return string.Empty;
			}
		}

		public bool IsLicensed
		{
			get
			{
				return LicenseUtil.IsTopographicLicensed();
			}
		}

		public RelayCommand LineSymbolCmd { get; private set; }

		internal void OnLineSymbol()
		{
			// Switches the element dock pane to its second main tab, if the pane exists, before
			// publishing the current line symbol for refresh.
			var dp = ElementDockPaneVM.GetElementDockPane();
			if (dp != null)
				dp.SelectedMainTab = dp.MainTabs[1];
			var symbol = LineSymbol;
			RefreshSymbolEvent.Publish(new RefreshSymbolEventArgs(symbol));
		}
	}
}
