namespace BackendLibrary.Backend.TasksFolder
{
    /// <summary>
    /// Put in the queue of a stopping Worker: the worker's thread ends when it takes this task
    /// </summary>
    public class WorkerDestroyTask : Task
    {
        public WorkerDestroyTask() : base("WorkerDestroyTask", false)
        {
        }

        /// <summary>
        /// Does nothing; only its arrival in the queue ends the worker.
        /// </summary>
        public override void ExecuteTask()
        {
        }
    }
}
