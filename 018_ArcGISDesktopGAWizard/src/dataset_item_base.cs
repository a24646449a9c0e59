namespace ArcGIS.Desktop.GAWizard
{
    /// <summary>
    /// The choice one input dataset row holds: the dataset's path and its value, second value and Z
    /// fields (null while none is chosen). Rows that share a dataset share one of these.
    /// </summary>
    class dataset_item_base
    {
        internal string _path;
        internal string _field;
        internal string _field2;
        internal string _fieldZ;
    }
}
