namespace JTXDesktopSteps
{
  /// <summary>The user's answer to a step's window: went on (Affirmative) or not.</summary>
  internal enum MessageResponse
  {
    Negative,
    Affirmative
  }
}
