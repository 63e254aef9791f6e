/*
 * Removes expired cards first, so the main screen update that follows, with false as its flag,
 * works on the filtered cards.
 */
namespace BackendLibrary.Backend.TasksFolder {
    using BackendLibrary.Backend.EngineFolder;

    public class RefreshMainScreenTask : Task {
        public RefreshMainScreenTask() : base("RefreshMainScreenTask", false) {
        }

        public override void ExecuteTask() {
            EngineUtils.FilterExpiredCards();
            LpBackend.Instance.Frontend.UpdateMainScreen(false);
        }
    }
}
