/*
 * Notification states: Processing, then Done, Error or Warning.
 */
namespace BraviDor.Data
{
    public enum NotificationStatus
    {
        Processing,

        Done,

        Error,

        Warning
    }
}
