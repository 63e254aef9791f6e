/*
 * Lets a main screen item report the MainScreenElementType it is drawn as.
 */
namespace BackendLibrary.UserInterface
{
    public interface IMainScreenElement
    {
        MainScreenElementType GetScreenCardType(ApplicationScreenType type = ApplicationScreenType.Default);
    }
}
