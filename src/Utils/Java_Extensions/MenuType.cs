using BackendLibrary.Backend.ModelFolder;

namespace Utils.Java_Extensions
{
    /// <summary>
    /// Прежнее имя типа заказа меню доставки (Menu.DeliveryType)
    /// </summary>
    public static class MenuType
    {
        /// <summary>
        /// Same value as Menu.DeliveryType.Delivery, so the two compare equal.
        /// </summary>
        public const Menu.DeliveryType Delivery = Menu.DeliveryType.Delivery;
    }
}
