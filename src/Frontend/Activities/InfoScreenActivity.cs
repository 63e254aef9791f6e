using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder.Internal;
using BackendLibrary.Backend.ModelFolder.Questions;
using BackendLibrary.Utils.i18n;

namespace Frontend.Activities
{
	/// <summary>
	/// "About us": the partner's picture and name, its outlets on the map, contacts and social pages, the texts about the partner and the application
	/// </summary>
	[Activity(
		Theme = "@style/SyveTorTheme",
		LaunchMode = LaunchMode.SingleTop,
		ScreenOrientation = ScreenOrientation.Portrait,
		ParentActivity = typeof(MainScreenActivity))]
	[MetaData("android.support.PARENT_ACTIVITY", Value = "frontend.activities.MainScreenActivity")]
	public class InfoScreenActivity : BaseActivity
	{
		private ImageView _headerImage;

		public override ApplicationScreenType ScreenType => ApplicationScreenType.InfoScreen;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.activity_info);
			SupportActionBar.Title = I18N.NAVIGATION_ABOUT_US;
			SupportActionBar.SetDisplayHomeAsUpEnabled(true);

			_headerImage = FindViewById<ImageView>(Resource.Id.header_image);
			FindViewById<TextView>(Resource.Id.application_name_text).Text = LpBackend.Instance.ApplicationName;

			var posOnMapCard = LpBackend.Instance.PosOnMapCard;
			var findOnMap = FindViewById(Resource.Id.find_on_map_container);
			findOnMap.Visibility = posOnMapCard != null ? ViewStates.Visible : ViewStates.Gone;
			FindViewById<TextView>(Resource.Id.button_find_on_map).Text = I18N.MAP;
			// The card is captured when the screen is created, so a later change on the backend
			// does not reach this handler.
			findOnMap.Click += delegate { LpBackend.Instance.Frontend.ShowPosOnMapCardScreen(posOnMapCard); };

			FillContacts();

			LoadTextToDetailsView(LpBackend.Instance.TextAboutPartner, "", FindViewById<WebView>(Resource.Id.about_partner_web_view));
			FindViewById<TextView>(Resource.Id.about_application_header).Text = I18N.INFO_SCREEN_ABOUT_APP;
			var aboutApplication = LpBackend.Instance.TextAboutApp + "<br/><br/>" + I18N.INFO_SCREEN_VERSION + " " + LpBackend.Instance.PlatformConfiguration.ApplicationVersion + "<br/>" +
			                       I18N.INFO_SCREEN_YOUR_ID + " " + LpBackend.Instance.PublicId + "<br/>" +
			                       I18N.INFO_SCREEN_COPYRIGHT;
			LoadTextToDetailsView(aboutApplication, "", FindViewById<WebView>(Resource.Id.about_application_web_view));

			LoadPartnerImage();
		}

		private void FillContacts()
		{
			var contactsContainer = FindViewById<LinearLayout>(Resource.Id.contacts_container);
			var socialButtonsPanel = FindViewById<LinearLayout>(Resource.Id.social_buttons_panel);

			var phone = LpBackend.Instance.PartnerPhone;
			// A row is added only when there is a number to dial. The label shows PhoneToShow,
			// while the call uses PhoneToCall.
			if (phone != null && !string.IsNullOrEmpty(phone.PhoneToCall))
				AddContactRow(contactsContainer, I18N.PHONE + ": " + phone.PhoneToShow, () => LpBackend.Instance.Frontend.MakeCall(phone.PhoneToCall));

			var site = LpBackend.Instance.PartnerSite;
			if (site != null && !string.IsNullOrEmpty(site.Url))
				AddContactRow(contactsContainer, site.Text, () => LpBackend.Instance.OpenUrl(site.Url, true));

			foreach (var contact in LpBackend.Instance.PartnerContacts)
			{
				var link = contact.Link;
				switch (contact.Type)
				{
					case ContactType.Email:
						AddContactRow(contactsContainer, contact.Text ?? link,
							() => StartActivity(new Intent(Intent.ActionSendto, Android.Net.Uri.Parse("mailto:" + link))));
						break;
					case ContactType.Default:
						AddContactRow(contactsContainer, contact.Text ?? link, () => LpBackend.Instance.OpenUrl(link, true));
						break;
					default:
						// The row is labelled with the contact's text or, when that is null, with
						// the enum name of its type.
						AddContactRow(socialButtonsPanel, contact.Text ?? contact.Type.ToString(), () => LpBackend.Instance.OpenUrl(link, true));
						break;
				}
			}
			// Checked after every contact is placed, so the panel is hidden when no contact
			// reached the default branch.
			socialButtonsPanel.Visibility = socialButtonsPanel.ChildCount > 0 ? ViewStates.Visible : ViewStates.Gone;
		}

		private void AddContactRow(LinearLayout container, string text, System.Action onClick)
		{
			var row = new TextView(this) { Text = text };
			row.Click += delegate { onClick(); };
			container.AddView(row);
		}

		protected override void OnContentUpdated(Bundle param = null)
		{
			base.OnContentUpdated(param);
			LoadPartnerImage();
		}

		private void LoadPartnerImage()
		{
			var partnerImage = LpBackend.Instance.PartnerImage;
			// Hidden while the backend has no image. OnContentUpdated runs this again, so an image
			// that arrives later becomes visible.
			_headerImage.Visibility = partnerImage == null ? ViewStates.Gone : ViewStates.Visible;
			if (partnerImage != null)
				LoadLPImage(_headerImage, partnerImage);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			if (item.ItemId == Android.Resource.Id.Home)
			{
				Finish();
				return true;
			}
			return base.OnOptionsItemSelected(item);
		}
	}
}
