namespace AvDLL
{
    /// <summary>
    /// Specifies an available type of annotation object that may be returned by an annotation creator,
    /// as an output of CreateAnnotator.
    /// <para/>
    /// <b>CGM     </b> - Specifies an annotation in CGM format.
    /// </summary>
    public enum AnnotationType
    {
        /// <summary>
        /// Currently the only format produced.
        /// </summary>
        CGM
    }
}
