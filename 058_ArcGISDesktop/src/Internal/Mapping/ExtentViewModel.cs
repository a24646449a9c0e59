/*
 * Reads a serialized envelope and unit abbreviations from a native property set and turns them
 * into numeric extent properties plus display rows. Initialize first resets every value and clears
 * the rows, then fills them only when the EXTENT entry exists and deserializes. The hasZ and hasM
 * flags, fixed at construction, decide whether Z and M rows follow the four XY rows. The plain
 * properties raise no change events, so views depend on the row collection and the final
 * notification.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Models.Utilities;

namespace ArcGIS.Desktop.Internal.Mapping
{

	public partial class ExtentViewModel : ViewModelBase
	{

		/// <summary>
		/// Set once in the constructor; they decide whether Initialize reads Z and M values and
		/// adds their rows.
		/// </summary>
		private readonly bool _hasZ;
		private readonly bool _hasM;

		/// <summary>
		/// One collection kept for the object's lifetime: Initialize clears and refills it rather
		/// than replacing it, so bindings keep the same reference.
		/// </summary>
		private ObservableCollection<ExtentRowViewModel> _extentRowsCollection = new ObservableCollection<ExtentRowViewModel>();

		public ExtentViewModel(bool hasZ = false, bool hasM = false)
		{
			const double defaultExtentValue = 0;
			ExtentTop = defaultExtentValue;
			ExtentLeft = defaultExtentValue;
			ExtentRight = defaultExtentValue;
			ExtentBottom = defaultExtentValue;
			ExtentMinZ = defaultExtentValue;
			ExtentMaxZ = defaultExtentValue;
			ExtentMinM = defaultExtentValue;
			ExtentMaxM = defaultExtentValue;
			UnitAbbreviation = DataSourceViewRes.QuestionMark;
			ZUnitAbbreviation = "";
			_hasZ = hasZ;
			_hasM = hasM;
		}

		~ExtentViewModel() { }

		#region Properties

		/// <summary>
		/// Get ExtentTop
		/// </summary>
		public double ExtentTop { get; set; }

		/// <summary>
		/// Get ExtentLeft
		/// </summary>
		public double ExtentLeft { get; set; }

		/// <summary>
		/// Get ExtentRight
		/// </summary>
		public double ExtentRight { get; set; }

		/// <summary>
		/// Get ExtentBottom
		/// </summary>
		public double ExtentBottom { get; set; }

		/// <summary>
		/// Get ExtentMinZ
		/// </summary>
		public double ExtentMinZ { get; set; }

		/// <summary>
		/// Get ExtentMaxZ
		/// </summary>
		public double ExtentMaxZ { get;set; }

		/// <summary>
		/// Get ExtentMinM
		/// </summary>
		public double ExtentMinM { get; set; }

		/// <summary>
		/// Get ExtentMaxM
		/// </summary>
		public double ExtentMaxM { get; set; }

		/// <summary>
		/// Get UnitAbbreviation
		/// </summary>
		public string UnitAbbreviation { get; set; }

		/// <summary>
		/// Get ZUnitAbbreviation
		/// </summary>
		public string ZUnitAbbreviation { get; set; }

		public ObservableCollection<ExtentRowViewModel> ExtentRowsCollection => _extentRowsCollection;
		#endregion Properties

		#region methods

		/// <summary>
		/// Each call starts again from the defaults. A property set without an extent therefore
		/// leaves all-zero values, the question-mark unit and an empty row list.
		/// </summary>
		public async Task Initialize(INativePropertySet properties)
		{
			const double defaultExtentValue = 0;
			ExtentTop = defaultExtentValue;
			ExtentLeft = defaultExtentValue;
			ExtentRight = defaultExtentValue;
			ExtentBottom = defaultExtentValue;
			ExtentMinZ = defaultExtentValue;
			ExtentMaxZ = defaultExtentValue;
			ExtentMinM = defaultExtentValue;
			ExtentMaxM = defaultExtentValue;
			UnitAbbreviation = DataSourceViewRes.QuestionMark;
			ZUnitAbbreviation = "";
			_extentRowsCollection.Clear();

			// A null set, a missing or empty EXTENT value, or a null deserialization result each
			// end the call with the reset defaults in place.
			if (properties == null)
				return;

			var sEnvelopeN = string.Empty;
			if (properties.ContainsKey("EXTENT"))
				sEnvelopeN = Convert.ToString(properties.GetValue("EXTENT"));

			if (string.IsNullOrEmpty(sEnvelopeN))
				return;

			var envelopeN = await Util.DeserializeCIMObjectAsync<EnvelopeN>(sEnvelopeN);
			if (envelopeN == null)
				return;

			// NaN coordinates are shown as 0.
			ExtentTop = double.IsNaN(envelopeN.YMax) ? 0 : envelopeN.YMax;
			ExtentLeft = double.IsNaN(envelopeN.XMin) ? 0 : envelopeN.XMin;
			ExtentRight = double.IsNaN(envelopeN.XMax) ? 0 : envelopeN.XMax;
			ExtentBottom = double.IsNaN(envelopeN.YMin) ? 0 : envelopeN.YMin;

			// The XY unit comes from XY_UNIT_ABBREVIATION if present, otherwise from
			// UNIT_ABBREVIATION, otherwise it stays the question-mark placeholder.
			if (properties.ContainsKey("XY_UNIT_ABBREVIATION"))
				UnitAbbreviation = Convert.ToString(properties.GetValue("XY_UNIT_ABBREVIATION"));
			else if (properties.ContainsKey("UNIT_ABBREVIATION")) //Xml
				UnitAbbreviation = Convert.ToString(properties.GetValue("UNIT_ABBREVIATION"));

			if (properties.ContainsKey("Z_UNIT_ABBREVIATION"))
				ZUnitAbbreviation = Convert.ToString(properties.GetValue("Z_UNIT_ABBREVIATION"));

			// N6 gives six decimals with the current culture's group separators, e.g. 1234.5
			// becomes 1,234.500000 under an English culture.
			ExtentRowViewModel extentRowViewModelLeft = new ExtentRowViewModel(ExtentLeft.ToString("N6"), DataSourceViewRes.ExtentLeft, UnitAbbreviation);
			ExtentRowViewModel extentRowViewModelRight = new ExtentRowViewModel(ExtentRight.ToString("N6"), DataSourceViewRes.ExtentRight, UnitAbbreviation);
			ExtentRowViewModel extentRowViewModelTop = new ExtentRowViewModel(ExtentTop.ToString("N6"), DataSourceViewRes.ExtentTop, UnitAbbreviation);
			ExtentRowViewModel extentRowViewModelBottom = new ExtentRowViewModel(ExtentBottom.ToString("N6"), DataSourceViewRes.ExtentBottom, UnitAbbreviation);

			// Rows go into the collection as top, bottom, left, right, not in the order they were
			// built above.
			_extentRowsCollection.Add(extentRowViewModelTop);
			_extentRowsCollection.Add(extentRowViewModelBottom);
			_extentRowsCollection.Add(extentRowViewModelLeft);
			_extentRowsCollection.Add(extentRowViewModelRight);

			if (_hasZ)
			{
				ExtentMinZ = envelopeN.ZMin;
				ExtentMaxZ = envelopeN.ZMax;

				// Z rows use the Z unit, which stays empty when Z_UNIT_ABBREVIATION is absent.
				ExtentRowViewModel extentRowViewModelMinZ = new ExtentRowViewModel(ExtentMinZ.ToString("N6"), DataSourceViewRes.ExtentMinZ, ZUnitAbbreviation);
				ExtentRowViewModel extentRowViewModelMaxZ = new ExtentRowViewModel(ExtentMaxZ.ToString("N6"), DataSourceViewRes.ExtentMaxZ, ZUnitAbbreviation);

				_extentRowsCollection.Add(extentRowViewModelMinZ);
				_extentRowsCollection.Add(extentRowViewModelMaxZ);
			}

			if (_hasM)
			{
				ExtentMinM = envelopeN.MMin;
				ExtentMaxM = envelopeN.MMax;

				// M rows carry no unit.
				ExtentRowViewModel extentRowViewModelMinM = new ExtentRowViewModel(ExtentMinM.ToString("N6"), DataSourceViewRes.ExtentMinM, "");
				ExtentRowViewModel extentRowViewModelMaxM = new ExtentRowViewModel(ExtentMaxM.ToString("N6"), DataSourceViewRes.ExtentMaxM, "");

				_extentRowsCollection.Add(extentRowViewModelMinM);
				_extentRowsCollection.Add(extentRowViewModelMaxM);
			}
			// Raised once after all rows are added; the collection itself also signals each Clear
			// and Add.
			NotifyPropertyChanged(() => ExtentRowsCollection);

		}
	}

	#endregion methods

}
