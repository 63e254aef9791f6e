/*
 * Abstract base for menu and gift positions, holding their serialized catalogue data and
 * per-position group modifier settings. Settings are resolved against the engine's group modifiers
 * on each access and sorted for this position. DOGroupModifierSetting stores a group's order,
 * collapsing and free-allowance setup for one position.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using TorriDor.Modules.DigitalOrdering;
using BackendLibrary.UserInterface;
using BackendLibrary.UtilsFolder;
using BackendLibrary;
using System.Linq;

namespace TorriDor
{
    [Serializable]
    [DataContract]
    public abstract class DOPosition : BaseDOEntity, IMainScreenElement
    {
        [DataMember]
        public int CategoryId { get; set; }

        [DataMember]
        public long Priority { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public decimal Tax { get; set; }

        [DataMember]
        public decimal Price { get; set; }

        [DataMember]
        public LPImage Image { get; set; }

        [DataMember]
        public bool IsGiftOnly { get; set; }

        [DataMember]
        public List<DOGroupModifierSetting> GroupModifiersSettings { get; set; }

        public DOPosition()
        {
            Tax = decimal.Zero;
            GroupModifiersSettings = new List<DOGroupModifierSetting>();
            IsGiftOnly = false;
        }

        /// <summary>
        /// Adds up Count over every line of the current order with this Id, so the same item with
        /// different modifiers is counted together.
        /// </summary>
        public int GetFullCount()
        {
            var list = LpBackend.Instance.DOEngine.CurrentOrder.Entities;
            var total = 0;

            foreach (var p in list)
            {
                if (p.Position.Id == Id)
                {
                    total += p.Count;
                }
            }

            return total;
        }

        /// <summary>
        /// Builds a new list on each call. Settings whose Id matches no engine group modifier are
        /// dropped, and the rest are sorted by their priority for this position.
        /// </summary>
        public List<DOGroupModifier> GroupModifiers
        {
            get
            {
                var result = new List<DOGroupModifier>();
                foreach (var groupModifierSetting in GroupModifiersSettings)
                {
                    var gm = LpBackend.Instance.DOEngine.GroupModifiers.FirstOrDefault(arg => arg.Id == groupModifierSetting.Id);
                    if (gm != null)
                    {
                        result.Add(gm);
                    }
                }
                result.Sort((x, y) => DOGroupModifier.PriorityComparator(this, x, y));
                return result;
            }
        }

        public Dictionary<int, List<DOModifier>> DefaultGroupModifiers
        {
            get
            {
                try
                {
                    // Only groups with DefaultModifierIds are included. Any exception, such as
                    // ToDictionary meeting a duplicate group id, gives an empty dictionary.
                    return GroupModifiers.Where(gm => gm.DefaultModifierIds != null).ToDictionary(gm => gm.Id, gm => gm.DefaultModifiers);
                }
                catch
                {
                    return new Dictionary<int, List<DOModifier>>();
                }
            }
        }

        public abstract MainScreenElementType GetScreenCardType(BackendLibrary.ApplicationScreenType type = BackendLibrary.ApplicationScreenType.Default);

        public abstract int MaxCountToUse { get; }

        public abstract string FormattedPrice { get; }

        public abstract bool NeedToShowCoin { get; }
    }

    [Serializable]
    [DataContract]
    public class DOGroupModifierSetting
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public long Priority { get; set; }

        [DataMember]
        public Collapsible CollapsibleType { get; set; }

        [DataMember]
        public FreeTypes FreeType { get; set; }

        [DataMember]
        public decimal FreePrice { get; set; }

        [DataMember]
        public int FreeQuantity { get; set; }

        /// <summary>
        /// Yes and No share the values of True and False, and Default is the third value.
        /// </summary>
        public enum Collapsible
        {
            True,
            False,
            Default,
            Yes = True,
            No = False
        }

        public enum FreeTypes
        {
            None,
            Price,
            Quantity
        }

        /// <summary>
        /// By default there is no free allowance (FreeTypes.None), and collapsing is left at
        /// Default.
        /// </summary>
        public DOGroupModifierSetting()
        {
            FreeType = FreeTypes.None;
            CollapsibleType = Collapsible.Default;
        }
    }
}
