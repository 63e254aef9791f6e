/*
 * Runs one delivery menu sync. It builds a request carrying the current menu version, rejects a
 * blank request or a blank response, and parses the reply. The new menu is then merged into the
 * model under Model.Lock, after which a save and a high-priority image load are scheduled. The
 * finally block clears WaitingForUpdateMenu and notifies listeners on both success and failure,
 * while any exception still propagates to the caller.
 */
using System.Linq;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.Network.Requests;
using BackendLibrary.Backend.Network.Responses;
using BackendLibrary.LogFolder;

namespace BackendLibrary.Backend.TasksFolder
{
    /// <summary>
    /// Загружает меню доставки (не цифровой заказ): категории, пункты меню и настройки доставки, в Model.Menu
    /// </summary>
    public class SyncMenuTask : Task
    {
        public SyncMenuTask(bool isNecessaryTask = false)
            : base("SyncMenuTask", isNecessaryTask)
        { }

        public override void ExecuteTask()
        {
            try
            {
                var currentMenu = Engine.Instance.Model.Menu;
                // Sends version 0 when there is no menu yet.
                var syncMenuRequest = new SyncMenuRequest(currentMenu != null ? currentMenu.Version : 0);
                var requestToServer = syncMenuRequest.GenerateRequestAndCatchExceptions();
                if (string.IsNullOrWhiteSpace(requestToServer))
                    throw new LpEmptyRequestException();
                // Result blocks this task's thread until the reply arrives; a failure of the
                // asynchronous call surfaces wrapped in an AggregateException.
                var responseFromServer = ServerRequester.SendPostRequest(requestToServer, "sync-menu", 1).Result;
                if (string.IsNullOrWhiteSpace(responseFromServer))
                    throw new LpNoResponseException();
                var syncMenuResponse = new SyncMenuResponse(responseFromServer);

                // Holding the lock keeps other model readers from seeing a menu that is only
                // partly merged.
                lock (Model.Lock)
                {
                    ApplyResponseToModel(syncMenuResponse);
                }
                LpLogger.LOG_I("Menu was updated. Version: " + Engine.Instance.Model.Menu.Version);
                Engine.ScheduleSaveModelImmediately();
                Engine.ScheduleHighPriorityLoadMenuCategoriesImages();
            }
            finally
            {
                // Runs even when an exception propagates, so anything waiting on the menu is
                // released and told.
                Engine.Instance.WaitingForUpdateMenu = false;
                LpBackend.Instance.NotifyOnMenuUpdated();
            }
        }

        /// <summary>
        /// Carries the user's state from the old menu into the parsed one and then makes the parsed
        /// menu current.
        /// </summary>
        private void ApplyResponseToModel(SyncMenuResponse response)
        {
            var oldMenu = Engine.Instance.Model.Menu;
            var menu = response.Menu;
            if (oldMenu != null)
            {
                // корзина, ответы на вопросы и выбранный способ оплаты остаются
                foreach (var menuCard in menu.MenuItems)
                {
                    // Items are matched by Id. A new item keeps the count it was parsed with, and
                    // the counts of items missing from the response are dropped.
                    var oldCard = oldMenu.FindMenuItemById(menuCard.Id);
                    if (oldCard != null)
                        menuCard.OrderCount = oldCard.OrderCount;
                }
                menu.SelectedPaymentOption = oldMenu.SelectedPaymentOption;
                menu.DeliveryEulaChecked = oldMenu.DeliveryEulaChecked;
                // The old menu's Type replaces the one parsed from the response.
                menu.Type = oldMenu.Type;

                // The old question lists, which hold the answers, are put back first; the
                // questions from the response are then applied onto them.
                var deliveryQuestions = menu.DeliveryQuestions;
                menu.DeliveryQuestions = oldMenu.DeliveryQuestions;
                menu.ApplyDeliveryQuestions(deliveryQuestions);
                var pickUpQuestions = menu.PickUpFormQuestions;
                menu.PickUpFormQuestions = oldMenu.PickUpFormQuestions;
                menu.ApplyPickUpQuestions(pickUpQuestions);
            }
            // Sorting happens after the assignment, on the menu the model now holds, still under
            // the caller's lock.
            Engine.Instance.Model.Menu = menu;
            menu.SortCategories();
        }
    }
}
