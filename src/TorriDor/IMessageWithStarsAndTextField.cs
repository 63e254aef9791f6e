/*
 * A feedback message that adds a star rating and an outlet id to the text answer.
 */
namespace TorriDor
{
    public interface IMessageWithStarsAndTextField : IMessageWithTextField
    {
        int GetRatingNumber();

        int GetSelectedOutletId();
    }
}
