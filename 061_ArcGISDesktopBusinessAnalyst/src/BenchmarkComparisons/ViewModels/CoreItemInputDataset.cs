/*
 * Wraps a project item as an input dataset, loading its dataset lazily and caching it on first
 * use. Every query runs inside QueuedTask.Run and reads the dataset through FeatureClass, so an
 * item whose dataset cannot be opened or is not a feature class yields null from each query.
 * GetGpValue only returns the cached dataset, so one of the query methods must have run first.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons.ViewModels {
	internal class CoreItemInputDataset : InputDatasetBase {
		private readonly Item _item;
		private Dataset _dataset;
		private readonly string _nameSubstring = "name";

		public CoreItemInputDataset(Item item) {
			_item = item;
		}

		public override string Name => _item.Name;
		public string Path => _item.PhysicalPath;
		public override object Value => _item;

		/// <summary>
		/// Retries the lookup on each call while nothing is cached, since only a non-null dataset
		/// is kept.
		/// </summary>
		private Dataset GetDataset() {
			if(_dataset is null && ItemFactory.Instance.CanGetDataset(_item)) {
				_dataset = ItemFactory.Instance.GetDataset(_item);
			}

			return _dataset;
		}

		private FeatureClass FeatureClass => GetDataset() as FeatureClass;

		public override string Uri => _item.Path;

		public override async Task<DataTable> QueryDataTableAsync(List<string> fields) {
			return await QueuedTask.Run(() => {
				var featureClass = this.FeatureClass;
				if(featureClass is null) {
					return null;
				}
				return featureClass.ToDataTable(fields);
			});
		}

		public override async Task<string> QueryFeatureClassNameAsync() {
			return await QueuedTask.Run(() => FeatureClass?.GetName());
		}

		public override async Task<IEnumerable<FieldInfo>> QueryFieldsInfoAsync() {
			return await QueuedTask.Run(() => {
				var featureClass = this.FeatureClass;
				if(featureClass is null) {
					return null;
				}

				return featureClass.GetDefinition().GetFields().Select(f => new FieldInfo(f.Name, f.AliasName, f.FieldType));
			});
		}

		public override async Task<string> QueryOidField() {
			return await QueuedTask.Run(() => FeatureClass?.GetDefinition().GetObjectIDField());
		}

		public override string ToString() {
			return Path;
		}

		public override async Task<FeatureClass> GetFeatureClass() {
			return await QueuedTask.Run(() => FeatureClass);
		}

		public override Task<object> GetGpValue() {
			// Throws unless an earlier query already loaded the dataset; this method does not load
			// it itself.
			if(_dataset is null) {
				throw new Exception("error");
			}
			return Task.FromResult<object>(_dataset);
		}

		public override async Task<string> QueryDisplayFieldNameAsync() {
			return await QueuedTask.Run(() => {
				var featureClass = this.FeatureClass;
				if(featureClass is null) {
					return null;
				}

				// Picks the first field whose name contains "name" in any case, for example
				// STORE_NAME, and returns null when no field matches.
				return featureClass.GetDefinition().GetFields()
					.Select(field => field.Name)
					.FirstOrDefault(fieldName => fieldName?.Contains(_nameSubstring, StringComparison.CurrentCultureIgnoreCase) ?? false);
			});
		}
	}
}
