/*
 * Module lifecycle made of Load, Save, Delete and Dispose calls.
 */
namespace TorriDor
{
    public interface IModule
    {
        void Load();

        void Save();

        void Delete();

        void Dispose();
    }
}
