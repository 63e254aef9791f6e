/*
 * Restores the cached UI texts for the version stored in the model. A zero version fails this
 * necessary task. A version with no cached texts is ignored silently. A cache hit becomes the
 * active text source, and older cached texts are deleted.
 */
namespace BackendLibrary.Backend.TasksFolder {
    using BackendLibrary.Backend.EngineFolder;
    using BackendLibrary.Backend.Exceptions;
    using BackendLibrary.CacheFolder;
    using BackendLibrary.TextsFolder;
    using BackendLibrary.Utils.i18n;

    public class LoadI18NTask : Task {
        public LoadI18NTask() : base("LoadI18NTask", true) {
        }

        public override void ExecuteTask() {
            var textsVersion = Engine.Instance.Model.TextsVersion;

            if (textsVersion == 0) {
                throw new LpNecessaryTaskFailedException("Model hasn't texts version");
            }
            ServerTexts texts;
            texts = TextsCache.LoadTexts(textsVersion);

            if (texts != null) {
                I18N.SetTextSource(texts);
                // Old versions are removed only after a successful load, so a cache miss never
                // deletes anything.
                TextsCache.DeleteOldTexts(textsVersion);
            }            
        }
    }
}
