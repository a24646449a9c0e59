/*
 * Static helpers for layout and map graphics elements. They rescale, convert or shift element
 * placements, set element flags, answer questions about the selection, keep in-memory elements in
 * step with element events, and build CIM graphics from geometry and symbols. Most placement
 * methods follow one path: confirm they run on the CIM thread, query each element's placement from
 * LayoutsModule.ElementService, adjust its coordinates and size, then send every placement back in
 * one ApplyElementPlacement call with the active map scale. The On... callbacks update Element
 * objects after insertions, deletions, updates, flag, z-order, name, placement and selection
 * changes, often with container notifications suspended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Threading;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Reports;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Reports;
using ServiceContracts;
using Util = ArcGIS.Desktop.Internal.Models.Utilities.Util;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;
using IElement = ArcGIS.Desktop.Mapping.IElement;

namespace ArcGIS.Desktop.Internal.Layouts.Utilities
{
  /// <summary>
  /// Every member is static and the class keeps no fields, so each method can be called on its own.
  /// Callers must still meet each method's thread rule, since many begin with
  /// LayoutUtil.EnsureCIMThread.
  /// </summary>
  internal class ElementUtil
  {

    /// <summary>
    /// Returns false when the container is a map, or a graphics layer, whose map is not the one in
    /// the active map view, or when the active map scale is not positive. Any other container type
    /// returns true without any check. Example: a graphics layer on a map other than the active
    /// view's map gives false even when the scale is valid.
    /// </summary>
    internal static bool EnsureActiveMapScale(IElementContainer container)
    {
      // Ensure that the active map is the current CIM map and the scale is > 0
      bool scaleVerified = true;

      Map map = container as Map;
      if (map != null)
      {
        // With no active map view the right side is null, so a map that has a URI fails this test.
        if (map.URI != LayoutsModule.MappingInternal.ActiveMapView?.MapURI)
        {
          scaleVerified = false;
        }
        if (LayoutsModule.GetActiveMapScale() <= 0.0)
        {
          scaleVerified = false;
        }
      }

      GraphicsLayer layer = container as GraphicsLayer;
      if (layer != null)
      {
        // When the layer has no map and there is no active view, both sides are null and this test
        // passes, leaving only the scale test.
        if (layer.Map?.URI != LayoutsModule.MappingInternal.ActiveMapView?.MapURI)
        {
          scaleVerified = false;
        }
        if (LayoutsModule.GetActiveMapScale() <= 0.0)
        {
          scaleVerified = false;
        }
      }

      return scaleVerified;
    }

    /// <summary>
    /// A Map container is swapped for its target graphics layer, after InitTargetGraphicsLayer has
    /// prepared it so TargetGraphicsLayer is set. Any other container, or null when view is null,
    /// is returned unchanged.
    /// </summary>
    internal static IElementContainer GetElementContainer(View view)
    {
      IElementContainer container = view?.ElementContainer;
      Map map = container as Map;
      if (map != null)
      {
        ((IInternalMap)map).InitTargetGraphicsLayer();
        container = map.TargetGraphicsLayer;
      }
      return container;
    }

    /// <summary>
    /// Scales the source extent by the larger of its two factors, so it keeps its aspect ratio,
    /// then centers it on the destination. When vScale &lt; hScale, the width becomes the
    /// destination width and the height becomes hSrc * hScale; otherwise the height becomes the
    /// destination height and the width becomes wSrc * vScale. Example: a 10 by 5 source and a 20
    /// by 20 destination give hScale 2 and vScale 4, so the result is 40 by 20, and its width
    /// overflows the destination.
    /// </summary>
    internal static WKSEnvelope GetBestFit(WKSEnvelope eSrc, WKSEnvelope eDst)
    {
      // Calculate the dimensions of the extents
      double wSrc = eSrc.XMax - eSrc.XMin;
      double wDst = eDst.XMax - eDst.XMin;
      double hSrc = eSrc.YMax - eSrc.YMin;
      double hDst = eDst.YMax - eDst.YMin;

      // Calculate the horizontal and vertical scaling factors
      double hScale = wDst / wSrc;
      // A zero source width or height makes a factor infinite, or NaN when the destination side is
      // also zero, under floating-point division.
      double vScale = hDst / hSrc;

      // Determine which scaling factor to use
      ArcGIS.Desktop.Internal.DesktopService.WKSPoint newSize = new ArcGIS.Desktop.Internal.DesktopService.WKSPoint
      {
        X = (vScale < hScale) ? wDst : wSrc * vScale,
        Y = (vScale < hScale) ? hSrc * hScale : hDst
      };

      // Center at the destination
      ArcGIS.Desktop.Internal.DesktopService.WKSPoint dstCenter = new ArcGIS.Desktop.Internal.DesktopService.WKSPoint
      {
        X = (eDst.XMin + eDst.XMax) / 2.0,
        Y = (eDst.YMin + eDst.YMax) / 2.0
      };

      // Half the new size is placed on each side of the destination center, so any overflow splits
      // evenly. Example: a 40 by 20 result centered at (10, 10) spans x -10 to 30 and y 0 to 20.
      return new WKSEnvelope
      {
        XMin = dstCenter.X - (newSize.X / 2.0),
        YMin = dstCenter.Y - (newSize.Y / 2.0),
        XMax = dstCenter.X + (newSize.X / 2.0),
        YMax = dstCenter.Y + (newSize.Y / 2.0)
      };
    }

    #region Map Update Operations
    /// <summary>
    /// Moves and scales the specified graphics to a new location and size.
    /// </summary>
    /// <remarks>Used during a resize operation of the data frame.</remarks>
    /// <param name="container"></param>
    /// <param name="elementNames"></param>
    /// <param name="eOld"></param>
    /// <param name="eNew"></param>
    internal static void MoveAndScaleGraphics(IElementContainer container, string[] elementNames, WKSEnvelope eOld, WKSEnvelope eNew)
    {
      // Uses one factor from the width ratio for both axes, so a frame whose aspect ratio changes
      // still scales its graphics uniformly. Positions are measured from the left edge (XMin) and
      // the top edge (YMax), so elements keep their offsets from the top-left corner. Example:
      // eOld 0 to 10 wide with YMax 10 and eNew 0 to 20 wide with YMax 20 give scale 2, and an
      // element at (5, 8) moves to (10, 16).
      LayoutUtil.EnsureCIMThread();

      // Validate the incoming parameters
      if (elementNames == null || !elementNames.Any())
        return;

      // Use horizontal scale factory to assume overall correct scale
      // If no change then return
      double scale = (eNew.XMax - eNew.XMin) / (eOld.XMax - eOld.XMin);
      // Only the width ratio is tested, so when the width is unchanged the method returns even if
      // eNew is offset from eOld.
      if (scale == 1.0)
        return;

      try
      {
        List<ServiceContracts.Placement> newplacements = new List<ServiceContracts.Placement>();

        // avoid one click per element for placement
        double mapScale = LayoutsModule.GetActiveMapScale();

        // Cycle through the elements
        for (int i = 0; i < elementNames.Count(); i++)
        {
          string elmName = elementNames[i];
          // Names the container cannot find, even in nested groups, are skipped and add no
          // placement.
          if (container.FindElement(elmName, true) == null)
            continue;

          // get the extent
          ServiceContracts.Placement elementPlacement = LayoutsModule.ElementService.QueryElementPlacement(Project.Current.GetID(), (container as IElementContainerInternal)?.URI, elmName, ServiceContracts.ElementPlacementOptions.Simple, mapScale);
          elementPlacement.scaleSymbols = false; // no the default symbology scaling

          // move the X and Y
          elementPlacement.x = eNew.XMin + (elementPlacement.x - eOld.XMin) * scale;
          // y and bottom use the distance below the top edge, so the element keeps its place
          // relative to YMax, not YMin.
          elementPlacement.y = eNew.YMax - (eOld.YMax - elementPlacement.y) * scale;
          elementPlacement.left = eNew.XMin + (elementPlacement.left - eOld.XMin) * scale;
          elementPlacement.bottom = eNew.YMax - (eOld.YMax - elementPlacement.bottom) * scale;

          // sizeChanged tells the service to use the new width and height, and both are multiplied
          // by the same width-based factor.
          elementPlacement.sizeChanged = true;
          elementPlacement.height *= scale;
          elementPlacement.width *= scale;

          newplacements.Add(elementPlacement);
        }
        // Placements are sent only here, so an exception anywhere in the loop means nothing is
        // applied. The catch below writes it to the event log.
        LayoutsModule.ElementService.ApplyElementPlacement(Project.Current.GetID(), (container as IElementContainerInternal)?.URI, elementNames, newplacements.ToArray(), -1, mapScale);
      }
      catch (Exception ex)
      {
        EventLog.Write(EventLog.EventType.Error, "ElementUtil.ScaleGraphics: " + ex.Message);
      }
    }

    /// <summary>
    /// Moves and scales the specified graphics to a new location and size.
    /// </summary>
    /// <remarks>Used when a drop or paste occurs between mms of differing extents.</remarks>
    /// <param name="sourceURI"></param>
    /// <param name="targetGraphicsLayer"></param>
    /// <param name="origElementNames"></param>
    /// <param name="newElementNames"></param>
    /// <param name="eSource"></param>
    /// <param name="eTarget"></param>
    internal static void MoveAndScaleMapGraphics(string sourceURI, GraphicsLayer targetGraphicsLayer,
      string[] origElementNames, string[] newElementNames, WKSEnvelope eSource, WKSEnvelope eTarget)
    {
      // Unlike MoveAndScaleGraphics, x and y scale separately from the source and target extents,
      // while element size uses the smaller factor so shapes keep their aspect ratio.
      // origElementNames and newElementNames are parallel: index i pairs a source element, whose
      // placement is read from sourceURI, with its copy in the target graphics layer.
      LayoutUtil.EnsureCIMThread();

      // Validate the incoming parameters
      if (newElementNames == null || !newElementNames.Any())
        return;

      // ensure all are originals and items are found
      if (origElementNames.Length != newElementNames.Length)
      {
        // Arrays of different lengths cannot be paired by index, so nothing is moved.
        return;
      }

      try
      {
        // Calculate the horizontal and vertical scaling factors
        double hScale = (eTarget.XMax - eTarget.XMin) / (eSource.XMax - eSource.XMin);
        double vScale = (eTarget.YMax - eTarget.YMin) / (eSource.YMax - eSource.YMin);

        // If no change then return
        if (hScale == 1.0 && vScale == 1.0)
          return;

        List<ServiceContracts.Placement> placements = new List<ServiceContracts.Placement>();

        // avoid one click per element for placement
        double mapScale = LayoutsModule.GetActiveMapScale();

        // Cycle through the new elements - do it forward for z-ordering
        for (int i = 0; i < newElementNames.Count(); i++)
        {
          // The copy is looked up by its new name. If it is absent, its pair is skipped before the
          // source placement is queried.
          var elmB = targetGraphicsLayer.FindElement(newElementNames[i]);
          if (elmB == null)
            continue;

          // get the extent
          ServiceContracts.Placement elementPlacement = LayoutsModule.ElementService.QueryElementPlacement(Project.Current.GetID(), sourceURI, origElementNames[i], ServiceContracts.ElementPlacementOptions.Simple, mapScale, true);
          elementPlacement.scaleSymbols = false; // no the default symbology scaling

          // adjust the element placement to the new map dimensions
          elementPlacement.x = eTarget.XMin + (elementPlacement.x - eSource.XMin) * hScale;
          // Example: a source 0 to 100 by 0 to 50 and a target 0 to 200 by 0 to 200 give hScale 2
          // and vScale 4. An element at (50, 40) moves to x 100 and y 200 - (50 - 40) * 4 = 160,
          // and its size doubles because Math.Min of 2 and 4 is 2.
          elementPlacement.y = eTarget.YMax - (eSource.YMax - elementPlacement.y) * vScale;
          elementPlacement.left = eTarget.XMin + (elementPlacement.left - eSource.XMin) * hScale;
          elementPlacement.bottom = eTarget.YMax - (eSource.YMax - elementPlacement.bottom) * vScale;
          elementPlacement.sizeChanged = true;

          // apply scale
          double scale = Math.Min(hScale, vScale);
          elementPlacement.height *= scale;
          elementPlacement.width *= scale;

          placements.Add(elementPlacement);
        }

        // The placements read from the source are written to the target graphics layer under the
        // new names, not back to sourceURI.
        LayoutsModule.ElementService.ApplyElementPlacement(Project.Current.GetID(), targetGraphicsLayer.URI, newElementNames, placements.ToArray(), -1, mapScale);
      }
      catch (Exception)
      {
        // Do not log, may occur commonly
        // might contain a legend in a copy/paste of another map
      }
    }

    /// <summary>
    /// Convert the graphic element based on unit changes.
    /// </summary>
    /// <param name="container"></param>
    /// <param name="elementNames"></param>
    /// <param name="oldUnitID">One of the esriUnitCode constants that indicates the initial units.</param>
    /// <param name="newUnitID">One of the esriUnitCode constants that indicates the final units.</param>
    internal static void ConvertGraphics(IElementContainer container, string[] elementNames, int oldUnitID, int newUnitID)
    {
      // Multiplies every coordinate and size by the value of one oldUnitID unit expressed in
      // newUnitID, so values scale about the page origin rather than about each element. Example:
      // if PageUtil.Convert returns 2.54, an element at x 2 with width 1 ends at x 5.08 with width
      // 2.54. Equal units give a factor of exactly 1 and return before any service call.
      LayoutUtil.EnsureCIMThread();

      // Validate the incoming parameters
      if (elementNames == null || !elementNames.Any())
        return;

      // Calculate the scaling factor
      double uFactor = PageUtil.Convert(1.0, oldUnitID, newUnitID);

      // If no change then return
      if (uFactor == 1.0)
        return;

      try
      {
        List<ServiceContracts.Placement> placements = new List<ServiceContracts.Placement>();

        // avoid one click per element for placement
        double mapScale = LayoutsModule.GetActiveMapScale();

        // Cycle through the elements
        for (int i = 0; i < elementNames.Count(); i++)
        {
          string elmName = elementNames[i];
          if (container.FindElement(elmName, true) == null)
            continue;

          // get the old placement
          ServiceContracts.Placement elementPlacement = LayoutsModule.ElementService.QueryElementPlacement(Project.Current.GetID(), (container as IElementContainerInternal)?.URI, elmName, ServiceContracts.ElementPlacementOptions.Simple, mapScale);
          elementPlacement.scaleSymbols = false; // no the default symbology scaling

          // scale the X and Y and size
          elementPlacement.x = elementPlacement.x * uFactor;
          elementPlacement.y = elementPlacement.y * uFactor;
          elementPlacement.left = elementPlacement.left * uFactor;
          elementPlacement.bottom = elementPlacement.bottom * uFactor;
          elementPlacement.sizeChanged = true;

          elementPlacement.height *= uFactor;
          elementPlacement.width *= uFactor;

          placements.Add(elementPlacement);
        }
        // One ApplyElementPlacement call carries every converted placement. A failure is logged
        // under the ConvertGraphics tag, and nothing is applied.
        LayoutsModule.ElementService.ApplyElementPlacement(Project.Current.GetID(), (container as IElementContainerInternal)?.URI, elementNames, placements.ToArray(), -1, mapScale);

      }
      catch (Exception ex)
      {
        EventLog.Write(EventLog.EventType.Error, "ElementUtil.ConvertGraphics: " + ex.Message);
      }
    }

    /// <summary>
    /// Shift the map graphic by 7.5%.
    /// </summary>
    /// <remarks>Used for a copy/paste operation in the same map.</remarks>
    /// <param name="container"></param>
    /// <param name="elementNames"></param>
    internal static void ShiftGraphics(IElementContainer container, string[] elementNames)
    {
      // Offsets pasted elements so they do not cover the originals. Without a positive map scale,
      // each element moves right and down by one seventy-fifth of the container extent's width.
      // With a map scale, all elements move together by one tenth of the width and height of the
      // box enclosing them. Example: a page extent 750 wide gives an offset of 10; elements
      // enclosed by a 40 by 20 box shift 4 right and 2 down.
      LayoutUtil.EnsureCIMThread();

      // Validate the incoming parameters
      if (elementNames == null || !elementNames.Any())
        return;
      try
      {
        // avoid one click per element for placement
        double mapScale = LayoutsModule.GetActiveMapScale();
        // A zero or negative active map scale is handled as the layout page case.
        bool hasMapScale = mapScale > 0.0;
        

        // in layout with size, can match size, for placement update, a scale of 7.5% or 7.5% of page size for a map drop
        double offset = 0;
        if(!hasMapScale)
        {
          // The offset depends only on the container's width, so x and y move by the same amount.
          offset = ((container as IElementContainerInternal).Extent.XMax - (container as IElementContainerInternal).Extent.XMin) / 75.0;
        }

        // Do not use elementReference.DeepCopy as this is a paste or drop in a mapframe - new item, not the original location
        WKSEnvelope eSource = new WKSEnvelope { XMin = 0, XMax = 0, YMin = 0, YMax = 0 };
        // eSource gathers the box around all elements in the map-scale case. A field still at 0 is
        // overwritten by the next placement, so the first element seeds the box.
        List<ServiceContracts.Placement> placements = new List<ServiceContracts.Placement>();

        // Cycle through the placements
        for (int i = 0; i < elementNames.Count(); i++)
        {
          string elementName = elementNames[i];
          
          IElement elementB = container.FindElement(elementName, true);
          if (elementB == null)
          {
            continue;
          }

          // get placement for elements in layouts
          ServiceContracts.Placement placement = LayoutsModule.ElementService.QueryElementPlacement(Project.Current.GetID(), (container as IElementContainerInternal)?.URI, elementName, ServiceContracts.ElementPlacementOptions.Simple, mapScale);
          // In the page case each placement is shifted as it is read. In the map case it is only
          // measured here and shifted after the loop, once the whole box is known.
          if (!hasMapScale)
          {
            placement.x = placement.x + offset;
            placement.y = placement.y - offset;
            placement.left = placement.left + offset;
            placement.bottom = placement.bottom - offset;
          }
          else
          {
            // in frame (hasScale), get max dimensions for using option to snap it in frame
            if (eSource.XMin == 0 || placement.left < eSource.XMin) 
              eSource.XMin = placement.left;

            if (eSource.YMin == 0 || placement.bottom < eSource.YMin)
              eSource.YMin = placement.bottom;

            // The right and top edges come from left plus width and bottom plus height, so the box
            // covers each element's full extent.
            if (eSource.XMax == 0 || placement.left + placement.width > eSource.XMax)
              eSource.XMax = placement.left + placement.width;

            if (eSource.YMax == 0 || placement.bottom + placement.height > eSource.YMax)
              eSource.YMax = placement.bottom + placement.height;
          }

          placements.Add(placement);
        }

        if(hasMapScale)
        {
          // offset all items, start with the center set by moving by the increment
          double xoff = (eSource.XMax - eSource.XMin) * .1; // this is too much sometimes, if in an off position, should be smaller, less than 7.5% of dim
          double yoff = (eSource.YMax - eSource.YMin) * .1;
          // xoff is added and yoff is subtracted below, so the group moves right and down by one
          // tenth of its combined width and height.
          List<ServiceContracts.Placement> newPlacements = new List<ServiceContracts.Placement>();
          foreach(ServiceContracts.Placement p in placements)
          {
            // Each placement is cloned and adjusted, and the shifted copies replace the list that
            // is sent to the service.
            ServiceContracts.Placement newpl = p.Clone();
            newpl.x = newpl.x + xoff;
            newpl.y = newpl.y - yoff;
            newpl.left = newpl.left + xoff;
            newpl.bottom = newpl.bottom - yoff;
            newPlacements.Add(newpl);
          }
          placements.Clear();
          placements = newPlacements;
        }

        // This is the only write in either branch, so a failure caught below leaves every element
        // where it was.
        LayoutsModule.ElementService.ApplyElementPlacement(Project.Current.GetID(), (container as IElementContainerInternal)?.URI, elementNames, placements.ToArray(), -1, mapScale);
      }
      catch (Exception ex)
      {
        EventLog.Write(EventLog.EventType.Error, "ElementUtil.ShiftGraphics: " + ex.Message);
      }
    }

    /// <summary>
    /// Writes placements built by the caller as they are, together with the active map scale.
    /// elementNames[i] receives placements[i], so both arrays must be non-empty and of equal
    /// length, or the call does nothing. Errors are logged, not thrown.
    /// </summary>
    internal static void UpdatePlacements(IElementContainer container, string[] elementNames, ServiceContracts.Placement[] placements)
    {
      LayoutUtil.EnsureCIMThread();

      if (elementNames == null || !elementNames.Any() || placements == null || !placements.Any() || elementNames.Count() != placements.Count())
        return;

      try
      {
        // avoid one click per element for placement
        double mapScale = LayoutsModule.GetActiveMapScale();

        LayoutsModule.ElementService.ApplyElementPlacement(Project.Current.GetID(), (container as IElementContainerInternal)?.URI, elementNames, placements, -1, mapScale);
      }
      catch (Exception ex)
      {
        EventLog.Write(EventLog.EventType.Error, "ElementUtil.ShiftGraphics: " + ex.Message);
      }
    }


    #endregion

    #region Element Operations

    /// <summary>
    /// Read-modify-write on one element. It fetches the element's complete CIM definition from the
    /// element service, deserializes it, lets elementAction change that object, then submits it
    /// through the container's operation manager as an UpdateElementsOperation labelled with
    /// description. It returns quietly when the container is null, the name is empty, or the
    /// element cannot be read. A null elementAction throws inside the try and is logged.
    /// </summary>
    internal static void UpdateElement(IElementContainer container, string elementName, string description, Action<CIMElement> elementAction)
    {
      LayoutUtil.EnsureCIMThread();

      // Verify element exists
      if (container == null || String.IsNullOrEmpty(elementName))
        return;

      try
      {
        // get this from the remoting service
        ArcGIS.Desktop.Internal.DesktopService.ICIMPayload[] cims = LayoutsModule.ElementService.QueryElements(Project.Current.GetID(), (container as IElementContainerInternal)?.URI, new[] { elementName }, ServiceContracts.SerializationFlags.complete);
        if (cims == null || !cims.Any())
          return;

        // Only the first deserialized element is used, because one name was requested.
        var cimElement = LayoutsModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMElement>(cims)?.FirstOrDefault();
        if (cimElement == null)
          return;

        // invoke the element action on the copy
        elementAction(cimElement);

        // pass the updated item to operation for storage
        (container as IElementContainerInternal).OperationManager.Do(new UpdateElementsOperation(container, new[] { elementName }, new[] { cimElement }, description, true, true));
      }
      catch (Exception ex)
      {
        EventLog.Write(EventLog.EventType.Error, "ElementUtil.UpdateElement: " + ex.Message);
      }
    }

    /// <summary>
    /// Runs SetElementFlag on the queued CIM thread and reports through progressor. Callers must
    /// await it for the change to be issued.
    /// </summary>
    internal static async Task SetElementFlagAsync(IElementContainer container, string[] elementNames, ServiceContracts.ElementFlagTypes flagType, bool[] flags, Progressor progressor)
    {
      await QueuedTask.Run(() =>
      {
        SetElementFlag(container, elementNames, flagType, flags, progressor);
      }, progressor);
    }

    /// <summary>
    /// flags[i] applies to elementNames[i]. A null container, empty names, or a flags array of
    /// another length makes the call do nothing. Visibility with a report hook is split by element
    /// type. Visibility and lock flags otherwise go through an UpdateElementsFlagsOperation. The
    /// three expansion flags are written straight to the element service, and other flag types do
    /// nothing.
    /// </summary>
    internal static void SetElementFlag(IElementContainer container, string[] elementNames, ServiceContracts.ElementFlagTypes flagType, bool[] flags, Progressor progressor)
    {
      LayoutUtil.EnsureCIMThread();

      // Verify parameters
      if (container == null || elementNames == null || !elementNames.Any() || flags == null || flags.Count() != elementNames.Count())
        return;

      // Edits are cancelled only when at least one element is being locked. Unlocking every
      // element leaves sketches alone.
      if (flagType == ElementFlagTypes.LockedFlag && flags != null)
      {
        if (flags.Any(f => f == true))
        {
          CancelSketching(container, elementNames);
        } 
      }

      // Report section elements are toggled with one operation each. All other elements share a
      // single flags operation against the container cast to Layout.
      if (LayoutsModule.ReportHook != null && flagType == ServiceContracts.ElementFlagTypes.VisibilityFlag)
      {
        // split the elements for report
        List<string> reportElements = new List<string>();
        List<string> layoutElements = new List<string>();

        List<bool> reportFlags = new List<bool>();
        List<bool> layoutFlags = new List<bool>();

        // Names and flags are copied into parallel lists, so each group keeps its own index
        // pairing.
        for (int i = 0; i < elementNames.Length; i++)
        {
          string elm = elementNames[i];

          // if the container or any parent of the container is a report section
          if (container.FindElement(elm, true) is ReportSectionElement) // non groups
          {
            reportElements.Add(elm);
            reportFlags.Add(flags[i]);
          }
          else
          {
            layoutElements.Add(elm);
            layoutFlags.Add(flags[i]);
          }
        }

        // handle section elements separately
        var revm = reportElements.ToArray();
        var refm = reportFlags.ToArray();

        for (int i = 0; i < revm.Length; i++)
        {
          (container as IElementContainerInternal)?.OperationManager.Do(new ReportElementToggleShowOperation(container as Layout, revm[i], refm[i]));
        }

        // The layout operation is skipped when every name was a report section.
        if (layoutElements.Count > 0)
        {
          (container as IElementContainerInternal)?.OperationManager.Do(new UpdateElementsFlagsOperation(container as Layout, layoutElements.ToArray(), flagType, layoutFlags.ToArray(), String.Format(Resources.UpdateElementFlag, Layout.ToString(flagType)), false));
        }
      }
      else
      {
        switch (flagType)
        {
          case ElementFlagTypes.VisibilityFlag:
          case ElementFlagTypes.LockedFlag:
            (container as IElementContainerInternal)?.OperationManager.Do(new UpdateElementsFlagsOperation(container, elementNames, flagType, flags, String.Format(Resources.UpdateElementFlag, Layout.ToString(flagType)), false));
            break;

          // requestion from UI, do immediate so zooming happens
          case ElementFlagTypes.ExpandedFlag:
          case ElementFlagTypes.ExtentIndicatorsExpandedFlag: 
          case ElementFlagTypes.MapGridsExpandedFlag:
            {
              try
              {
                // Errors from this direct service call are discarded, so a failed expansion leaves
                // no log entry.
                LayoutsModule.ElementService.SetElementFlag(Project.Current.GetID(), (container as IElementContainerInternal).URI, elementNames, flagType, flags);
              }
              catch (Exception) { }
            }
            break;
        }
      }
    }

    /// <summary>
    /// Stores hideWhenEmpty as lower-case text in each element's HideWhenEmpty custom property,
    /// then submits cimElements for those names through one operation. elementNames is taken from
    /// elements in order, so cimElements must follow the same order. The property loop runs before
    /// the try, so a null elements array throws to the caller, while errors from the operation are
    /// ignored.
    /// </summary>
    internal static async Task SetHideWhenEmptyAsync(IElementContainer container, Element[] elements, CIMElement[] cimElements, bool hideWhenEmpty)
    {
      LayoutUtil.EnsureCIMThread();

      foreach (var element in elements)
      {
        element.SetCustomProperty("HideWhenEmpty", hideWhenEmpty.ToString().ToLower()); // "True" -> "true"
      }

      try
      {
        var names = elements.Select(element => element.Name);

        if (names == null)
          return;

        var elementNames = names.ToArray();

        // The kind of operation depends only on whether LayoutsModule.ReportHook is set.
        var op = LayoutsModule.ReportHook == null ?
                  new UpdateElementsOperation(container, elementNames, cimElements, Resources.OperationUpdateHideWhenEmpty, false, true) :
                  new ReportUpdateElementsOperation(container as Layout, elementNames, cimElements, Resources.OperationUpdateHideWhenEmpty, false);

        // this one is not undo-able
        await (container as IElementContainerInternal).OperationManager.DoAsync(op);
      }
      catch (Exception) { }
    }



    /// <summary>
    /// Get a collection of selected <see cref="Element"/>.
    /// </summary>
    /// <value>The collection of selected <see cref="Element"/>.</value>
    internal static Element[] SelectedElements
    {
      // Reads the selection of the active element view's container on each access. It is null when
      // there is no active view or nothing is selected, and group children are not expanded.
      get
      {
        return GetSelectedElements(LayoutsModule.ActiveElementView?.ElementContainer);
      }
    }

    #region Element Searching

    internal static Element[] FlattenedSelectedElements
    {
      get
      {
        // Like SelectedElements, but each selected group is followed by all of its nested
        // elements.
        return GetFlattenedSelectedElements(LayoutsModule.ActiveElementView?.ElementContainer);
      }
    }

    internal static Element[] GetSelectedElements(IElementContainer container)
    {
      // SelectedElementNames comes from the container's internal interface. A container without it
      // gives null names and so a null result.
      return FindElements(container, (container as IElementContainerInternal)?.SelectedElementNames, false);
    }

    internal static Element[] GetFlattenedSelectedElements(IElementContainer container)
    {
      return FindElements(container, (container as IElementContainerInternal)?.SelectedElementNames, true);
    }

    /// <summary>
    /// Looks up each name anywhere in the container, nested groups included, and keeps only the
    /// matches that are Element, in input order. The result can be shorter than elementNames, and
    /// its indexes need not line up with the names. With recurse, each found container is followed
    /// by its flattened descendants, which can repeat elements that are also named in the list.
    /// Returns null, not an empty array, for a null container or an empty name list.
    /// </summary>
    internal static Element[] FindElements(IElementContainer container, string[] elementNames, bool recurse = false)
    {
      if (container == null || elementNames == null || !elementNames.Any())
        return null;

      var elements = new List<Element>(elementNames.Length);
      foreach (var name in elementNames)
      {
        var element = container.FindElement(name, true) as Element;
        if (element != null)
        {
          elements.Add(element);

          // If any descendant is not an Element, Cast<Element> throws InvalidCastException during
          // AddRange, and the whole lookup fails.
          if (recurse && element is IElementContainer)
          {
            // NOTE: The assumption here is that all instances of IElementContainer are also instances of
            // Element (which they should be) but that may not always be the case if a certain bit of the CIM
            // is not yet handled.
            elements.AddRange((element as IElementContainer).GetFlattenedElements().Cast<Element>());
          }
        }
      }

      return elements.ToArray();
    }

    /// <summary>
    /// Works like FindElements with recurse set, except that a null descendant list from
    /// GetFlattenedElements is allowed and adds nothing.
    /// </summary>
    internal static Element[] GetFlattenedElements(IElementContainer container, string[] elementNames)
    {
      if (container == null || elementNames == null || !elementNames.Any())
        return null;

      var elements = new List<Element>(elementNames.Length);
      foreach (var name in elementNames)
      {
        var element = container.FindElement(name, true) as Element;
        if (element != null)
        {
          elements.Add(element);

          if (element is IElementContainer)           
          {
            var childrenElements = (element as IElementContainer).GetFlattenedElements()?.Cast<Element>();
            if (childrenElements != null && childrenElements.Any())
            {
              foreach (var item in childrenElements)
              {
                elements.Add(item);
              }
            }
          }
        }
      }
      return elements.ToArray();
    }

    /// <summary>
    /// Accepts a CIMElement array, a CIMLayout or a CIMGroupElement and lists the names
    /// depth-first, each group before its members. Example: a layout holding A and a group G that
    /// contains B and C gives A, G, B, C when recursive, or A, G when not. Any other object, null,
    /// or an empty list gives an empty array.
    /// </summary>
    internal static string[] GetElementNames(object container, bool recursive = true)
    {
      var elements = container as CIMElement[];
      elements ??= (container as CIMLayout)?.Elements;
      elements ??= (container as CIMGroupElement)?.Elements;
      if (elements == null || !elements.Any())
        return new string[] { };

      var names = new List<string>(elements.Length);
      foreach (var element in elements)
      {
        names.Add(element.Name);

        if (recursive)
        {
          var groupElement = element as CIMGroupElement;
          if (groupElement != null)
            names.AddRange(GetElementNames(groupElement.Elements, true));
        }
      }

      return names.ToArray();
    }

    /// <summary>
    /// Sorts the array of elements by z-order - top to bottom.
    /// </summary>
    /// <param name="container"></param>
    /// <param name="elementNames"></param>
    internal static void SortByZOrder(IElementContainer container, string[] elementNames)
    {
      // Sorts elementNames in place by each name's position in the container's flattened element
      // list, lowest position first. A name missing from that list gets index -1 and sorts ahead
      // of every found name. Example: flattened order X, Y, Z and input Z, X give X, Z.
      if (elementNames == null || !elementNames.Any())
        return;

      var flatNames = container?.GetFlattenedElements()?.Select(e => e.Name)?.ToArray();

      Array.Sort(elementNames, (name1, name2) =>
      {
        int index1 = Array.IndexOf(flatNames, name1);
        int index2 = Array.IndexOf(flatNames, name2);
        return index1.CompareTo(index2);
      });
    }

    #endregion

    // Determines if at least one of the selected elements are supported based on type, but does not check if the element is selectable
    internal static bool CanSaveSymbolOrShapeOfSelectedElements()
    {
      // True when either the style check or the legend patch check passes. Both helpers repeat the
      // empty-selection test, so the test here only allows an early return.
      Element[] selectedElements = SelectedElements;
      if (selectedElements == null || !selectedElements.Any())
        return false;

      return CanSaveSymbolOfSelectedElements() || CanSaveShapeOfSelectedElements();
    }

    /// <summary>
    /// Needs a non-empty selection, no selected element part, CanSaveAsStyle on every selected
    /// element, and no inline text editing in progress.
    /// </summary>
    internal static bool CanSaveSymbolOfSelectedElements()
    {
      Element[] selectedElements = SelectedElements;
      if (selectedElements == null || !selectedElements.Any())
        return false;

      if (LayoutsModule.IsElementPartSelected())
        return false;

      // now check if all are MapSurround/IElement
      bool ok = true;
      foreach (Element element in selectedElements)
      {
        if (!element.CanSaveAsStyle)
        {
          ok = false;
        }
      }

      if (!ok)
        return false;

      return !LayoutsModule.IsInlineEditing;
    }

    /// <summary>
    /// Uses the same gate as CanSaveSymbolOfSelectedElements, but every selected element must be a
    /// GraphicElement whose CanSaveAsLegendPatch is true. The first element that is not a
    /// GraphicElement ends the loop.
    /// </summary>
    internal static bool CanSaveShapeOfSelectedElements()
    {
      Element[] selectedElements = SelectedElements;
      if (selectedElements == null || !selectedElements.Any())
        return false;

      if (LayoutsModule.IsElementPartSelected())
        return false;

      // now check if all are MapSurround/IElement
      bool ok = true;
      foreach (Element element in selectedElements)
      {
        var graphicElement = element as GraphicElement;
        if (graphicElement == null)
        {
          ok = false;
          break;
        }

        if (!graphicElement.CanSaveAsLegendPatch)
        {
          ok = false;
        }
      }
      if (!ok)
        return false;

      return !LayoutsModule.IsInlineEditing;
    }

    /// <summary>
    /// Builds the menu on the UI thread and returns it after that work finishes, so the caller gets
    /// a filled menu. An item is added only when both the caller's flag and the module's matching
    /// capability are true, so the menu can have no items.
    /// </summary>
    internal static async Task<ContextMenu> CreateStandardContextMenu(bool saveStyle, bool saveShape)
    {
      ContextMenu _contextMenu = null;
      await ArcGIS.Desktop.Internal.Mapping.Utilities.StartOnUIThread(()=> 
      {
        _contextMenu = new();
        if (saveStyle && LayoutsModule.Current.CanSaveAsStyle)
        {
          // These commands call LayoutsModule.Current when they are clicked, not when the menu is
          // built.
          RelayCommand saveAsStyleCommand = new(() => { LayoutsModule.Current.SaveAsStyle(); }, true);
          _contextMenu.Items.Add(new MenuItem() { Header = Resources.SaveAsStyle, ToolTip = Resources.SaveAsStyleTooltip, Command = saveAsStyleCommand });
        }

        if (saveShape && LayoutsModule.Current.CanCreateLegendPatch)
        {
          RelayCommand saveAsLegendPatchCommand = new(() => { LayoutsModule.Current.CreateLegendPatch(); }, true);
          _contextMenu.Items.Add(new MenuItem() { Header = Resources.CreateLegendPatch, ToolTip = Resources.CreateLegendPatchTooltip, Command = saveAsLegendPatchCommand });
        }
      }, DispatcherPriority.Normal);

      return _contextMenu;
    }

    /// <summary>
    /// Find the parent groups of the element names specified.
    /// </summary>
    /// <remarks>The list is recursively built? all elements and their parents.</remarks>
    /// <param name="container"></param>
    /// <param name="elementNames"></param>
    /// <returns>An array of <see cref="GroupElement"/> found.</returns>
    internal static GroupElement[] FindParentGroups(IElementContainer container, string[] elementNames)
    {
      // For each named element found, walks the _parent chain upward and collects every enclosing
      // GroupElement; the walk stops at the first parent that is not a group. Distinct makes each
      // group appear once when several elements share it. Example: B inside G inside H gives G and
      // H.
      var groups = new List<GroupElement>();
      var elements = FindElements(container, elementNames);
      if (elements != null && elements.Any())
      {
        foreach (var element in elements)
        {
          GroupElement group = element._parent as GroupElement;
          while (group != null)
          {
            groups.Add(group);
            group = group._parent as GroupElement;
          }
        }
      }

      return groups.Distinct().ToArray();
    }
    #endregion

    #region Dispatcher Callbacks

    /// <summary>
    /// Creates Element objects for elements the service has inserted. Each XML string is
    /// deserialized to a CIMElement, given the name at the same index, and built by
    /// ElementFactoryInternal into the named group or into the container. Collection notifications
    /// are held back while the elements are inserted and map frames are set up; selection happens
    /// after that. The method is async void, so callers cannot await it, and exceptions inside the
    /// using block are swallowed.
    /// </summary>
    internal static async void OnElementsInserted(IElementContainer container, string[] elementNames, string[] elementXMLs, 
      string groupElementName, int[] indices, bool select, bool initViewers)
    {
      LayoutUtil.EnsureCIMThread();

      // Get the group container, if any
      var group = container?.FindElement(groupElementName, true) as GroupElement;
      // When the named group is found, it is the collection whose change events are suspended;
      // otherwise the container itself is.
      ISuspendableObservableCollection layoutCollection = group ?? (container as ISuspendableObservableCollection);

      // The underlying container (group or layout) that will hold the
      // inserted Element/DynamicText objects will raise an event as
      // a result of any insertion. Suppress this notification.
      using (AutoSuspendNotification asn = new AutoSuspendNotification(layoutCollection))
      {
        try
        {
          // Create the Element objects
          IElementContainer elementContainer = group ?? container;
          List<Element> createdElements = new List<Element>();
          for (int i = 0; i < elementNames.Length; i++)
          {
            CIMElement cimElement = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<CIMElement>(elementXMLs[i], false);
            // The name is overwritten after deserialization, so the new object always carries the
            // name the service reported.
            cimElement.Name = elementNames[i];
            // The factory receives the direct parent (group or container) and the top container. A
            // null result is skipped.
            var element = ElementFactoryInternal.Create(cimElement, elementContainer, container);
            if (element != null)
              createdElements.Add(element);
          }

          // Insert the elements into the collection
          if (indices?.Length == createdElements.Count())
          {
            (elementContainer as IElementContainerInternal).InsertElements(createdElements.ToArray(), indices);
          }
          else
          {
            // Without indices, or when some elements failed to build so the counts differ, each
            // element is appended in order instead of placed by index.
            foreach (var element in createdElements)
              elementContainer.InsertElement(element);
          }

          // When dropping a map frame, the map may not have MapViewInternal
          // available - it is available at PropChanged
          var mapFrames = FindElements(container, elementNames, true)?.OfType<MapFrame>();
          // Map frames are found by name after insertion, nested ones included.
          // Reverse().FirstOrDefault() picks the last one in that list and passes it to
          // SetAsDefault.
          if (mapFrames != null && mapFrames.Any())
          {
            // If there was no default map frame, the last one added will be the default map frame
            var defaultMapFrame = mapFrames?.Reverse()?.FirstOrDefault();
            MapFrame.SetAsDefault(container as Layout, defaultMapFrame);

            // Viewers start one map frame at a time, and each await completes while notifications
            // are still suspended.
            if (initViewers)
            {
              foreach (var elm in mapFrames)
              {
                await elm.InitViewers();
              }
            }
          }
        }
        catch (Exception) { }
      }

      // Set the newly created element as selected
      if (select)
      {
        // Selection runs after the suspension ends. A layout that belongs to a report selects the
        // Element objects through the report, with group children expanded; otherwise the
        // container selects by name.
        Report report = ReportsModule.FindReport(container as Layout);
        if (report != null)
        {
          // NOTE: not report.SelectElments because we can use Element/GroupElement
          // - this makes operations a bit cleaner
          report.SelectElements(FindElements(container, elementNames, true));
        }
        else
        {
          container.SelectElements(elementNames, true, true);
        }
      }
    }

    /// <summary>
    /// Removes named elements from the in-memory container after the service has deleted them. They
    /// are unselected first, then removed one by one with notifications suspended. Map frames among
    /// them are found before removal, because FindElements cannot see them afterwards. If the
    /// active layout view's default map frame was removed, the last map frame from GetElements
    /// becomes the default, or null when none is left. Errors are swallowed.
    /// </summary>
    internal static void OnElementsDeleted(IElementContainer container, string[] elementNames, bool isGroupingOperation)
    {
      LayoutUtil.EnsureCIMThread();

      // The underlying container (group or layout) that will hold the
      // inserted Element/DynamicText objects will raise an event as
      // a result of any insertion. Suppress this notification.
      using (AutoSuspendNotification asn = new AutoSuspendNotification(container as ISuspendableObservableCollection))
      {
        try
        {
          var parentGroups = FindParentGroups(container, elementNames);
          var mapFrames = FindElements(container, elementNames, true)?.OfType<MapFrame>();

          // Unselect
          container.UnselectElements(elementNames, true, true);

          foreach (string elementName in elementNames)
          {
            container.RemoveElement(elementName, true);
          }

          // If a map frame was removed from the layout, reset the default
          // map frame - layout only, not report map frames
          var layout = container as Layout;
          // Containers that are not a Layout skip resetting the default map frame.
          if (layout != null && mapFrames != null && mapFrames.Any())
          {
            var defaultMapFrame = LayoutsModule.ActiveLayoutView?.DefaultMapFrame;
            if (defaultMapFrame != null && mapFrames.Contains(defaultMapFrame))
            {
              // Use the last remaining map frame as the default
              MapFrame ndefaultMapFrame = container?.GetElements()?.OfType<MapFrame>()?.Reverse()?.FirstOrDefault();
              MapFrame.SetAsDefault(layout, ndefaultMapFrame);
            }
          }
        }
        catch (Exception) { }
      }
    }

    /// <summary>
    /// Applies fresh payloads to existing elements, pairing elementPayloads[i] with the i-th found
    /// element. If any element's Name differs after SetPayload, the container's cache is marked
    /// dirty and the current selection is selected again by name. The layout's map series is
    /// cleared when its map frame was among the updated elements and the series type is no longer
    /// enabled for it. A report section rename leads to RefreshTOCs on the report.
    /// </summary>
    internal static void OnElementsUpdated(IElementContainer container, string[] elementNames,
      ArcGIS.Desktop.Internal.DesktopService.ICIMPayload[] elementPayloads)
    {
      LayoutUtil.EnsureCIMThread();

      var elements = FindElements(container, elementNames);
      if (elements == null || !elements.Any())
        return;

      try
      {
        var mapFrames = FindElements(container, elementNames, true)?.OfType<MapFrame>();
        var reportSectionElements = FindElements(container, elementNames, true)?.OfType<ReportSectionElement>();

        // an element name can change via inline edit and when cfg changes
        bool elementNameChanged = false;

        // Update the elements payload
        for(int i = 0; i < elementNames.Length; i++)
        {
          if (elements[i] == null)
            continue;

          string name = elements[i].Name;
          elements[i].SetPayload(elementPayloads[i]);

          if(elements[i].Name != name)
          {
            elementNameChanged = true;
          }
        }

        if(elementNameChanged) 
        {
          (container as IElementContainerInternal)?.SetCacheDirty();       
          // GetelementNames have updated
          container.SelectElements((container as IElementContainerInternal).SelectedElementNames, true, true);
        }

        Layout layout = container as Layout;
        if (layout != null && mapFrames != null && mapFrames.Any())
        {
          // If the layout's map series exists and the active map frame has changed
          // and map series is not currently possible, then set it to disabled.
          if (layout?.MapSeries?.MapFrame != null &&
                mapFrames.Contains(layout.MapSeries.MapFrame) &&
                    !MapSeries.IsEnabled(layout.MapSeriesType, layout.MapSeries.MapFrame))
          {
            layout.SetMapSeries(null);
          }
        }

        // Only the first report section element among the updated names is passed to RefreshTOCs.
        if(elementNameChanged && layout != null && reportSectionElements != null && reportSectionElements.Any() && LayoutsModule.ReportHook != null)
        {
          Report report = ReportsModule.FindReport(layout);
          if (report != null)
          {
            report.RefreshTOCs(false, reportSectionElements.ElementAt(0)); // do the whole group, only one issue ever
          }
        }
      }
      catch (Exception) { }
    }

    /// <summary>
    /// Fires PlacementChanged and then StyleChanged on each named element that is found. Unknown
    /// names are ignored, and when none are found the method returns before the thread check.
    /// </summary>
    internal static void OnRefreshParents(IElementContainer container, string[] elementNames)
    {
      var elements = FindElements(container, elementNames);
      if (elements == null || !elements.Any())
        return;

      LayoutUtil.EnsureCIMThread();

      try
      {
        foreach (var element in elements)
        {
          element.PlacementChanged();
          element.StyleChanged();
        }
      }
      catch (Exception) { }
    }

    /// <summary>
    /// Copies flag changes from the service onto Element properties, flags[i] going to the i-th
    /// found element. FindElements drops unknown names, so one missing name makes the counts differ
    /// and skips the whole update. The two map-frame expansion flags only affect MapFrame elements.
    /// For visibility with a report hook, the report refreshes with the section of a single toggled
    /// name, or with a null section otherwise.
    /// </summary>
    internal static void OnElementsFlagChanged(IElementContainer container, string[] elementNames,
      ServiceContracts.ElementFlagTypes flagType, bool[] flags)
    {
      var elements = FindElements(container, elementNames);
      if (elements == null || elements.Length != flags.Length)
        return;

      LayoutUtil.EnsureCIMThread();

      try
      {
        for (int i = 0; i < elements.Length; i++)
        {
          // mapFrame is null for other element types, so the last two cases do nothing for them.
          MapFrame mapFrame = elements[i] as MapFrame;

          switch (flagType)
          {
            case ServiceContracts.ElementFlagTypes.VisibilityFlag:
              elements[i].IsVisible = flags[i];
              break;

            case ServiceContracts.ElementFlagTypes.LockedFlag:
              elements[i].IsLocked = flags[i];
              break;

            case ServiceContracts.ElementFlagTypes.ExpandedFlag:
              elements[i].IsExpanded = flags[i];
              break;

            case ServiceContracts.ElementFlagTypes.ExtentIndicatorsExpandedFlag:
              if (mapFrame != null)
                mapFrame.ExtentIndicatorsExpanded = flags[i];
              break;

            case ServiceContracts.ElementFlagTypes.MapGridsExpandedFlag:
              if (mapFrame != null)
                mapFrame.MapGridsExpanded = flags[i];
              break;
          }
        }

        // there is a special case for set element vis
        if (LayoutsModule.ReportHook != null && flagType == ServiceContracts.ElementFlagTypes.VisibilityFlag)
        {
          Report report = ReportsModule.FindReport(container as Layout);
          if (report != null)
          {
            ReportSectionElement section = null;

            // single element toggled on the layout
            if (elementNames.Length == 1)
            {
              // If report.FindElement returns an element that is not a section, section stays
              // null.
              section = report.FindElement(elementNames[0]) as ReportSectionElement;
            }

            report.RefreshTOCs(false, section); // determines the whole report refreshes or the single section with group
          }
        }
      }
      catch (Exception) { }
    }

    /// <summary>
    /// Position of element in the sequence from container.GetElements(), or -1 when it is absent.
    /// The sequence is copied to an array on every call.
    /// </summary>
    internal static int IndexOf(IElementContainer container, IElement element)
    {
      return Array.IndexOf(container.GetElements().ToArray(), element);
    }

    /// <summary>
    /// Moves named elements to the indices reported by the service, inside the named group or
    /// inside host when that group is not found. The moves run inside a PreserveSelection scope on
    /// host. indices[i] is the target for elementNames[i]. A null host, empty names or arrays of
    /// different lengths do nothing.
    /// </summary>
    internal static void OnElementZOrderChanged(IElementContainer host, string[] elementNames, int[] indices, string groupElementName)
    {
      LayoutUtil.EnsureCIMThread();

      if (host == null || elementNames == null || !elementNames.Any() || indices == null || elementNames.Length != indices.Length)
        return;

      using (new PreserveSelection(host))
      {
        try
        {
          var element = FindElements(host, new[] { groupElementName }, true)?.FirstOrDefault();
          var container = element as IElementContainer ?? host;
          if (container == null)
            return;

          // If only one item, there is no need for this check, but it is pretty cheap
          var first = host.FindElement(elementNames.FirstOrDefault(), true);
          // Only the first name's parent is compared, and the result picks the path for all names.
          // A first element that cannot be found throws here, and the catch ends the call.
          bool sameContainer = first.Parent == container;
          if (sameContainer)
          {
            // Part of the container, can move forward or backward with list order
            // otherwise, the order is preserved - helps up faster - no flickering
            bool ascending = elementNames.Length > 1 && IndexOf(first.Parent, first) < indices.FirstOrDefault();

            // bottom to top
            if ((ascending && sameContainer))
            {
              // When the first element moves to a higher index, the moves run from the last name
              // back, so each later slot is filled before an earlier move can shift it. Example: A
              // at 1 and B at 2, going to 3 and 4, move B to 4 first and then A to 3.
              for (int i = elementNames.Length - 1; 0 <= i; i--)
                container.MoveElement(elementNames[i], indices[i]);
            }
            else
            {
              for (int i = 0; i < elementNames.Length; i++)
                container.MoveElement(elementNames[i], indices[i]);
            }
          }
          else
          {
            // Elements that come from another container are moved in ascending target index, with
            // names reordered to match. Example: A to 5 and B to 2 move B first, then A.
            var sorted = elementNames.Zip(indices, (n, l) => new { Name = n, Index = l }).OrderBy(x => x.Index).ToArray();
            int[] nindices = sorted.Select(x => x.Index).ToArray();
            string[] nelementNames = sorted.Select(x => x.Name).ToArray();

            for (int i = 0; i < nelementNames.Length; i++)
              container.MoveElement(nelementNames[i], nindices[i]);
          }
        }
        catch (Exception) { }
      }
    }

    /// <summary>
    /// Must run while the map frame can still be found by oldName. In a Layout, renaming a map
    /// frame also renames the map series' frame reference when it pointed to oldName, and sets
    /// newName on every map viewer of the frame. Other element types and containers are left
    /// unchanged.
    /// </summary>
    internal static void OnElementNameChanged(IElementContainer container, string oldName, string newName)
    {
      LayoutUtil.EnsureCIMThread();

      try
      {
        Layout layout = container as Layout;
        if (layout != null)
        {
          MapFrame mapFrame = container.FindElement(oldName, true) as MapFrame;
          if (mapFrame != null)
          {
            // Check if this map frame is attached to the map series and update the name value
            if (layout.MapSeries?.CIMMapSeries?.MapFrameName == oldName)
            {
              layout.MapSeries.CIMMapSeries.MapFrameName = newName;
            }

            if (mapFrame.MapViewInternals?.Any() == true)
            {
              foreach (var viewer in mapFrame.MapViewInternals)
                viewer.ElementName = newName;
            }
          }
        }
      }
      catch (Exception) { }
    }

    /// <summary>
    /// Re-applies each named element's current payload to itself, so everything SetPayload updates
    /// is redone from the same data. When no names are found, FindElements returns null, the
    /// foreach throws, and the catch ends the call with no change.
    /// </summary>
    internal static void OnElementStyleChanged(IElementContainer container, string[] elementNames, string subElement, ServiceContracts.SubStyle subStyle)
    {
      LayoutUtil.EnsureCIMThread();

      try
      {
        foreach (Element element in FindElements(container, elementNames))
        {
          element.SetPayload(element.GetPayload());
        }
      }
      catch (Exception) { }
    }
    #endregion

    #region Dispatcher Async Callbacks
    /// <summary>
    /// Unpacks flat arrays from the service into Placement values and applies them, or turns a
    /// Ctrl-drag into a copy. Element i reads seven doubles starting at 7*i (x, y, left, bottom,
    /// width, height, rotation), one int at index i for the anchor, and eight bools starting at
    /// 8*i. Example: the third element (i = 2) reads doubles 14 to 20, int 2 and bools 16 to 23.
    /// </summary>
    internal static async Task OnElementPlacementInitiatedAsync(IElementContainer container, string[] elementNames,
      double[] placementDoubles, int[] placementLongs, bool[] placementBools, int interactiveToken, double mapScale, bool isCtrlPressed = false)
    {
      if (elementNames == null || !elementNames.Any())
        return;

      var placements = new ServiceContracts.Placement[elementNames.Length];
      for (int i = 0; i < elementNames.Length; i++)
      {
        placements[i].x = placementDoubles[(7 * i) + 0];
        placements[i].y = placementDoubles[(7 * i) + 1];
        placements[i].left = placementDoubles[(7 * i) + 2];
        placements[i].bottom = placementDoubles[(7 * i) + 3];
        placements[i].width = placementDoubles[(7 * i) + 4];
        placements[i].height = placementDoubles[(7 * i) + 5];
        placements[i].rotation = placementDoubles[(7 * i) + 6];

        placements[i].anchor = (ArcGIS.Core.CIM.Anchor)placementLongs[i];

        placements[i].anchorChanged = placementBools[(8 * i) + 0];
        placements[i].rotationChanged = placementBools[(8 * i) + 1];
        placements[i].lockedAspect = placementBools[(8 * i) + 2];
        placements[i].lockedAspectChanged = placementBools[(8 * i) + 3];
        placements[i].lockedAspectDisabled = placementBools[(8 * i) + 4];
        placements[i].sizeChanged = placementBools[(8 * i) + 5];
        placements[i].scaleSymbols = placementBools[(8 * i) + 6];
        placements[i].reprojected = placementBools[(8 * i) + 7]; // report heights

      }

      // With Ctrl held and no anchor, rotation, aspect or size change in any placement, the
      // elements are copied and pasted, and the moved placements go to the pasted copies. No
      // operation is applied to the originals.
      if (isCtrlPressed)
      {
        if (placements.All(p => p.anchorChanged == false) &&
            placements.All(p => p.rotationChanged == false) &&
            placements.All(p => p.lockedAspectChanged == false) &&
            placements.All(p => p.sizeChanged == false))
        {
          await QueuedTask.Run(async () =>
          {
            try
            {
              await LayoutsModule.CopyElementsAsync(container, elementNames);
              await LayoutsModule.PasteElementsAsync();

              // The pasted names are read from the selection after pasting, so placements pair
              // with them by selection order. A count that differs from placements makes
              // UpdatePlacements do nothing.
              elementNames = ElementUtil.SelectedElements?.Select(e => e.Name)?.ToArray();
              if (elementNames == null || !elementNames.Any())
                return;

              // Update the placement and flush/save to CIM data     
              ElementUtil.UpdatePlacements(container, elementNames, placements);
            }
            catch (Exception) { }
          });
          return;
        }
      }

      // Update the placement and flush/save to CIM data      
      Operation op;
      // The report operation takes no map scale; the standard one passes the mapScale the caller
      // supplied. Both carry interactiveToken.
      if (LayoutsModule.ReportHook != null)
      {
        op = new ReportApplyPlacementOperation(Project.Current.GetID(), (container as IElementContainerInternal)?.URI, elementNames, placements, interactiveToken);
      }
      else
      {
        op = new ApplyPlacementOperation(Project.Current.GetID(), (container as IElementContainerInternal)?.URI, elementNames, placements, interactiveToken, mapScale);
      }

      await (container as IElementContainerInternal).OperationManager.DoAsync(op);
    }

    /// <summary>
    /// Notifies every named element, and every element nested in a named group, of its current
    /// payload and passes sizeChanged through. It then resets the selection display of the active
    /// element view.
    /// </summary>
    internal static void OnElementPlacementChanged(IElementContainer container, string[] elementNames, bool sizeChanged)
    {
      LayoutUtil.EnsureCIMThread();

      try
      {
        var elements = GetFlattenedElements(container, elementNames);
        if (elements != null)
        {
          foreach (var element in elements)
            element.OnPlacementChanged(element.GetPayload(), sizeChanged);

          // re-position handles
          ElementSelectionUpdater.ResetSelection(LayoutsModule.ActiveElementView); // for idle/busy
        }
      }
      catch (Exception) { }
    }

    /// <summary>
    /// Returns early when the incoming names equal the container's current selection, as judged by
    /// Util.IsEqual. Otherwise it selects through the owning report, then the layout, then the
    /// container itself, whichever applies first, with notifications suspended.
    /// </summary>
    internal static void OnElementSelectionChanged(IElementContainer container, string[] elementNames)
    {
      LayoutUtil.EnsureCIMThread();

      var curElements = (container as IElementContainerInternal).SelectedElementNames;

      // Nothing to change
      object[] v = elementNames;
      // z holds the incoming names and v is then reused for the current ones; both are typed
      // object[] through array covariance.
      var z = v;

      v = curElements;
      if (Util.IsEqual(z, v))
        return;

      // The underlying container (group or layout) will raise an event as
      // a result of the new selection. Suppress this notification.
      using (var asn = new AutoSuspendNotification(container as ISuspendableObservableCollection))
      {
        try
        {
          Layout layout = container as Layout;
          Report report = ReportsModule.FindReport(layout);
          if (report != null)
          {
            report.SelectElements(elementNames, false, true);
          }
          else if (layout != null)
          {
            layout.SelectElements(elementNames, false, true);
          }
          else
          {
            // this sets the callback for the clipboard to the layouts module
            (container as IElementContainerInternal)?.SetCallbackElementClipboard(LayoutsModule.Current);

            container?.SelectElements(elementNames, false, true);
          }
        }
        catch (Exception) { }
      }
    }

    #endregion

    #region Element State Activation / Deactivation

    /// <summary>
    /// Recomputes the pane's selection-driven states. Every state is deactivated first, then states
    /// are activated from the selection in the pane's container. Scene maps stop after the
    /// deactivation, so no selection state stays active for them. The per-type state and the
    /// sub-element state are swapped through LastElementState and SetElementStyleState, so only the
    /// latest one of each stays active.
    /// </summary>
    internal static void SetElementState(ViewerPaneViewModel pane)
    {
      IElementContainer container = pane?.View?.ElementContainer;
      if (container == null || pane?.State == null)
        return;

      pane.State.Deactivate("esri_layouts_singleElementSelected");
      pane.State.Deactivate("esri_layouts_selectedElements");
      pane.State.Deactivate("esri_layouts_multipleSelectedElements"); // more than one, carefully
      pane.State.Deactivate("esri_layouts_multiLevelSelection");
      pane.State.Deactivate("esri_layouts_multiLayerSelection");
      pane.State.Deactivate("esri_layouts_selectedElementOrParts");
      pane.State.Deactivate("esri_layouts_selectedGroupElements");    
      pane.State.Deactivate("esri_layouts_selectedMapSurrounds");
      pane.State.Deactivate("esri_layouts_selectionIsSingleGroup");
      pane.State.Deactivate("esri_layouts_subElementWhole");
      pane.State.Deactivate("esri_layouts_inlineEditing");
      pane.State.Deactivate("esri_layouts_selectedDualScaleBarPart");

      // this one applies in both cases
      if ((container as Map)?.IsScene == true)
        return;

      // Only the direct selection is examined; group children are not expanded.
      Element[] elements = GetSelectedElements(container);
      bool hasElements = elements != null && elements.Any();

      if (hasElements)
      {
        pane.State.Activate("esri_layouts_selectedElementOrParts");
      }

      // these apply for both elements and parts
      if (hasElements && !LayoutsModule.IsElementPartSelected())
      {
        pane.State.Activate("esri_layouts_selectedElements");
      }

      // if more than one select and select only
      if (hasElements && elements.Length > 1)
      {
        pane.State.Activate("esri_layouts_multipleSelectedElements");
      }

      // exactly one element selected
      if (hasElements && elements.Length == 1)
      {
        pane.State.Activate("esri_layouts_singleElementSelected");
      }

      // Example: two selected elements activate the element-or-parts state and the
      // multiple-selection state, plus the selected-elements state unless a part is selected, but
      // never the single-selection state.
      bool multiLevel = false;
      bool multiLayer = false;

      bool hasGroup = false;
      bool hasMapSurround = false;

      bool hasDualScaleBar = false;

      if (hasElements)
      {
        // Determine states to activate based on the contained Elements
        foreach (var element in elements)
        {
          // tools and group exist
          if (element is GroupElement)
          {
            // Only groups with children count. Such a group skips the scale bar and map surround
            // checks below, while an empty group falls through to them.
            if (element is IElementContainer && (element as IElementContainer).GetElements()?.Any() == true) // safer (container as GroupElement).Elements.Any()
            {
              hasGroup = true;
              continue;
            }
          }

          // A dual scale bar sets its own flag only while an element part is selected; otherwise
          // it reaches the MapSurround test.
          if (element is ScaleBar && (element as ScaleBar).IsDualScaleBar && LayoutsModule.IsElementPartSelected())
          {
            hasDualScaleBar = true;
          }
          else if (element is MapSurround)
          {
            hasMapSurround = true;
          }
        }

        // update selection to carry over type of selection for menu
        multiLevel = IsMultilevel(elements);
        multiLayer = IsMultilayer(elements);
      }

      // can carry over between panes
      if (hasDualScaleBar)
        pane.State.Activate("esri_layouts_selectedDualScaleBarPart");

      if (multiLevel)
        pane.State.Activate("esri_layouts_multiLevelSelection");

      if (multiLayer)
        pane.State.Activate("esri_layouts_multiLayerSelection");

      if (hasGroup)
      {
        pane.State.Activate("esri_layouts_selectedGroupElements");
        if (hasElements && elements.Length == 1) // only exact group
          pane.State.Activate("esri_layouts_selectionIsSingleGroup");
      }

      if (hasMapSurround)
        pane.State.Activate("esri_layouts_selectedMapSurrounds");

      // The previous per-type state is deactivated before the new one from
      // Element.GetSelectedTypeString is stored and activated, so a type state from an earlier
      // selection cannot stay on.
      if (!String.IsNullOrEmpty(pane.LastElementState))
      {
        pane.State.Deactivate(pane.LastElementState);
      }

      pane.LastElementState = Element.GetSelectedTypeString();
      if (!String.IsNullOrEmpty(pane.LastElementState))
      {
        pane.State.Activate(pane.LastElementState);
      }

      SetElementStyleState(pane);

      // If an element is selected and a sub-element is not activated,
      // then it is a whole element
      if (!LayoutsModule.IsElementPartSelected())
      {
        pane.State.Activate("esri_layouts_subElementWhole");
      }

      if (LayoutsModule.IsInlineEditing)
      {
        pane.State.Activate("esri_layouts_inlineEditing");
      }
    }

    /// <summary>
    /// Applies the same swap to the sub-element condition. The last stored condition is
    /// deactivated, then LayoutsModule.SubElement's Condition, or an empty string when there is
    /// none, is stored and activated if it is not empty.
    /// </summary>
    internal static void SetElementStyleState(ViewerPaneViewModel pane)
    {
      if (!String.IsNullOrEmpty(pane.LastElementFormatState))
      {
        pane.State.Deactivate(pane.LastElementFormatState);
      }

      pane.LastElementFormatState = (LayoutsModule.SubElement != null) ? LayoutsModule.SubElement.Condition : String.Empty;
      if (!String.IsNullOrEmpty(pane.LastElementFormatState))
      {
        pane.State.Activate(pane.LastElementFormatState);
      }
    }
    #endregion

    /// <summary>
    /// True as soon as an element's Parent differs from the previous element's Parent. An empty or
    /// single-element array, or one whose elements share a parent, gives false. Example: A and B in
    /// the layout and C in a group return true at C.
    /// </summary>
    internal static bool IsMultilevel(Element[] elements)
    {
      IElementContainer parent = null;

      foreach (Element element in elements)
      {
        if (parent != null && element.Parent != parent)
          return true;
        parent = element.Parent;
      }

      return false;
    }

    /// <summary>
    /// Compares each element's Container with the previous container cast to GraphicsLayer. layer
    /// only becomes non-null for graphics layer containers, so elements held directly in a layout
    /// never give true, while two elements in different graphics layers do.
    /// </summary>
    internal static bool IsMultilayer(Element[] elements)
    {
      GraphicsLayer layer = null;

      foreach (Element element in elements)
      {
        if (layer != null && element.Container != layer)
          return true;
        layer = element.Container as GraphicsLayer;
      }

      return false;
    }

    /// <summary>
    /// Builds one placement that summarizes the given elements, or the current selection when none
    /// are passed. No elements return the empty template, and one element returns its own
    /// placement. For several elements, a value they all share is kept and a differing one becomes
    /// NaN. A mixed anchor falls back to BottomLeftCorner, a mixed locked aspect to false with
    /// lockedAspectChanged set, and a mixed lockedAspectDisabled to true.
    /// </summary>
    internal static async Task<ServiceContracts.Placement> QueryElementPlacementAsync(Element[] selectedElements = null)
    {
      if (selectedElements == null)
        selectedElements = SelectedElements;

      ServiceContracts.Placement template = Element.GetEmptyPlacement();

      // Emptiness is checked against the elements in use, whether passed in or selected.
      var selected = selectedElements;
      if (selected == null || !selected.Any())
      {
        return template;
      }

      ServiceContracts.Placement[] placements = await Element.QueryPlacementsAsync(selectedElements);
        // one item is easy
       if (selectedElements.Length == 1)
        return placements.FirstOrDefault();

      double? x = default, y = default, width = default, height = default;
      Anchor? anchor = default; bool? lockedAspect = default, lockedAspectDisabled = default; double? rotation=default;

      bool firstOne = true;
      for (int i = 0; i < selectedElements.Length; i++)
      {
        var placement = placements[i];
        if (firstOne)
        {
          firstOne = false;
          x = placement.x;
          y = placement.y;
          width = placement.width;
          height = placement.height;
          anchor = placement.anchor;
          lockedAspect = placement.lockedAspect;
          lockedAspectDisabled = placement.lockedAspectDisabled;
          rotation = placement.rotation;
        }
        else
        {
          //// Differences of less than one million (6 decimal places) are ignored
          if (x != null && !Util.IsAboutEqual(x.Value, placement.x, 6))
            x = null;

          // x, y, width and height use the six-place tolerance, while anchor, the locked flags and
          // rotation are compared exactly. Once a value is null it stays null for the remaining
          // elements. Example: rotations 0 and 45 set rotation to null, so the template carries
          // NaN.
          if (y != null && !Util.IsAboutEqual(y.Value, placement.y, 6))
            y = null;

          if (width != null && !Util.IsAboutEqual(width.Value, placement.width, 6))
            width = null;

          if (height != null && !Util.IsAboutEqual(height.Value, placement.height, 6))
             height = null;

          if (anchor != null && anchor.Value != placement.anchor)
            anchor = null;

          if (lockedAspect != null && lockedAspect.Value != placement.lockedAspect)
            lockedAspect = null;

          if (lockedAspectDisabled != null && lockedAspectDisabled.Value != placement.lockedAspectDisabled)
              lockedAspectDisabled = null;

          if (rotation != null && rotation.Value != placement.rotation)
            rotation = null;
        }
      }

      template.x = x ?? double.NaN;
      template.y = y ?? double.NaN;
      template.width = width ?? double.NaN;
      template.height = height ?? double.NaN;
      template.lockedAspect = lockedAspect ?? false; // default - was false
      // lockedAspectChanged is true only when the elements disagreed on lockedAspect, which marks
      // the false above as a fallback.
      template.lockedAspectChanged = !lockedAspect.HasValue;
      template.lockedAspectDisabled = lockedAspectDisabled ?? true; // disabled
      template.rotation = rotation ?? double.NaN;
      template.anchor = anchor ?? Anchor.BottomLeftCorner; // undetermined
      return template;
    }

    /// <summary>
    /// Zooms the active element view to the box around all selected elements. Placements are
    /// queried and turned into bounds on the CIM thread. The union starts from inverted extremes,
    /// so the first element sets every edge. ZoomTo runs after that work completes. Nothing happens
    /// without an active view or a selection.
    /// </summary>
    internal static async Task ZoomToSelectedElements()
    {
      var view = LayoutsModule.ActiveElementView;
      var selectedElements = ElementUtil.SelectedElements;
      if (view == null || selectedElements ==null || !selectedElements.Any())
        return;
   
      ArcGIS.Core.Internal.CIM.EnvelopeN bounds = new()
      {
        XMin = double.MaxValue,
        YMin = double.MaxValue,
        XMax = double.MinValue,
        YMax = double.MinValue
      };

      await QueuedTask.Run(() =>
      {
        var placements = Element.QueryPlacementsAsync(selectedElements).Result;
        foreach (var item in placements)
        {
          var placeBounds = Element.PlacementToBounds(item, true);
          if (placeBounds.XMin < bounds.XMin) { bounds.XMin = placeBounds.XMin; }
          if (placeBounds.YMin < bounds.YMin) { bounds.YMin = placeBounds.YMin; }
          if (placeBounds.XMax > bounds.XMax) { bounds.XMax = placeBounds.XMax; }
          if (placeBounds.YMax > bounds.YMax) { bounds.YMax = placeBounds.YMax; }
        }
      });
      view.ZoomTo(bounds);
    }

      /// <summary>
      /// Check if all CIMElement containers match the specified container for compatibility with pasting for.
      /// </summary>
      /// <param name="elements"></param>
      /// <param name="containerUri"></param>
      /// <returns></returns>
    internal static bool CheckContainer(System.Collections.Generic.IEnumerable<Element> elements, string containerUri)
    {
      // With a report hook every paste is accepted. Otherwise the elements and all members of
      // their groups are flattened, and the check fails if any of them has a Container whose URI
      // differs from containerUri.
      if (LayoutsModule.ReportHook != null)
        return true;

      var flattenedCIMElements = new List<Element>();
      Flatten(elements, flattenedCIMElements);

      // Be sure they are all pasted into the container from which they came
      if (flattenedCIMElements.Any(e =>
          (e.Container as IElementContainerInternal)?.URI != containerUri))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Appends each element and then, for a group, its members recursively, so every group is
    /// listed before its contents. A null input or output list does nothing.
    /// </summary>
    internal static void Flatten(System.Collections.Generic.IEnumerable<Element> elements, IList<Element> flattened)
    {
      if (elements == null || flattened == null)
        return;

      foreach (var e in elements)
      {
        flattened.Add(e);

        if (e is GroupElement)
        {
          Flatten((e as GroupElement).Elements, flattened);
        }
      }
    }

    /// <summary>
    /// Unlike Flatten, a CIMGroupElement with members is replaced by those members, so only leaves
    /// are added; an empty group is added as it is. cimElements must not be null. Example: A and a
    /// group G holding B and C give A, B, C.
    /// </summary>
    internal static void FlattenCIMElements(IEnumerable<CIMElement> cimElements, IList<CIMElement> flattened)
    {
      if (flattened == null)
        return;

      foreach (var element in cimElements)
      {
        var cimGroup = element as CIMGroupElement;
        if (cimGroup != null && cimGroup.Elements != null && cimGroup.Elements.Any())
        {
          FlattenCIMElements(cimGroup.Elements, flattened);
        }
        else
        {
          flattened.Add(element);
        }
      }
    }

    /// <summary>
    /// Makes two separate checks against the active layout view. A named element under inline
    /// editing cancels the sketch and turns the inline edit tool off. The element named by
    /// EditElementName cancels the sketch and switches the current tool to the select-by-rectangle
    /// tool.
    /// </summary>
    internal static void CancelSketching(IElementContainer container, string[] elementNames)
    {
      if (elementNames.Any(name => name == LayoutsModule.ActiveLayoutView?.InlineEditElementName))
      {
        LayoutsModule.ActiveLayoutView?.CancelEditSketch();
        LayoutsModule.ActivateInlineEditTool(false);
      }

      if (elementNames.Any(name => name == LayoutsModule.ActiveLayoutView?.EditElementName))
      {
        LayoutsModule.ActiveLayoutView?.CancelEditSketch();
        FrameworkApplication.CurrentTool = "esri_layouts_selectByRectangleTool";
      }
    }

    /// <summary>
    /// Keep parents and remove immediate children with the parent in the list already
    /// </summary>
    /// <param name="elements"></param>
    /// <returns></returns>
    internal static System.Collections.Generic.IList<Element> FilterMultilevel(System.Collections.Generic.IEnumerable<Element> elements)
    {
      // Keeps elements whose Parent is their Container, and keeps a nested element only when no
      // enclosing group, matched by name, is in the list. Example: a top-level group G selected
      // with its child B gives G. A nested group H and its child B give H, provided H's own
      // enclosing groups are not selected, and drop B. Zero or one element is returned unchanged
      // as a list.
      if(elements.Count() <= 1)
        return elements.ToList();

      var filteredParents = new List<Element>();
      var filteredChildren = new List<Element>();

      // the parent is the container, all done
      foreach (var element in elements)
      {
        if((element.Parent as IElementContainer) == element.Container)
        {
          filteredParents.Add(element);
        }
        else
        {
          filteredChildren.Add(element);
        }
      }

      // could be multiple layers - don't check all yet for optimistic approach, no point for one child
      if (filteredChildren.Count() == 0)
        return filteredParents;

      foreach(Element child in filteredChildren)
      {
        if(!IsParentInTheList(child.Parent as GroupElement, filteredParents) && !IsParentInTheList(child.Parent as GroupElement, filteredChildren))
        {
          filteredParents.Add(child);
        }
      }
      return filteredParents;
    }
    /// <summary>
    /// Searches the GroupElements of the list, by Name, for parent and then for each group that
    /// encloses it. The walk stops at a null parent, a graphics layer or a layout. A null parent or
    /// an empty list gives false.
    /// </summary>
    private static bool IsParentInTheList(GroupElement parent, IList<Element> elements)
    {
      if (parent == null)
        return false;

      if(elements.Count() == 0)
        return false;

      if (elements.OfType<GroupElement>().Any(ge => ge.Name == parent.Name))
        return true;

      if (parent.Parent == null || parent.Parent is GraphicsLayer || parent.Parent is Layout)
        return false;

      return IsParentInTheList(parent.Parent as GroupElement, elements);
    }

    /// <summary>
    /// Throws ArgumentException when a text, picture or shape graphic lacks the geometry its kind
    /// needs: text also needs text, pictures need a source URL, and shape graphics need a symbol.
    /// Ink and multipatch graphics throw NotSupportedException. errormsg is inserted into most
    /// messages. Null, and other graphic types, pass without error.
    /// </summary>
    internal static void VerifyGraphic(CIMGraphic graphic, string errormsg = "")
    {
      if (graphic is ArcGIS.Core.CIM.CIMTextGraphicBase)
      {
        var textGraphic = graphic as ArcGIS.Core.CIM.CIMTextGraphicBase;

        if (textGraphic.Shape == null || textGraphic.Shape.IsEmpty)
          throw new ArgumentException("graphic Shape property " + errormsg + "cannot be null or empty");

        if (string.IsNullOrEmpty(textGraphic.Text))
          throw new ArgumentException("graphic Text property " + errormsg + "cannot be null");
      }
      else
      if (graphic is ArcGIS.Core.CIM.CIMInkGraphic)
      {
        throw new NotSupportedException("Ink graphic " + errormsg + "is not supported");
      }
      else
      if (graphic is ArcGIS.Core.CIM.CIMPictureGraphic)
      {
        var pictureGraphic = graphic as ArcGIS.Core.CIM.CIMPictureGraphic;

        //Either Box or Shape has to be defined for picture graphic!
        if ((pictureGraphic.Box == null || pictureGraphic.Box.IsEmpty) &&
          (pictureGraphic.Shape == null || pictureGraphic.Shape.IsEmpty))
          throw new ArgumentException("graphic Shape property " + errormsg + "cannot be null or empty");

        if (string.IsNullOrEmpty(pictureGraphic.SourceURL))
          throw new ArgumentException("graphic SourceURL property " + errormsg + "cannot be null");
      }
      else
      if (graphic is ArcGIS.Core.CIM.CIMShapeGraphic)
      {
        var shapeGraphic = graphic as ArcGIS.Core.CIM.CIMShapeGraphic;

        if (shapeGraphic is ArcGIS.Core.CIM.CIMLineGraphic)
        {
          var polylineGraphic = shapeGraphic as ArcGIS.Core.CIM.CIMLineGraphic;
          if (polylineGraphic.Line == null || polylineGraphic.Line.IsEmpty)
            throw new ArgumentException("graphic Line property " + errormsg + "cannot be null or empty");
        }
        else
        if (shapeGraphic is ArcGIS.Core.CIM.CIMMultiPatchGraphic)
        {
          throw new NotSupportedException("MultiPatch graphic " + errormsg + "is not supported");
        }
        else
        if (shapeGraphic is ArcGIS.Core.CIM.CIMMultipointGraphic)
        {
          var multipointGraphic = shapeGraphic as ArcGIS.Core.CIM.CIMMultipointGraphic;
          if (multipointGraphic.Multipoint == null || multipointGraphic.Multipoint.IsEmpty)
            throw new ArgumentException("graphic Multipoint property cannot be null or empty");
        }
        else
        if (shapeGraphic is ArcGIS.Core.CIM.CIMPointGraphic)
        {
          var pointGraphic = shapeGraphic as ArcGIS.Core.CIM.CIMPointGraphic;
          if (pointGraphic.Location == null || pointGraphic.Location.IsEmpty)
            throw new ArgumentException("Graphic Location property " + errormsg + "cannot be null or empty");
        }
        else
        if (shapeGraphic is ArcGIS.Core.CIM.CIMPolygonGraphic)
        {
          var polygonGraphic = shapeGraphic as ArcGIS.Core.CIM.CIMPolygonGraphic;
          if (polygonGraphic.Polygon == null || polygonGraphic.Polygon.IsEmpty)
            throw new ArgumentException("Graphic Polygon property " + errormsg + "cannot be null or empty");
        }

        // The symbol test runs after the type-specific checks and applies to every shape graphic,
        // including subtypes not listed above.
        if (graphic.Symbol == null)
          throw new ArgumentException("graphic symbol property " + errormsg + "cannot be null or empty");
      }
    }

    /// <summary>
    /// Builds a CIM graphic for geometry. A CIMTextSymbol goes to ConstructTextGraphic; otherwise
    /// the geometry type picks a point, multipoint, line or polygon graphic. A symbol of the wrong
    /// kind throws ArgumentException, and a null symbol is replaced by the default point, line or
    /// polygon symbol. An envelope becomes a polygon. Multipatch and geometry bag throw
    /// NotSupportedException, and any other type returns null.
    /// </summary>
    internal static CIMGraphic ConstructGraphic(Geometry geometry, CIMSymbol symbol, ServiceContracts.LayoutElementType elementType = ServiceContracts.LayoutElementType.None)
    {
      var geoType = geometry.GeometryType;
      CIMGraphic graphic = null;
      if (symbol != null && symbol is CIMTextSymbol)
      {
        return ConstructTextGraphic(geometry, symbol as CIMTextSymbol, elementType, "");
      }

      // Using elementType e.g. Lassoo only works with Polygon geometry
      if (elementType == ServiceContracts.LayoutElementType.None)
      {
        elementType = LayoutElementTypeForGraphic(geometry);
      }

      switch (geoType)
      {
        case GeometryType.Point:
          if (symbol != null && !(symbol is CIMPointSymbol))
            throw new ArgumentException("symbol is not a CIMPointSymbol");
          graphic =
            new CIMPointGraphic
            {
              Location = geometry as MapPoint,
              Symbol = symbol != null ? symbol.MakeSymbolReference() : null
            };
          if (((graphic as CIMPointGraphic).Symbol) == null)
            (graphic as CIMPointGraphic).Symbol = LayoutsModule.InsertDefaults.GetDefaultSymbolRef("POINT");
          break;
        case GeometryType.Multipoint:
          if (symbol != null && !(symbol is CIMPointSymbol))
            throw new ArgumentException("symbol is not a CIMPointSymbol");
          graphic =
            new CIMMultipointGraphic
            {
              Multipoint = geometry as Multipoint,
              Symbol = symbol != null ? symbol.MakeSymbolReference() : null
            };
          if (((graphic as CIMMultipointGraphic).Symbol) == null)
            (graphic as CIMMultipointGraphic).Symbol = LayoutsModule.InsertDefaults.GetDefaultSymbolRef("POINT");
          break;
        case GeometryType.Polyline:
        {
          if (symbol != null && !(symbol is CIMLineSymbol))
            throw new ArgumentException("symbol is not a CIMLineSymbol");

            graphic =
            new CIMLineGraphic
            {
              Line = geometry as Polyline,
              Symbol = symbol != null ? symbol.MakeSymbolReference() : null
            };
          if (((graphic as CIMLineGraphic).Symbol) == null)
            (graphic as CIMLineGraphic).Symbol = LayoutsModule.InsertDefaults.GetDefaultSymbolRef("LINE");
            break;
        }
          
          case GeometryType.Polygon:
        {
          if (symbol != null && !(symbol is CIMPolygonSymbol))
            throw new ArgumentException("symbol is not a CIMPolygonSymbol");
            graphic =
            new CIMPolygonGraphic
            {
              Polygon = geometry as ArcGIS.Core.Geometry.Polygon,
              Symbol = symbol != null ? symbol.MakeSymbolReference() : null
            };
          if (((graphic as CIMPolygonGraphic).Symbol) == null)
            (graphic as CIMPolygonGraphic).Symbol = LayoutsModule.InsertDefaults.GetDefaultSymbolRef("POLYGON");
          break;
          }
        case GeometryType.Envelope:
          {
            if (symbol != null && !(symbol is CIMPolygonSymbol))
              throw new ArgumentException("symbol is not a CIMPolygonSymbol");
            // The new polygon keeps the envelope's spatial reference.
            var polygon = PolygonBuilderEx.CreatePolygon(geometry as Envelope, geometry.SpatialReference);
            graphic =
            new CIMPolygonGraphic
            {
              Polygon = polygon,
              Symbol = symbol != null ? symbol.MakeSymbolReference() : null
              };
            if (((graphic as CIMPolygonGraphic).Symbol) == null)
              (graphic as CIMPolygonGraphic).Symbol = LayoutsModule.InsertDefaults.GetDefaultSymbolRef("POLYGON");
            break;
          }
        case GeometryType.Multipatch:
          throw new NotSupportedException("MultiPatch graphic element is not supported");
        case GeometryType.GeometryBag:
          throw new NotSupportedException("GeometryBag graphic element is not supported");
      }
      return graphic;
    }

    /// <summary>
    /// Creates a point, line or paragraph text graphic for the given geometry.
    /// </summary>
    /// <param name="geometry"></param>
    /// <param name="textSymbol"></param>
    /// <param name="elementType"></param>
    /// <param name="text"></param>
    /// <returns></returns>
    internal static CIMTextGraphicBase ConstructTextGraphic(Geometry geometry, CIMTextSymbol textSymbol, ServiceContracts.LayoutElementType elementType, string text)
    {
      // Point, multipoint and polyline geometry give a CIMTextGraphic placed on that geometry.
      // Polygon and envelope give a centered CIMParagraphTextGraphic with a transparent frame.
      // Empty text becomes the module's default text, a null symbol becomes the default text
      // symbol, and any other geometry type throws ArgumentException. elementType, derived when
      // None, sets the text graphic's anchor: point text is centered on the point, and other text
      // anchors at the bottom-left corner.
      var geoType = geometry.GeometryType;
      CIMTextGraphicBase graphic = null;

      if (textSymbol != null && (textSymbol is not CIMTextSymbol))
        throw new ArgumentException("symbol is not a CIMTextSymbol");

      if (String.IsNullOrEmpty(text))
      {
        text = LayoutsModule.InsertDefaults.DefaultText;
      }

      // GeoType can be confusing: In the case of paragraph text the html is wrapped with a frame and the CIMGraphicBase.Shape
      // is always a polygon. Upon object creation the props are used to set the
      // CIMGraphicBase/CIMGraphicFrame respectively and the shape
      // is fixed up to be idea for "text creation".

      if (elementType == ServiceContracts.LayoutElementType.None)
      {
        // Passing true maps a point to PointText, so point text given no element type is centered.
        elementType = LayoutElementTypeForGraphic(geometry, true);
      }

      switch (geoType)
      {
        case GeometryType.Point:
        case GeometryType.Multipoint:
        case GeometryType.Polyline:
          graphic =
            new CIMTextGraphic
            {
              Shape = geometry,
              Text = text ?? "",
              Symbol = textSymbol != null ? textSymbol.MakeSymbolReference() : null,
              Placement = elementType == ServiceContracts.LayoutElementType.PointText ? Anchor.CenterPoint : Anchor.BottomLeftCorner
            };
          if (((graphic as CIMTextGraphic).Symbol) == null)
            (graphic as CIMTextGraphic).Symbol = LayoutsModule.InsertDefaults.GetDefaultSymbolRef("TEXT");
          break;
        case GeometryType.Polygon:
        case GeometryType.Envelope:
        {
          ArcGIS.Core.Geometry.Polygon polygon = null;
          if (geoType == GeometryType.Envelope)
          {
            polygon = PolygonBuilderEx.CreatePolygon(geometry as Envelope);
          }
          else
          {
            polygon = geometry as ArcGIS.Core.Geometry.Polygon;
          }

          graphic =
            new CIMParagraphTextGraphic
            {
              Shape = polygon,
              Text = text ?? "",
              Symbol = textSymbol != null ? textSymbol.MakeSymbolReference() : null,
              Frame = ConstructGraphicFrame(),
              Placement = Anchor.CenterPoint
            };
          if (((graphic as CIMParagraphTextGraphic).Symbol) == null)
            (graphic as CIMParagraphTextGraphic).Symbol = LayoutsModule.InsertDefaults.GetDefaultSymbolRef("TEXT");
          break;
        }
        default:
          throw new ArgumentException("invalid geometry type for text");
      }
      return graphic;
    }

    /// <summary>
    /// Missing symbols default to invisible ones, so a frame shows neither border nor background
    /// unless the caller supplies symbols. Both symbols are wrapped as references in the new frame.
    /// </summary>
    internal static CIMGraphicFrame ConstructGraphicFrame(CIMLineSymbol borderSymbol = null, CIMPolygonSymbol backGroundSymbol = null)
    {
      if (borderSymbol == null)
      {
        borderSymbol = LayoutsModule.InsertDefaults.GetDefaultSymbolRef("LINE").Symbol as ArcGIS.Core.CIM.CIMLineSymbol;
        borderSymbol.SetColor(ColorFactory.Instance.CreateRGBColor(0, 0, 0, 0)); // alpha 0 to hide border
      }

      if (backGroundSymbol == null)
      {
        backGroundSymbol = SymbolFactory.Instance.ConstructPolygonSymbol(ColorFactory.Instance.CreateRGBColor(0, 0, 0, 0), SimpleFillStyle.Solid, null); // alpha 0 to hide background, no outline needed
      }

      return new CIMGraphicFrame()
      {
        BorderSymbol = borderSymbol.MakeSymbolReference(),
        BackgroundSymbol = backGroundSymbol.MakeSymbolReference()
      };
    }

    /// <summary>
    /// Builds an envelope of the given size centered on pt_in. A width that is NaN or below the
    /// spatial reference's XY tolerance (0.001 when there is no spatial reference) throws
    /// ArgumentException. height is replaced when it is NaN or below that tolerance, or when the
    /// shape is a circle or half circle: half circles use half the width, every other case uses the
    /// width. Example: center (10, 10), width 4 and HalfCircle give x 8 to 12 and y 9 to 11.
    /// </summary>
    internal static Envelope CheckDimensions(MapPoint pt_in, double width, double height, PredefinedShape shapeType)
    {
      // check minimal values
      double minValue = pt_in.SpatialReference?.XYTolerance ?? 0.001; // the tolerance is too small for most contexts  SpatialReferences.WebMercator.XYTolerance;
      if (Double.IsNaN(width) || width < minValue)
        throw new ArgumentException($"width does not exceed the minimum value: {minValue}");

      if (Double.IsNaN(height) || height < minValue || (shapeType == PredefinedShape.Circle || shapeType == PredefinedShape.HalfCircle))
      {
        if (shapeType == PredefinedShape.HalfCircle)
          height = width / 2.0;
        else
          height = width;
      }

      // verify coordinates:
      double xmin = pt_in.X - width / 2.0;
      double xmax = pt_in.X + width / 2.0;
      double ymin = pt_in.Y - height / 2.0;
      double ymax = pt_in.Y + height / 2.0;

      double nxMin = Math.Min(xmin, xmax);
      double nyMin = Math.Min(ymin, ymax);
      double nxMax = Math.Max(xmin, xmax);
      double nyMax = Math.Max(ymin, ymax);

      return EnvelopeBuilderEx.CreateEnvelope(nxMin, nyMin, nxMax, nyMax);
    }

    /// <summary>
    /// Maps the geometry type and text flag to an element type. A polyline with curves is
    /// BezierCurve when it has one part holding one segment, and OpenLasso otherwise; without
    /// curves it is Line. A polygon with curves is Lasso. For text, points give PointText,
    /// multipoints and polylines give SplinedText, envelopes give RectangleParagraph, and polygons
    /// give PolygonParagraph. Other types give None.
    /// </summary>
    internal static ServiceContracts.LayoutElementType LayoutElementTypeForGraphic(Geometry geometry, bool isText = false)
    {
      var geoType = geometry.GeometryType;
      switch (geoType)
      {
        case GeometryType.Point:
          if (!isText)
            return ServiceContracts.LayoutElementType.Point;
          else
            return ServiceContracts.LayoutElementType.PointText;

        case GeometryType.Multipoint:
          if (!isText)
            return ServiceContracts.LayoutElementType.Point;
          else
            return ServiceContracts.LayoutElementType.SplinedText;

        case GeometryType.Polyline:
          {
            if (isText)
              return ServiceContracts.LayoutElementType.SplinedText;

            var plyline = (ArcGIS.Core.Geometry.Polyline)geometry;
            if (plyline.HasCurves)
            {
              if (plyline.PartCount == 1 && plyline.Parts[0].Count() == 1)
                return ServiceContracts.LayoutElementType.BezierCurve;
              else
                return ServiceContracts.LayoutElementType.OpenLasso;
            }
            else
            {
              return ServiceContracts.LayoutElementType.Line;
            }
          }

        case GeometryType.Envelope:
          {
            if (!isText)
              return ServiceContracts.LayoutElementType.Polygon;
            else
              return ServiceContracts.LayoutElementType.RectangleParagraph;
          }

        case GeometryType.Polygon:
          {
            if (isText)
              return ServiceContracts.LayoutElementType.PolygonParagraph;

            var polygon = (ArcGIS.Core.Geometry.Polygon)geometry;
            if (!polygon.HasCurves)
            {
              return ServiceContracts.LayoutElementType.Polygon;
            }
            else
            {
              return ServiceContracts.LayoutElementType.Lasso;
            }
          }
      }

      return ServiceContracts.LayoutElementType.None;
    }

    /// <summary>
    /// Only graphics layers are limited. The new total is the number of graphics passed, or 1 when
    /// none are given, plus every existing element including nested ones. A total above
    /// LayoutsModule.GRAPHIC_ELEMENT_COUNT_LIMIT throws InvalidOperationException. Example: with
    /// the layer one below the limit, adding one graphic passes and adding two throws.
    /// </summary>
    public static void CheckElementCountLimit(ArcGIS.Desktop.Mapping.IElementContainer container, IEnumerable<ArcGIS.Core.CIM.CIMGraphic> graphics = null)
    {
      if (container is ArcGIS.Desktop.Mapping.GraphicsLayer)
      {
        if ((graphics is not null ? graphics.Count() : 1) + container.GetFlattenedElements().Count() > LayoutsModule.GRAPHIC_ELEMENT_COUNT_LIMIT)
          throw new InvalidOperationException(Resources.ElementCountReached);
      }
    }

    /// <summary>
    /// Collects the CIM symbols reachable from element by walking its public properties through
    /// reflection. A null element gives an empty array. One visited set serves the whole walk, so
    /// an object reached twice, or through a reference cycle, is processed only once.
    /// </summary>
    public static CIMSymbol[] GetSymbols(CIMElement element)
    {
      if (element == null)
        return Array.Empty<CIMSymbol>();

      var symbols = new List<CIMSymbol>();
      var visited = new HashSet<object>();

      CollectSymbols(element, symbols, visited);

      return symbols.ToArray();
    }

    /// <summary>
    /// For each readable public instance property, a CIMSymbol value is added and not descended
    /// into, a non-string collection has each item walked, and other objects that MayContainSymbols
    /// accepts are walked recursively. Exceptions from getters or enumeration are ignored,
    /// including those from indexers read without arguments, so one failing property does not stop
    /// the walk.
    /// </summary>
    private static void CollectSymbols(object obj, List<CIMSymbol> symbols, HashSet<object> visited)
    {
      if (obj == null || visited.Contains(obj))
        return;

      visited.Add(obj);

      var type = obj.GetType();
      foreach (var prop in type.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
      {
        if (!prop.CanRead) continue;

        try
        {
          var value = prop.GetValue(obj);
          if (value == null) continue;

          if (value is CIMSymbol sym)
          {
            symbols.Add(sym);
          }
          else if (value is not string && value is System.Collections.IEnumerable enumerable)
          {
            foreach (var item in enumerable)
            {
              CollectSymbols(item, symbols, visited);
            }
          }
          else if (MayContainSymbols(value))
          {
            CollectSymbols(value, symbols, visited);
          }
        }
        catch
        {
          // Skip inaccessible properties
        }
      }
    }

    /// <summary>
    /// Rules out value types, which covers primitives, enums, DateTime and decimal, as well as
    /// strings and any Geometry. The walk therefore never descends into geometry objects or simple
    /// values.
    /// </summary>
    private static bool MayContainSymbols(object obj)
    {
      if (obj == null)
        return false;

      var type = obj.GetType();
      return !type.IsValueType &&
             !type.IsPrimitive &&
             !type.IsEnum &&
             type != typeof(string) &&
             type != typeof(DateTime) &&
             type != typeof(decimal) &&
             !typeof(Geometry).IsAssignableFrom(type);
    }
  }

}
