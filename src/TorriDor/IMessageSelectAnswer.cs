/*
 * A message that also returns the chosen selector answer as a string.
 */
namespace TorriDor
{
    public interface IMessageSelectAnswer : IMessage
	{
        string GetSelectorAnswer();
    }
}
