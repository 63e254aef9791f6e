using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using TorriDor.Utils;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder.Forms;
using BackendLibrary.LogFolder;
using BackendLibrary.Utils.i18n;
using TorriDor.Modules.DigitalOrdering;
using TorriDor.Modules.DigitalOrdering.Tasks;

namespace TorriDor
{
	/// <summary>
	/// Процесс цифрового заказа (доставка, самовывоз, заказ в зале, кейтеринг) из ответа "processes":
	/// зоны процесса (точки продаж или районы доставки) и форма, которую нужно заполнить при заказе
	/// </summary>
	[Serializable, DataContract]
	public class DOProcess
	{
		/// <summary>
		/// Pickup is an alias with the same value as TakeOut, so the two compare equal and
		/// serialize the same.
		/// </summary>
		public enum Types
		{
			Delivery,
			TakeOut,
			EatIn,
			Catering,
			Pickup = TakeOut
		}

		[DataMember] public Types Type { get; set; }

		[DataMember] public int Id { get; set; }

		[DataMember] public string Title { get; set; }

		[DataMember] public string Description { get; set; }

		[DataMember] public int Priority { get; set; }

		[DataMember] public int FormId { get; set; }

		[DataMember] public long FormVersion { get; set; }

		[DataMember] public Form Form { get; set; }

		[DataMember] public List<DOOutlet> Outlets { get; set; }

		[DataMember] public List<DODistrict> Districts { get; set; }

		public DOProcess()
		{
			Outlets = new List<DOOutlet>();
			Districts = new List<DODistrict>();
		}

		/// <summary>
		/// Catering counts as delivery, so its zones are districts, not outlets.
		/// </summary>
		public bool IsDelivery()
		{
			return Type == Types.Delivery || Type == Types.Catering;
		}

		/// <summary>
		/// Delivery zones are all districts; other processes use only outlets marked available. A
		/// null list gives no zones.
		/// </summary>
		private IEnumerable<BaseDOZone> Zones
		{
			get
			{
				if (IsDelivery())
					return Districts ?? new List<DODistrict>();
				return (Outlets ?? new List<DOOutlet>()).Where(outlet => outlet.IsAvailable);
			}
		}

		/// <summary>
		/// Можно ли сейчас сделать заказ в этом процессе; warning - текст для пользователя (закрыто, заказ будет обработан позже)
		/// </summary>
		public bool IsOrderingAvailable(out string warning)
		{
			warning = null;
			var zones = Zones.ToList();
			if (zones.Count == 0)
			{
				warning = I18N.ORDERING_NOT_AVAILABLE_THIS_AREA;
				return false;
			}
			// One zone open now is enough, and then no "later" warning is given.
			if (zones.Any(zone => zone.IsWorkingNow()))
				return true;

			var laterZone = zones.FirstOrDefault(zone => zone.IsOrderingAvailable());
			if (laterZone != null)
			{
				// The order is still accepted. The warning is shown only when the zone has working
				// days to name.
				warning = laterZone.HasWorkingDays() ? I18N.WE_WILL_PROCESS_YOUR_ORDER_LATER(laterZone) : null;
				return true;
			}
			warning = I18N.DELIVERY_SERVICE_IS_CLOSED;
			return false;
		}

		/// <summary>
		/// Выбор точки продаж (самовывоз, заказ в зале): создаёт заказ и показывает меню
		/// </summary>
		public async void SelectProcess(int outletId)
		{
			var engine = LpBackend.Instance.DOEngine;
			var outlet = Outlets?.FirstOrDefault(arg => arg.Id == outletId);
			if (outlet == null || !outlet.IsAvailable)
			{
				LpBackend.Instance.Frontend.ShowPopup(I18N.ORDERING_NOT_AVAILABLE_THIS_AREA);
				return;
			}

			var previousOrder = engine.CurrentOrder;
			// The same process and outlet keep the current order and its entities. Otherwise the
			// version is reset only if an order existed.
			if (previousOrder == null || previousOrder.ProcessId != Id || previousOrder.OutletId != outletId)
			{
				if (previousOrder != null)
					engine.ResetVersion();
				engine.CurrentOrder = new DOOrder(Id, outletId);
			}
			LpLogger.LOG_I("DO process " + Id + " selected with outlet " + outletId);
			DOCache.SaveMenu();
			await engine.UpdateAndShowMenu();
		}

		/// <summary>
		/// Выбор адреса доставки: ищет район доставки, в который попадает адрес, создаёт заказ и показывает меню.
		/// warning - почему по этому адресу заказать нельзя
		/// </summary>
		public void SelectProcess(Place place, out string warning)
		{
			warning = null;
			if (place == null)
			{
				warning = I18N.ADDRESS_NOT_FOUND;
				return;
			}

			var district = Districts?.FirstOrDefault(arg => arg.Contains(place));
			if (district == null)
			{
				warning = I18N.ORDERING_NOT_AVAILABLE_THIS_AREA;
				return;
			}
			if (!district.IsOrderingAvailable())
			{
				warning = I18N.WE_CANNOT_PROCESS_YOUR_ORDER(district);
				return;
			}

			var engine = LpBackend.Instance.DOEngine;
			// A new place goes to the front of the recent places. A place already listed keeps its
			// position.
			if (!engine.LastDeliveryPlaces.Any(arg => arg.Equals(place)))
				engine.LastDeliveryPlaces.Insert(0, place);

			var previousOrder = engine.CurrentOrder;
			// Changing process or district resets the version. The cart entities carry over only
			// when both stay the same.
			if (previousOrder != null && (previousOrder.ProcessId != Id || previousOrder.SelectedRegionId != district.Id))
				engine.ResetVersion();
			engine.CurrentOrder = new DOOrder(Id, place, district.Id);
			if (previousOrder != null && previousOrder.ProcessId == Id && previousOrder.SelectedRegionId == district.Id)
				engine.CurrentOrder.Entities.AddRange(previousOrder.Entities);

			LpLogger.LOG_I("DO process " + Id + " selected with district " + district.Id);
			DOCache.SaveMenu();
			// Not awaited, so the menu update keeps running after this method returns.
			var task = engine.UpdateAndShowMenu();
		}
	}
}
