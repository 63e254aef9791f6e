/*
 * A single callback for when the user finishes a fragment.
 */
namespace Utils
{
    public interface IFragmentDestroyListener
    {
        void FramgentFinishedByUser();
    }
}
