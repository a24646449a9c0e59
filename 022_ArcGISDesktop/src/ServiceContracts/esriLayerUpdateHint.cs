/*
 * Lists the layer update hints passed to IIndoorsService.UpdateLayer. The explicit numeric values
 * are what crosses COM, so they must stay fixed.
 */
namespace ServiceContracts
{
    internal enum esriLayerUpdateHint
    {
        esriLayerUpdateHintOther = 0,
        esriLayerUpdateHintTransparency = 1,
        esriLayerUpdateHintColor = 2,
        esriLayerUpdateHintVisibilityRange = 3,
        esriLayerUpdateHintSupportsMultiThreadedDraw = 4,
        esriLayerUpdateHintBeginEditSession = 5,
        esriLayerUpdateHintEndEditSession = 6,
        esriLayerUpdateHintInvalidate = 7,
        esriLayerUpdateHintSelectable = 8,
        esriLayerUpdateHintName = 9
    }
}
