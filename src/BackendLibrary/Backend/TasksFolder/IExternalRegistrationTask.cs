namespace BackendLibrary.Backend.TasksFolder
{
    /// <summary>
    /// Marks the tasks of the external registration screens (they talk to the partner's external integration server)
    /// </summary>
    public interface IExternalRegistrationTask
    {
    }
}
