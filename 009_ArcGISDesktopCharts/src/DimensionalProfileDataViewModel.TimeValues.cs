using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.Json;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Charts
{
	internal partial class DimensionalProfileDataViewModel : ViewModels.ChartViewModelBase
	{
		#region Exposed Properties

		#region MultidimensionalInfo info

		/// <summary>
		/// This function deserializes the multidimensional info of layer and return the list of time values
		/// </summary>
		/// <param name="inVariable">Input variable</param>
		/// <returns>List of unique times available for a layer</returns>
		private ObservableCollection<string> GetTimeValues(string inVariable = null)
		{
			// Any parse failure, including malformed JSON or values of an unexpected shape,
			// returns null instead of throwing. Callers therefore get null both for "no time data"
			// and for errors.
			try
			{
				var bLyr = SelectedMapMember as IInternalBasicRasterLayer;
				if (bLyr == null)
				{
					return null;
				}
				if (!bLyr.IsMultidimensional)
				{
					return null;
				}
				//Deserialize the multidimensional info
				var response = JsonSerializer.Deserialize<Dictionary<string, object>>(bLyr.MultidimensionalInfo);
				if (response == null)
				{
					return null;
				}
				// Get the variables
				if (!response.TryGetValue("variables", out var variables))
				{
					return null;
				}

				// Convert the variables
				var varJson = JsonSerializer.Deserialize<IEnumerable<Dictionary<string, object>>>(variables.ToString());
				if (varJson == null)
				{
					return null;
				}
				// Variables are matched on "name" or "description". When inVariable is empty,
				// times from every variable are collected.
				List<string> timeValues = new List<string>();
				// enumerate all variables
				foreach (var var in varJson)
				{
					// if there is a "name" key, compare with the supplied input variable
					if (string.IsNullOrEmpty(inVariable) ||
					    !var.TryGetValue("name", out var varName) || varName.ToString() == inVariable ||
					    // if there is a "description" key, compare with the supplied input variable
					    (var.TryGetValue("description", out var varDesc) && varDesc.ToString() == inVariable) )
					{
						// if there is a "dimensions" key
						if (var.TryGetValue("dimensions", out var varContents))
						{
							// Values are held as object, so ToString yields their raw JSON text,
							// which is then parsed again into a typed shape.
							var varDimContents = JsonSerializer.Deserialize<IEnumerable<Dictionary<string, object>>>(varContents.ToString());
							if (varDimContents == null)
							{
								// A single null dimension list discards everything gathered so
								// far.
								return null;
							}
							foreach (var varDimContent in varDimContents)
							{
								// if there is a "name" key, check if the value is "StdTime"
								if (varDimContent.TryGetValue("name", out var dimName) && dimName.ToString().CompareTo("StdTime") == 0 &&
								    // if there is a "values" key, get the time values
								    varDimContent.TryGetValue("values", out var dimValue))
								{
									// Get the values
									var timeContents = JsonSerializer.Deserialize<IEnumerable<string>>(dimValue.ToString());
									if (timeContents == null)
									{
										return null;
									}
									// The same time may appear under several variables. Distinct
									// below keeps the first-seen order, so ["t1","t2"] and
									// ["t2","t3"] give t1, t2, t3.
									timeValues.AddRange(timeContents);
								}
							}
						}
					}
				}
				// return unique times
				return new ObservableCollection<string>(timeValues.Distinct());
			}
			catch
			{
				return null;
			}
			
		}

		#endregion	
			#region Time/varibale

		/// <summary>
		/// List with available time values
		/// </summary>
		public ObservableCollection<string> TimeValues { get; set; }

		public string TimeValue
		{
			get
			{
				return _timeValue;
			}
			set
			{
				// The chart is redrawn only when the value actually changes. Setting the same time
				// step again does nothing.
				if (SetProperty(ref _timeValue, value, () => TimeValue))
				{
					UpdateChartProperties(true, true);
				}
			}
		}


		#endregion
		#endregion
	}
}
