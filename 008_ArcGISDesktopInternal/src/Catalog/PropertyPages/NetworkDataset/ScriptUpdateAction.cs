/*
 * Ways a script update inserts or replaces code; None is the zero default.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public enum ScriptUpdateAction
    {
        None,
        InsertAtPosIntoReturnStatementCode,
        InsertAtPosIntoCodeBlock,
        InsertAtPosIntoEither,
        ReplaceBoth,
    }
}
