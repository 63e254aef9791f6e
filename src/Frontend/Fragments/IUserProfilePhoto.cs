/*
 * Commands to take a new profile photo or delete the current one.
 */
using Android.OS;
using Android.Runtime;

namespace Frontend.Fragments
{
    public interface IUserProfilePhoto
    {
        void TakePhoto();

        void DeletePhoto();
    }
}
