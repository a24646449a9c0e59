using System;

namespace ArcGIS.Desktop.DataSourcesRaster.PulsarISD.SensorModel.CSM.ViewModels
{
	/// <summary>
	/// Explicit values are spaced by ten; Unknown is -1 so it never clashes with a real kind.
	/// </summary>
	public enum EditType
	{
		/// <summary>
		/// Unknown
		/// </summary>
		Unknown = (-1),
		/// <summary>
		/// RawText
		/// </summary>
		RawText = 10,
		/// <summary>
		/// ChoiceList
		/// </summary>
		ChoiceList = 20,
		/// <summary>
		/// Range
		/// </summary>
		ValueRange = 30,
		/// <summary>
		/// KeyValuePair
		/// </summary>
		KeyValuePair = 40,
		/// <summary>
		/// DateFormat
		/// </summary>
		DateFormat = 50,
		/// <summary>
		/// Units
		/// </summary>
		Units = 60
	}
}
