/*
 * The same two-method new-row contract as in Behaviors, declared again here.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.DatabaseVisualReview
{
    internal interface INewRowTemplateConsumer
    {
        bool CanCreateNewRow();
        void CreateNewRow();
    }
}
