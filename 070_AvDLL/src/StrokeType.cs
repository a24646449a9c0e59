namespace AvDLL
{
    // Internal helper classes/extensions for CGM Annotation generation.
    enum StrokeType
    {
        /// <summary>
        /// Ordinal indexes the signature tables, so LINE must stay 0 and EDGE 1.
        /// </summary>
        LINE,
        EDGE
    }
}
