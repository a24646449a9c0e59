/*
 * Numbers the layer update hints passed to UpdateLayer. The explicit values, zero to nine, cross
 * COM as integers and must match the native side.
 */
namespace ServiceContracts
{
    enum esriLayerUpdateHint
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
