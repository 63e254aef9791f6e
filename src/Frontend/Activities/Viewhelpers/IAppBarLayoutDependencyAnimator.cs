/*
 * Requires only one member from implementers, a readable and writable integer MaxValue.
 */
using Android.App;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Views;
using BackendLibrary;
using BackendLibrary.UserInterface;
using TorriDor;

namespace Frontend.Activities.Viewhelpers
{
    public interface IAppBarLayoutDependencyAnimator
    {
        int MaxValue { get; set; }
    }
}
