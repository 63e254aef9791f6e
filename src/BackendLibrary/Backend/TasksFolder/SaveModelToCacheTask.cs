/*
 * Saves the current model and the forms cache as a necessary task. It does nothing while the
 * engine is stopped, and it throws LpNecessaryTaskFailedException instead of saving a model with
 * an empty client id or a zero public id.
 */
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.CacheFolder;

namespace BackendLibrary.Backend.TasksFolder
{
    public class SaveModelToCacheTask : Task
    {
        public SaveModelToCacheTask() : base("SaveModelToCacheTask", true)
        {
            
        }
        public override void ExecuteTask()
        {
            if (!Engine.IsRunning())
                return;

            if (string.IsNullOrEmpty(Engine.Instance.Model.ClientId) || Engine.Instance.Model.PublicId == 0)
                throw new LpNecessaryTaskFailedException("Empty clientId in current model");
            
            // Copies the engine's promo-code flag into the model so the saved snapshot carries it.
            Engine.Instance.Model.DoNotAskUserAboutPromoCodeAnymore = Engine.DoNotAskUserAboutPromoCodeAnymore;
            
            ModelCache.SaveModel();
            
            TorriDor.FormsCache.Save();
        }
    }
}
