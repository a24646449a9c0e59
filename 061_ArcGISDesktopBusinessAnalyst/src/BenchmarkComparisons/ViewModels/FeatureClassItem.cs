/*
 * Wraps a FeatureClass as an IFeatureItem and runs every geodatabase call inside QueuedTask.Run.
 * The constructor starts the name and path lookups at once. The Name and Path getters later block
 * on those tasks for up to ten seconds and give an empty string if the wait runs out. Field info,
 * table rows and the object ID field are fetched only when the Query methods are called.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons.ViewModels
{
	internal class FeatureClassItem : PropertyChangedBase, IFeatureItem
	{
		private readonly FeatureClass _featureClass;
		private Task<string> _nameTask;
		private Task<string> _pathTask;

		public FeatureClass FeatureClass => _featureClass;

		public string Name
		{
			get
			{
				// Wait returns false on timeout, which gives the empty string, but a faulted task
				// makes Wait throw instead.
				bool isWaiting = _nameTask.Wait(10000);
				if (!isWaiting) return string.Empty;
				return _nameTask.Result;
			}
		}

		public string Path
		{
			get
			{
				bool isWaiting = _pathTask.Wait(10000);
				if (!isWaiting) return string.Empty;
				return _pathTask.Result;
			}
		}

		/// <summary>
		/// Exposes the wrapped FeatureClass itself as the item's value.
		/// </summary>
		public object Value => FeatureClass;

		public FeatureClassItem(FeatureClass featureClass)
		{
			_featureClass = featureClass;

			_nameTask = QueuedTask.Run(async () =>
			{
				// Awaits a second QueuedTask.Run nested inside this one.
				return await QueryFeatureClassNameAsync();
			});

			_pathTask = QueuedTask.Run(() =>
			{
				return _featureClass.GetPath().AbsolutePath;
			});
		}

		public async Task<IEnumerable<IFeatureItem.FieldInfo>> QueryFieldsInfoAsync()
		{
			return await QueuedTask.Run(() =>
			{
				return _featureClass.GetDefinition().GetFields().Select(f => new IFeatureItem.FieldInfo(f.Name, f.AliasName));
			});
		}

		public async Task<DataTable> QueryDataTableAsync(List<string> fields)
		{
			return await QueuedTask.Run(() =>
			{
				return _featureClass.ToDataTable(fields);
			});
		}

		public async Task<string> QueryFeatureClassNameAsync()
		{
			return await QueuedTask.Run(() =>
			{
				return _featureClass.GetName();
			});
		}

		public async Task<string> QueryOidField()
		{
			return await QueuedTask.Run(() =>
			{
				return _featureClass.GetDefinition().GetObjectIDField();
			});
		}

		/// <summary>
		/// Returns Path, so this too can block for up to ten seconds.
		/// </summary>
		public override string ToString()
		{
			return Path;
		}
	}
}
