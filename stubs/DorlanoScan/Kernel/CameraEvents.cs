// Stands in for the camera SDK's status and frame event types. The statuses are ordered:
// IdentityFailed comes before ConnectSuccess and the failures that call for a new start after it,
// as the callers compare them with ">" and "==".
using System;

namespace DorlanoScan.Kernel
{
    public enum ChangeStatus
    {
        IdentityFailed,
        ConnectSuccess,
        ConnectFailed
    }

    public class ChangeStatusEventArgs : EventArgs
    {
        public ChangeStatusEventArgs(ChangeStatus status, string message)
        {
            Status = status;
            Message = message;
        }

        public ChangeStatus Status { get; }

        public string Message { get; }
    }

    /// <summary>
    /// One 24-bit BGR frame, top-down, in unmanaged memory that is valid while the handlers run.
    /// </summary>
    public class ReceiveFrameEventArgs : EventArgs
    {
        public ReceiveFrameEventArgs(IntPtr buffer, int width, int height, int stride)
        {
            Buffer = buffer;
            Width = width;
            Height = height;
            Stride = stride;
        }

        public IntPtr Buffer { get; }

        public int Width { get; }

        public int Height { get; }

        public int Stride { get; }
    }
}
