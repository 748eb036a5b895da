namespace LanleVel.Log
{
    /// <summary>
    /// Settings for LogHelper: the program name, which names the log file, and whether to log.
    /// </summary>
    public class LogParamModel
    {
        public string AppName { get; set; }

        public bool IsLogEnabled { get; set; }
    }
}
