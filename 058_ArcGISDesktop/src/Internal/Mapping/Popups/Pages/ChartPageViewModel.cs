/*
 * Edits one chart element of a popup. Initialize reads a CIMChartMediaInfo (or a new bar chart
 * when there is none) into chart-type flags, axis settings, color ramp, normalize field, title,
 * caption, alt text and a fields table, then marks the page clean. User edits mark the page dirty
 * through SetDirtyProperty or SetIsDirty. CommitInternal commits the text editors, and
 * UpdateCIMDefinition then builds a fresh chart info of the selected type, swaps it into the popup
 * data and keeps it as _data. Selection changes in the fields table keep SelectedFieldCount
 * current, and that count decides whether the maximum-axis command is enabled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Mapping.Popups.Pages
{
	internal class ChartPageViewModel : MediaPageViewModel
	{
		#region Variables
		/// <summary>
		/// Loaded once by the static constructor and shared by every instance; the page shows the
		/// image that matches its chart type.
		/// </summary>
		private static ImageSource _chartImage;
		private static ImageSource _barChartImage;
		private static ImageSource _columnChartImage;
		private static ImageSource _lineChartImage;
		private static ImageSource _pieChartImage;

		/// <summary>
		/// Chart-type flags. Initialize and UpdateCIMDefinition check them in the order bar,
		/// column, line, pie, so if more than one is set, the first in that order wins.
		/// </summary>
		protected bool _barChart = false;
		protected bool _lineChart = false;
		protected bool _pieChart = false;
		protected bool _columnChart = false;
		protected bool _showMaxAxisCheckBox = false;
		/// <summary>
		/// When true, UpdateCIMDefinition stores _maximumAxisValue; when false, it stores -1.
		/// </summary>
		protected bool _maintainMaxAxis = false;
		protected double _maximumAxisValue = 1.0;
		protected string _currentNormalizeField;

		private PopupFieldsTableControlViewModel _fieldsTableControlVM = new PopupFieldsTableControlViewModel(false);
		private ObservableCollection<CIMFieldDescription> _descriptions = new ObservableCollection<CIMFieldDescription>();

		/// <summary>
		/// A fixed ramp of ten colors, arranged from fields, used whenever a chart's stored ramp is
		/// not a CIMFixedColorRamp.
		/// </summary>
		private static CIMFixedColorRamp _defaultColorRamp = new CIMFixedColorRamp()
		{
			Arrangement = ArcGIS.Core.CIM.FixedColorRampArrangementType.FromFields,
			Colors = new CIMColor[]
			{
				new CIMRGBColor() { R = 193, G = 221, B = 235 },
				new CIMRGBColor() { R = 98, G = 160, B = 202 },
				new CIMRGBColor() { R = 201, G = 233, B = 173 },
				new CIMRGBColor() { R = 112, G = 188, B = 107 },
				new CIMRGBColor() { R = 252, G = 184, B = 183 },
				new CIMRGBColor() { R = 235, G = 94, B = 96 },
				new CIMRGBColor() { R = 254, G = 210, B = 154 },
				new CIMRGBColor() { R = 218, G = 201, B = 226 },
				new CIMRGBColor() { R = 150, G = 119, B = 184 },
				new CIMRGBColor() { R = 98, G = 160, B = 202 }
			}
		};

		private ColorRampItem _currentColorRampItem = new ColorRampItem((CIMColorRamp)_defaultColorRamp, null);

		private RelayCommand _calculateMaximumAxisValueCmd;
		private int _selectedFieldCount;
		#endregion //Variables

		#region Ctor
		/// <summary>
		/// Each resource is read with an "as" cast, so a value that is not an ImageSource leaves
		/// its image null.
		/// </summary>
		static ChartPageViewModel()
		{
			_chartImage = Application.Current.Resources["PopupChart24"] as ImageSource;
			_barChartImage = Application.Current.Resources["PopupChartBar24"] as ImageSource;
			_columnChartImage = Application.Current.Resources["PopupChartColumn24"] as ImageSource;
			_lineChartImage = Application.Current.Resources["PopupChartLine24"] as ImageSource;
			_pieChartImage = Application.Current.Resources["PopupChartPie24"] as ImageSource;
		}

		public ChartPageViewModel(IPopupPageController pageController, IPopupPageEditor pageEditor)
			: base(pageController, pageEditor, PopupsDockPaneRes.ChartPageTitle, PopupsDockPaneRes.ChartPopupItem, _chartImage)
		{
		}

		#endregion // Ctor

		#region Properties

		public bool BarChart
		{
			get { return _barChart; }
			set
			{
				// Only a real change marks the page dirty and refreshes ShowMaxAxisCheckBox, which
				// is derived from the bar, line and column flags.
				if (SetDirtyProperty(ref _barChart, value, "BarChart"))
					NotifyPropertyChanged("ShowMaxAxisCheckBox");
			}
		}

		public bool LineChart
		{
			get { return _lineChart; }
			set
			{
				if (SetDirtyProperty(ref _lineChart, value, "LineChart"))
					NotifyPropertyChanged("ShowMaxAxisCheckBox");
			}
		}

		public bool PieChart
		{
			get { return _pieChart; }
			set
			{
				if (SetDirtyProperty(ref _pieChart, value, "PieChart"))
				{
					// ShowMaxAxisCheckBox excludes pie, so any change to this flag clears the axis
					// option; that setter marks the page dirty only if the option was on.
					MaintainMaximumAxis = false;
					NotifyPropertyChanged("ShowMaxAxisCheckBox");
					NotifyPropertyChanged("MaintainMaximumAxis");
				}
			}
		}

		public bool ColumnChart
		{
			get { return _columnChart; }
			set
			{
				if (SetDirtyProperty(ref _columnChart, value, "ColumnChart"))
					NotifyPropertyChanged("ShowMaxAxisCheckBox");
			}
		}

		public string CurrentNormalizeField
		{
			get { return _currentNormalizeField; }
			set { SetDirtyProperty(ref _currentNormalizeField, value, "CurrentNormalizeField"); }
		}

		public ObservableCollection<CIMFieldDescription> Descriptions
		{
			get { return _descriptions; }
			set { SetProperty(ref _descriptions, value, () => Descriptions); }
		}

		public PopupFieldsTableControlViewModel FieldsTableControlVM
		{
			get { return _fieldsTableControlVM; }
			set { SetDirtyProperty(ref _fieldsTableControlVM, value, "FieldsTableControlVM"); }
		}

		#endregion end of Properties

		#region Page-specific Properties

		public override bool IsDirty
		{
			get
			{
				// The null-conditional checks let IsDirty be read before LoadTitleAndCaption has
				// created the text view models.
				return (base.IsDirty || _fieldsTableControlVM.IsDirty || _titleViewModel?.TextItem?.IsDirty == true || _captionViewModel?.TextItem?.IsDirty == true || _altTextViewModel?.TextItem?.IsDirty == true);
			}
		}

		public override PopupItemTypes Type { get { return PopupItemTypes.Chart; } }

		public override string TypeName { get { return PopupsDockPaneRes.ChartPopupItem; } }

		public override bool IsHtmlSourceMode
		{
			get { return _isHtmlSourceMode; }
			set
			{
				// Passes the mode on to each text editor that already exists.
				SetProperty(ref _isHtmlSourceMode, value);
				if (_titleViewModel != null)
					_titleViewModel.IsHtmlSourceMode = value;
				if (_captionViewModel != null)
					_captionViewModel.IsHtmlSourceMode = value;
				if (_altTextViewModel != null)
					_altTextViewModel.IsHtmlSourceMode = value;
			}
		}

		public bool CanPreviewHtml { get { return false; } }

		public bool IsRichText { get { return false; } }

		public static string DefaultTitle { get { return string.Format(_HTML_NORMAL_FORMAT, PopupsDockPaneRes.ChartPopupItem); } }

		public static string DefaultCaption { get { return string.Format(_HTML_CAPTION_FORMAT, PopupsDockPaneRes.TextPopupItem); } }

		public static string DefaultAltText { get { return string.Empty; } }

		public bool ShowMaxAxisCheckBox { get { return BarChart || LineChart || ColumnChart; } }

		public bool MaintainMaximumAxis
		{
			get { return _maintainMaxAxis; }
			set
			{
				// Only an actual change marks the page dirty. Initialize writes the backing field
				// directly so that loading does not dirty the page.
				if (SetProperty(ref _maintainMaxAxis, value))
					SetIsDirty(true);
			}
		}

		public double MaximumAxisValue
		{
			get { return _maximumAxisValue; }
			set
			{
				if (SetProperty(ref _maximumAxisValue, value))
					SetIsDirty(true);
			}
		}

		public ICommand CalculateMaximumAxisValueCmd
		{
			get
			{
				// Created on first use and then reused; whether it can run is decided by
				// EnableMaximumButton.
				return _calculateMaximumAxisValueCmd ?? (_calculateMaximumAxisValueCmd = new RelayCommand(() => OnCalcMaxValue(), () => EnableMaximumButton)); ;
			}
		}

		/// <summary>
		/// Asks the fields table for the maximum over the selected fields and stores it through
		/// MaximumAxisValue, which marks the page dirty if the value changed.
		/// </summary>
		public async void OnCalcMaxValue()
		{
			var fieldNames = _fieldsTableControlVM?.GetSelectedFieldList();
			var maxValue = await _fieldsTableControlVM?.GetMaximumAxisValue(fieldNames.ToList());
			MaximumAxisValue = maxValue;
		}

		public bool EnableMaximumButton
		{
			get
			{
				bool enable = false;
				// Needs at least one selected field and a map member that is a feature layer or a
				// standalone table. For example, two selected fields on a feature layer enable the
				// button; zero selected fields disable it on any layer.
				if (SelectedFieldCount > 0)
				{
					if (PopupData?.MapMember is BasicFeatureLayer || PopupData?.MapMember is StandaloneTable)
						enable = true;
				}
				return enable;
			}
		}

		public ColorRampItem CurrentColorRampItem
		{
			get { return _currentColorRampItem; }
			set
			{
				if (SetProperty(ref _currentColorRampItem, value))
					SetIsDirty(true);
			}
		}

		public int SelectedFieldCount
		{
			get { return _selectedFieldCount; }
			set { SetProperty(ref _selectedFieldCount, value); }
		}

		#endregion

		#region Functions

		public override void Initialize(object data)
		{
			base.Initialize(data);

			// Stays false while the page loads and is set back to true at the end.
			IsInitialized = false;

			var chartInfo = _data as CIMChartMediaInfo;
			// A null or non-chart _data is replaced with a new bar chart, so every later step has
			// a chart info to read.
			if (chartInfo == null)
				_data = chartInfo = new CIMBarChartMediaInfo();

			// The type is compared exactly, so any other chart type gets the generic image and no
			// flag set.
			var chartType = chartInfo.GetType();
			if (chartType == typeof(CIMBarChartMediaInfo))
			{
				BarChart = true;
				Image = _barChartImage;
			}
			else if (chartType == typeof(CIMColumnChartMediaInfo))
			{
				ColumnChart = true;
				Image = _columnChartImage;
			}
			else if (chartType == typeof(CIMLineChartMediaInfo))
			{
				LineChart = true;
				Image = _lineChartImage;
			}
			else if (chartType == typeof(CIMPieChartMediaInfo))
			{
				PieChart = true;
				Image = _pieChartImage;
			}
			else
			{
				Image = _chartImage;
			}

			// A stored value of -1 gives "off" with value -1; a stored value of 50 gives "on" with
			// value 50. The fields are set directly and their notifications are sent below.
			_maintainMaxAxis = (chartInfo.MaximumAxisValue >= 0);
			_maximumAxisValue = chartInfo.MaximumAxisValue;

			// Keeps the stored ramp only when it is a fixed ramp; any other ramp falls back to the
			// default.
			ColorRampItem colorRamp = new ColorRampItem((CIMColorRamp)chartInfo.ColorRamp, null);
			var fixedColorRamp = colorRamp.ColorRamp as CIMFixedColorRamp;
			if (fixedColorRamp != null)
			{
				_currentColorRampItem = colorRamp;
			}
			else
			{
				_currentColorRampItem = new ColorRampItem(_defaultColorRamp, null);
			}

			NotifyPropertyChanged("ShowMaxAxisCheckBox");
			NotifyPropertyChanged("MaintainMaximumAxis");
			NotifyPropertyChanged("MaximumAxisValue");

			LoadTitleAndCaption(chartInfo.Title, chartInfo.Caption, false, chartInfo.AltText);

			_fieldsTableControlVM.UndoRedoMessage = _fieldsTableControlVM.UndoRedoMessage = string.Format(OperationsRes.UpdatePopupElement, TypeName, _pageController.ActiveSourceName);
            _fieldsTableControlVM.Initialize(_pageController, _pageEditor, chartInfo.Fields, false, false, true);

            if (_fieldsTableControlVM != null)
            {
                // Counts the true entries in the selection, for example three checked fields out
                // of five gives 3.
                SelectedFieldCount = _fieldsTableControlVM.Selection.Count(i => i  == true);
            }

            // Keeps SelectedFieldCount up to date as the user checks or unchecks fields.
            _fieldsTableControlVM.PropertyChanged += new PropertyChangedEventHandler(OnFieldSelectionChanged);

            // Matches by field name. When nothing matches, including a null stored field, the page
            // shows the "none" text.
            var normalizeField = _pageEditor.PopupData.FieldInfos.FirstOrDefault(fieldInfo => fieldInfo != null && fieldInfo.Description.FieldName == chartInfo.NormalizeField);
			CurrentNormalizeField = normalizeField != null ? normalizeField.ToString() : PopupsDockPaneRes.ChartNormalizeFieldNone;

			SetDisplayText(_titleViewModel.TextItem);

			// Clears the dirty state raised by the property setters during loading.
			IsDirtyInternal = false;
			IsInitialized = true;
        }

		public override void Uninitialize()
		{
			base.Uninitialize();

			// The fields table is uninitialized along with the page.
			if (_fieldsTableControlVM != null)
				_fieldsTableControlVM.Uninitialize();
		}

		protected override Task CommitInternal(string message = "")
		{
			// The text editors are committed first, so the EncodedWhenFormatted values read in
			// UpdateCIMDefinition include the latest edits.
			_titleViewModel.Commit("");
			_captionViewModel.Commit("");
			_altTextViewModel.Commit("");

			UpdateCIMDefinition();

			return CommitDefinition(string.Format(OperationsRes.UpdatePopupElement, PopupsDockPaneRes.ChartPopupItem, _pageController.ActiveSourceName));
		}

		/// <summary>
		/// Builds a new chart info of the selected type instead of changing the old one, because
		/// the CIM class decides the chart type. Nothing happens when no type flag is set.
		/// </summary>
		private void UpdateCIMDefinition()
		{
			CIMChartMediaInfo chartInfo = null;
			var newImage = _chartImage;
			if (BarChart)
			{
				chartInfo = new CIMBarChartMediaInfo();
				newImage = _barChartImage;
			}
			else if (ColumnChart)
			{
				chartInfo = new CIMColumnChartMediaInfo();
				newImage = _columnChartImage;
			}
			else if (LineChart)
			{
				chartInfo = new CIMLineChartMediaInfo();
				newImage = _lineChartImage;
			}
			else if (PieChart)
			{
				chartInfo = new CIMPieChartMediaInfo();
				newImage = _pieChartImage;
			}
			if (chartInfo == null)
				return;

			// Shared cell settings are copied from the old element before the chart-specific
			// properties are set.
			CopyCellInfo(_data as CIMMediaInfo, chartInfo);

			chartInfo.Title = _titleViewModel.TextItem.EncodedWhenFormatted;
			chartInfo.Caption = _captionViewModel.TextItem.EncodedWhenFormatted;
			chartInfo.AltText = _altTextViewModel.TextItem.EncodedWhenFormatted;

			SetDisplayText(_titleViewModel.TextItem);

			// For normalize text of the form "Population {POP}", the tokens are "Population" and
			// "POP", and the last token is stored. A first token equal to the "none" text stores
			// null.
			char[] splitChar = { ' ', '{', '}' };
			if (!string.IsNullOrEmpty(CurrentNormalizeField))
			{
				var splitNormalizeField = CurrentNormalizeField.Split(splitChar, StringSplitOptions.RemoveEmptyEntries);
				chartInfo.NormalizeField = splitNormalizeField[0] == PopupsDockPaneRes.ChartNormalizeFieldNone ? null : splitNormalizeField[splitNormalizeField.Length - 1];
			}
			else
				chartInfo.NormalizeField = null;

			chartInfo.Fields = _fieldsTableControlVM.GetSelectedFieldList();

            // -1 means the option is off, which matches the ">= 0" test in Initialize.
            if (MaintainMaximumAxis)
				chartInfo.MaximumAxisValue = MaximumAxisValue;
			else
				chartInfo.MaximumAxisValue = -1;

			// A ramp that is not fixed is saved as the default ramp.
			var fixedColorRamp = _currentColorRampItem.ColorRamp as CIMFixedColorRamp;
			if (fixedColorRamp != null)
			{
				chartInfo.ColorRamp = fixedColorRamp;
			}
			else
			{
				chartInfo.ColorRamp = _defaultColorRamp;
			}

			// The new info takes the old one's place in the popup. _data then points to it, so
			// later commits and RemoveFromPopup find it.
			_pageEditor.PopupData.AddOrReplace(_data as CIMMediaInfo, chartInfo);

			_data = chartInfo;
			Image = newImage;
		}

		public override void RemoveFromPopup()
		{
			if (_data is CIMMediaInfo)
			{
				// Works on a copy of the array and writes it back only if this element was found.
				// An empty result is stored as null, not as an empty array.
				var mediaInfos = new List<CIMMediaInfo>();
				if (_pageEditor.PopupData.PopupInfo.MediaInfos != null)
					mediaInfos.AddRange(_pageEditor.PopupData.PopupInfo.MediaInfos);

				if (mediaInfos.IndexOf((CIMMediaInfo)_data) != -1)
				{
					mediaInfos.Remove((CIMMediaInfo)_data);
					_pageEditor.PopupData.PopupInfo.MediaInfos = mediaInfos.Count > 0 ? mediaInfos.ToArray() : null;
				}
			}
		}

		public override void InitializeForEditing()
		{
			// When already being edited, only the base class setup runs.
			if (_isBeingEdited)
			{
				base.InitializeForEditing();
				return;
			}

			try
			{
				SetIsDirty(false);
                // Registers OnNormalizeFieldChanged as the callback of the numeric fields menu.
                // Any exception here is caught and ignored, so the text editors below are still
                // set up.
                _pageEditor.GetNumericFieldsMenu(OnNormalizeFieldChanged, true);
			}
			catch { }
			_titleViewModel.InitializeForEditing();
			_captionViewModel.InitializeForEditing();
			_altTextViewModel.InitializeForEditing();
		}

		public override void UnInitializeFromEditing()
		{
			// Removes the callback so the shared menu no longer writes into this page after
			// editing ends.
			if (_pageEditor.NumericFieldsMenu != null)
				_pageEditor.NumericFieldsMenu.ClearSelectionCallback();

			base.UnInitializeFromEditing();
			_titleViewModel.UnInitializeFromEditing();
			_captionViewModel.UnInitializeFromEditing();
			_altTextViewModel.UnInitializeFromEditing();
		}

		public void OnNormalizeFieldChanged(PopupHierarchicalFieldMenuItem fieldMenuItem)
		{
			// A null item, or an item with no field, selects the "none" text.
			CurrentNormalizeField = fieldMenuItem != null && fieldMenuItem.PopupField != null ? fieldMenuItem.PopupField.ToString() : PopupsDockPaneRes.ChartNormalizeFieldNone;
		}

		#region Expression-related functions

		public override void OnExpressionsChanged(PopupExpressionChangedEventArgs args)
		{
			base.OnExpressionsChanged(args);

			_fieldsTableControlVM.OnExpressionsChanged(args, false);

			// On an update, a removal or a rename, references are renamed in the three texts and
			// in the normalize field, and the CIM definition is rebuilt only if one of them
			// changed.
			if (args.Change == PopupExpressionChangedEventArgs.ExpressionChange.Updated || args.Change == PopupExpressionChangedEventArgs.ExpressionChange.Removed || args.HasNameChange)
			{
				var titleIsDirty = _titleViewModel.TextItem.ReplaceFieldName(args.ExpandedOldExpressionName, args.ExpandedNewExpressionName);
				var captionIsDirty = _captionViewModel.TextItem.ReplaceFieldName(args.ExpandedOldExpressionName, args.ExpandedNewExpressionName);
				var altTextIsDirty = _altTextViewModel.TextItem.ReplaceFieldName(args.ExpandedOldExpressionName, args.ExpandedNewExpressionName);
				var normalizeIsDirty = PopupHelper.ReplaceFieldName(ref _currentNormalizeField, args.ExpandedOldExpressionName, args.ExpandedNewExpressionName);
				if (titleIsDirty || captionIsDirty || altTextIsDirty || normalizeIsDirty)
					UpdateCIMDefinition();
			}
		}
        public void OnFieldSelectionChanged(object sender, PropertyChangedEventArgs args)
        {
            // Reacts to any property whose name contains "Selected" and recounts the checked
            // fields.
            if(args.PropertyName != null && args.PropertyName.Contains("Selected"))
            {
                SelectedFieldCount = _fieldsTableControlVM.Selection.Count(i => i == true);
            }            
        }
		#endregion

		public override void SetIsDirty(bool value)
		{
			base.SetIsDirty(value);
			_titleViewModel.SetIsDirty(value);
			_captionViewModel.SetIsDirty(value);
			_altTextViewModel.SetIsDirty(value);
			// The fields table is cleared only when the page becomes clean; setting the page dirty
			// does not mark the table dirty.
			if (!value)
			{
				_fieldsTableControlVM.ClearIsDirty();
			}
		}

		/// <summary>
		/// Treats five field types as numeric, object ID included.
		/// </summary>
		private bool IsNumericFieldType(esriFieldType fieldType)
		{
			switch (fieldType)
			{
				case esriFieldType.esriFieldTypeInteger:
				case esriFieldType.esriFieldTypeDouble:
				case esriFieldType.esriFieldTypeSingle:
				case esriFieldType.esriFieldTypeSmallInteger:
				case esriFieldType.esriFieldTypeOID:
					return true;
			}

			return false;
		}

		#endregion // Functions
	}
}
