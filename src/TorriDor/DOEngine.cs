/*
 * Holds the digital-ordering state as one serializable data contract: processes, menu categories,
 * positions, modifier groups, modifiers, paid orders and the order being built. It also drives the
 * screens around that state. Menu data is refreshed through UpdateMenuTask, and processes through
 * UpdateProcessesTask. After a processes update, each process gets its form attached, and the
 * current order is dropped. Cart changes go through AddCartItem, which checks the zone and the
 * required modifier groups before merging or adding the entry and saving the menu cache.
 * PerformCheckout then copies the process form onto the order and passes the order to the payment
 * module.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using BackendLibrary;
using BackendLibrary.UserInterface;
using BackendLibrary.Utils.i18n;
using TorriDor.Modules.DigitalOrdering;
using TorriDor.Modules.DigitalOrdering.Tasks;
using TorriDor.Utils;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.TasksFolder;
using BackendLibrary.LogFolder;
using BackendLibrary.UtilsFolder;

namespace TorriDor
{
	/// <summary>
	/// The KnownType list lets the DataContract serializer handle the derived position, process and
	/// order types that can appear in the lists and in CurrentOrder.
	/// </summary>
	[Serializable, DataContract, KnownType(typeof(DOPosition)), KnownType(typeof(DOProcess)), KnownType(typeof(DOCartPosition)), KnownType(typeof(DOOrder)), KnownType(typeof(DOMenuPosition)), KnownType(typeof(DOGiftPosition))]
	public class DOEngine
	{
		#region Properties

		public string Title
		{
			// Requires CurrentOrder to be set: delivery orders show the menu title, and any other
			// order shows the name of its current zone read as a DOOutlet.
			get {
				if (CurrentOrder.IsDelivery()) {
					return MenuTitle;
				}

			return (CurrentOrder.CurrentZone as DOOutlet).Name;
			}
		}

	    [DataMember]
        public string MenuTitle { get; set; }

        [DataMember]
        public string ProcessesTitle { get; set; }

        [DataMember]
        public int PresentsCategoryId { get; set; }

        [DataMember]
        public int FavoritesCategoryId { get; set; }

        [DataMember]
        public long ProcessesVersion { get; set; }

	    /// <summary>
	    /// Acts as a floor for MenuVersion, so a saved version still counts when the menu lists are
	    /// empty or hold older items.
	    /// </summary>
	    [DataMember]
		public long SavedVersion { get; set; }

	    [DataMember]
		public List<DOProcess> Processes { get; set; }

	    [DataMember]
		public List<DOCategory> Categories { get; set; }

	    [DataMember]
		public List<DOPosition> MenuPositions { get; set; }

	    [DataMember]
		public List<DOGroupModifier> GroupModifiers { get; set; }

	    [DataMember]
		public List<DOModifier> Modifiers { get; set; }

	    [DataMember]
		public List<DOPaidOrder> Orders { get; set; }

        [DataMember]
        public List<Place> LastDeliveryPlaces { get; set; }

		[DataMember]
		public DOOrder CurrentOrder { get; set; }

		#endregion Properties

		/// <summary>
		/// Every list starts empty and both versions start at zero; CurrentOrder stays null until
		/// an order is assigned.
		/// </summary>
		public DOEngine()
		{
		    LastDeliveryPlaces = new List<Place>();
            Orders = new List<DOPaidOrder>();
			Processes = new List<DOProcess> ();
			Categories = new List<DOCategory> ();
			MenuPositions = new List<DOPosition> ();
			GroupModifiers = new List<DOGroupModifier> ();
			Modifiers = new List<DOModifier> ();
			SavedVersion = 0;
			ProcessesVersion = 0;
		}

		/// <summary>
		/// Clears only the menu lists and SavedVersion, so MenuVersion drops to 0; Processes,
		/// Orders, LastDeliveryPlaces, CurrentOrder and ProcessesVersion are kept.
		/// </summary>
		public void ResetVersion()
		{
			Categories = new List<DOCategory> ();
			MenuPositions = new List<DOPosition> ();
			GroupModifiers = new List<DOGroupModifier> ();
			Modifiers = new List<DOModifier> ();
			SavedVersion = 0;
		}

		/// <summary>
		/// Highest Version across categories, positions, group modifiers and modifiers, but never
		/// below SavedVersion. Example: category max 5, position max 9, other lists empty and
		/// SavedVersion 7 gives 9.
		/// </summary>
		public long MenuVersion
		{
			get
			{
				// The Count checks are needed because Enumerable.Max throws on an empty sequence;
				// an empty list counts as version 0.
				var categoriesVersion = Categories.Count > 0 ? Categories.Max(item => item.Version) : 0;
				var positionsVersion = MenuPositions.Count > 0 ? MenuPositions.Max(item => item.Version) : 0;
				var groupModifierVersion = GroupModifiers.Count > 0 ? GroupModifiers.Max(item => item.Version) : 0;
				var modifierVersion = Modifiers.Count > 0 ? Modifiers.Max(item => item.Version) : 0;
				return Math.Max (Math.Max (Math.Max (Math.Max (categoriesVersion, positionsVersion), groupModifierVersion), modifierVersion), SavedVersion);
			}
		}

		/// <summary>
		/// Sorts the stored list in place on every read and returns that same instance, so
		/// Processes itself ends up in descending priority order.
		/// </summary>
		public List<DOProcess> SortedProcesses {
			get {
				Processes.Sort(PriorityComparatorProcesses);
				return Processes;
			}
		}

		#region User interface

	    public List<DOCartPosition> GetCartItemsList()
	    {
	        // When there is no order, a new empty list is returned instead of null.
	        return CurrentOrder != null ? CurrentOrder.GetCartItemsList() : new List<DOCartPosition>();
	    }

	    /// <summary>
	    /// Needs a non-null CurrentOrder. It collects the cart images that are not yet loaded,
	    /// shows the cart screen first, and then queues those images at high priority.
	    /// </summary>
	    public void ShowDOCartScreen()
		{
			var cartImages = new List<LPImage>();
			foreach (var p in CurrentOrder.GetCartItemsList())
			{
				if (!p.Image.IsLoaded())
				{
					cartImages.Add(p.Image);
				}
			}
			LpBackend.Instance.Frontend.ShowDOCartScreen();
			Engine.ScheduleHighPriorityLoadLpImages(cartImages);
		}

		/// <summary>
		/// A categoryId of -1 means the root level, which is every visible category whose
		/// ParentCategoryId is -1 or less. Any other value returns the visible children of that
		/// category. Categories are sorted in place by priority first, so results come out in
		/// priority order.
		/// </summary>
		public List<IMainScreenElement> GetCategoriesViews(int categoryId = -1) 
		{
			var ret = new List<IMainScreenElement>();
			Categories.Sort(PriorityComparatorCategories);

			if (categoryId > -1) 
			{
				foreach (var category in Categories.Where(arg => arg.ParentCategoryId == categoryId))
				{
					if (IsVisibleCategory (category))
						ret.Add (category);
				}
				return ret;
			}

			foreach (var category in Categories)
			{
				if (category.ParentCategoryId <= -1 && IsVisibleCategory (category))
					ret.Add (category);
			}

			// If the root holds exactly one visible category and it is a parent category, its
			// children are returned instead. Example: root holds only category 3, so the visible
			// children of 3 are shown. The recursive call takes the child branch, so only one
			// level is skipped.
			if (ret.Count == 1 && ret[0] is DOCategory && ((DOCategory)ret[0]).IsParentCategory ()) {
				return GetCategoriesViews (((DOCategory)ret [0]).Id);
			}

			return ret;
		}

		#endregion

		/// <summary>
		/// Computes the bounding box of every district point of the process through the ref
		/// arguments. The box starts inverted, so with no points the minimums stay at MaxValue and
		/// the maximums at MinValue. Districts with null Points are skipped, and an exception ends
		/// the scan with the bounds found so far.
		/// </summary>
		public void GetCenterCoordinate(DOProcess process, ref double minlatitude, ref double minlongitude, ref double maxlatitude, ref double maxlongitude) {
			minlatitude = double.MaxValue;
			minlongitude = double.MaxValue;
			maxlatitude = double.MinValue;
			maxlongitude = double.MinValue;

			try {
				foreach (var district in process.Districts.Select(arg => arg.Points)) {
					if (null == district)
						continue;
					foreach (DOPolygonePoint point in district) {
						if (minlatitude > point.Latitude)
							minlatitude = point.Latitude;
						if (minlongitude > point.Longitude)
							minlongitude = point.Longitude;

						if (maxlatitude < point.Latitude)
							maxlatitude = point.Latitude;
						if (maxlongitude < point.Longitude)
							maxlongitude = point.Longitude;
					}
				}
			} catch {
			}
		}

		/// <summary>
		/// Only clears CurrentOrder; the paid Orders list is left as it is.
		/// </summary>
		public void DeleteAllCreatedOrders()
		{
			CurrentOrder = null;
		}

        public async System.Threading.Tasks.Task UpdateAndShowMenu()
        {
            LpBackend.Instance.Frontend.ShowLoadingIndicator(I18N.LOADING, ApplicationScreenType.Default);
            var result = await new UpdateMenuTask().Execute();
            // On failure the indicator is hidden and a message shown, and the cart and screen are
            // left unchanged.
            if (!result)
            {
                LpBackend.Instance.Frontend.HideLoadingIndicator();
                MessagesConstructor.CreateOkMessage(I18N.SORRY_FUNCTION_UNVAILABLE);
                return;
            }
            if (CurrentOrder != null && CurrentOrder.Entities.Count > 0)
            {
                // Iterates a copy so that removing from Entities does not break the enumeration. A
                // gift entry is dropped when its linked present is no longer among the shown
                // cards. An exception for one entry is ignored, and that entry is kept.
                foreach (var position in new List<DOCartPosition>(CurrentOrder.Entities).Where(arg => arg.Position is DOGiftPosition))
                {
                    try
                    {
                        var present = position.Position as DOGiftPosition;
                        var card = Engine.Instance.Model.ShownCards.FirstOrDefault(arg => arg.Id == present.LinkedPresent.Id);
                        if (card == null)
                        {
                            CurrentOrder.Entities.Remove(position);
                        }
                    }
                    catch (Exception e)
                    {
                    }
                }
            }
            LpBackend.Instance.Frontend.HideLoadingIndicator();
            // The main screen opens at the root level (-1), and then category images not yet
            // loaded are queued in priority order.
            LpBackend.Instance.Frontend.ShowDOMainScreen(-1);
            Categories.Sort(PriorityComparatorCategories);
            Engine.ScheduleHighPriorityLoadLpImages(
                Categories.Where(mp => (mp.Image != null) && !mp.Image.IsLoaded()).Select(mp => mp.Image).ToList());
        }

		/// <summary>
		/// Returns false after showing a message if either the processes update or a form fetch
		/// fails. Otherwise it returns true once every process with a form id has its form.
		/// </summary>
		public async System.Threading.Tasks.Task<bool> UpdateProcessesAndFormsIfNeeded() 
		{
			try 
			{
				var wasUpdate = false;
                if (Engine.Instance.Model.NeedToUpdateProcesses)
				{
					wasUpdate = true;
					LpBackend.Instance.Frontend.ShowLoadingIndicator(I18N.LOADING, ApplicationScreenType.Default);
					var result = await new UpdateProcessesTask().Execute();
					if (!result)
					{
						LpBackend.Instance.Frontend.HideLoadingIndicator();
						MessagesConstructor.CreateOkMessage(I18N.SORRY_FUNCTION_UNVAILABLE);
						return false;
					}
					// The flag is cleared only after a successful update, so a failed update is
					// retried on the next call.
					Engine.Instance.Model.NeedToUpdateProcesses = false;
				}

				foreach (DOProcess doProcess in Processes)
				{
					// A FormId of 0 means the process has no form. Other forms come from the model
					// first and are fetched with GetFormTask only when missing. The loading
					// indicator is shown here only if the processes update has not already shown
					// it.
					if (0 != doProcess.FormId)
					{
						var form = LpBackend.Instance.GetFormFromModel(doProcess.FormId,doProcess.FormVersion);
						if (form == null)
						{
							if (!wasUpdate)
							{
								LpBackend.Instance.Frontend.ShowLoadingIndicator(I18N.LOADING, ApplicationScreenType.Default);
							}
							form = await new GetFormTask(doProcess.FormId, doProcess.FormVersion).GetForm();
						}
						doProcess.Form = form;
					}
				}

				// Hidden unconditionally, including when nothing was loaded.
				LpBackend.Instance.Frontend.HideLoadingIndicator();
				if (wasUpdate)
				{
					// The processes were replaced, so the current order, which references a
					// process, is discarded.
					DeleteAllCreatedOrders();
				}
			}
			catch (Exception e)
			{
				LpLogger.LOG_W(@"Cannot update processes or form", e);
				LpBackend.Instance.Frontend.HideLoadingIndicator();
				MessagesConstructor.CreateOkMessage(I18N.SORRY_FUNCTION_UNVAILABLE);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Deleted categories are hidden. Presents and favorites categories are shown when they
		/// have position views, and otherwise fall through to the normal checks. A category is also
		/// visible if it has an active menu position or if any category names it as parent,
		/// whatever that child's state.
		/// </summary>
		private bool IsVisibleCategory(DOCategory category)
		{
			if (category.State == DOEntityState.Deleted)
				return false;
		    if ((category.Id == PresentsCategoryId || category.Id == FavoritesCategoryId) &&
                category.GetPositionsViews().Count > 0)
		    {
                return true;
		    }
            if (MenuPositions.Any(arg => arg.CategoryId == category.Id && arg.State == DOEntityState.Active))
            {
                return true;
            }
            if (Categories.Any(arg => arg.ParentCategoryId == category.Id))
            {
                return true;
            }
			return false;
		}

		/// <summary>
		/// Sorts by descending priority. Example: priorities 5 and 2 give -1, so 5 comes first;
		/// equal priorities give 0.
		/// </summary>
		private static int PriorityComparatorProcesses(DOProcess first, DOProcess second)
		{
			if (first.Priority != second.Priority)
				if (first.Priority > second.Priority)
					return -1;
				else
					return 1;
			else
				return 0;
		}

		public static int PriorityComparatorCategories(DOCategory first, DOCategory second)
		{
			if (first.Priority != second.Priority)
				if (first.Priority > second.Priority)
					return -1;
				else
					return 1;
			else
				return 0;
		}

        public DOPosition GetMenuPosition(Int32 id)
        {
            // Returns null when no position has this id.
            return MenuPositions.FirstOrDefault(mi => mi.Id == id);
        }

        public bool AddCartItem(DOCartPosition item)
        {
            DOGroupModifier tmp;
            // Used when the caller does not need the group that blocked the add.
            return AddCartItem(item, out tmp);
        }

	    public bool AddCartItem(DOCartPosition item, out DOGroupModifier groupModifierToShow)
	    {
	        groupModifierToShow = null;
            // The zone check reads the shared engine's order, while the rest of the method adds to
            // this instance's CurrentOrder.
            var order = LpBackend.Instance.DOEngine.CurrentOrder;
            if (!order.CurrentZone.IsOrderingAvailable())
            {
                LpBackend.Instance.Frontend.ShowPopup(I18N.WE_CANNOT_PROCESS_YOUR_ORDER(order.CurrentZone));
				return false;
			}
			
	        var position = item.Position;
	        foreach (var modifier in position.GroupModifiers)
	        {
	            if (modifier.Required)
	            {
                    // A required group fails when it has no selection entry or fewer selections
                    // than MinModifiersCount. Example: minimum 2 with one selected shows the popup
                    // and returns the group through the out parameter so the caller can open it.
                    if (!item.Modifiers.ContainsKey(modifier.Id) || (item.Modifiers.ContainsKey(modifier.Id) && item.Modifiers[modifier.Id].Count < modifier.MinModifiersCount))
	                {
                        groupModifierToShow = modifier;
                        LpBackend.Instance.Frontend.ShowPopup(I18N.ORDERING_MIN_OPTIONS(modifier.MinModifiersCount, modifier.Title));
                        return false;
	                }
	            }
	        }

	        // A failed TryAdd ends the add here without a popup.
	        if (!item.TryAdd()) 
				return false;

		    var tmpItem = CurrentOrder.Entities.FirstOrDefault(arg => arg.Id == item.Id);
            // Counts are merged into an existing entry with the same Id only for positions without
            // modifier groups. Example: existing count 2 plus 1 gives 3. Positions with groups
            // always get a new cart entry.
            if (tmpItem != null && position.GroupModifiers.Count <= 0)
            {
                tmpItem.Count += item.Count;
            }
			else
			{
				CurrentOrder.AddCartEntity(item);
			}

            // The menu cache is saved after each successful add.
            DOCache.SaveMenu ();
	        return true;
	    }

        internal void RemoveCartItem(DOCartPosition item, Action removeFromView, Action revert)
        {
            // On confirmation the entity is removed and removeFromView is called, so
            // removeFromView must not be null. On cancel, revert runs only if one was given.
            MessagesConstructor.CreateOkCancelMessage(I18N.DELETE_POSITION_FROM_CART(item), () =>
            {
                CurrentOrder.RemoveCartEntity(item);
                removeFromView();
            },
       () => 
			{
				if (revert != null) 
				{
					revert();
				}
			});
        }

        public async System.Threading.Tasks.Task<Boolean> PerformCheckout()
        {
            // The order takes its form from its process, so UpdateProcessesAndFormsIfNeeded must
            // have attached the form before this runs.
            CurrentOrder.Form = CurrentOrder.Process.Form;
            CurrentOrder.ResetAsapTime();
			// A cart whose single entry comes with DiscountInCart true is refused with a popup.
			if (CurrentOrder.Entities.Count == 1 && CurrentOrder.DiscountInCart()) {
				LpBackend.Instance.Frontend.ShowPopup (I18N.SORRY_FUNCTION_UNVAILABLE);
				return false;
			}

            return await PaymentModule.Instance.OnClickedCheckoutButton(CurrentOrder);
        }
	}
}
