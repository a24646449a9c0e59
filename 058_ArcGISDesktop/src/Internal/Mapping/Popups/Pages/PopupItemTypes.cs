/*
 * Popup item kinds; Generic is 0 and the default. The last five members add Expression to the
 * Text, Fields, Image, Chart and Carousel kinds.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Data.Exceptions;

namespace ArcGIS.Desktop.Internal.Mapping.Popups.Pages;
internal enum PopupItemTypes
{
    Generic,
    Text,
    Title,
    Data,
    Chart,
    Image,
    Attachment,
    Carousel,
    RelatedRecords,
    UtilityNetworkAssociations,
    TextExpression,
    FieldsExpression,
    ImageExpression,
    ChartExpression,
    CarouselExpression
}
