/*
 * A view model for an embeddable control that holds three on/off options: pointer, bracket and
 * symbology. Each setter goes through SetProperty so that bound views are told when the value
 * changes.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Mapping;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Linq;

namespace ArcGIS.Desktop.Internal.Maritime
{
  internal class DisplaceDepthAnnotationECVM : EmbeddableControl
  {
    /// <summary>
    /// The canChangeOptions argument is accepted, but the base constructor always receives false.
    /// </summary>
    public DisplaceDepthAnnotationECVM( System.Xml.Linq.XElement options, bool canChangeOptions ) : base( options, false )
    {
    }

    /// <summary>
    /// These backing fields start as false, so all three options are unchecked until a binding or
    /// caller sets them.
    /// </summary>
    private bool _pointerChecked;
    private bool _bracketChecked;
    private bool _symbologyChecked;

    public bool PointerChecked
    {
      get
      {
        return _pointerChecked;
      }
      set
      {
        SetProperty( ref _pointerChecked, value, () => PointerChecked );
      }
    }
    public bool BracketChecked
    {
      get
      {
        return _bracketChecked;
      }
      set
      {
        SetProperty( ref _bracketChecked, value, () => BracketChecked );
      }
    }
    public bool SymbologyChecked
    {
      get
      {
        return _symbologyChecked;
      }
      set
      {
        SetProperty( ref _symbologyChecked, value, () => SymbologyChecked);
      }
    }

   
  }
}
