namespace ArcGIS.Pro.Help
{
  /// <summary>
  /// A view model of the help tab that can show a topic by its context id or location.
  /// </summary>
  interface IHelp
  {
    void ShowHelpTopic(string helpContextID);
  }
}
