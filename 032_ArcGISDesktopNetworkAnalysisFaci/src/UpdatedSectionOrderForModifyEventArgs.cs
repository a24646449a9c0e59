/*
 * Carries a dictionary of integer keys to integer lists as event data, giving subscribers read
 * access to a section order.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Core.Data;
namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
	internal class UpdatedSectionOrderForModifyEventArgs : EventArgs
	{
		#region Fields

		private Dictionary<int, List<int>> _sectionOrderDictionary;

		#endregion Fields

		#region Constructors

		public UpdatedSectionOrderForModifyEventArgs(Dictionary<int, List<int>> sectionOrderDictionary)
		{
			// Keeps the caller's dictionary reference, so later changes to that dictionary show
			// through the property.
			_sectionOrderDictionary = sectionOrderDictionary;
		}

		#endregion Constructors

		#region Properties

		internal Dictionary<int, List<int>> SectionOrderDictionary => _sectionOrderDictionary;

		#endregion Properties
	}
}
