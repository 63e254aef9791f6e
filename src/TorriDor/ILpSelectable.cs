/*
 * An item offered for selection, identified by an integer id and shown by its title.
 */
namespace TorriDor
{
    public interface ILpSelectable
    {
        int GetId();
        string GetTitle();
    }
}
