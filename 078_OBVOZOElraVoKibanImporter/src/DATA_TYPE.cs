namespace OBVOZO.ElraVo.KibanImporter
{
    /// <summary>
    /// Category of an input data file. Each category but NONE has a template geodatabase
    /// &lt;name&gt;.gdb in the template folder (see Constants.LoadFCDefinitions); NONE marks that no
    /// category has been seen yet.
    /// </summary>
    internal enum DATA_TYPE
    {
        NONE,
        DKGNI,
    }
}
