/*
 * Exposes a managed plugin datasource to its native caller through IPluginDatasourceAdapter and
 * converts arguments and results on the way. Path strings become Uri objects, the dataset type
 * integer becomes DatasetType, and the table name list becomes an array. Each opened table is
 * wrapped in a PluginTableAdapter that also receives this adapter. Most members trace and rethrow
 * exceptions, but Close only traces them, and CanOpen traces them and answers false.
 */
using System;
using ArcGIS.Core.Data;
using System.Diagnostics;
using System.Linq;
using ComponentModel = System.ComponentModel;
using CoreData = ArcGIS.Core.Data;

namespace ArcGIS.Core.Internal.Data.PluginDatastore
{
	/// <summary>
	/// Wrapper to  implement <see cref="IPluginDatasourceAdapter"/> and wrap <see cref="CoreData.PluginDatastore.PluginDatasourceTemplate"/> instance.
	/// </summary>
	[ComponentModel::EditorBrowsable(ComponentModel::EditorBrowsableState.Never)]
	public sealed class PluginDatasourceAdapter : IPluginDatasourceAdapter
	{
		#region Member vars

		[ComponentModel::EditorBrowsable(ComponentModel::EditorBrowsableState.Never)]
		private readonly CoreData.PluginDatastore.PluginDatasourceTemplate _pluginDatasource;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates an adapter to wrap <paramref name="pluginDatasource"/>.
		/// </summary>
		/// <param name="pluginDatasource">Instance of <see cref="CoreData.PluginDatastore.PluginDatasourceTemplate"/></param>
		public PluginDatasourceAdapter(CoreData.PluginDatastore.PluginDatasourceTemplate pluginDatasource)
		{
			_pluginDatasource = pluginDatasource;
		}

		#endregion

		#region IPluginDatasourceAdapter implementation

		void IPluginDatasourceAdapter.Open(String datasourcePath)
		{
			try
			{
				// new Uri throws UriFormatException for a path it cannot parse, and that exception
				// is rethrown to the caller.
				_pluginDatasource.Open(new Uri(datasourcePath));
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex);
				throw; //rethrow
			}
		}

		void IPluginDatasourceAdapter.Close()
		{
			try
			{
				_pluginDatasource.Close();
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex);
			}
		}

		String IPluginDatasourceAdapter.GetDatasetDescription(int datasetType)
		{
			try
			{
				// The cast does no range check, so any integer reaches the template as a
				// DatasetType.
				return _pluginDatasource.GetDatasetDescription((DatasetType)datasetType);
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex);
				throw; //rethrow
			}
		}

		String IPluginDatasourceAdapter.GetDatasourceDescription(bool inPluralForm)
		{
			try
			{
				return _pluginDatasource.GetDatasourceDescription(inPluralForm);
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex);
				throw; //rethrow
			}
		}

		Boolean IPluginDatasourceAdapter.IsQueryLanguageSupported()
		{
			try
			{
				return _pluginDatasource.IsQueryLanguageSupported();
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex);
				throw; //rethrow
			}
		}

		IPluginTableAdapter IPluginDatasourceAdapter.OpenTable(String name)
		{
			try
			{
				return new PluginTableAdapter(this, _pluginDatasource.OpenTable(name));
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex);
				throw; //rethrow
			}
		}

		String[] IPluginDatasourceAdapter.GetTableNames()
		{
			try
			{
				var names = _pluginDatasource.GetTableNames();
				// Null and empty lists both produce a zero-length array, so the caller never
				// receives null.
				if (names == null || names.Count == 0)
					return new String[0];

				return names.ToArray();
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex);
				throw; //rethrow
			}
		}

		Boolean IPluginDatasourceAdapter.CanOpen(String datasourcePath)
		{
			try
			{
				return _pluginDatasource.CanOpen(new Uri(datasourcePath));
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex);
				// Any failure, including a path that is not a valid Uri, is reported as "cannot
				// open".
				return false;
			}
		}

		#endregion
	}
}
