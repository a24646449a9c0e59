/*
 * Holds one display row of an extent as three strings (formatted value, label and unit). Each
 * setter goes through SetProperty so bound views get change notifications.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using System.Linq.Expressions;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Mapping
{
	public class ExtentRowViewModel : ViewModelBase
	{
		private string _extentValue = string.Empty;
		private string _extentName = string.Empty;
		/// <summary>
		/// Placeholder unit, which the constructor always replaces with the unit it is given.
		/// </summary>
		private string _extentUnit = DataSourceViewRes.QuestionMark;

		public ExtentRowViewModel(string extentValue, string extentName, string extentUnit)
		{
			ExtentUnit = extentUnit;
			ExtentValue = extentValue;
			ExtentName = extentName;
		}
		~ExtentRowViewModel() { }

		#region Properties

		/// <summary>
		/// Get the ExtentName
		/// </summary>
		public string ExtentName
		{
			get { return _extentName; }
			set { SetProperty(ref _extentName, value, () => ExtentName); }
		}

		/// <summary>
		/// Get the ExtentValue
		/// </summary>
		public string ExtentValue
		{
			get { return _extentValue; }
			set { SetProperty(ref _extentValue, value, () => ExtentValue); }
		}

		/// <summary>
		/// Get the ExtentUnit
		/// </summary>
		public string ExtentUnit
		{
			get { return _extentUnit; }
			set { SetProperty(ref _extentUnit, value, () => ExtentUnit); }
		}

		#endregion Properties
	}
}
