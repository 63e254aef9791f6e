using System;
using System.Runtime.Serialization;
using BackendLibrary.Utils;
using TorriDor.Modules.DigitalOrdering;

namespace TorriDor
{
	/// <summary>
	/// Платный или бесплатный модификатор позиции меню
	/// </summary>
    [Serializable, DataContract]
	public class DOModifier : BaseDOEntity
	{
		[DataMember] public String Title { get; set; }

		[DataMember] public Decimal Price { get; set; }

		public Int32 GetPriority (DOGroupModifier gm) {
			// The first listed id scores Count and the last scores 1, e.g. the second of 3 ids
			// gets 3 - 1 = 2. An id missing from the list gets Count + 1, because FindIndex
			// returns -1, so it ranks above every listed one.
			return gm.ModifierIds.Count - gm.ModifierIds.FindIndex (obj => obj == this.Id);
		}

		public DOModifier ()
		{

		}

		public String FormattedPrice
		{
			get
			{
				// Free modifiers show no price text at all.
				if (Price == 0.0m)
				{
					return "";
				}
				return PaymentModule.FormatAmount(Price);
			}
		}

		/// <summary>
		/// Comparator for modifiers sorting by priority. Biggest priority is the first
		/// </summary>
		public static Int32 PriorityComparator(DOGroupModifier gm, DOModifier first, DOModifier second)
		{
			if (first.GetPriority (gm) != second.GetPriority (gm))
				if (first.GetPriority (gm) > second.GetPriority (gm))
					return -1;
				else
					return 1;
			else
				return 0;
		}

		/// <summary>
		/// Comparator for modifiers sorting by price. Lowest price is the first
		/// (for free modifiers)
		/// </summary>
		public static Int32 PriorityComparatorPrice(DOGroupModifier gm, DOModifier first, DOModifier second)
		{
			if (first.Price != second.Price) {
                if (first.Price < second.Price)
                    return -1;
                return 1;
			}
			else
				return 0;
		}
	}
}
