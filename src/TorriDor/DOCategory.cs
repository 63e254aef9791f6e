/*
 * DOCategory is a serializable category in the digital-ordering menu. Its positions and
 * subcategories are not stored; each is computed on access by matching ids against the engine's
 * MenuPositions and Categories. GetPositionsViews builds a screen list that holds the category
 * itself when it has a description, then the positions of the category and all its descendants,
 * filtered and sorted. Either presents are sorted by price, or ordinary positions by priority. The
 * cart counters match the engine's cart items to positions by id.
 */
using System.Collections.Generic;
using BackendLibrary;
using BackendLibrary.UserInterface;
using System.Runtime.Serialization;
using TorriDor.Modules.DigitalOrdering;
using BackendLibrary.Backend.EngineFolder;
using System.Linq;
using System;
using System.Collections;

namespace TorriDor
{
    [DataContract]
    [Serializable]
    public class DOCategory : BaseDOEntity, IMainScreenElement
    {
        [DataMember]
        public int ParentCategoryId { get; set; }

        [DataMember]
        public long Priority { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public BackendLibrary.UtilsFolder.LPImage Image { get; set; }

        public DOCategory()
        {
        }

        // not a DataMember
        public List<DOPosition> Positions
        {
            get
            {
                // A new list is built on every access, with gift-only positions excluded. This
                // getter reads Engine.Instance.DOEngine, whereas the other members use
                // LpBackend.Instance.DOEngine.
                List<DOPosition> positionsList = new List<DOPosition>();

                foreach (DOPosition item in BackendLibrary.Backend.EngineFolder.Engine.Instance.DOEngine.MenuPositions)
                {
                    if (item.CategoryId == Id && !item.IsGiftOnly)
                    {
                        positionsList.Add(item);
                    }
                }

                return positionsList;
            }
        }

        public List<DOPosition> PositionsWithSubCategories
        {
            get
            {
                List<DOPosition> positions = new List<DOPosition>();
                // Own positions come first, then each subcategory's positions, recursively and
                // depth-first. The recursion ends only if the parent links form no cycle.
                positions.AddRange(Positions);
                foreach (DOCategory itemCategory in SubCategories)
                {
                    positions.AddRange(itemCategory.PositionsWithSubCategories);
                }
                return positions;
            }
        }

        public IEnumerable<DOCategory> SubCategories
        {
            get
            {
                // The Where query is lazy, so the engine's category list is re-read each time the
                // result is enumerated.
                return BackendLibrary.Backend.EngineFolder.Engine.Instance.DOEngine.Categories.Where(
                    item => item.ParentCategoryId == Id);
            }
        }

        public List<IMainScreenElement> GetPositionsViews()
        {
            List<IMainScreenElement> elements = new List<IMainScreenElement>();

            // A copy is taken, so the RemoveAll and Sort calls below don't touch any engine list.
            List<DOPosition> screenPositions = new List<DOPosition>(this.PositionsWithSubCategories);
            // A category with a description becomes the first element and is rendered as a
            // description card, as decided by GetScreenCardType.
            if (!string.IsNullOrWhiteSpace(Description))
            {
                elements.Add(this);
            }

            if (LpBackend.Instance.DOEngine.PresentsCategoryId == this.Id)
            {
                // For the presents category, only gift positions are kept, ordered by the price of
                // the linked present in ascending order.
                screenPositions.RemoveAll(obj => !(obj is DOGiftPosition));
                screenPositions.Sort(PriorityComparatorPresents);
            }
            else
            {
                // All other categories order their positions by descending priority.
                screenPositions.Sort(PriorityComparatorMenuPositions);
            }

            foreach (DOPosition item in screenPositions)
            {
                // Deleted positions are dropped after sorting and are never shown.
                if (item.State != DOEntityState.Deleted)
                {
                    elements.Add(item);
                }
            }

            return elements;
        }

        private static int PriorityComparatorPresents(DOPosition f, DOPosition s)
        {
            var first = f as DOGiftPosition;
            var second = s as DOGiftPosition;

            // A pair that is not two gift positions compares as equal.
            if (first == null || second == null)
                return 0;

            if (first.LinkedPresent.GetPrice() != second.LinkedPresent.GetPrice())
            {
                // Ascending price: a present priced 100 sorts before one priced 250.
                if (first.LinkedPresent.GetPrice() < second.LinkedPresent.GetPrice())
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }

            return 0;
        }

        public static int PriorityComparatorMenuPositions(DOPosition first, DOPosition second)
        {
            // Descending priority: a position with priority 10 comes before one with priority 3.
            if (first.Priority != second.Priority)
            {
                if (first.Priority > second.Priority)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }

            return 0;
        }

        public MainScreenElementType GetScreenCardType(ApplicationScreenType type = ApplicationScreenType.Default)
        {
            if (type == ApplicationScreenType.DOCategoryScreen)
            {
                return MainScreenElementType.DOCategoryDescription;
            }

            return MainScreenElementType.DOCategory;
        }

        public int GetCartPositionsCount()
        {
            int count = 0;

            // Only this category's direct positions are matched. Cart item counts are summed by
            // position id. For example, a cart with id 7 at count 2 and id 9 at count 1 gives 2 if
            // only position 7 belongs here.
            List<DOPosition> positions = new List<DOPosition>(this.Positions);

            foreach (var position in LpBackend.Instance.DOEngine.GetCartItemsList())
            {
                bool inList = positions.Any(arg => arg.Id == position.Position.Id);

                if (inList)
                {
                    count += position.Count;
                }
            }

            return count;
        }

        public int GetFullCount()
        {
            int count = GetCartPositionsCount();

            // Adds one level of subcategories. Deeper descendants are not counted.
            foreach (var category in SubCategories)
            {
                count += category.GetCartPositionsCount();
            }

            return count;
        }

        public bool IsParentCategory()
        {
            // A category is a parent only if some category points to it and it has no positions of
            // its own.
            return LpBackend.Instance.DOEngine.Categories.Any(item => item.ParentCategoryId == Id) 
                && this.Positions.Count == 0;
        }
    }
}
