/*
 * One line of notification output: its task text and status. The one-argument constructor starts
 * in Start status, while the two-argument one, which Newtonsoft.Json uses, gives Info or Warning.
 */
using Newtonsoft.Json;

namespace BraviDor.Data
{
    public class OutputLineItem
    {
        public string Task { get; set; }

        public OutputTaskStatus Status { get; set; }
        
        public OutputLineItem(string text)
        {
            Task = text;
            Status = OutputTaskStatus.Start;
        }

        /// <summary>
        /// Create an outputline item with additional info
        /// </summary>
        [JsonConstructor]
        public OutputLineItem(string text, bool info)
        {
            Task = text;
            Status = info ? OutputTaskStatus.Info : OutputTaskStatus.Warning;
        }
    }
}
