/*
 * Value table whose rows each carry a button that opens the geographic transformation dialog, with
 * NewRow giving every row the one command built in the constructor. The click handler reads the
 * input data and the output spatial reference from the host's dependent controls. It queries the
 * input layer's spatial reference and extent on the QueuedTask thread and seeds the dialog with
 * the transformations already in the table. On OK it replaces the value with the chosen names
 * joined by ';'.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace Geoprocessing.Controls
{
	[gpControl("component/gpValueTable.xaml")]
	internal sealed class gpValueTableRowButton : gpValueTable
	{
		ICommand _rowButtonClick;

		#region custom TableRow
		internal class valueTableRowButton : valueTableRow
		{
			internal valueTableRowButton(gpValueTable host, ICommand cmd) : base(host)
			{
				RowButtonClick = cmd;
			}
			public ICommand RowButtonClick { get; init; }
		}
		#endregion

		public gpValueTableRowButton() : base()
		{
			_rowButtonClick = new RelayCommand(p => OpenGeoTransformationCtrl(p), () => true);
		}

		protected override void update_layout(int column)
		{
			this.ControlLayout = "ONE-COLUMN";
			// Keeps automatic empty-row adding on, unlike the stacked variants.
			this._auto_add_empty_row = true;
		}

		protected override valueTableRow NewRow()
		{
			return new valueTableRowButton(this, _rowButtonClick);
		}

		/// <summary>
		/// Returns null when the layer is missing or the lookup throws, so the dialog then opens
		/// without a source.
		/// </summary>
		private Task<ArcGIS.Core.Geometry.SpatialReference> get_layers_sr(string layerPath)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					var layer = ControlUtilities.MappingInternal.GetLayer(layerPath);
					return layer?.GetSpatialReference();
				}
				catch
				{
					return null;
				}
			});
		}

		private Task<ArcGIS.Core.Geometry.Envelope> get_layers_extent(string layerPath)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					var layer = ControlUtilities.MappingInternal.GetLayer(layerPath);
					return layer?.QueryExtent();
				}
				catch
				{
					return null;
				}
			});
		}

		private async void OpenGeoTransformationCtrl(object p)
		{
			ArcGIS.Core.Geometry.SpatialReference input_sr = null;
			ArcGIS.Core.Geometry.Envelope envelope = null;
			var out_sr_str = String.Empty;

			// Without two dependent controls, or on any error, the source and extent stay null and
			// the target stays empty.
			if (_host is IValueEditProperty)
			{
				try
				{
					var valueControls = _host.GetDependency(this);
					if (valueControls?.Count() > 1)
					{
						var in_data = valueControls[0].getValueRaw();

						input_sr = await (get_layers_sr(in_data));
						envelope = await (get_layers_extent(in_data));
						out_sr_str = valueControls[1].getValueRaw();
					}
				}
				catch { }
			}

			var transInfos = new List<ArcGIS.Desktop.Mapping.Controls.TransformationInfo>()
			{
				new ArcGIS.Desktop.Mapping.Controls.TransformationInfo()
				{
					SourceWkt = input_sr?.Wkt,
					TargetWkt = out_sr_str
				}
			};

			var transformations = Items.Select(it => it.ToString()).Where(it => valueTableRow.IsEmpty(it) == false);
			if (transformations.FirstOrDefault() != null)
			{
				var vcs = "";
				// The vertical part of the target runs from "VERTCS" to the next ';' or to the
				// end: "GEOGCS[a],VERTCS[b];c" gives "VERTCS[b]".
				int index_vcs = out_sr_str.IndexOf("VERTCS");
				if (index_vcs != -1)
				{
					int index_vcs_end = out_sr_str.IndexOf(";", index_vcs);

					vcs =
						(index_vcs_end == -1) ?
							out_sr_str.Substring(index_vcs) :
							out_sr_str.Substring(index_vcs, index_vcs_end - index_vcs);
				}

				// Existing rows replace the single seed entry, one entry per name with surrounding
				// quotes trimmed.
				transInfos = transformations
					.Select(it => new ArcGIS.Desktop.Mapping.Controls.TransformationInfo()
					{
						TransformationName = it.Trim('\'').Trim('"'),
						SourceVcsWkt = input_sr?.VcsWkt,
						TargetVcsWkt = vcs
					}).ToList();
			}

			var tvm = new TransformationViewModel(
				new ArcGIS.Desktop.Mapping.Controls.TransformationsControlProperties()
				{
					ShowColumnNames = true,
					CanEditCoordinateSystems = true,
					CanEditTransformationCollection = true,
					SpatialFilter = envelope,
					TransformationsInfo = transInfos
				});

			ArcGIS.Desktop.Internal.Framework.DialogManager.ShowDialog(tvm);

			// Cancel leaves the value unchanged; OK with no names sets an empty value.
			if (!tvm.DialogResult.GetValueOrDefault())
				return;

			var tmp = tvm.TransformationNames?.ToList();

			var setValue =
				(tmp?.Count > 0) ?
					String.Join(";", tvm.TransformationNames.ToList()) :
					String.Empty;

			setValueRaw(setValue);
		}
	}
}
