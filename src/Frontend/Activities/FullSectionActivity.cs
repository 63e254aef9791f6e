/*
 * Lists all cards of one main-screen section in a two-column grid, set up the same way as the main
 * screen. The section id comes from the SECTION_ID extra. A private MainScreenAdapter subclass
 * loads only that section's cards from the backend. The list reloads on start and on each content
 * update, and Home closes the screen.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using BackendLibrary;
using BackendLibrary.UserInterface;
using Modules.DigitalOrdering;
using Frontend.Helpers;

namespace Frontend.Activities
{
	/// <summary>
	/// All cards of one section of the main screen (opened by its "more" button)
	/// </summary>
	[Activity(
		Theme = "@style/SyveTorTheme",
		ScreenOrientation = ScreenOrientation.Portrait,
		ParentActivity = typeof(MainScreenActivity))]
	[MetaData("android.support.PARENT_ACTIVITY", Value = "frontend.activities.MainScreenActivity")]
	public class FullSectionActivity : BaseActivity
	{
		public const string SectionIdKey = "SECTION_ID";

		private FullSectionAdapter _adapter;

		public override ApplicationScreenType ScreenType => ApplicationScreenType.FullSectionScreen;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.activity_full_section);
			SupportActionBar.SetDisplayHomeAsUpEnabled(true);
			ShowPointsAction = true;

			// The id is -1 when the extra is missing. If the backend finds no section for the id,
			// the title is left null.
			var sectionId = Intent.GetIntExtra(SectionIdKey, -1);
			SupportActionBar.Title = LpBackend.Instance.GetSection(sectionId)?.HeaderText;

			var sectionList = FindViewById<RecyclerView>(Resource.Id.full_section_container);
			_adapter = new FullSectionAdapter(this, sectionId) { HasStableIds = true };
			SetDestroyableObj(_adapter);
			sectionList.HasFixedSize = true;

			// The span size lookup asks the adapter how many of the 2 columns each item takes.
			var layoutManager = new MainScreenGridLayoutManager(this, 2);
			layoutManager.SetSpanSizeLookup(new ApplicationCardsSpanSizeLookup(_adapter));
			sectionList.SetLayoutManager(layoutManager);
			sectionList.AddItemDecoration(new ApplicationCardsItemDecorator(this));
			sectionList.SetAdapter(_adapter);
		}

		protected override void OnStart()
		{
			base.OnStart();
			_adapter.Update(-1);
		}

		protected override void OnContentUpdated(Bundle param = null)
		{
			base.OnContentUpdated(param);
			_adapter.Update(-1);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			if (item.ItemId == Android.Resource.Id.Home)
			{
				// Returns true after finishing, so the base handler does not also act on Home.
				Finish();
				return true;
			}
			return base.OnOptionsItemSelected(item);
		}

		/// <summary>Main screen cards, but only the ones of the section</summary>
		private class FullSectionAdapter : MainScreenAdapter
		{
			/// <summary>
			/// Nullable, so that null can mean "constructor body not run yet" rather than a real
			/// section id. Once constructed it always holds the passed id, -1 included.
			/// </summary>
			private readonly int? _sectionId;

			public FullSectionAdapter(AppCompatActivity activity, int sectionId) : base(activity)
			{
				_sectionId = sectionId;
			}

			public override ApplicationScreenType GetScreenType()
			{
				return ApplicationScreenType.FullSectionScreen;
			}

			protected override IList<AdapterItem> GetAdapterItemList()
			{
				// the base constructor asks for the items before the section id is set
				if (_sectionId == null)
					return new List<AdapterItem>();
				return ConvertToAdapterItems(LpBackend.Instance.GetFullSectionScreenCards(_sectionId.Value));
			}
		}
	}
}
