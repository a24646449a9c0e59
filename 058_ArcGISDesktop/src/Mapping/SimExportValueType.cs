using System;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Mapping
{
	/// <summary>
	/// A value of a simulation that the simulation export pane can write (water depth, height, velocity or
	/// speed): its name and whether it is included, which the pane hears of when it changes.
	/// </summary>
	internal class SimExportValueType : PropertyChangedBase
	{
		private readonly Action _includeChanged;
		private bool _include;

		internal SimExportValueType(string name, Action includeChanged)
		{
			Name = name;
			_includeChanged = includeChanged;
		}

		public string Name { get; }

		public bool Include
		{
			get => _include;
			set
			{
				if (SetProperty(ref _include, value))
					_includeChanged?.Invoke();
			}
		}
	}
}
