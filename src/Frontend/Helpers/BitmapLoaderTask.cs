/*
 * Pairs a running bitmap load with the object id it belongs to and the token source that can
 * cancel it. This lets a view holder tell which object an image view is loading and stop that
 * load.
 */
using System.Threading.Tasks;

namespace Frontend.Helpers
{
    public class BitmapLoaderTask
    {
        public int ObjectId;
        public Task<bool> AsyncTask;
        private System.Threading.CancellationTokenSource _cancellationTokenSource;

        public BitmapLoaderTask(int objectId, Task<bool> task, System.Threading.CancellationTokenSource cts)
        {
            ObjectId = objectId;
            AsyncTask = task;
            _cancellationTokenSource = cts;
        }

        public void Cancel()
        {
            _cancellationTokenSource.Cancel();
        }
    }
}
