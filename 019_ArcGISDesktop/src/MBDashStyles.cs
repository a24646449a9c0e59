using System.Windows.Media;

/// <summary>
/// Provides predefined <see cref="DashStyle"/> objects.
/// </summary>
public static class MBDashStyles
{
    /// <summary>
    /// A DashStyle object specifying a Dash pattern consisting of 2 unit dash followed by 2 units of space, with a dash offset of 2
    /// </summary>
    public static DashStyle Environment
    {
        get
        {
            // Created on first read and cached, so every caller shares one instance; the check is
            // not locked, so two threads may each build one.
            if (_Environment == null)
            {
                _Environment = new DashStyle();
                // Dash lengths scale with pen thickness, so a 2 pixel pen draws 4 pixel dashes.
                _Environment.Dashes.Add(2);
                _Environment.Dashes.Add(2);
                _Environment.Offset = 2;
                // Freezing makes the style read-only and usable across threads; without it WPF
                // would track changes and a caller could alter the shared pattern.
                _Environment.Freeze();
            }
            return _Environment;
        }
    }
    private static DashStyle _Environment;

    /// <summary>
    /// A DashStyle object specifying a Dash pattern consisting of 2 unit dash followed by 6 units of space, with a dash offset of 2.
    /// </summary>
    public static DashStyle PreCondition
    {
        get
        {
            if (_PreCondition == null)
            {
                _PreCondition = new DashStyle();
                _PreCondition.Dashes.Add(2);
                // The 6 unit gap makes precondition lines sparser than environment lines, keeping
                // the two distinguishable.
                _PreCondition.Dashes.Add(6);
                _PreCondition.Offset = 2;
                _PreCondition.Freeze();
            }
            return _PreCondition;
        }
    }
    private static DashStyle _PreCondition;

    /// <summary>
    /// A DashStyle object specifying a Dash pattern consisting of 4 unit dash followed by 4 units of space, with a dash offset of 4.
    /// </summary>
    public static DashStyle Feedback
    {
        get
        {
            if (_Feedback == null)
            {
                _Feedback = new DashStyle();
                // Longer 4 unit dashes and gaps set feedback lines apart from the 2 unit styles.
                _Feedback.Dashes.Add(4);
                _Feedback.Dashes.Add(4);
                _Feedback.Offset = 4;
                _Feedback.Freeze();
            }
            return _Feedback;
        }
    }
    private static DashStyle _Feedback;
}
