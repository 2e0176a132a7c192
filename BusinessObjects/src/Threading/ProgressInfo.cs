namespace BraviDor.Data.Threading
{
    /// <summary>
    /// Progress of a long running action, reported through IProgress.
    /// </summary>
    public class ProgressInfo
    {
    }
}
