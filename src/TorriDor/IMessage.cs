/*
 * Base for dialog messages built by IFrontend; ReadyToBeShown can be checked before calling Show.
 */
namespace TorriDor
{
    public interface IMessage
	{
        void Show();

        void Dismiss();

        bool ReadyToBeShown();
    }
}
