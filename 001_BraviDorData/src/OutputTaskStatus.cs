/*
 * Status of one output line, set by NotificationBase's status helpers.
 */
namespace BraviDor.Data
{
    public enum OutputTaskStatus
    {
        Start,
        Success,
        Error,
        Info,
        Warning
    }
}
