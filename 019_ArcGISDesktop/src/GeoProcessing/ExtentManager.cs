using System;
using System.Collections.Generic;
using System.Linq;
#if !PERFLOG
using System.Diagnostics.CodeAnalysis;
#endif
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using MindFusion.Diagramming.Wpf;

using ArcGIS.Desktop.Internal.GeoProcessing;
using System.Windows.Interop;
using Button = System.Windows.Controls.Button;
using Binding = System.Windows.Data.Binding;
using Microsoft.Win32;
using System.Windows.Media.Animation;

using System.Xml.Serialization;

namespace ArcGIS.Desktop.GeoProcessing
{
    internal class ExtentManager
    {
        private Rect _currentElement;
        private Stack<Rect> _PreviousStack = new Stack<Rect>();
        private Stack<Rect> _NextStack = new Stack<Rect>();
        private ModelBuilderPaneViewModel _pane;
        private DiagramView _dv;
        private Stack<bool> _AdjustBoundsStack = new Stack<bool>();
        private bool _SuppressAdjustBounds;

        public ExtentManager(ModelBuilderPaneViewModel pane)
        {
            _pane = pane;
            _dv = _pane.DiagramView;
            _currentElement = Rect.Empty;
        }

        public bool IsInitialized { get; set; }

        public bool CanNext()
        {
            return _NextStack.Count > 0;
        }

        public bool CanPrev()
        {
            return _PreviousStack.Count > 0;
        }

        public void Next()
        {
            if (!CanNext())
                return;
            _PreviousStack.Push(_currentElement);
            _currentElement = _NextStack.Pop();            
            _dv.ZoomToRect(_currentElement);
            _pane.CanNextExtent = CanNext();
            _pane.CanPreviousExtent = true;
            _pane.OnModelChanged(ModelBuilderReportViewModel.RefreshReason.DiagramExtentEdit);
        }

        public void Previous()
        {
            if (!CanPrev())
                return;
            _NextStack.Push(_currentElement);
            _currentElement = _PreviousStack.Pop();
            _dv.ZoomToRect(_currentElement);
            _pane.CanNextExtent = true;
            _pane.CanPreviousExtent = CanPrev();
            _pane.OnModelChanged(ModelBuilderReportViewModel.RefreshReason.DiagramExtentEdit);
        }

        public void InitExtent()
        {
            _pane._PerfLog.MetricStart("InitExtent");
            if (_pane?.diagram == null)
                return;
            _dv = _pane.DiagramView;
            FitToWindow(true);
            _currentElement = _pane.DiagramView.Viewport;
            if (!(_currentElement == Rect.Empty))
            {
                _dv.ZoomFactor = 100;                
                _PreviousStack.Clear();
                _NextStack.Clear();
            _pane.CanNextExtent = false;
            _pane.CanPreviousExtent = false;
                IsInitialized = true;
            }
            _pane._PerfLog.MetricStop("InitExtent");
        }

        public void AddExtent(Rect rect, bool SuppressDirty = false)
        {
            _NextStack.Clear();
            _pane.CanNextExtent = false;
            if (_currentElement != rect)
            {
                _PreviousStack.Push(_currentElement);
                _currentElement = rect;
                if (!SuppressDirty)
                    _pane.OnModelChanged(ModelBuilderReportViewModel.RefreshReason.DiagramExtentEdit);
            }                
            _pane.CanPreviousExtent = CanPrev();
        }

        public void ZoomtoRect(Rect viewPort)
        {
            _dv.ZoomToRect(viewPort);
            AddExtent(_pane.DiagramView.Viewport);
        }

        public void Pan(double deltaX, double deltaY)
        {
            var viewport = _pane.diagram.Viewport;
            viewport.X += deltaX;
            viewport.Y += deltaY;
            _dv.ZoomToRect(viewport);
            AddExtent(_pane.DiagramView.Viewport);
        }
        internal void SuppressAdjustBoundsPush(bool newvalue)
        {
            _AdjustBoundsStack.Push(_SuppressAdjustBounds);
            _SuppressAdjustBounds = newvalue;
        }
        internal void SuppressAdjustBoundsPop()
        {
            _SuppressAdjustBounds = _AdjustBoundsStack.Pop();
        }
        public bool AdjustBounds()
        {              
            return false;
        }

        internal void FitToWindow(bool SuppressDirty = false)
        {
            _pane._PerfLog.MetricStart("FitToWindow");
            _pane._PerfLog.Message("Before Current Viewport " + _pane.DiagramView?.Viewport.ToString(), "FitToWindow");
            if (_dv == null)
            {
                _pane._PerfLog.Message("FitToWindow: DiagramView is null", "FitToWindow");
                _pane._PerfLog.MetricStop("FitToWindow");
                return;
            }
            SuppressAdjustBoundsPush(true);
            var orgbounds = _pane.diagram.GetContentBounds(false, true);
            orgbounds.Inflate(MBConstants.InflateSize);
            orgbounds.Offset(MBConstants.OffsetSize * orgbounds.Height / MBConstants.ConFactorY);
            orgbounds.Height -= (MBConstants.OffsetSize.Y * orgbounds.Height / MBConstants.ConFactorY);
            var width = Math.Max(MBConstants.DiagramBounds.Width, orgbounds.Width);
            var height = Math.Max(MBConstants.DiagramBounds.Height, orgbounds.Height);
            _dv.Diagram.Bounds = new Rect(orgbounds.X - (width - orgbounds.Width) / 2, orgbounds.Y - (height - orgbounds.Height) / 2, width, height);
            ZoomToRectandCenter(orgbounds);
            if (_dv.ZoomFactor > MBConstants.MaxZoomFactor)
                _dv.SetZoomFactor(MBConstants.MaxZoomFactor, orgbounds.Center());
            SuppressAdjustBoundsPop();
            AddExtent(_dv.Viewport, SuppressDirty);
            _pane._PerfLog.Message("After Current Viewport " + _pane.DiagramView.Viewport.ToString(), "FitToWindow");
            _pane._PerfLog.MetricStop("FitToWindow");
        }

        internal void ZoomToRectandCenter(Rect r)
        {
            _dv.ZoomToRect(r);
            var point = r.Center();
            point.Offset(-1.0 * _dv.Viewport.Width / 2, -1.0 * _dv.Viewport.Height / 2);
            _dv.ScrollTo(point);
        }

    }    
}
