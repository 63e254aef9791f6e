/*
 * Gives access to a view's DoCollapsable object through a read-only property.
 */
using Frontend.Customviews.SmoothAppBarLayout;

namespace Frontend.Customviews
{
    public interface ICollapsableView
    {
        DoCollapsable DoCollapsable { get; }
    }
}
