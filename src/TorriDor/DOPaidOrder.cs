/*
 * Keeps a checked-out digital order as a serializable record and renders it as a main-screen card.
 * The DOOrder constructor copies the order's data once. ResetOrderInformation clears the optional
 * fields so that values missing from a later reply don't linger. The formatting methods join
 * localized I18N headers with the stored type, number, date and time. PriorityComparator orders a
 * list newest first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using BackendLibrary;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.UserInterface;
using BackendLibrary.Utils.i18n;
using TorriDor.Modules.DigitalOrdering;

namespace TorriDor
{
	/// <summary>
	/// Оплаченный заказ: создаётся после "checkout" из текущего заказа и обновляется ответом "orders".
	/// Заказ с номером POS показывается карточкой статуса на главном экране
	/// </summary>
	[Serializable, DataContract]
	public class DOPaidOrder : IMainScreenElement
	{
		[DataMember] public int OrderId { get; set; }

		[DataMember] public long Version { get; set; }

		[DataMember] public DOProcess.Types Type { get; set; }

		/// <summary> Номер заказа в кассовой системе; пока его нет, заказ не принят </summary>
		[DataMember] public string PosId { get; set; }

		[DataMember] public string CustomTextToShowInsteadOfPosId { get; set; }

		[DataMember] public string StatusString { get; set; }

		[DataMember] public string Address { get; set; }

		[DataMember] public DateTime Date { get; set; }

		[DataMember] public DateTime TimeFrom { get; set; }

		[DataMember] public DateTime TimeTo { get; set; }

		[DataMember] public decimal Total { get; set; }

		[DataMember] public List<DOCartPosition> Entities { get; set; }

		[DataMember] public string SuccessMessage { get; set; }

		[DataMember] public string DeliveryServicePhoneToCall { get; set; }

		[DataMember] public string DeliveryServicePhoneToShow { get; set; }

		public DOPaidOrder()
		{
			// Starts with an empty position list so GetFormattedSummary can enumerate it on a
			// freshly created instance.
			Entities = new List<DOCartPosition>();
		}

		public DOPaidOrder(DOOrder order) : this()
		{
			OrderId = order.OrderId;
			Version = order.Version;
			Type = order.Process.Type;
			StatusString = order.StatusString;
			// The second address line is appended after a comma only for delivery orders where it
			// has text, so "A" and "B" give "A, B"; otherwise Address is used alone.
			Address = order.IsDelivery() && !string.IsNullOrWhiteSpace(order.Address2) ? order.Address + ", " + order.Address2 : order.Address;
			Date = order.OrderDate.Date;
			TimeFrom = order.OrderTimeFrom;
			// Only orders where IsDelivery is true get an end time. For the rest TimeTo stays
			// default, which GetFormattedTimeValue reads as no range.
			if (order.IsDelivery())
				TimeTo = order.OrderTimeTo;
			// The total comes from GetTotal with the order's SelectedTipPercent at this moment and
			// is not recomputed later.
			Total = order.GetTotal(order.SelectedTipPercent);
			// The list is copied so that adding or removing entries in the current order's list
			// doesn't change the paid order.
			Entities = new List<DOCartPosition>(order.Entities);
			DeliveryServicePhoneToCall = order.DeliveryServicePhoneToCall;
			DeliveryServicePhoneToShow = order.DeliveryServicePhoneToShow;
		}

		/// <summary>
		/// Сбрасывает необязательные поля перед применением нового ответа "orders"
		/// </summary>
		public void ResetOrderInformation()
		{
			PosId = null;
			CustomTextToShowInsteadOfPosId = null;
			// default(DateTime) is the marker GetFormattedTimeValue checks for a missing end time.
			TimeTo = default(DateTime);
			Entities = new List<DOCartPosition>();
		}

		/// <summary> Новые заказы первыми </summary>
		public static int PriorityComparator(DOPaidOrder first, DOPaidOrder second)
		{
			// The day comes from Date and only the time of day from TimeFrom, so day D with 18:30
			// becomes D 18:30.
			var firstTime = first.Date.Date + first.TimeFrom.TimeOfDay;
			var secondTime = second.Date.Date + second.TimeFrom.TimeOfDay;
			if (firstTime != secondTime)
				return firstTime > secondTime ? -1 : 1;
			// Equal start times fall back to the higher OrderId first.
			return second.OrderId.CompareTo(first.OrderId);
		}

		public string OrderTimeHeader
		{
			get
			{
				switch (Type)
				{
					case DOProcess.Types.Delivery:
						return I18N.DELIVERY_TIME_HEADER;
					case DOProcess.Types.Catering:
						return I18N.CATERING_TIME_HEADER;
					default:
						return I18N.PICKUP_TIME_HEADER;
				}
			}
		}

		public string DeliveryPhoneHeaderText
		{
			get { return Type == DOProcess.Types.Catering ? I18N.CATERING_SERVICE_PHONE : I18N.DELIVERY_SERVICE_PHONE; }
		}

		public string GetFormattedTimeValue()
		{
			var value = Date.ToString("MMM d") + ", " + LpDateTime.TimeToStringCurrentFormat(TimeFrom);
			// The end time is appended only when set, giving "day, from - to" or just "day, from".
			if (TimeTo != default(DateTime))
			{
				value += " - " + LpDateTime.TimeToStringCurrentFormat(TimeTo);
			}
			return value;
		}

		public string GetFormattedNumber()
		{
			// While PosId is null the result is just "#".
			return "#" + PosId;
		}

		public string GetFormattedNumberText()
		{
			string header;
			switch (Type)
			{
				case DOProcess.Types.Delivery:
					header = I18N.ORDER_NUMBER_HEADER_DELIVERY;
					break;
				case DOProcess.Types.Catering:
					header = I18N.ORDER_NUMBER_HEADER_CATERING;
					break;
				case DOProcess.Types.EatIn:
					header = I18N.ORDER_NUMBER_HEADER_EAT_IN;
					break;
				case DOProcess.Types.TakeOut:
					header = I18N.ORDER_NUMBER_HEADER_PICK_UP;
					break;
				default:
					header = I18N.ORDER_NUMBER_HEADER;
					break;
			}
			return header + " " + GetFormattedNumber();
		}

		/// <summary> Статус и время заказа для карточки на главном экране </summary>
		public string GetDetails()
		{
			var time = OrderTimeHeader + ": " + GetFormattedTimeValue();
			// StatusString goes on its own line above the time when it has text.
			return string.IsNullOrWhiteSpace(StatusString) ? time : StatusString + "\n" + time;
		}

		public string GetFormattedSummary(out bool needToShowPointsSym)
		{
			// Gift positions are priced apart from the money total. The out flag is true exactly
			// when there is at least one gift, and the gift prices are summed after a plus sign.
			// For example, gifts of 100 and 50 give "<formatted Total>  +  150".
			var gifts = Entities.Where(arg => arg.Position is DOGiftPosition).ToList();
			needToShowPointsSym = gifts.Count > 0;
			var summary = PaymentModule.FormatAmount(Total);
			if (gifts.Count > 0)
			{
				summary += "  +  " + gifts.Sum(arg => arg.GetTotalPrice());
			}
			return summary;
		}

		/// <summary> Нажатие на карточку статуса: экран с составом заказа </summary>
		public void ShowFullInformation()
		{
			LpBackend.Instance.Frontend.ShowDOOrderScreen(this);
		}

		public MainScreenElementType GetScreenCardType(ApplicationScreenType type = ApplicationScreenType.Default)
		{
			// Always the order status card, whatever screen type is asked for.
			return MainScreenElementType.DOOrderStatusCard;
		}
	}
}
