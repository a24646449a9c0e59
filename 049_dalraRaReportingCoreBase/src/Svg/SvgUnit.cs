namespace dalraRa.ReportingCoreBase.Svg
{
    /// <summary>
    /// Units of SVG lengths; User is a plain number, in pixels.
    /// </summary>
    public enum SvgUnit
    {
        User,
        px,
        pt,
        pc,
        mm,
        cm,
        inch,
        em,
        ex,
        percent,
    }

    /// <summary>
    /// A size in pixels.
    /// </summary>
    public struct SizeD
    {
        public SizeD(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; set; }

        public double Height { get; set; }
    }
}
