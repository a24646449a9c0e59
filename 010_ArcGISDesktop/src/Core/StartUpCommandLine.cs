using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Reads the process command line once, at construction, into a start mode and an optional path
  /// to open.
  /// </summary>
  internal class StartUpCommandLine
  {
    [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
    private static extern int GetLongPathName(string path, StringBuilder longPath, int longPathLength);

    public StartUpCommandLine()
    {
      ParseCommandLine();
    }

    public StartUpMode StartUpMode { get; private set; }
    public string OpenPath { get; private set; }
    public bool isPortalItem { get; private set; }

    private void ParseCommandLine()
    {
      // With no usable arguments, the defaults are a new project and no portal item.
      StartUpMode = StartUpMode.New;
        isPortalItem = false;
      string[] args = Environment.GetCommandLineArgs();
      // args[0] is the executable path, so only later entries are examined.
      if (args.Length <= 1) // Nothing, so return without changes
        return;

      for (int i = 1; i < args.Length; i++)
      {
        // "/u" is matched case-insensitively and selects an untitled start.
        if (args[i].StartsWith("/") && string.Compare(args[i], "/u", true) == 0)
        {
          StartUpMode = StartUpMode.Untitled;
        }
        else if (args[i].StartsWith("http") || args[i].StartsWith("https"))
        {
          OpenPath = args[i];
          StartUpMode = StartUpMode.Open;
                isPortalItem = true;
        }
        else
        {
          // Arguments that are neither switches, URLs nor existing files are ignored.
          if (File.Exists(args[i]))
          {
						var openPath = args[i];

						// Converts short path to long path.

						// To open project from file association..Make sure the path is fully resolved on open
						if (openPath.Contains("~"))
						{
							StringBuilder longPath = new StringBuilder(1024);

							if (GetLongPathName(openPath, longPath, longPath.Capacity) != 0)
							{
								openPath = longPath.ToString();
							}
						}

						OpenPath = openPath;

            // "/u" keeps the untitled mode even when a file is given, in either order, although
            // OpenPath is still recorded.
            if (StartUpMode != StartUpMode.Untitled)
              StartUpMode = StartUpMode.Open;
          }
        }
      }
    }
  }
}
