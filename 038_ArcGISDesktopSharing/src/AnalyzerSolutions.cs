using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping.Views;
using ArcGIS.Desktop.Internal.Mapping.Operations;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Sharing.Properties;
using ArcGIS.Desktop.Internal.Sharing.Models;
using ArcGIS.Desktop.Internal.Framework;
using GISClient;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Sharing
{
	/// <summary>
	/// A place to create all the Analyzer Solution classes.
	/// </summary>
	sealed class AnalyzerSolutions
	{
		private static Dictionary<string, ComponentElement> _solutionFactoriesMap;

		/// <summary>
		/// Containing map of Analyzer Error Solution ID -> ComponentElement.
		/// </summary>
		public static Dictionary<string, ComponentElement> SolutionFactoriesMap
		{
			get
			{
				// Built lazily on first access and cached, so factories registered after that
				// first read are not picked up. No locking is done here.
				if (_solutionFactoriesMap == null)
				{
					_solutionFactoriesMap = new Dictionary<string, ComponentElement>();
					var collComponents = Categories.GetComponentElements("esri_sharing_analyzerSolutionFactories");
					for (int i = 0; i < collComponents.Count; i++)
					{
						// Assigning by index means a duplicate ID keeps the last element instead
						// of throwing.
						_solutionFactoriesMap[collComponents[i].ID] = collComponents[i];
					}
				}
				return _solutionFactoriesMap;
			}
		}

		/// <summary>
		/// Takes a solution index and returns a SolutionBase object.
		/// </summary>
		/// <param name="solutionIndex">Index of solution in the addin XML.</param>
		/// <param name="resultItem">AnalyzeResultItems of the solution</param>
		/// <returns>SolutionBase object</returns>
		internal static SolutionBase GetSolutionFromIndex(string solutionIndex, AnalyzeResultItems resultItem)
		{
			ComponentElement _element = null;
			// An unknown solution ID gives null rather than an exception.
			SolutionFactoriesMap.TryGetValue(solutionIndex, out _element);
			if (_element == null)
			{
				return null;
			}

			// Null is also returned when the created component does not derive from SolutionBase.
			return _element.CreateComponent(resultItem) as SolutionBase;
		}
	}
}
