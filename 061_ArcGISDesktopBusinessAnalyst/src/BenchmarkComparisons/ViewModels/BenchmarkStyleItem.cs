/*
 * Immutable value that pairs a benchmark style with the caption, description and icon shown for it
 * in a list; ToString returns the caption so a list displays it as text.
 */
using ArcGIS.Core.CIM;
using System.Windows.Media;

namespace ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons.ViewModels {
	public readonly struct BenchmarkStyleItem {
		public string Caption { get; }
		public string Description { get; }
		public ImageSource Icon { get; }
		public BABenchmarkStyle BenchmarkStyle { get; }

		public BenchmarkStyleItem(string caption, string description, BABenchmarkStyle benchmarkStyle, ImageSource icon) {
			Caption = caption;
			Description = description;
			BenchmarkStyle = benchmarkStyle;
			Icon = icon;
		}

		public override string ToString() {
			return Caption;
		}
	}
}
