using System.Threading.Tasks;

namespace CrossReferenceApp.Util
{
    public static class DoNotAwaitExtensions
    {
        /// <summary>
        /// Starts the task without waiting for it; a failure is rethrown on the caller's context,
        /// as from an async event handler.
        /// </summary>
        public static async void DoNotAwait(this Task task)
        {
            await task;
        }
    }
}
