/*
 * Lets an object report which ApplicationScreenType it represents.
 */
using BackendLibrary;
using BackendLibrary.Backend.BlackboxFolder;
using Frontend.Activities;

namespace Frontend.Utils.Screencontroller
{
    public interface IScreenType
    {
        ApplicationScreenType ScreenType { get; }
    }
}
