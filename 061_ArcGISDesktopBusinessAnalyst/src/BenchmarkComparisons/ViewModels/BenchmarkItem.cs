/*
 * Represents a benchmark entry with an ID, a display name and an enabled flag that raises change
 * notifications; it is built directly or from a table row, and compares and hashes by ID and Name
 * together.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Data;

namespace ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons.ViewModels {
	public class BenchmarkItem : PropertyChangedBase, IEquatable<BenchmarkItem> {
		private bool _isEnabled = true;

		public BenchmarkItem(string id, string name, bool isEnabled) {
			ID = id;
			Name = name;
			IsEnabled = isEnabled;
		}
		/// <summary>
		/// Reads the ID from the object ID column; IsEnabled keeps its default of true, and Name
		/// stays empty when no name field is given.
		/// </summary>
		public BenchmarkItem(DataRow featureRow, string oidField, string nameField) {
			ID = featureRow[oidField].ToString();
			if(!string.IsNullOrEmpty(nameField)) {
				Name = featureRow[nameField].ToString();
			}
		}
		public bool IsEnabled {
			get => _isEnabled;
			set => SetProperty(ref _isEnabled, value);
		}
		public string ID { get; } = string.Empty;
		public string Name { get; } = string.Empty;

		public bool Equals(BenchmarkItem other) {
			if(other?.ID == this.ID) {
				return other?.Name == this.Name;
			}
			return false;
		}

		public override bool Equals(object obj) => Equals(obj as BenchmarkItem);

		public override int GetHashCode() => (ID, Name).GetHashCode();

		public override string ToString() {
			return Name;
		}
	}
}
