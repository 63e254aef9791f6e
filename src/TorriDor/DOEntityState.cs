/*
 * Active is 0 and therefore the default value; Deleted is 1.
 */
namespace TorriDor
{
    public enum DOEntityState
    {
        Active,
        Deleted
    }
}
