/*
 * Turns COM exceptions for graphic element limits into InvalidOperationException. It uses the
 * owning map's custom message provider when one is found, and resource messages otherwise.
 */
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Mapping;
using GroupElement = ArcGIS.Desktop.Layouts.GroupElement;
using System.Runtime.InteropServices;
using System;
using ExceptionTranslator = ArcGIS.Core.ExceptionTranslator;

namespace ArcGIS.Desktop.Mapping
{
  internal class LayoutExceptionTranslator
  {
    /// <summary>
    /// Walks up from a container. A Map returns itself, a GraphicsLayer returns its Map, and a
    /// GroupElement recurses to its parent. Any other container, or a null one, yields null.
    /// </summary>
    static Map FindMap(IElementContainer container = null)
    {
      if (container == null)
        return null;

      Map map = container as Map;
      if (map != null)
        return map;

      GraphicsLayer glayer = container as GraphicsLayer;
      if (glayer != null)
        return glayer.Map;

      return FindMap((container as GroupElement)?.Parent);
    }

    internal static Exception TranslateGraphicLimitException(COMException comEx, IElementContainer container = null)
    {
      //Custom error message provider for layout element limit
      ErrorMessageDelegate msgDel = null;
      if (container != null)
      { 
          Map map = FindMap(container);
          // When no map is found, the null-conditional leaves msgDel null, so the resource
          // messages are used.
          msgDel = ((IInternalMap)map)?.CustomErrorMessageProvider;
      }
      
      return ExceptionTranslator.Translate(comEx, hr =>
      {
        if (msgDel == null)
        {
          if (hr == (int)MappingErrorCodes.E_GRAPHIC_ELEMENT_COUNT_LIMIT_REACHED)
            return new InvalidOperationException(Resources.ElementCountReached, comEx);
          if (hr == (int)MappingErrorCodes.E_GRAPHIC_ELEMENT_SIZE_LIMIT_REACHED)
            return new InvalidOperationException(Resources.ElementStorageReached, comEx);
        }
        else
        {
          // The custom provider also handles the layer limit code, which the default branch does
          // not translate.
          if (hr == (int)MappingErrorCodes.E_GRAPHIC_ELEMENT_COUNT_LIMIT_REACHED ||
              hr == (int) MappingErrorCodes.E_GRAPHIC_ELEMENT_SIZE_LIMIT_REACHED ||
              hr == (int) MappingErrorCodes.esriIMappingLayerLimit)
            return new InvalidOperationException(msgDel((MappingErrorCodes)hr, null), comEx);
        }
        // Any other HRESULT gets null from this callback.
        return null;
      });
    }
  }
}
