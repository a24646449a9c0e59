namespace dalraRa.ReportingCore.Excel
{
  public static class ExcelTune
  {
#if DEBUG
    private const bool Debug = true;
#else
	  private const bool Debug = false;
#endif

    public const bool DebugTemporaryDir = Debug;
    
    public const bool DebugJointReports = Debug && true;
    }
}
