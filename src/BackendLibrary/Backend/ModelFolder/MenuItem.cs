using System.Collections.Generic;

namespace BackendLibrary.Backend.ModelFolder
{
    /// <summary>
    /// Пункт меню доставки из ответа sync-menu (элемент menu-item); в меню превращается в MenuCard
    /// </summary>
    public class MenuItem
    {
        public enum BadgeType
        {
            Hot1,
            Hot2,
            Hot3,
            Vegan
        }

        public int Id { get; set; }

        public long Version { get; set; }

        public int CategoryId { get; set; }

        public int Priority { get; set; }

        public string PreviewText { get; set; }

        public string Description { get; set; }

        public int Price { get; set; }

        public bool PriceVisible { get; set; }

        public string ImageUrl { get; set; }

        public string Tag { get; set; }

        /// <summary> Цвет метки: r, g, b </summary>
        public byte[] TagColor { get; set; }

        public List<BadgeType> BageTypes { get; set; }

        public MenuItem()
        {
            PriceVisible = true;
            BageTypes = new List<BadgeType>();
        }
    }
}
