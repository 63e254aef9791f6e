/*
 * Models a modifier group whose minimum and maximum selection counts decide both SelectionType and
 * Required. Modifier ids and default ids are resolved against the engine's shared Modifiers list
 * on every access. Free type, free price, free quantity, collapsible type and priority are not
 * stored on the group. They are read per position from the position's GroupModifiersSettings entry
 * that carries this group's Id. Text helpers combine these values into summary and header strings
 * for the UI.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using BackendLibrary;
using TorriDor.Modules.DigitalOrdering;
using System.Runtime.Serialization;
using BackendLibrary.Utils.i18n;
using TorriDor.Utils;

namespace TorriDor
{
	/// <summary>
	/// Группа модификаторов.
	/// Группа объеденяет список модификаторов (Modifiers) и содержит правила для их выбора (минимальное, максимальное кол-во, обязательность добавления)
	/// Отмечается нужно ли или нет сворачивать данную группу (collapsible)
	/// Для бесплатных модификаторов можно указать максимальную цену (freePrice) и максимальное кол-во (freeQuantity)
	/// </summary>
	[Serializable, DataContract]
	public class DOGroupModifier : BaseDOEntity
	{
		[DataMember] public String Title { get; set; }

		[DataMember] public Int32 MinModifiersCount { get; set; }

		[DataMember] public Int32 MaxModifiersCount { get; set; }

		public SelectionTypes SelectionType {
			get {
				// SelectOne only when both bounds are exactly 1; for example, a minimum of 0 with
				// a maximum of 1 is still Multiselect.
				if (MinModifiersCount.Equals (1) && MaxModifiersCount.Equals (1))
					return SelectionTypes.SelectOne;
				return SelectionTypes.Multiselect;
			}
		}

		public enum SelectionTypes {
			SelectOne,
			Multiselect,
			/// <summary>
			/// Checkbox shares the value of Multiselect, so code comparing against either cannot
			/// tell them apart.
			/// </summary>
			Checkbox = Multiselect
		}

		public Boolean Required {
			get {
				// A MinModifiersCount of 1 or more makes the group required; the constructor
				// default of 0 leaves it optional.
				return MinModifiersCount >= 1;
			}
		}

		[DataMember] public List<Int32> DefaultModifierIds { get; set; }

        [DataMember]
        public List<Int32> ModifierIds { get; set; }

		/// <summary>
		/// Defaults to no minimum and an effectively unlimited maximum; ModifierIds is left
		/// unassigned here.
		/// </summary>
		public DOGroupModifier () : base()
		{
			DefaultModifierIds = new List<Int32> ();
			MinModifiersCount = 0;
			MaxModifiersCount = Int32.MaxValue;
		}

		public DOGroupModifierSetting.FreeTypes FreeType(DOPosition position) {
			return GetSettings (position).FreeType;
		}

		public DOGroupModifierSetting.Collapsible CollapsibleType(DOPosition position) {
			var type = GetSettings(position).CollapsibleType;
			// An explicit setting wins. Default falls back to not collapsible for required groups
			// and collapsible for optional ones.
			if (type != DOGroupModifierSetting.Collapsible.Default)
				return type;
			return Required ? DOGroupModifierSetting.Collapsible.False : DOGroupModifierSetting.Collapsible.True;
		}

		public Decimal FreePrice(DOPosition position) {
			return GetSettings (position).FreePrice;
		}

		public Int32 FreeQuantity (DOPosition position) {
			return GetSettings (position).FreeQuantity;
		}

		public Int64 GetPriority (DOPosition position) {
			return GetSettings (position).Priority;
		}

		/// <summary>
		/// Returns null when the position has no setting with this group's Id, so the per-position
		/// accessors above assume such a setting exists.
		/// </summary>
		DOGroupModifierSetting GetSettings (DOPosition position) {
			return position.GroupModifiersSettings.FirstOrDefault (arg => arg.Id == Id);
		}

		public List<DOModifier> Modifiers
		{
			get
			{
				var ret = new List<DOModifier>();
				// The result follows the order of ModifierIds. Ids with no matching engine
				// modifier are skipped, and the list is rebuilt on each read.
				foreach (var modifierId in ModifierIds)
				{
					var mod = LpBackend.Instance.DOEngine.Modifiers.FirstOrDefault(arg => arg.Id == modifierId);
					if (mod != null)
					{
						ret.Add(mod);
					}
				}
				return ret;
			}
		}


		public string NotAddedText {
			get {
				// Optional groups return an empty string.
				return Required ? I18N.MODIFIERS_WERE_NOT_ADDED : "";
			}
		}

		public string DefaultModifiersText {
			get {
				var text = "";

				// Joins the titles of the resolved defaults with ", ", for example two defaults
				// titled A and B give "A, B". When none resolve, the not-added text is returned.
				if (DefaultModifiers != null && DefaultModifiers.Count > 0)
				{
					for (var ii = 0; ii < DefaultModifiers.Count; ++ii)
					{
						var mod = DefaultModifiers[ii];
						text += mod.Title;
						if (ii != DefaultModifiers.Count - 1)
						{
							text += ", ";
						}
					}
					return text;
				}
				return NotAddedText;
			}
		}

		public List<DOModifier> DefaultModifiers
		{
			get
			{
				var ret = new List<DOModifier>();
				if (DefaultModifierIds != null)
				{
					foreach (var modifierId in DefaultModifierIds)
					{
						var mod = LpBackend.Instance.DOEngine.Modifiers.FirstOrDefault(arg => arg.Id == modifierId);
						if (mod != null)
						{
							ret.Add(mod);
						}
					}
				}
				return ret;
			}
		}

        /// <summary>
        /// Comparator for group modifiers sorting by priority. Biggest priority is the first
        /// </summary>
        public static Int32 PriorityComparator(DOPosition position, DOGroupModifier first, DOGroupModifier second)
        {
            // Same descending-priority rule as the engine's comparators, with priority taken from
            // the position's setting for each group.
            if (first.GetPriority(position) != second.GetPriority(position))
                if (first.GetPriority(position) > second.GetPriority(position))
                    return -1;
                else
                    return 1;
            else
                return 0;
        }

		public string GetFreeOptionsString (DOPosition position)
		{
			// Multiselect groups get a header only when the free quantity is below the maximum.
			// Example: FreeQuantity 3 and MaxModifiersCount 3 give "". The free type then selects
			// a price or a quantity header, and any other type gives "".
			if (SelectionType != SelectionTypes.Multiselect || FreeQuantity(position) >= MaxModifiersCount)
				return "";
			switch (FreeType (position)) {
				case DOGroupModifierSetting.FreeTypes.Price:
					return I18N.FREE_MODIFIERS_PRICE_HEADER(FreePrice(position));
				case DOGroupModifierSetting.FreeTypes.Quantity:
					return I18N.FREE_MODIFIERS_QUANTITY_HEADER(FreeQuantity(position));
			}
			return "";
		}
	}
}
