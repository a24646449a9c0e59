using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Operations;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Mapping
{

	/// <summary>
	/// Class representing a single elevation source
	/// </summary>
	public sealed class ElevationSource
	{
		#region Constructors

		/// <summary>
		/// Copies values out of the CIM source once; later CIM changes are not reflected until the
		/// model is rebuilt or UpdateProperty is called.
		/// </summary>
		internal ElevationSource(CIMElevationSource source, ElevationSurface parent)
		{
			Parent = parent;
			DataConnection = source.DataConnection;
			Name = source.Name;
			IsVisible = source.Visibility;
			VerticalUnit = source.VerticalUnit;
			ElevationSourceID = source.ElevationSourceID;
		}
		#endregion Constructors

		#region Properties

		/// <summary>
		/// Get Elevation Source ID (GUID). Use this to manipulate/update underlying elevation source
		/// </summary>
		public String ElevationSourceID { get; set; }

		/// <summary>
		/// The parent ElevationSurface of the ElevationSource
		/// </summary>
		public ElevationSurface Parent { get; private set; }

		/// <summary>
		/// Gets or Sets the name of the Elevation Source
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// The data connection for the elevation source
		/// </summary>
		public CIMDataConnection DataConnection { get; set; }

		/// <summary>
		/// Get VerticalUnit of the Elevation Source
		/// </summary>
		public Unit VerticalUnit { get; set; }

		/// <summary>
		/// Determines if the <see cref="ElevationSource"/> is visible.
		/// </summary>
		public bool IsVisible { get; set; }
		#endregion Properties

		#region Public Method

		/// <summary>
		/// Sets the visibility of the Elevation Source
		/// </summary>
		/// <param name="elevationSources">List of ElevationSources</param>
		/// <param name="value">new visibility</param>
		public async Task SetVisible(List<ElevationSource> elevationSources, bool value)
		{
			// With no map there is no operation manager to record undo, so the call does nothing.
			if (Parent.Map == null)
				return;

			await QueuedTask.Run(() =>
			{
				string descr = string.Empty;

				if (value)
					descr = string.Format(LocalResources.OperationsRes.MakeLayerVisible, Name);
				else
					descr = string.Format(LocalResources.OperationsRes.MakeLayerInvisible, Name);

				// One operation covers every source in the list, so a single undo restores all of
				// them; each gets the same visibility value.
				var op = new UpdateElevationSourcePropertyOperation(Parent.Map, Parent.Map.URI, elevationSources.ToArray(), ElevationSurfaceProperty.Visibility, Enumerable.ToArray(Enumerable.Repeat<object>(value, elevationSources.Count())), "");
				// The model is not changed here; the operation's Do is expected to apply the
				// value, which keeps undo and redo in step.
				Parent.Map.OperationManager.Do(op);
			});
		}

		/// <summary>
		/// Rename the elevation source
		/// </summary>
		/// <param name="name">new name</param>
		public void Rename(string name)
		{
			// Without a map nothing is renamed and no undo entry is made.
			if (Parent.Map == null)
				return;

			// Not awaited, so the rename finishes later and callers cannot tell when or whether it
			// succeeded.
			QueuedTask.Run(() =>
			{
				var op = new UpdateElevationSourcePropertyOperation(Parent.Map, Parent.Map.URI, new[] { this }, ElevationSurfaceProperty.Name, new object[] { name }, "");
				Parent.Map.OperationManager.Do(op);
			});
		}
		#endregion Public Method

		#region Internal Methods

		/// <summary>
		/// Only Name and Visibility are source-level properties; any other property yields null.
		/// </summary>
		internal object GetElevationProperty(ElevationSurfaceProperty prop)
		{
			switch (prop)
			{
				case ElevationSurfaceProperty.Name:
					return Name;
				case ElevationSurfaceProperty.Visibility:
					return IsVisible;
			}
			return null;
		}

		/// <summary>
		/// sets model that reflects CIM properties
		/// </summary>
		/// <param name="value"> new value </param>
		/// <param name="prop">property</param>
		internal void UpdateProperty(object value, ElevationSurfaceProperty prop)
		{
			switch (prop)
			{
				case ElevationSurfaceProperty.Name:
					// A null value throws here, so callers must pass a non-null name.
					Name = value.ToString();
					break;
				case ElevationSurfaceProperty.Visibility:
					// Throws if value is not a boxed bool.
					IsVisible = (bool)value;
					break;
			}
		}

		#endregion Internal Methods
	}
}
