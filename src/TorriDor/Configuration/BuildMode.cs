/*
 * Two build modes; Test is 0, so it is the default value.
 */
namespace TorriDor.Configuration
{
    public enum BuildMode
    {
        Test,
        Release,
    }
}
