/*
 * A query-then-act contract for creating a new row.
 */
namespace ArcGIS.Desktop.Internal.Catalog.Behaviors
{
    internal interface INewRowTemplateConsumer
    {
        bool CanCreateNewRow();
        void CreateNewRow();
    }
}
