// Stand-in for small extension methods of the maker's SDK that the program calls, written from
// those calls: a continuation on the caller's synchronization context, a rectangle check, and an
// enum value's [Description] text.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;

namespace DorlanoScan.Core
{
    public static class CoreExtensions
    {
        /// <summary>Runs action after the task, on the calling thread's synchronization context when there is one.</summary>
        public static Task ContinueInCurrentContext(this Task task, Action action)
        {
            TaskScheduler scheduler = SynchronizationContext.Current != null ? TaskScheduler.FromCurrentSynchronizationContext() : TaskScheduler.Current;
            return task.ContinueWith(t => action(), scheduler);
        }

        public static bool IsValid(this Rectangle rectangle) => rectangle.Width > 0 && rectangle.Height > 0;

        /// <summary>The value's [Description] text, else its name.</summary>
        public static string GetDescription(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var attribute = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attribute?.Description ?? value.ToString();
        }
    }
}
