/*
 * Keeps a visible child pinned to the bottom edge of its CoordinatorLayout, and pads the view with
 * id sheetBottom by the child's height so its content does not sit behind the child. For example,
 * with a parent bottom of 1920 and a child height of 150, the child is placed at Y 1770 and the
 * sheet gets 150 px of bottom padding.
 */
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Views;

namespace Frontend.Utils.Behaviors
{
	public class BottomFixedBehavior : CoordinatorLayout.Behavior
	{
		public override bool LayoutDependsOn(CoordinatorLayout parent, Java.Lang.Object child, View dependency)
		{
			// A hidden child declares no dependency, so it is not repositioned.
			return child is View && (child as View).Visibility == ViewStates.Visible && dependency.Id == Resource.Id.sheetBottom;
		}

		public override bool OnDependentViewChanged(CoordinatorLayout parent, Java.Lang.Object child, View dependency)
		{
			if (ViewCompat.IsLaidOut(parent))
			{
				var fixedBottomView = child as View;

				// On versions before ICS the top margin is used instead of SetY.
				if (Build.VERSION.SdkInt < BuildVersionCodes.IceCreamSandwich) 
					(fixedBottomView.LayoutParameters as ViewGroup.MarginLayoutParams).TopMargin = parent.Bottom - fixedBottomView.Height;
				else
					fixedBottomView.SetY(parent.Bottom - fixedBottomView.Height);

				dependency.SetPadding(dependency.PaddingLeft, dependency.PaddingTop, dependency.PaddingRight, fixedBottomView.Height);
			}
			return false;
		}
	}
}
