/*
 * A message whose implementers also return the text typed into its field.
 */
namespace TorriDor
{
    public interface IMessageWithTextField : IMessage
	{
        string GetTextFieldAnswer();
	}
}
