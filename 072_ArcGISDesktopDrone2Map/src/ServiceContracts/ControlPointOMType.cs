namespace ServiceContracts
{
    /// <summary>
    /// The types of the points of the engine's control point table (its Type field). Ground control
    /// points are 2 and check points 3, as the engine's control differences take them (the report's
    /// control accuracy); no file gives the other numbers, so the other kinds take the free ones in
    /// the order of their names.
    /// </summary>
    internal enum ControlPointOMType
    {
        ManualTiePoint = 1,
        GCP = 2,
        CheckPoint = 3,
        TiePoint = 4
    }
}
