/*
 * Describes a menu category as an AbstractSection whose image is built from its id, version and
 * URL. It also offers lookup and order-count helpers over the engine's current menu and the cards
 * that Menu.SortCategories puts into it.
 */
using System.Linq;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.UtilsFolder;

namespace BackendLibrary.Backend.ModelFolder
{
    [System.Serializable]
    [System.Runtime.Serialization.DataContract]
    public class MenuCategory : AbstractSection
    {
        [System.Runtime.Serialization.DataMember]
        public string ImageUrl { get; set; }

        /// <summary>
        /// Version comes first here but is passed to the base after description.
        /// </summary>
        public MenuCategory(long version,  int id, int priority, string name, string imageUrl, string description = null) : 
            base(id, priority, name, description, version, LPImage.CreateMenuCategoryImage(id, version, imageUrl))
        {
            ImageUrl = imageUrl;
        }

        public static MenuCategory FindCategoryById(int id)
        {
            // Searches the engine's current menu, whose Categories may already lack empty
            // categories after a sort; returns null when the Id is absent.
            return Engine.Instance.Model.Menu.Categories.FirstOrDefault(category => category.Id == id);
        }

        public int GetOrderCount()
        {
            // Sums OrderCount over this category's cards: counts 2, 0 and 1 give 3. Every card
            // must be a MenuCard.
            return Cards.Sum(abstractCard => (abstractCard as MenuCard).OrderCount);
        }  
    }
}
