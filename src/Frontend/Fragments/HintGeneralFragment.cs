/*
 * Builds the dialog body for hint messages: a vertical padded container gets a preview view chosen
 * by hint type, then up to three icon-and-text rows, and the hint header becomes the dialog title.
 * Bonus card hints show the user's bonus card image and name. The first-present hint shows the
 * starting present with its price, and other hint types get only the text rows. NewInstance stores
 * only the message id, and PopulateDialogContentWithMessage fills the given builder from the
 * message.
 */
using System;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Util;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.ModelFolder.Cards.LoyaltyCards;
using Frontend.Helpers;
using Frontend.Messages;
using TorriDor;
using Fragment = Android.Support.V4.App.Fragment;
using IMessage = TorriDor.IMessage;

namespace Frontend.Fragments
{
	public class HintGeneralFragment : MessageDialogFragment
	{
		/// <summary>
		/// Type of the hint last populated; set before the switch below.
		/// </summary>
		private HintType _type;

		public static MessageDialogFragment NewInstance(long messageId)
		{
			var fragment = new HintGeneralFragment();
			Bundle args = new Bundle();
			args.PutLong(MessageId, messageId);
			fragment.Arguments = args;
			return fragment;
		}

		public override void PopulateDialogContentWithMessage(AlertDialog.Builder builder, TorriDor.Message message)
		{
			HintMessage hintMessage = message as HintMessage;
			var hint = hintMessage.Hint;
			// Without a hint on the message, nothing is added to the builder.
			if (hint == null)
				return;
			_type = hint.Type;

			ViewGroup view;
			var inflater = Activity.LayoutInflater;
			LinearLayout globalContainer = new LinearLayout(Activity);
			globalContainer.Orientation = Android.Widget.Orientation.Vertical;
			// 16 dp in pixels, e.g. 32 px at density 2, used both as the container padding and as
			// the gap below a preview card.
			int padding = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 16.0f, Resources.DisplayMetrics);
			globalContainer.SetPadding(padding, padding, padding, padding);
			switch (_type)
			{
				case HintType.MainScreenBonusCard:

					// Inflating with the container as parent but not attached gives the view
					// LinearLayout margin parameters, which the casts below depend on.
					view = (ViewGroup)inflater.Inflate(Resource.Layout.BonusCard_Item, globalContainer, false);

					BonusCard bonusCard = LpBackend.Instance.BonusCard;
					// With no bonus card, the inflated view is dropped and only the text rows
					// follow.
					if (bonusCard != null)
					{
						// Image bytes are decoded only when loaded; otherwise the layout's default
						// image stays.
						if (bonusCard.PreviewImage.IsLoaded())
						{
							view.FindViewById<ImageView>(Resource.Id.bonus_card_image).SetImageBitmap(BitmapFactory.DecodeByteArray(bonusCard.PreviewImage.Image, 0, bonusCard.PreviewImage.Image.Length));
						}
						view.FindViewById<TextView>(Resource.Id.bonus_card_name).Text = bonusCard.PreviewText;

						(view.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(0, 0, 0, padding);
						globalContainer.AddView(view);
					}
					break;
				case HintType.MainScreenFirstPresent:
					view = (ViewGroup)inflater.Inflate(Resource.Layout.HintFirstPresent, globalContainer, false);
					Present present = LpBackend.Instance.GetStartPresent();
					if (present != null)
					{
						ImageView imageView = view.FindViewById<ImageView>(Resource.Id.item_image);
						if (present.PreviewImage.IsLoaded())
						{
							imageView.SetImageBitmap(BitmapFactory.DecodeByteArray(present.PreviewImage.Image, 0, present.PreviewImage.Image.Length));
						}
						view.FindViewById<TextView>(Resource.Id.item_name).Text = present.PreviewText;
						// The present preview hides the label, cross, points and bonus views;
						// points reappear only when there is non-blank price text and
						// "hide_points_everywhere" is off.
						view.FindViewById<TextView>(Resource.Id.menu_item_label).Visibility = ViewStates.Gone;
						(view.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(0, 0, 0, padding);
						TextView pointText = view.FindViewById<TextView>(Resource.Id.item_points_text);
						TextView bonus = view.FindViewById<TextView>(Resource.Id.bonus);
						pointText.Visibility = ViewStates.Gone;
						bonus.Visibility = ViewStates.Gone;
						view.FindViewById<TextView>(Resource.Id.item_cross).Visibility = ViewStates.Gone;

						bool isBonus;
						string priceText = present.GetPriceTextToShow(out isBonus);
						if (!string.IsNullOrWhiteSpace(priceText) && !LpBackend.Instance.IsFeatureActive("hide_points_everywhere"))
						{
							pointText.Visibility = ViewStates.Visible;
							pointText.Text = priceText;
							// The bonus marker follows the isBonus flag from GetPriceTextToShow.
							bonus.Visibility = isBonus ? ViewStates.Visible : ViewStates.Gone;
						}

						var dividerColor = new Color(ContextCompat.GetColor(Context, Resource.Color.backgroundAdditional));
						view.FindViewById(Resource.Id.divider_top).SetBackgroundColor(dividerColor);
						globalContainer.AddView(view);
						// Parameters are adjusted after AddView: the fixed height, full width,
						// centering and a bottom margin from notification_large_icon_height
						// replace the padding-based margin set above.
						LinearLayout.LayoutParams layoutParams =
							(LinearLayout.LayoutParams)view.LayoutParameters;
						layoutParams.Height = Resources.GetDimensionPixelSize(Resource.Dimension.hint_present_height);
						layoutParams.Width = LinearLayout.LayoutParams.MatchParent;
						(layoutParams as LinearLayout.LayoutParams).Gravity = GravityFlags.CenterHorizontal;
						layoutParams.BottomMargin = Activity.Resources.GetDimensionPixelSize(
							Resource.Dimension.notification_large_icon_height);
					}
					break;
				case HintType.MainScreenDoNotForgetBonusCard:
					view = (ViewGroup)inflater.Inflate(Resource.Layout.BonusCard_Item, globalContainer, false);

					BonusCard bonusCardDoNotForget = LpBackend.Instance.BonusCard;
					if (bonusCardDoNotForget != null)
					{
						if (bonusCardDoNotForget.PreviewImage.IsLoaded())
						{
							view.FindViewById<ImageView>(Resource.Id.bonus_card_image).SetImageBitmap(BitmapFactory.DecodeByteArray(bonusCardDoNotForget.PreviewImage.Image, 0, bonusCardDoNotForget.PreviewImage.Image.Length));
						}
						view.FindViewById<TextView>(Resource.Id.bonus_card_name).Text = bonusCardDoNotForget.PreviewText;

						(view.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(0, 0, 0, padding);
						globalContainer.AddView(view);

						ViewGroup.MarginLayoutParams layoutParams = (ViewGroup.MarginLayoutParams)view.LayoutParameters;
						// This bonus card preview is fixed at 88 dp tall, and its bottom margin
						// likewise replaces the padding set above.
						layoutParams.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 88.0f, Activity.Resources.DisplayMetrics);
						layoutParams.Width = ViewGroup.MarginLayoutParams.MatchParent;
						layoutParams.BottomMargin = Activity.Resources.GetDimensionPixelSize(Resource.Dimension.notification_large_icon_height);
					}
					break;
			}

			if (hint == null)
				return;

			// The title comes from the hint header for every hint type, whether or not a preview
			// was added.
			builder.SetTitle(hint.Header);

			PopulateHintContent(hint.Text1, globalContainer);
			PopulateHintContent(hint.Text2, globalContainer);
			PopulateHintContent(hint.Text3, globalContainer);

			builder.SetView(globalContainer);
		}

		/// <summary>
		/// Adds one row for a non-null hint text: the text plus an icon character from
		/// Hint.GetHintSymbol drawn in the icon typeface.
		/// </summary>
		private void PopulateHintContent(HintText hintText, ViewGroup container)
		{
			if (hintText == null)
				return;

			var root = (ViewGroup)LayoutInflater.From(Activity).Inflate(Resource.Layout.ActionHint_LayoutRow_NoTitle, null);
			root.FindViewById<TextView>(Resource.Id.action_hint_text).Text = hintText.Value;
			TextView hintIV = root.FindViewById<TextView>(Resource.Id.imageView);

			String hintIconText = Hint.GetHintSymbol(hintText.ImageName);

			// With no symbol for the image name, the icon view becomes Invisible, so it still
			// keeps its space in the row.
			if (hintIconText != null)
			{
				hintIV.Visibility = ViewStates.Visible;
				Typeface iconsTypeface = FontsLoader.LoadTypeface(hintIV.Context, "icon_fonts.ttf");
				hintIV.SetTypeface(iconsTypeface, TypefaceStyle.Normal);
				hintIV.Text = hintIconText;
			}
			else
				hintIV.Visibility = ViewStates.Invisible;

			container.AddView(root);
		}
	}
}
