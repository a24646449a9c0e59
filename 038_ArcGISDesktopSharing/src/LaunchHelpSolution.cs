using System;
using ArcGIS.Desktop.Internal.Sharing.Models;
using ArcGIS.Desktop.Sharing.Properties;
using ArcGIS.Desktop.Framework;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Sharing
{
	/// <summary>
	/// Launches help related to error
	/// </summary>
	class LaunchHelpSolution : SolutionBase
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="resultItem">The analyzer result item associated with the solution</param>
		public LaunchHelpSolution(AnalyzeResultItems resultItem) : base(resultItem)
		{
			SolutionName = Resources.Help;
		}

		/// <summary>
		/// Asynchronously runs the solution.
		/// </summary>
		public override async Task<bool> RunSolution()
		{
			// Always returns false, even after the help topic is shown.
			await LaunchHelp();
			return false;
		}

		/// <summary>
		/// Launch help topic related to error
		/// </summary>
		private async Task<bool> LaunchHelp()
		{
			// The help topic ID is the analyzer code offset by the Python error code base, passed
			// as a decimal string.
			FrameworkApplication.ShowHelpTopic((ResultItem.nCodeID + (int)eSharingErrorCodeBase.pythonErrorCodeBase).ToString());

			return false;
		}
	}
}
