/*
 * A task that blocks whichever worker thread runs it for the given number of milliseconds,
 * delaying every task queued behind it.
 */
using BackendLibrary.Backend.TasksFolder;
using System.Threading;

namespace BackendLibrary.Backend.EngineFolder.Tasks
{
    public class SleepTask : Task
    {
        private readonly int _sleepTime;

        public SleepTask(int sleepTime)
            : base("SleepTask in " + sleepTime, false)
        {
            _sleepTime = sleepTime;
        }

        public override void ExecuteTask()
        {
            Thread.Sleep(_sleepTime);
        }
    }
}
