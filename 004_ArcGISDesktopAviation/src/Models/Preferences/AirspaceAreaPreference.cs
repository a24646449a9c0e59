/*
 * Stores airspace-area preference settings: types, filter, high and low levels, units and a
 * flight-level override. Each setter updates its backing field and also passes the new value to
 * CacheFieldValue under the property's name. CheckIfComplete adds this model's own rules on top of
 * the base completeness test.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace ArcGIS.Desktop.Aviation.Models.Preferences
{
	internal class AirspaceAreaPreference : PreferenceModel
	{
		private List<string> _Types;
		private string _Filter;
		private double _HighLevel;
		private double _LowLevel;
		private string _Units;
		private AirspaceAreaFLOverride _FlightLevelOverride;

		#region Constructors

		/// <summary>
		/// Sets no Type and leaves Types null, so Types must be assigned before CheckIfComplete
		/// runs, because that check reads Types.Count.
		/// </summary>
		public AirspaceAreaPreference()
		{
		}

		#endregion Constructors 

		#region Fields/Properties

		public List<string> Types
		{
			get { return _Types; }
			set
			{
				_Types = value;
				CacheFieldValue("Types", value);
			}
		}

		public string Filter
		{
			get { return _Filter; }
			set
			{
				_Filter = value;
				CacheFieldValue("Filter", value);
			}
		}

		[JsonPropertyName("highlevel")]
		public double HighLevel
		{
			get { return _HighLevel; }
			set
			{
				_HighLevel = value;
				CacheFieldValue("HighLevel", value);
			}
		}

		[JsonPropertyName("lowlevel")]
		public double LowLevel
		{
			get { return _LowLevel; }
			set
			{
				_LowLevel = value;
				CacheFieldValue("LowLevel", value);
			}
		}

		public string Units
		{
			get { return _Units; }
			set
			{
				_Units = value;
				CacheFieldValue("Units", value);
			}
		}

		[JsonPropertyName("flightleveloverride")]
		public AirspaceAreaFLOverride FlightLevelOverride
		{
			get { return _FlightLevelOverride; }
			set
			{
				_FlightLevelOverride = value;
				CacheFieldValue("FlightLevelOverride", value);
			}
		}
		#endregion Fields/Properties

		#region Validations

		// the OVERRIDEN preference completion check
		protected override bool CheckIfComplete()
		{
			// Complete when the base check passes, Units has non-whitespace text, at least one
			// type is set, and neither level is negative; zero is accepted, so HighLevel 0 with
			// LowLevel 0 passes.
			if (base.CheckIfComplete() &&
				!(string.IsNullOrWhiteSpace(Units)) &&
				Types.Count >0 &&
				!(HighLevel < 0) &&
				!(LowLevel < 0))
				return true;

			return false;
		}
		#endregion Validations
	}

}
