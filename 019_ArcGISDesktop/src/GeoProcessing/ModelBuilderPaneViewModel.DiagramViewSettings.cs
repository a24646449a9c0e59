/*
 * Holds a diagram view's bounds, center, direction and scale together, and names the four sides
 * and four corners of a graph.
 */
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.DragDrop;
using System;
using System.Windows;
using MindFusion.Diagramming.Wpf.Layout;

namespace ArcGIS.Desktop.GeoProcessing
{
	internal partial class ModelBuilderPaneViewModel : TOCActiveMapViewProviderPane, IDropTarget, IDisposable
	{
		/// <summary>
		/// As a struct, each assignment copies all four fields.
		/// </summary>
		internal struct DiagramViewSettings
		{
			internal Rect bounds;

			internal Point center;

			internal Direction direction;

			internal double scale;
		}

		public enum GraphSections
		{
			Top = 0,
			Left = 1,
			Right = 2,
			Bottom = 3,
			TopLeft = 4,
			BottomLeft = 5,
			BottomRight = 6,
			TopRight = 7
		}
	}
}
