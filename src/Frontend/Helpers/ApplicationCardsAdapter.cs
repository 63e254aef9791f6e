/*
 * Turns a list of main-screen elements into RecyclerView rows. ConvertToAdapterItems asks each
 * element for its card type on the screen named by GetScreenType and pairs the element with a
 * layout id, which also serves as its view type. OnCreateViewHolder inflates that layout and sizes
 * it from widths the constructor computes once from the screen width. ProceedWithItem sends
 * binding to one virtual hook per layout, which concrete screens override. GetItemId derives a row
 * id from the layout and the bound object's id, and the Populate helpers fill shared card views,
 * resetting anything they may hide because holders are reused across rows.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V7.Widget;
using Android.Util;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.LogFolder;
using BackendLibrary.UserInterface;
using BackendLibrary.Utils.i18n;
using Frontend.Activities;
using Frontend.Utils.Androidextensions;
using Java.Interop;
using TorriDor;
using Org.W3c.Dom;
using Utils.Customdrawables;

namespace Frontend.Helpers
{
	/// <summary>
	/// Base for screen-specific card lists: subclasses name their screen through GetScreenType and
	/// fill rows by overriding the ProceedWith hooks. Adding a card kind means touching
	/// CardLayouts, GetItemId, OnCreateViewHolder when it needs sizing, ConvertToAdapterItems,
	/// GetViewIdByMainScreenElementType and ProceedWithItem together, because each keeps its own
	/// copy of the mapping.
	/// </summary>
	public abstract class ApplicationCardsAdapter : UniversalRecyclerAdapter2<IMainScreenElement>
	{
		/// <summary>
		/// Full usable row width in pixels: the screen width minus one 8dp gap on each side.
		/// Special cards take a third of it as their height.
		/// </summary>
		protected int SectionWideRowWidth;
		/// <summary>
		/// Height in pixels given to simple, wide and digital ordering category cards. Delivery
		/// image and digital ordering item cards add 32dp and 24dp to it.
		/// </summary>
		protected int SectionHeight;
		/// <summary>
		/// Width in pixels of one card in a two-column row: the wide row minus the middle gap,
		/// halved.
		/// </summary>
		protected int SectionRowWidth;

		/// <summary>
		/// Half of SectionRowWidth. It is set here and left for subclasses to use.
		/// </summary>
		protected int CardImageHeight;

		// Each card type is inflated from the layout of the same id; card sizes follow the screen width (2 columns, 8dp gaps)
		protected ApplicationCardsAdapter(object elementsPackId) : base(CardLayouts(), elementsPackId)
		{
			// Worked example: a 1080px screen at density 3 gives gap 24, wide row 1080 - 48 =
			// 1032, row width (1032 - 24) / 2 = 504 (integer division), image height 252 and
			// section height 504. The values are fixed when the adapter is built and are not
			// updated if the width changes later.
			var displayMetrics = Android.App.Application.Context.Resources.DisplayMetrics;
			var gap = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 8, displayMetrics);
			SectionWideRowWidth = LpBackend.Instance.PlatformConfiguration.GetScreenWidthPx() - 2 * gap;
			SectionRowWidth = (SectionWideRowWidth - gap) / 2;
			CardImageHeight = SectionRowWidth / 2;
			SectionHeight = SectionRowWidth;
		}

		/// <summary>
		/// Builds an identity map in which every key equals its value. A view type and its layout
		/// resource id are therefore the same number, which is why every switch in this class
		/// compares view types directly against Resource.Layout ids. A layout left out of this
		/// array has no entry for OnCreateViewHolder to inflate.
		/// </summary>
		private static Dictionary<int, int> CardLayouts()
		{
			var layouts = new Dictionary<int, int>();
			foreach (var layout in new[] {
				Resource.Layout.elementLayoutImage, Resource.Layout.elementLayoutFeedback, Resource.Layout.elementLayoutSpecialCard,
				Resource.Layout.elementLayoutSectionHeader, Resource.Layout.elementLayoutWideCard, Resource.Layout.elementLayoutSimpleCard,
				Resource.Layout.elementLayoutChildSection, Resource.Layout.elementLayoutChildSectionWide, Resource.Layout.elementLayoutText,
				Resource.Layout.layoutCardMessage, Resource.Layout.elementLayoutDeliveryImageCard, Resource.Layout.elementLayoutDeliveryTextCard,
				Resource.Layout.elementLayoutButtonText, Resource.Layout.elementLayoutDigitalOrderingCard, Resource.Layout.elementLayoutDigitalOrderingItemCard,
				Resource.Layout.elementLayoutDigitalOrderingStatusCard, Resource.Layout.elementLayoutDigitalOrderingCategoryDescription,
				Resource.Layout.elementLayoutBigSlideshow, Resource.Layout.elementLayoutSmallSlideshow })
			{
				layouts[layout] = layout;
			}
			return layouts;
		}

		/// <summary>
		/// Tells each element which screen it is shown on. ConvertToAdapterItems passes this to
		/// GetScreenCardType, so the same element can render as a different card kind on another
		/// screen.
		/// </summary>
		public abstract ApplicationScreenType GetScreenType();

		/// <summary>
		/// The row id is the layout's offset code plus the bound object's Id times 100. For
		/// example, a wide card with Id 7 gives 5 + 700 = 705, so the same Id under different
		/// layouts yields different ids. Layouts with no object id return a fixed small number.
		/// Section headers built from a Menu use the hash of the header instead.
		/// </summary>
		public override long GetItemId(int position)
		{
			try
			{
				// If DataItem is not of the type a case expects, the `as` cast yields null and
				// reading Id throws NullReferenceException. That exception derives from
				// SystemException, so it is caught below and the method returns -1.
				var item = _items[position];
				switch (item.ItemType)
				{
					case Resource.Layout.elementLayoutImage:
						return 1;
					case Resource.Layout.elementLayoutFeedback:
						return 2;
					case Resource.Layout.elementLayoutSpecialCard:
						return 3 + (item.DataItem as AbstractCard).Id * 100;
					case Resource.Layout.elementLayoutSectionHeader:
						{
							// Menu is checked first. An AbstractSection under this layout uses
							// offset 4. Any other data type breaks out of the switch and ends in
							// the warning and -1.
							if (item.DataItem is Menu) return (item.DataItem as Menu).Header.GetHashCode();
							if (item.DataItem is AbstractSection) return 4 + (item.DataItem as AbstractSection).Id * 100;
							break;
						}
					case Resource.Layout.elementLayoutWideCard:
						return 5 + (item.DataItem as AbstractCard).Id * 100;
					case Resource.Layout.elementLayoutSimpleCard:
					{
						// Simple cards can carry three data types, and the order of these checks
						// decides which formula applies. Cards and sections share offset 6. A type
						// matching none of the three falls through to -1.
						if (item.DataItem is AbstractCard) return 6 + (item.DataItem as AbstractCard).Id * 100;
						if (item.DataItem is AbstractSection) return 6 + (item.DataItem as AbstractSection).Id * 100;
						if (item.DataItem is DOGiftPosition) return 18 + (item.DataItem as DOGiftPosition).Id * 100;
						break;
					}
					case Resource.Layout.elementLayoutChildSection:
						return 7 + (item.DataItem as AbstractSection).Id * 100;
					case Resource.Layout.elementLayoutText:
						return 8;
					case Resource.Layout.layoutCardMessage:
						return 9 + (item.DataItem as Bill).Id * 100;
					case Resource.Layout.elementLayoutDeliveryImageCard:
						return 10 + (item.DataItem as AbstractCard).Id * 100;
					case Resource.Layout.elementLayoutChildSectionWide:
						return 11 + (item.DataItem as AbstractSection).Id * 100;
					case Resource.Layout.elementLayoutDeliveryTextCard:
						return 12 + (item.DataItem as AbstractCard).Id * 100;
					case Resource.Layout.elementLayoutButtonText:
						return 13;
					case Resource.Layout.elementLayoutDigitalOrderingItemCard:
						return 14 + (item.DataItem as DOMenuPosition).Id * 100;
					case Resource.Layout.elementLayoutDigitalOrderingCard:
						return 15 + (item.DataItem as DOCategory).Id * 100;
					case Resource.Layout.elementLayoutDigitalOrderingStatusCard:
						// This case multiplies the order's OrderId, not an Id property.
						return 16 + (item.DataItem as DOPaidOrder).OrderId * 100;
					case Resource.Layout.elementLayoutDigitalOrderingCategoryDescription:
						return 17;
					case Resource.Layout.elementLayoutBigSlideshow:
						// Slideshow elements are keyed by the Id of the section they wrap.
						return 18 + (item.DataItem as SectionBigSlideshowElement).Section.Id * 100;
					case Resource.Layout.elementLayoutSmallSlideshow:
						return 19 + (item.DataItem as SectionSmallSlideshowElement).Section.Id * 100;
				}
			}
			catch (SystemException sysEx)
			{
				// The exception is logged with the position, and execution then falls through to
				// the generic warning, so both messages appear before -1 is returned.
				LpLogger.LOG_W("GetItemId position: " + position, sysEx);
			}
			// Reached when the layout matches no case or a case breaks out. -1 is the fallback id
			// for every unknown or failed row.
			LpLogger.LOG_W("Unknown ItemType for position: " + position);
			return -1;
		}

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			Android.Util.Log.Debug("[SZ]", "ApplicationCardsAdapter OnCreateViewHolder " + viewType);
			// viewType is a layout id, because CardLayouts maps each id to itself. The view is
			// inflated without attaching it (attachToRoot false), leaving attachment to
			// RecyclerView.
			var vh = new AdapterViewHolder(LayoutInflater.From(parent.Context).Inflate(ItemViewTypes[viewType], parent, false));

			switch (viewType)
			{
				// The banner spans the full screen width at a quarter of its height, for example
				// 1080 x 270 on a 1080px screen.
				case Resource.Layout.elementLayoutImage:
					{
						var view = vh.FindViewById<ImageView>(Resource.Id.ImageView);
						var screenWidth = LpBackend.Instance.PlatformConfiguration.GetScreenWidthPx();
						view.LayoutParameters.Height = (int)(screenWidth / 4.0);
						view.LayoutParameters.Width = screenWidth;
						break;
					}
				// For example, with a 1032px wide row the special card row is 344px high.
				case Resource.Layout.elementLayoutSpecialCard:
					{
						var view = vh.FindViewById<ViewGroup>(Resource.Id.row);
						view.LayoutParameters.Height = SectionWideRowWidth / 3;
						break;
					}
				case Resource.Layout.elementLayoutChildSection:
					{
						vh.FindViewById<ImageView>(Resource.Id.section_image);
						vh.FindViewById<TextView>(Resource.Id.section_text);
						break;
					}
				case Resource.Layout.elementLayoutChildSectionWide:
					{
						vh.FindViewById<ImageView>(Resource.Id.section_image);
						vh.FindViewById<TextView>(Resource.Id.section_text);
						break;
					}
				case Resource.Layout.elementLayoutDeliveryTextCard:
					{
						vh.FindViewById<AppCompatCheckBox>(Resource.Id.checkBox);
						vh.FindViewById<TextView>(Resource.Id.section_text);
						vh.FindViewById<TextView>(Resource.Id.section_subtext);
						break;
					}
				// Both simple and wide cards get the square SectionHeight, while their width is
				// left to the inflated layout.
				case Resource.Layout.elementLayoutSimpleCard:
				case Resource.Layout.elementLayoutWideCard:
					{
						var view = vh.FindViewById<View>(Resource.Id.rl);
						view.LayoutParameters.Height = this.SectionHeight;
						vh.FindViewById<TextView>(Resource.Id.section_text);
						vh.FindViewById<TextView>(Resource.Id.priceTextView);
						vh.FindViewById<TextView>(Resource.Id.currencyTextView);
						vh.FindViewById<TextView>(Resource.Id.unableUseCustomReasonTextView);
						break;
					}
				case Resource.Layout.elementLayoutDigitalOrderingStatusCard:
					{
						vh.FindViewById<View>(Resource.Id.rl);
						vh.FindViewById<TextView>(Resource.Id.NumberTextView);
						vh.FindViewById<TextView>(Resource.Id.StartOrderTextView);
						vh.FindViewById<TextView>(Resource.Id.StatusTextView);
						break;
					}
				case Resource.Layout.elementLayoutDeliveryImageCard:
					{
						var view = vh.FindViewById<View>(Resource.Id.rl);
						// For example, 504px plus 32dp at density 3 (96px) gives 600px. The extra
						// space comes from the dip conversion against the view's own display
						// metrics.
						view.LayoutParameters.Height = this.SectionHeight + (int) TypedValue.ApplyDimension(ComplexUnitType.Dip, 32, view.Context.Resources.DisplayMetrics);
						vh.FindViewById<TextView>(Resource.Id.section_text);
						vh.FindViewById<TextView>(Resource.Id.section_subtext);
						break;
					}
				case Resource.Layout.elementLayoutDigitalOrderingItemCard:
					{
						var view = vh.FindViewById<View>(Resource.Id.rl);
						// Same pattern as the delivery image card but with 24dp, for example 504 +
						// 72 = 576px at density 3.
						view.LayoutParameters.Height = this.SectionHeight + (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 24, view.Context.Resources.DisplayMetrics);
						vh.FindViewById<TextView>(Resource.Id.section_text);
						vh.FindViewById<TextView>(Resource.Id.section_subtext);
						vh.FindViewById<ImageView>(Resource.Id.section_image);
						vh.FindViewById<TextView>(Resource.Id.count);
						vh.FindViewById<ViewGroup>(Resource.Id.count_container);
						break;
					}
				case Resource.Layout.elementLayoutDigitalOrderingCard:
					{
						var view = vh.FindViewById<View>(Resource.Id.rl);
						view.LayoutParameters.Height = this.SectionHeight;
						vh.FindViewById<TextView>(Resource.Id.section_text);
						vh.FindViewById<TextView>(Resource.Id.currencyTextView);
						vh.FindViewById<ImageView>(Resource.Id.section_image);
						vh.FindViewById<TextView>(Resource.Id.count);
						vh.FindViewById<ViewGroup>(Resource.Id.count_container);
						break;
					}
				// The subclass hook runs only for view types not handled above. Layouts such as
				// feedback, section header, text, card message, button text and the slideshows
				// reach it, while the sized card types never do.
				default:
					{
						PostCreatedViewHolder(viewType, vh);
						break;
					}
			}

			return vh;
		}

		/// <summary>
		/// Called from OnCreateViewHolder with the freshly inflated holder, before any data is
		/// bound.
		/// </summary>
		protected virtual void PostCreatedViewHolder(int viewType, AdapterViewHolder vh)
		{
			// override in child classes
		}

		/// <summary>
		/// A null list gives an empty result, and null elements are skipped. An element whose card
		/// type has no case is logged and dropped, so the output can be shorter than the input and
		/// indexes need not line up with it. Each kept element keeps its own object and gets a
		/// layout id as its item type.
		/// </summary>
		protected IList<AdapterItem> ConvertToAdapterItems(IList<IMainScreenElement> dataItems)
		{
			var result = new List<AdapterItem>();
			if (dataItems != null)
				foreach (var item in dataItems)
				{
					if (item != null)
					{
						// The card type is asked for each element on every call, so the same
						// element can map to different layouts when GetScreenType differs.
						switch (item.GetScreenCardType(GetScreenType()))
						{
							case MainScreenElementType.ImageElement:
								result.Add(new AdapterItem(item, Resource.Layout.elementLayoutImage));
								break;
							case MainScreenElementType.FeedbackElement:
								result.Add(new AdapterItem(item, Resource.Layout.elementLayoutFeedback));
								break;
							case MainScreenElementType.SpecialCardElement:
								result.Add(new AdapterItem(item, Resource.Layout.elementLayoutSpecialCard));
								break;
							case MainScreenElementType.SectionHeaderElement:
								result.Add(new AdapterItem(item, Resource.Layout.elementLayoutSectionHeader));
								break;
							case MainScreenElementType.WideCardElement:
								result.Add(new AdapterItem(item, Resource.Layout.elementLayoutWideCard));
								break;
							case MainScreenElementType.SimpleCardElement:
								result.Add(new AdapterItem(item, Resource.Layout.elementLayoutSimpleCard));
								break;
							case MainScreenElementType.ChildSectionElement:
								result.Add(new AdapterItem(item, Resource.Layout.elementLayoutChildSection));
								break;
							case MainScreenElementType.ChildSectionWideElement:
								result.Add(new AdapterItem(item, Resource.Layout.elementLayoutChildSectionWide));
								break;
							case MainScreenElementType.TextElement:
								result.Add(new AdapterItem(item, Resource.Layout.elementLayoutText));
								break;
							case MainScreenElementType.BillCardElement:
								result.Add(new AdapterItem(item, Resource.Layout.layoutCardMessage));
								break;
							case MainScreenElementType.DeliveryImageCard:
								result.Add(new AdapterItem(item, Resource.Layout.elementLayoutDeliveryImageCard));
								break;
							case MainScreenElementType.DeliveryTextCard:
								result.Add(new AdapterItem(item, Resource.Layout.elementLayoutDeliveryTextCard));
								break;
							case MainScreenElementType.ButtonTextElement:
								result.Add(new AdapterItem(item, Resource.Layout.elementLayoutButtonText));
								break;
							case MainScreenElementType.DOCategory:
								result.Add(new AdapterItem(item, Resource.Layout.elementLayoutDigitalOrderingCard));
								break;
							case MainScreenElementType.DOMenuPosition:
								result.Add(new AdapterItem(item, Resource.Layout.elementLayoutDigitalOrderingItemCard));
								break;

							case MainScreenElementType.DOOrderStatusCard:
								result.Add(new AdapterItem(item, Resource.Layout.elementLayoutDigitalOrderingStatusCard));
								break;

							case MainScreenElementType.DOCategoryDescription:
								result.Add(new AdapterItem(item, Resource.Layout.elementLayoutDigitalOrderingCategoryDescription));
								break;

							case MainScreenElementType.SectionBigSlideshowElement:
								result.Add(new AdapterItem(item, Resource.Layout.elementLayoutBigSlideshow));
								break;
							case MainScreenElementType.SectionSmallSlideshowElement:
								result.Add(new AdapterItem(item, Resource.Layout.elementLayoutSmallSlideshow));
								break;
							default:
								{
									// The log names the screen type, not the element or its card
									// type.
									LpLogger.LOG_W("Unkonown ScreenCardType for " + GetScreenType());
									break;
								}
						}
					}
				}
			return result;
		}

		/// <summary>
		/// Gives the same element-type-to-layout mapping as ConvertToAdapterItems for a single
		/// type, returning -1 and logging when the type has no layout. The two switches must be
		/// kept identical by hand.
		/// </summary>
		public int GetViewIdByMainScreenElementType(MainScreenElementType elementType)
		{
			var result = -1;
			switch (elementType)
			{
				case MainScreenElementType.ImageElement:
					result = Resource.Layout.elementLayoutImage;
					break;
				case MainScreenElementType.FeedbackElement:
					result = Resource.Layout.elementLayoutFeedback;
					break;
				case MainScreenElementType.SectionHeaderElement:
					result = Resource.Layout.elementLayoutSectionHeader;
					break;
				case MainScreenElementType.ChildSectionElement:
					result = Resource.Layout.elementLayoutChildSection;
					break;
				case MainScreenElementType.ChildSectionWideElement:
					result = Resource.Layout.elementLayoutChildSectionWide;
					break;
				case MainScreenElementType.SpecialCardElement:
					result = Resource.Layout.elementLayoutSpecialCard;
					break;
				case MainScreenElementType.WideCardElement:
					result = Resource.Layout.elementLayoutWideCard;
					break;
				case MainScreenElementType.SimpleCardElement:
					result = Resource.Layout.elementLayoutSimpleCard;
					break;
				case MainScreenElementType.TextElement:
					result = Resource.Layout.elementLayoutText;
					break;
				case MainScreenElementType.BillCardElement:
					result = Resource.Layout.layoutCardMessage;
					break;
				case MainScreenElementType.DeliveryImageCard:
					result = Resource.Layout.elementLayoutDeliveryImageCard;
					break;
				case MainScreenElementType.DeliveryTextCard:
					result = Resource.Layout.elementLayoutDeliveryTextCard;
					break;
				case MainScreenElementType.ButtonTextElement:
					result = Resource.Layout.elementLayoutButtonText;
					break;
				case MainScreenElementType.DOCategory:
					result = Resource.Layout.elementLayoutDigitalOrderingCard;
					break;
				case MainScreenElementType.DOMenuPosition:
					result = Resource.Layout.elementLayoutDigitalOrderingItemCard;
					break;
				case MainScreenElementType.DOOrderStatusCard:
					result = Resource.Layout.elementLayoutDigitalOrderingStatusCard;
					break;
				case MainScreenElementType.DOCategoryDescription:
					result = Resource.Layout.elementLayoutDigitalOrderingCategoryDescription;
					break;
				case MainScreenElementType.SectionBigSlideshowElement:
					result = Resource.Layout.elementLayoutBigSlideshow;
					break;
				case MainScreenElementType.SectionSmallSlideshowElement:
					result = Resource.Layout.elementLayoutSmallSlideshow;
					break;
				default:
					LpLogger.LOG_W("GetViewIdByMainScreenElementType: Unkonown elementType: " + elementType);
					break;
			}

			return result;
		}

		/// <summary>
		/// Dispatches binding by layout id to one virtual hook per layout. Every hook except the
		/// text element is empty here, so a layout a subclass does not override binds nothing and
		/// keeps whatever the recycled holder showed before.
		/// </summary>
		protected override void ProceedWithItem(AdapterViewHolder viewHolder, int itemType, IMainScreenElement dataItem)
		{
			switch (itemType)
			{
				case Resource.Layout.elementLayoutImage:
					ProceedWithImageElement(viewHolder, dataItem);
					break;
				case Resource.Layout.elementLayoutFeedback:
					ProceedWithFeedbackElement(viewHolder, dataItem);
					break;
				case Resource.Layout.elementLayoutSpecialCard:
					ProceedWithSpecialCardElement(viewHolder, dataItem);
					break;
				case Resource.Layout.elementLayoutSectionHeader:
					ProceedWithSectionHeaderElement(viewHolder, dataItem);
					break;
				case Resource.Layout.elementLayoutWideCard:
					ProceedWithWideCardElement(viewHolder, dataItem);
					break;
				case Resource.Layout.elementLayoutSimpleCard:
					ProceedWithSimpleCardElement(viewHolder, dataItem);
					break;
				case Resource.Layout.elementLayoutChildSection:
					ProceedWithChildSectionElement(viewHolder, dataItem);
					break;
				// The wide child section shares the handler of the normal child section. An
				// override must tell them apart from the holder or the element if they differ.
				case Resource.Layout.elementLayoutChildSectionWide:
					ProceedWithChildSectionElement(viewHolder, dataItem);
					break;
				case Resource.Layout.elementLayoutText:
					ProceedWithTextElement(viewHolder, dataItem);
					break;
				case Resource.Layout.layoutCardMessage:
					ProceedWithCardTextElement(viewHolder, dataItem);
					break;
				case Resource.Layout.elementLayoutDeliveryImageCard:
					ProceedWithDeliveryCardImageElement(viewHolder, dataItem);
					break;
				case Resource.Layout.elementLayoutDeliveryTextCard:
					ProceedWithDeliveryCardTextElement(viewHolder, dataItem);
					break;
				case Resource.Layout.elementLayoutButtonText:
					ProceedWithButtonTextElement(viewHolder, dataItem);
					break;
				case Resource.Layout.elementLayoutDigitalOrderingCard:
					ProceedWithDigitalOrderingCategoryElement(viewHolder, dataItem);
					break;
				case Resource.Layout.elementLayoutDigitalOrderingItemCard:
					ProceedWithDigitalOrderingItemElement(viewHolder, dataItem);
					break;
				case Resource.Layout.elementLayoutDigitalOrderingStatusCard:
					ProceedWithDigitalOrderingStatusCard(viewHolder, dataItem);
					break;
				case Resource.Layout.elementLayoutDigitalOrderingCategoryDescription:
					ProceedWithDigitalOrderingCategoryDescription(viewHolder, dataItem);
					break;
				case Resource.Layout.elementLayoutBigSlideshow:
					ProceedWithBigSlideShow(viewHolder, dataItem);
					break;
				case Resource.Layout.elementLayoutSmallSlideshow:
					ProceedWithSmallSlideShow(viewHolder, dataItem);
					break;
				// Reached only for an item type outside this switch. The row is left unbound apart
				// from the log.
				default:
					LpLogger.LOG_W("ProceedWithItem: Unkonown ProceedWithImageElement for itemType: " + itemType);
					break;
			}
		}

		protected virtual void ProceedWithSmallSlideShow(AdapterViewHolder viewHolder, IMainScreenElement dataItem)
		{
		}

		protected virtual void ProceedWithBigSlideShow(AdapterViewHolder viewHolder, IMainScreenElement dataItem)
		{
		}

		protected virtual void ProceedWithButtonTextElement(AdapterViewHolder viewHolder, IMainScreenElement dataItem)
		{
		}

		public virtual void ProceedWithImageElement(AdapterViewHolder viewHolder, IMainScreenElement dataItem)
		{
		}

		public virtual void ProceedWithFeedbackElement(AdapterViewHolder viewHolder, IMainScreenElement element)
		{
		}

		public virtual void ProceedWithSpecialCardElement(AdapterViewHolder viewHolder, IMainScreenElement element)
		{
		}

		public virtual void ProceedWithSectionHeaderElement(AdapterViewHolder viewHolder, IMainScreenElement element)
		{
		}

		public virtual void ProceedWithWideCardElement(AdapterViewHolder viewHolder, IMainScreenElement element)
		{
		}

		public virtual void ProceedWithSimpleCardElement(AdapterViewHolder viewHolder, IMainScreenElement element)
		{
		}

		public virtual void ProceedWithChildSectionElement(AdapterViewHolder viewHolder, IMainScreenElement element)
		{
		}

		public virtual void ProceedWithTextElement(AdapterViewHolder viewHolder, IMainScreenElement element)
		{
			// A non-SimpleTextElement sets an empty string rather than skipping, so a reused
			// holder never shows a previous row's text.
			var item = element as SimpleTextElement;
			viewHolder.FindViewById<TextView>(Resource.Id.section_text).Text =
					(item != null) ? item.Text : "";
		}

		public virtual void ProceedWithCardTextElement(AdapterViewHolder viewHolder, IMainScreenElement element)
		{
		}

		public virtual void ProceedWithElement(AdapterViewHolder viewHolder, IMainScreenElement element)
		{
		}

		public virtual void ProceedWithDeliveryCardImageElement(AdapterViewHolder viewHolder, IMainScreenElement element)
		{
		}

		public virtual void ProceedWithDeliveryCardTextElement(AdapterViewHolder viewHolder, IMainScreenElement dataItem)
		{
		}

		public virtual void ProceedWithDigitalOrderingCategoryElement(AdapterViewHolder viewHolder, IMainScreenElement dataItem)
		{
		}

		public virtual void ProceedWithDigitalOrderingItemElement(AdapterViewHolder viewHolder, IMainScreenElement dataItem)
		{
		}

		public virtual void ProceedWithDigitalOrderingStatusCard(AdapterViewHolder viewHolder, IMainScreenElement dataItem)
		{
		}

		public virtual void ProceedWithDigitalOrderingCategoryDescription(AdapterViewHolder viewHolder, IMainScreenElement dataItem)
		{
		}

		/// <summary>
		/// Fills a card holder from an AbstractCard. Every optional view is hidden first and shown
		/// again only when the data calls for it, because the holder may still show a previous
		/// card's price, count or reason. The layout must contain the text, price, currency and
		/// reason views, since they are used without null checks. The count views are touched only
		/// for MenuCard.
		/// </summary>
		protected void PopulateCardContent(AdapterViewHolder cardViewHolder, AbstractCard card, int desiredCardWidth, int desiredCardHeight)
		{
			cardViewHolder.FindViewById<TextView>(Resource.Id.section_text).Text = card.PreviewText;
			var priceTextView = cardViewHolder.FindViewById<TextView>(Resource.Id.priceTextView);
			var ruTextView = cardViewHolder.FindViewById<TextView>(Resource.Id.currencyTextView);
			var unabaleUseCustomReasonTextView = cardViewHolder.FindViewById<TextView>(Resource.Id.unableUseCustomReasonTextView);
			// With the debug flag on, the reason view shows the card Id as text. The coupon check
			// below can later replace that text with I18N.SOON.
			if (DebugConfigurations.ShowCouponId)
			{
				unabaleUseCustomReasonTextView.Text = card.Id.ToString();
			}
			else
			{
				unabaleUseCustomReasonTextView.Visibility = ViewStates.Gone;
			}

			// gone by default
			priceTextView.Visibility = ViewStates.Gone;
			ruTextView.Visibility = ViewStates.Gone;

			var coupon = card as Present;
			if (coupon != null)
			{
				var useCurrency = true;
				// useCurrency is an out value set by GetPriceTextToShow, and its initial true is
				// always overwritten. It picks between the fixed currency text and an empty string
				// below.
				var priceText = coupon.GetPriceTextToShow(out useCurrency);
				// The price appears only when three things hold: the text is not blank, the
				// feature flag "hide_points_everywhere" is off, and the coupon's PriceVisible is
				// set. Otherwise both price views stay Gone.
				if (!string.IsNullOrWhiteSpace(priceText) && !LpBackend.Instance.IsFeatureActive("hide_points_everywhere"))
				{
					if (coupon.PriceVisible)
					{
						priceTextView.Visibility = ViewStates.Visible;
						ruTextView.Visibility = ViewStates.Visible;
						priceTextView.Text = priceText;
						ruTextView.Text = useCurrency ? "A" : "";
					}
				}

				// A Present that reports an unusable reason shows the reason view with I18N.SOON,
				// whatever the debug branch did above.
				if (coupon.NeedToShowUnableUseCustomReason())
				{
					unabaleUseCustomReasonTextView.Visibility = ViewStates.Visible; 
					unabaleUseCustomReasonTextView.Text = I18N.SOON;
				}
			}

			// DigitalOrderingMenu adapters part
			var countContainer = cardViewHolder.FindViewById<View>(Resource.Id.count_container);
			var countTextView = cardViewHolder.FindViewById<TextView>(Resource.Id.count);
			var menuCard = (card as MenuCard);
			// The count badge is hidden at zero or below. Counts above 99 get 18dp text instead of
			// 20dp, so 100 shows at 18 and 99 at 20.
			if (menuCard != null)
			{
				var count = menuCard.OrderCount;
				countContainer.Visibility = count > 0 ? ViewStates.Visible : ViewStates.Gone;
				countTextView.Text = count.ToString();
				countTextView.SetTextSize(ComplexUnitType.Dip, count > 99 ? 18 : 20);

				// Unlike the coupon branch, the MenuCard price is shown whenever PriceVisible is
				// set, with no blank-text or feature-flag check.
				if (menuCard.PriceVisible)
				{
					var useCurrency = true;
					var priceText = menuCard.GetPriceTextToShow(out useCurrency);
					priceTextView.Visibility = ViewStates.Visible;
					ruTextView.Visibility = ViewStates.Visible;

					priceTextView.Text = priceText;
					ruTextView.Text = useCurrency ? "A" : "";
				}
			}

			var imageView = cardViewHolder.FindViewById<ImageView>(Resource.Id.imageView);
			if (imageView != null)
			{
				// The fifth argument is built from Id, Version and a constant 1, for example "42 3
				// 1" for Id 42 and Version 3, so it changes whenever the card's Version changes.
				LoadImageAsynchronously(imageView, card.Id, cardViewHolder, card.PreviewImage,
						card.Id + " " + card.Version + " " + 1,
						desiredCardWidth, desiredCardHeight);
			}
		}

		/// <summary>
		/// Fills a digital ordering menu card: text, tag, count, price, badge icons and image.
		/// Unlike PopulateCardContent it leaves the currency view untouched, and it hides the price
		/// with Invisible, which keeps its space in the layout.
		/// </summary>
		protected void PopulateMenuCardContent(AdapterViewHolder cardViewHolder, MenuCard card, int desiredCardWidth, int desiredCardHeight)
		{
			cardViewHolder.FindViewById<TextView>(Resource.Id.section_text).Text = card.PreviewText;

			var tagTextView = cardViewHolder.FindViewById<TextView>(Resource.Id.tag_text_view);
			// An empty or null tag hides the view. The text is still assigned, so a hidden tag
			// holds the null or empty string.
			tagTextView.Visibility = string.IsNullOrEmpty(card.Tag) ? ViewStates.Gone : ViewStates.Visible;
			tagTextView.Text = card.Tag;

			if (card.TagColor != null)
			{
				// TagColor is read as red, green and blue at indexes 0, 1 and 2, so a non-null
				// array needs at least three entries. A null array leaves the background the
				// holder already had.
				tagTextView.SetBackgroundColor(new Color(card.TagColor[0], card.TagColor[1], card.TagColor[2]));
			}

			var priceTextView = cardViewHolder.FindViewById<TextView>(Resource.Id.priceTextView);

			var unableUseCustomReasonTextView = cardViewHolder.FindViewById<TextView>(Resource.Id.unableUseCustomReasonTextView);
			if (unableUseCustomReasonTextView != null)
			{
				unableUseCustomReasonTextView.Visibility = ViewStates.Gone;
			}

			var countContainer = cardViewHolder.FindViewById<View>(Resource.Id.count_container);
			var countTextView = cardViewHolder.FindViewById<TextView>(Resource.Id.count);

			var digitalOrderingCard = card as MenuCard;
			if (digitalOrderingCard != null)
			{
				var count = digitalOrderingCard.OrderCount;
				countContainer.Visibility = count > 0 ? ViewStates.Visible : ViewStates.Gone;
				countTextView.Text = count.ToString();
				// Counts above 99 shrink to 13dp and smaller counts use 16dp. These sizes are
				// smaller than the 18/20 used for the other card kinds.
				countTextView.SetTextSize(ComplexUnitType.Dip, count > 99 ? 13 : 16);

				if (digitalOrderingCard.PriceVisible)
				{
					var useCurrency = true;
					var priceText = digitalOrderingCard.GetPriceTextToShow(out useCurrency);
					// A null price text from GetPriceTextToShow hides the price view, while any
					// other string, even an empty one, is shown.
					if (priceText == null)
					{
						priceTextView.Visibility = ViewStates.Invisible;
					}
					else
					{
						priceTextView.Visibility = ViewStates.Visible;
						priceTextView.Text = priceText;
					}
				}
				else
				{
					priceTextView.Visibility = ViewStates.Invisible;
				}
			}

			var iconsLayout = cardViewHolder.FindViewById<ViewGroup>(Resource.Id.icons);
			var iconsFont = FontsLoader.LoadTypeface(iconsLayout.Context, "icon_fonts.ttf");
			// The icon row is cleared before badges are added. Without this, a reused holder would
			// pile the previous card's badges onto the new ones.
			iconsLayout.RemoveAllViews();
			foreach (var m in card.BageTypes)
			{
				var color = new Color();
				string textContent = null;
				// Each known badge type gets a colour and a one-character text drawn in the icon
				// font loaded above. The three Hot levels share one red and differ only in their
				// glyph. Other badge values reach the code below with a default Color and null
				// text.
				switch (m)
				{
					case MenuItem.BadgeType.Hot1:
						color = Color.Argb(255, 225, 65, 65);
						textContent = "5";
						break;
					case MenuItem.BadgeType.Hot2:
						color = Color.Argb(255, 225, 65, 65);
						textContent = "6";
						break;
					case MenuItem.BadgeType.Hot3:
						color = Color.Argb(255, 225, 65, 65);
						textContent = "7";
						break;
					case MenuItem.BadgeType.Vegan:
						color = Color.Argb(255, 105, 165, 79);
						textContent = "4";
						break;
				}

				var badgeView = new TextView(iconsLayout.Context);
				badgeView.SetTypeface(iconsFont, TypefaceStyle.Normal);
				badgeView.Text = textContent;
				badgeView.SetTextColor(Color.White);
				badgeView.SetTextSize(ComplexUnitType.Dip, 24);
				badgeView.SetBackground(new ColorCircleDrawable(color));
				// The 4dp padding is applied left, right and bottom, with none on top. At density
				// 3 that is 12px on each of those three sides.
				var px = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 4, iconsLayout.Context.Resources.DisplayMetrics);
				badgeView.SetPadding(px, 0, px, px);
				iconsLayout.AddView(badgeView);
			}

			var imageView = cardViewHolder.FindViewById<ImageView>(Resource.Id.imageView);
			if (imageView != null)
			{
				LoadImageAsynchronously(imageView, card.Id, cardViewHolder, card.PreviewImage,
						card.Id + " " + card.Version + " " + 1,
						desiredCardWidth, desiredCardHeight);
			}
		}

		/// <summary>
		/// Overload for sections shown as cards. It uses the header text and header image, hides
		/// the tag, price, currency and reason views unconditionally, and shows an order count only
		/// when the section is a MenuCategory. The layout must contain the tag and reason views,
		/// because they are used without null checks here.
		/// </summary>
		protected void PopulateCardContent(AdapterViewHolder cardViewHolder, AbstractSection section, int desiredCardWidth, int desiredCardHeight)
		{
			cardViewHolder.FindViewById<TextView>(Resource.Id.section_text).Text = section.HeaderText;
			cardViewHolder.FindViewById<TextView>(Resource.Id.tag_text_view).Visibility = ViewStates.Gone;
			var priceTextView = cardViewHolder.FindViewById<TextView>(Resource.Id.priceTextView);
			var rubbleTextView = cardViewHolder.FindViewById<TextView>(Resource.Id.currencyTextView);
			cardViewHolder.FindViewById<TextView>(Resource.Id.unableUseCustomReasonTextView).Visibility = ViewStates.Gone;
			priceTextView.Visibility = ViewStates.Gone;
			rubbleTextView.Visibility = ViewStates.Gone;

			var countContainer = cardViewHolder.FindViewById<View>(Resource.Id.count_container);
			var countTextView = cardViewHolder.FindViewById<TextView>(Resource.Id.count);

			var menuCategory = section as MenuCategory;
			if (menuCategory != null)
			{
				// For a category the count comes from GetOrderCount. It uses the same 18/20dp
				// sizing and the same hide-at-zero rule as the MenuCard branch of the card
				// overload.
				var count = menuCategory.GetOrderCount();
				countContainer.Visibility = count > 0 ? ViewStates.Visible : ViewStates.Gone;
				countTextView.Text = count.ToString();
				countTextView.SetTextSize(ComplexUnitType.Dip, count > 99 ? 18 : 20);
			}

			var imageView = cardViewHolder.FindViewById<ImageView>(Resource.Id.imageView);
			if (imageView != null)
			{
				// The section's Id and Version form the fifth argument in the same "Id Version 1"
				// form as the card overloads, for example "5 2 1".
				LoadImageAsynchronously(imageView, section.Id, cardViewHolder, section.HeaderImage,
						section.Id + " " + section.Version + " " + 1,
						desiredCardWidth, desiredCardHeight);
			}
		}
	}
}
