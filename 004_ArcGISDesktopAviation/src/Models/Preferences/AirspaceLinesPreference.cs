/*
 * Stores airspace-lines preference settings: filter, types, labels, cluster tolerance and units.
 * Each value set through a property is also cached with CacheFieldValue. The Preference-based
 * constructor sets the type and starts with empty type and label lists, which CheckIfComplete
 * requires to be non-empty.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace ArcGIS.Desktop.Aviation.Models.Preferences
{
	internal class AirspaceLinesPreference : PreferenceModel
	{
		private string _Filter;
		private List<string> _Types;
		private List<string> _Labels;
		private double _ClusterTolerance;
		private string _Units;

		/// <summary>
		/// Leaves Types and Labels null, so both must be assigned before CheckIfComplete reads
		/// their counts.
		/// </summary>
		public AirspaceLinesPreference()
		{
		}

		public AirspaceLinesPreference(Preference p = null) : base(p)
		{
			Type = PreferenceType.AirspaceLines;
			// The fields are set directly, so these empty lists are not passed to CacheFieldValue.
			_Types = new List<string>();
			_Labels = new List<string>();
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

		public List<string> Types
		{
			get { return _Types; }
			set
			{
				_Types = value;
				CacheFieldValue("Types", value);
			}
		}

		public List<string> Labels
		{
			get { return _Labels; }
			set
			{
				_Labels = value;
				CacheFieldValue("Labels", value);
			}
		}

		[JsonPropertyName("clustertolerance")]
		public double ClusterTolerance
		{
			get { return _ClusterTolerance; }
			set
			{
				_ClusterTolerance = value;
				CacheFieldValue("ClusterTolerance", value);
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
		protected override bool CheckIfComplete()
		{
			if (base.CheckIfComplete() &&
				!(string.IsNullOrWhiteSpace(Units)) &&
				Types.Count > 0 &&
				Labels.Count > 0 &&
				!(ClusterTolerance < 0))
				return true;

			return false;
		}
	}
}
