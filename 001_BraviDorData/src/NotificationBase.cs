/*
 * Tracks one running action for display: a title, an overall status, time-stamped warning and
 * error messages, and a list of output lines. Adding a warning or error changes the status at
 * once, and SetFinish then settles the final status with errors ranked above warnings. Message
 * additions, finishing, display, deletion and percentage updates raise events for the display side
 * to handle. The status-line helpers act on the last output line, so a line must be added with
 * AddStatus before SetTaskPercentage, CloseStatus or SetLastItemStatus can change anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BraviDor.Data
{
    /// <summary>
    /// The contract through which a viewer reads a notification's messages and output lines and
    /// subscribes to its events.
    /// </summary>
    public interface INotificationAction
    {
        string Title { get; set; }

        bool ItemIsRead { get; set; }

        bool ActionIsFinished { get; set; }

        bool CancelationPending { get; set; }

        bool IsDialogShowing { get; set; }

        DateTime StartTime { get; }

        NotificationStatus NotificationStatus { get; set; }

        void AddWarningMessage(string message, string caption = "");

        Dictionary<string, string> GetWarningMessages();

        void AddErrorMessage(string message, string caption = "");

        Dictionary<string, string> GetErrorMessages();

        List<OutputLineItem> GetOutputLines();

        event EventHandler HandleAddWarningMessage;

        event EventHandler HandleAddErrorMessage;

        event EventHandler HandleSetFinish;

        event EventHandler HandleDisplay;

        event EventHandler HandleDelete;

        event EventHandler HandleUpdateDisplay;

        void Display();

        void Delete();

        void SetFinish();
    }

    public abstract class NotificationBase : INotificationAction
    {
        #region Internal properties

        /// <summary>
        /// Keys are captions with a millisecond time stamp appended, so the same caption added
        /// twice within one millisecond keeps only the first message.
        /// </summary>
        private readonly Dictionary<string, string> _warningMessages;
        private readonly Dictionary<string, string> _errorMessages;
        public string Title { get; set; }
        public List<OutputLineItem> OutputLines;
        public DateTime StartTime { get; set; }
        public NotificationStatus NotificationStatus { get; set; }
        public bool CancelationPending { get; set; }
        public bool ActionIsFinished { get; set; }
        public bool ItemIsRead { get; set; }
        public bool IsDialogShowing { get; set; }
        /// <summary>
        /// Hours, minutes, seconds and milliseconds separated by colons, e.g. 14:03:07:250.
        /// </summary>
        private const string TimeFormat = "HH:mm:ss:fff";

        #endregion Internal Properties

        #region Events

        public event EventHandler HandleAddWarningMessage;

        /// <summary>
        /// Passes the MessageEventArgs on; the event is a plain EventHandler, so subscribers must
        /// cast the args to read Message and Caption.
        /// </summary>
        public void OnAddWarningMessage(MessageEventArgs e)
        {
            if (HandleAddWarningMessage != null)
            {
                HandleAddWarningMessage(this, e);
            }
        }

        public event EventHandler HandleAddErrorMessage;

        public void OnAddErrorMessage(MessageEventArgs e)
        {
            if (HandleAddErrorMessage != null)
            {
                HandleAddErrorMessage(this, e);
            }
        }

        public event EventHandler HandleSetFinish;

        public void OnSetFinish(EventArgs e)
        {
            if (HandleSetFinish != null)
            {
                HandleSetFinish(this, e);
            }
        }

        public event EventHandler HandleDisplay;

        public void OnDisplay(EventArgs e)
        {
            if (HandleDisplay != null)
            {
                HandleDisplay(this, e);
            }
        }

        public event EventHandler HandleDelete;

        public void OnDelete(EventArgs e)
        {
            if (HandleDelete != null)
            {
                HandleDelete(this, e);
            }
        }

        public event EventHandler HandleUpdateDisplay;

        public void OnUpdateDisplay(EventArgs e)
        {
            if (HandleUpdateDisplay != null)
            {
                HandleUpdateDisplay(this, e);
            }
        }

        #endregion Events

        /// <summary>
        /// A new notification starts in Processing, with StartTime taken from the local clock.
        /// </summary>
        public NotificationBase()
        {
            Title = "";
            _warningMessages = new Dictionary<string, string>();
            _errorMessages = new Dictionary<string, string>();
            OutputLines = new List<OutputLineItem>();
            NotificationStatus = NotificationStatus.Processing;
            ItemIsRead = false;
            StartTime = DateTime.Now;
        }

        public void AddWarningMessage(string message, string caption = "")
        {
            // The current time is appended to the caption: "Copy" at 14:03:07.250 becomes "Copy -
            // 14:03:07:250", and an empty caption becomes "Warning - 14:03:07:250".
            if (string.IsNullOrEmpty(caption))
            {
                caption = "Warning - " + DateTime.Now.ToString(TimeFormat);
            }
            else
            {
                caption = caption + " - " + DateTime.Now.ToString(TimeFormat);
            }


            // A duplicate key is not stored, yet the status change and the event below still
            // happen.
            if (!_warningMessages.ContainsKey(caption))
                _warningMessages.Add(caption, message);

            // Overwrites any earlier status, even Error; SetFinish later ranks errors above
            // warnings again.
            NotificationStatus = NotificationStatus.Warning;

            var args = new MessageEventArgs(message, caption);
            OnAddWarningMessage(args);
        }

        /// <summary>
        /// Works like AddWarningMessage, but stores into the error dictionary, uses "Error" as the
        /// default caption and sets the status to Error.
        /// </summary>
        public void AddErrorMessage(string message, string caption = "")
        {
            if (string.IsNullOrEmpty(caption))
            {
                caption = "Error - " + DateTime.Now.ToString(TimeFormat);
            }
            else
            {
                caption = caption + " - " + DateTime.Now.ToString(TimeFormat);
            }


            if (!_errorMessages.ContainsKey(caption))
                _errorMessages.Add(caption, message);

            NotificationStatus = NotificationStatus.Error;

            var args = new MessageEventArgs(message, caption);
            OnAddErrorMessage(args);
        }

        /// <summary>
        /// The final status is Error if any error was added, otherwise Warning if any warning was
        /// added, otherwise Done; it is set before the event, so HandleSetFinish handlers already
        /// see the settled value.
        /// </summary>
        public void SetFinish()
        {
            ActionIsFinished = true;
            NotificationStatus = NotificationStatus.Done;
            if (_errorMessages.Any())
            {
                NotificationStatus = NotificationStatus.Error;
            }
            else if (_warningMessages.Any())
            {
                NotificationStatus = NotificationStatus.Warning;
            }
            OnSetFinish(new EventArgs());
        }

        public void Display()
        {
            OnDisplay(new EventArgs());
        }

        public void Delete()
        {
            OnDelete(new EventArgs());
        }

        /// <summary>
        /// Returns the dictionary this object holds, not a copy, so changes made by the caller show
        /// up here as well.
        /// </summary>
        public Dictionary<string, string> GetWarningMessages()
        {
            return _warningMessages;
        }

        public Dictionary<string, string> GetErrorMessages()
        {
            return _errorMessages;
        }

        public List<OutputLineItem> GetOutputLines()
        {
            return OutputLines;
        }

        #region Update status messages
        /// <summary>
        /// Marks the last output line as Success or Error; with no lines it does nothing.
        /// </summary>
        public void CloseStatus(bool success)
        {
            if (OutputLines.Count <= 0) return;

            var lastItem = OutputLines.LastOrDefault();
            if (lastItem == null) return;
            lastItem.Status = success ? OutputTaskStatus.Success : OutputTaskStatus.Error;
        }

        /// <summary>
        /// Adds a line in Start status; null or empty text is ignored.
        /// </summary>
        public void AddStatus(string text)
        {
            if (string.IsNullOrEmpty(text)) return;
            var outputLineItem = new OutputLineItem(text);
            OutputLines.Add(outputLineItem);
        }

        /// <summary>
        /// Adds a line in Info status; null or empty text is ignored.
        /// </summary>
        public void AddStatusInfo(string text)
        {
            if (string.IsNullOrEmpty(text)) return;
            var outputLineItem = new OutputLineItem(text, true);
            OutputLines.Add(outputLineItem);
        }

        /// <summary>
        /// Adds or replaces a percentage prefix on the last output line and then raises
        /// HandleUpdateDisplay; when it returns early, no event is raised.
        /// </summary>
        public void SetTaskPercentage(int percentage)
        {
            if (OutputLines.Count <= 0) return;

            var lastItem = OutputLines.LastOrDefault();
            // Lines shorter than five characters are left unchanged.
            if (lastItem == null || lastItem.Task == string.Empty || lastItem.Task.Length < 5) return;

            // A two-digit prefix such as "[05%] " has "%]" at index 3 and is six characters long;
            // it is stripped and rebuilt, so reporting 5 and then 42 turns "Copy files" into
            // "[05%] Copy files" and then into "[42%] Copy files".
            if (lastItem.Task.Length >= 6 && lastItem.Task.Substring(3, 2) == "%]")
            {
                lastItem.Task = String.Format("[{0}%] ", percentage.ToString("00")) + lastItem.Task.Replace(lastItem.Task.Substring(0, 6), "");
            }

            else if (lastItem.Task.Length >= 7 && lastItem.Task.Substring(4, 2) == "%]")
            {
                // A three-digit prefix, "[100%] ", has "%]" at index 4 and is seven characters
                // long; it is rebuilt and the line is marked Success, so the call that follows a
                // report of 100 is the one that completes the line.
                lastItem.Task = String.Format("[{0}%] ", percentage.ToString("00")) + lastItem.Task.Replace(lastItem.Task.Substring(0, 7), "");
                lastItem.Status = OutputTaskStatus.Success;
            }

            else
            {
                // No prefix yet: the line is marked Start and gains one; ToString("00") pads to
                // two digits, so 5 becomes "05" while 100 stays "100".
                lastItem.Status = OutputTaskStatus.Start;
                lastItem.Task = String.Format("[{0}%] ", percentage.ToString("00")) + lastItem.Task;
            }

            UpdateDisplay();
        }

        public void SetLastItemStatus(OutputTaskStatus status)
        {
            var lastItem = OutputLines.LastOrDefault();
            if (lastItem != null)
            {
                lastItem.Status = status;
            }
        }

        /// <summary>
        /// The two-argument OutputLineItem constructor maps false to Warning, so the line is added
        /// in Warning status; null or empty text is ignored.
        /// </summary>
        public void AddStatusWarning(string text)
        {
            if (string.IsNullOrEmpty(text)) return;
            var outputLineItem = new OutputLineItem(text, false);
            OutputLines.Add(outputLineItem);
        }

        public void UpdateDisplay()
        {
            OnUpdateDisplay(new EventArgs());
        }
        #endregion
    }
}
