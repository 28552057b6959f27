using System.Threading.Tasks;

namespace FWupdater.Common
{
    /// <summary>
    /// 非同期Extension
    /// </summary>
    static class AsyncExtensions
    {
        /// <summary>
        /// void async expression
        /// </summary>
        /// <param name="t">Task</param>
        public static void NoAwait(this Task t)
        {
            void AwaitCatcher(Task b) { }
            // The continuation observes the task so a fault is not left unobserved; any exception
            // is discarded silently.
            t.ContinueWith(AwaitCatcher);
        }
    }
}
