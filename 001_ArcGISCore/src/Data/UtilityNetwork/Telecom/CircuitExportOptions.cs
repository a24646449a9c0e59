using System;
using System.Collections.Generic;
using System.ComponentModel;
using ArcGIS.Core.Data.UtilityNetwork.Trace;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.Data.UtilityNetwork.Telecom
{
	/// <summary>
	/// Extra information and options for circuit export.
	/// </summary>
	public class CircuitExportOptions : ExportOptions
	{
		/// <summary>
		/// The result types to include.
		/// </summary>
		/// <remarks>
		/// The default is just <see cref="ResultType.Circuit"/>.
		/// </remarks>
		[EditorBrowsable(EditorBrowsableState.Never)] private IReadOnlyList<ResultType> _resultTypes;
		
		/// <summary>
		/// Creates a new instance of CircuitExportOptions.
		/// </summary>
		public CircuitExportOptions()
		{
			// By default an export does not mark itself as acknowledged. Callers must opt in.
			SetAcknowledged = false;
			// The default is Circuit alone. This field is assigned directly, so the default skips
			// the setter's validation.
			_resultTypes = [ResultType.Circuit];
		}
		
		/// <summary>
		/// The spatial reference to use for the export.
		/// </summary>
		/// <remarks>
		/// If not set the spatial reference of the utility network will be utilized.
		/// </remarks>
		public SpatialReference SpatialReference { get; set; }

		/// <summary>
		/// Determines whether to set that the export has been acknowledged.
		/// </summary>
		public bool SetAcknowledged { get; set; }
		
		/// <summary>
		/// The trace configuration to use during the export.
		/// </summary>
		/// <remarks>
		/// If this is null then the last used trace configuration for the geoprocessing tools on the network will be used.
		/// </remarks>
		public TraceConfiguration TraceConfiguration { get; set; }
	
		/// <summary>
		/// The result types to include.
		/// </summary>
		/// <invalidplatforms invalid="Server" element="Discontinuity.Telecom.CircuitManager"/>
		/// <exception cref="ArgumentNullException">
		/// If the <paramref name="value"/> is null.
		/// </exception>
		/// <exception cref="ArgumentException">
		/// If the <paramref name="value"/> is empty.
		/// OR the <see cref="ResultType.Throughput"/> result type is included without one of
		/// <see cref="ResultType.Null"/>, <see cref="ResultType.Circuit"/>, <see cref="ResultType.Element"/>,
		/// <see cref="ResultType.Stops"/>, or <see cref="ResultType.Geometry"/>.
		/// </exception>
		public IReadOnlyList<ResultType> ResultTypes
		{
			get => _resultTypes;
			set
			{
				// Null, empty or inconsistent lists are rejected before they are stored, so an
				// invalid value never replaces the previous one.
				TraceUtil.ThrowIfResultTypeSetterIsInvalid(value);
				_resultTypes = value;
			}
		}

		/// <summary>
		/// Extra options for results.
		/// </summary>
		/// <remarks>
		/// If this is null then default options will be used.
		/// </remarks>
		public ResultOptions ResultOptions { get; set; }
	}
}
