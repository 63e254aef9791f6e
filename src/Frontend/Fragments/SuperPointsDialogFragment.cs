/*
 * Shows a full-screen dialog with the points from a TextWithPointsMessage, as "+N" plus optional
 * text, on a transparent background. The panel animates in, and tapping it plays an exit
 * animation; when that ends, a positive click is reported to the message and the dialog is
 * dismissed. Cancelling the dialog also reports a positive click. ShowFragment adds the fragment
 * to the current BaseActivity with fade animations and clears MessageCenter.IsMessageShowing if
 * that fails.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using TorriDor;
using Android.Content;
using BackendLibrary;
using TorriDor.Utils;
using BackendLibrary.LogFolder;
using BackendLibrary.Backend.ModelFolder.Internal;
using BackendLibrary.Backend.EngineFolder;
using Frontend.Activities;
using Android.Views.Animations;
using Android.Graphics.Drawables;
using Android.Graphics;

using Utils;

namespace Frontend.Fragments
{
	public class SuperPointsDialogFragment : SafeDialogFragment, IMessage
	{
		private int _pointsValue;
		private string _pointsText;
		private TextWithPointsMessage _message;

		public static SuperPointsDialogFragment NewInstance(long messageId)
		{
			var fragment = new SuperPointsDialogFragment();
			Bundle args = new Bundle();
			args.PutLong("MESSAGE_ID", messageId);
			fragment.Arguments = args;
			return fragment;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			try 
			{
				base.OnCreate(savedInstanceState);

				// The direct cast throws if the message is not a TextWithPointsMessage; the catch
				// logs the error and cancels the dialog when one exists.
				_message = (TextWithPointsMessage)LpBackend.Instance.GetMessageById(Arguments.GetLong("MESSAGE_ID"));
				_pointsValue = _message.Points;
				_pointsText = _message.Text;

				SetStyle(StyleNoTitle, Android.Resource.Style.ThemeBlackNoTitleBar);
			} 
			catch (Exception ex) 
			{
				LpLogger.LOG_W("Super error in OnCreate of SuperPointsDialogFragment ", ex);
				if (Dialog != null)
					Dialog.Cancel();
			}
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			try 
			{			
				View rootView = inflater.Inflate(Resource.Layout.super_points_dialog, null);

				// For example, Points 50 gives "+50 ".
				rootView.FindViewById<TextView>(Resource.Id.points_value).Text = "+" + _pointsValue.ToString() + " ";
				TextView pointsTextView = rootView.FindViewById<TextView>(Resource.Id.text_view_below_points);
				if(!string.IsNullOrEmpty(_pointsText))
				{
					pointsTextView.Text = _pointsText;
					pointsTextView.Visibility = ViewStates.Visible;
				}
				else
				{
					// Invisible rather than Gone, so the hidden text still takes up its space.
					pointsTextView.Visibility = ViewStates.Invisible;
				}
			
				var panel = rootView.FindViewById<ViewGroup>(Resource.Id.points_panel);

				var exitAnimation = AnimationUtils.LoadAnimation(Activity, Resource.Animation.points_dialog_panel_exit);
				// The message is told only after the exit animation ends, so the panel finishes
				// animating before dismissal.
				exitAnimation.AnimationEnd += (sender, args) => {
					if (_message != null)
					{
						_message.PositiveButtonClicked(true);
					}
					else
					{
						LpLogger.LOG_E("Cant find message with id " + Arguments.GetLong("MESSAGE_ID"));
					}
					Dismiss();
				};

				panel.Click += (sender, args) => {
					panel.StartAnimation(exitAnimation);
				};

				Dialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));

				var panelAnimation = AnimationUtils.LoadAnimation(Activity, Resource.Animation.points_dialog_panel_intro);
				panel.StartAnimation(panelAnimation);

				return rootView;
			} 
			catch (Exception ex) 
			{
				LpLogger.LOG_E("Super error in OnCreateView of SuperPointsDialogFragment ", ex);
				Dialog.Cancel();
				return null;
			}
		}

		public override void ShowFragment()
		{
			var activity = LpApplication.ScreenController.Context as BaseActivity;
			if (activity != null)
			{
				try 
				{
					Android.Support.V4.App.FragmentTransaction ft = activity.SupportFragmentManager.BeginTransaction();
					ft.SetCustomAnimations(Resource.Animation.anim_fade_in, Resource.Animation.anim_fade_out);
					ft.Add(this, Class.Name);
					// Allowing state loss lets the dialog be added even after the activity has
					// saved its state.
					ft.CommitAllowingStateLoss();
				} 
				catch (Exception e) 
				{
					LpLogger.LOG_E("Cant show " + Class.SimpleName, e);
					// Resets the flag so the message center is not left waiting for a dialog that
					// never appeared.
					Engine.Instance.MessageCenter.IsMessageShowing = false;
				}
			} 
			else 
			{
				LpLogger.LOG_E("Cant show " + Class.SimpleName + " LpFrontend.Context == null");
			}
		}

		/// <summary>
		/// Back or outside-touch cancellation counts as acceptance, as a panel tap does.
		/// </summary>
		public override void OnCancel(IDialogInterface dialog)
		{
			if(_message != null)
				_message.PositiveButtonClicked(true);
			base.OnCancel(dialog);
		}

		public void Show()
		{
			ShowFragment();
		}

		public bool ReadyToBeShown()
		{
			return IsReadyToBeShown();
		}
	}	
}
