/*
 * Hands a fixed percentage, which also appears in the task name, to the frontend's loading-screen
 * progress bar.
 */
using BackendLibrary.Backend;

namespace BackendLibrary.Backend.TasksFolder
{
    internal class SetProgressBarTask : Task
    {
        private readonly int _percent;

        public SetProgressBarTask(int percent ): base("SetProgressBarTask to " + percent, false)
        {
            _percent = percent;
        }

        public override void ExecuteTask()
        {
            LpBackend.Instance.Frontend.SetLoadingScreenProgressBarValue(_percent);
        }
    }
}
