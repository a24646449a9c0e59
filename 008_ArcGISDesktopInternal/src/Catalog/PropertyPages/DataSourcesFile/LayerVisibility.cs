/*
 * Wraps one CAD layer record as a bindable row whose visibility and colour brush are editable and
 * tracked by a dirty flag. The constructor copies the record and builds the brush, and
 * Transparency and the colour tooltip are both read back from that brush.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.DataSourcesFile
{
	internal class LayerVisibility : PropertyChangedBase
	{
		private bool _isVisible;
		private bool _isDirty;
		private SolidColorBrush _brush;

		public LayerVisibility(CadLayerVisibility layerUDT)
		{

			Name = layerUDT.Name;
			IsVisible = layerUDT.IsVisible;
			LineWeight = layerUDT.LineWeight;
			Description = layerUDT.Description;
			Index = layerUDT.Index;
			LineType = layerUDT.LineType;
			// The first three bytes of the packed colour become red, green and blue. Alpha is 255
			// times opacity, so a Transparency of 0.2 gives (byte)204.
			byte[] bArray = BitConverter.GetBytes(layerUDT.Color);
			_brush = new SolidColorBrush(Color.FromArgb((byte)(255d * (1 - layerUDT.Transparency)), bArray[0], bArray[1], bArray[2]));
			// Assigning IsVisible above already set the flag, so it is cleared here to mark the
			// freshly loaded row as unchanged.
			_isDirty = false;
		}

		public String Name { get; }
		public String Description { get; }
		public Boolean IsDirty => _isDirty;

		public Double Transparency
		{
			get
			{
				// Returns zero when there is no brush. Otherwise it turns the scRGB alpha into a
				// transparency percentage, so ScA 0.25 gives 75.
				return (_brush?.Color.ScA == null) ? 0 : (1 - _brush.Color.ScA) * 100;
			}
		}
		public String ColorToolTip
		{
			get
			{
				return ColorDescription();
			}
		}
		public Boolean IsVisible
		{
			get => _isVisible;
			set
			{
				// Any assignment, even of the current value, marks the row dirty.
				SetProperty(ref _isVisible, value, () => IsVisible);
				_isDirty = true;
			}
		}

		public SolidColorBrush Brush
		{
			get => _brush;
			set
			{
				SetProperty(ref _brush, value, () => Brush);
				_isDirty = true;
			}
		}

		public Int32 Index { get; }
		public String LineType { get; }
		public Double LineWeight { get; }

		private string ColorDescription()
		{
			var ci = CultureInfo.InvariantCulture;
			var sb = new StringBuilder();
			if (FrameworkApplication.FlowDirection == FlowDirection.LeftToRight)
			{
				sb.Append(PropertyPagesRes.DataSourcesLayerColor + " ");
				sb.AppendFormat(ci, "R:{0:F0} G:{1:F0} B:{2:F0}", _brush.Color.R, _brush.Color.G, _brush.Color.B);
				sb.Append("\n");
				sb.Append(PropertyPagesRes.DataSourcesLayerTransparency);
				sb.AppendFormat(ci, " {0:F0}%", this.Transparency);
			}
			else
			{
				// Right-to-left layouts get the same tokens in mirrored order.
				sb.AppendFormat(ci, "{0:F0}:B {1:F0}:G {2:F0}:R", _brush.Color.B, _brush.Color.G, _brush.Color.R);
				sb.Append(" " + PropertyPagesRes.DataSourcesLayerColor);
				sb.Append("\n");
				sb.AppendFormat(ci, "%{0:F0} ", this.Transparency);
				sb.Append(PropertyPagesRes.DataSourcesLayerTransparency);
			}
			return sb.ToString();
		}
	}
}
