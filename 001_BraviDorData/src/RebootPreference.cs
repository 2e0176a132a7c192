namespace BraviDor.Data
{
    /// <summary>
    /// Preference for automation package when it has completed.
    /// </summary>
    public enum RebootPreference
    {
        /// <summary>
        /// Continue processing the next automation package (default)
        /// </summary>
        Continue,
        /// <summary>
        /// Reboot when current task is completed.
        /// </summary>
        Reboot,
        /// <summary>
        /// Ask user to reboot
        /// </summary>
        Ask
    }
}
