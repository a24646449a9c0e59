using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class UtilityNetworkLayer
  {
    /// <summary>Completes the association symbols that the layer's association views draw.</summary>
    public UtilityNetworkSymbolReplacer UtilityNetworkSymbolReplacer => new UtilityNetworkSymbolReplacer(this);
  }

  /// <summary>
  /// Completes an association symbol for a utility network layer: a symbol given is drawn as it
  /// is, none gives the layer's own symbol for that kind of association.
  /// </summary>
  public sealed class UtilityNetworkSymbolReplacer
  {
    private readonly UtilityNetworkLayer _layer;

    internal UtilityNetworkSymbolReplacer(UtilityNetworkLayer layer) => _layer = layer;

    private CIMUtilityNetworkLayer Definition => _layer.GetDefinition() as CIMUtilityNetworkLayer;

    public CIMSymbol ReplaceConnectivityAssociationSymbol(CIMSymbol symbol) => symbol ?? Definition?.ConnectivityAssociationSymbol?.Symbol;

    public CIMSymbol ReplaceContainmentAssociationSymbol(CIMSymbol symbol) => symbol ?? Definition?.ContainerAssociationSymbol?.Symbol;

    public CIMSymbol ReplaceStructuralAttachmentAssociationSymbol(CIMSymbol symbol) => symbol ?? Definition?.StructuralAttachmentAssociationSymbol?.Symbol;
  }
}
