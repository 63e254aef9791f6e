using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Utils.i18n;

namespace TorriDor.Modules.DigitalOrdering
{
	/// <summary>
	/// Точка продаж процесса самовывоза / заказа в зале. Название, адрес, телефоны и координаты берутся из точки продаж партнёра с тем же Id
	/// </summary>
	[Serializable, DataContract]
	public class DOOutlet : BaseDOZone
	{
		/// <summary> Точка продаж участвует в процессе (есть в списке "outlets" процесса) </summary>
		[DataMember] public bool IsAvailable { get; set; }

		public DOOutlet(int daysCount) : base(daysCount)
		{
		}

		public DOOutlet(BaseDOZone source) : base(source)
		{
		}

		/// <summary>
		/// Looked up on every access, not cached. Null when partner info, its outlet list or an
		/// outlet with this Id is missing, so each property below needs its own fallback.
		/// </summary>
		private Outlet PartnerOutlet
		{
			get { return Engine.Instance.Model.PartnerInfo?.Outlets?.FirstOrDefault(outlet => outlet.Id == Id); }
		}

		public string Name => PartnerOutlet?.Name;

		public string Address => PartnerOutlet?.Address;

		/// <summary>
		/// A missing partner outlet gives coordinates of 0, never null.
		/// </summary>
		public double Latitude => PartnerOutlet?.Latitude ?? 0;

		public double Longitude => PartnerOutlet?.Longitude ?? 0;

		public string OpeningHours => PartnerOutlet?.OpeningHours;

		public List<Phone> Phones => PartnerOutlet?.Phones ?? new List<Phone>();

		/// <summary>
		/// Можно ли заказать в этой точке; workingHoursException - скорое закрытие или когда заказ будет обработан
		/// </summary>
		public bool IsOrderingAvailable(out string workingHoursException)
		{
			workingHoursException = null;
			// With no working days configured, ordering is always allowed and no message is set.
			if (!HasWorkingDays())
				return true;

			var timeToClose = GetTimeToClose(LpDateTime.PartnerNow);
			if (timeToClose != null)
			{
				// The closing warning appears only within the last hour. For example, 40 minutes
				// left gives the warning, 2 hours left gives none, and ordering stays allowed
				// either way.
				if (timeToClose.Value < TimeSpan.FromHours(1))
					workingHoursException = I18N.TO_BE_CLOSED_AT(timeToClose.Value);
				return true;
			}
			if (EnableOrderWhileNotWorking)
			{
				workingHoursException = I18N.WE_WILL_PROCESS_YOUR_ORDER_LATER(this);
				return true;
			}
			workingHoursException = I18N.WE_CANNOT_PROCESS_YOUR_ORDER(this);
			return false;
		}
	}
}
