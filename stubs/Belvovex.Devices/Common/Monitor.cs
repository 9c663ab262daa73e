// Stand-in for the maker's device library (Belvovex.Devices.dll): progress, messages and errors of a running operation.
using System;

namespace Belvovex.Devices.Common
{
    /// <summary>
    /// Handed to a controller for one step of a command. The events may be raised on the worker
    /// thread. Progress is a percentage of TotalBytes; with no total (0) the host shows a marquee.
    /// </summary>
    public class Monitor
    {
        private long _totalBytes;
        private long _processedBytes;

        public event EventHandler<MonitorProgressEventArgs> ProgressChanged;

        public event EventHandler<MonitorExceptionEventArgs> Exception;

        public event EventHandler<MonitorMessageEventArgs> Message;

        public long TotalBytes
        {
            get { return _totalBytes; }
            set
            {
                _totalBytes = Math.Max(0, value);
                OnProgress(_processedBytes);
            }
        }

        /// <summary>0..100.</summary>
        public int Progress
        {
            get
            {
                if (_totalBytes <= 0)
                    return 0;
                return (int)(Math.Min(Math.Max(_processedBytes, 0), _totalBytes) * 100 / _totalBytes);
            }
        }

        /// <summary>Reports how many of TotalBytes are done.</summary>
        public void OnProgress(long processedBytes)
        {
            _processedBytes = processedBytes;
            var handler = ProgressChanged;
            if (handler != null)
                handler(this, new MonitorProgressEventArgs(Progress));
        }

        /// <summary>A line for the host's log.</summary>
        public void OnMessage(string message)
        {
            var handler = Message;
            if (handler != null)
                handler(this, new MonitorMessageEventArgs(message));
        }

        /// <summary>An error the operation survived, for the host's exception log.</summary>
        public void OnException(Exception exception)
        {
            var handler = Exception;
            if (handler != null)
                handler(this, new MonitorExceptionEventArgs(exception));
        }
    }

    public class MonitorProgressEventArgs : EventArgs
    {
        public MonitorProgressEventArgs(int progress)
        {
            Progress = progress;
        }

        public int Progress { get; private set; }
    }

    public class MonitorMessageEventArgs : EventArgs
    {
        public MonitorMessageEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }

    public class MonitorExceptionEventArgs : EventArgs
    {
        public MonitorExceptionEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; private set; }
    }
}
