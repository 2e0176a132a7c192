/*
 * Carries a message text and its caption to handlers of the warning and error events.
 */
using System;

namespace BraviDor.Data
{
    public class MessageEventArgs : EventArgs
    {
        public string Caption { get; set; }

        public string Message { get; set; }

        public MessageEventArgs(string message, string caption)
        {
            Message = message;
            Caption = caption;
        }

    }
}
