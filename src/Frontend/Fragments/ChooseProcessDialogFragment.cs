/*
 * Lists the backend's sorted digital-order processes as chooser items, each with a title, a short
 * description by type and an icon. Choosing one dismisses the dialog and sends that process's id
 * to the backend.
 */
using System.Collections.Generic;
using Android.Views;
using BackendLibrary;
using BackendLibrary.Utils.i18n;
using TorriDor;

namespace Frontend.Fragments
{
    /// <summary>
    /// Выбор процесса цифрового заказа (доставка, самовывоз, в зале, кейтеринг), когда процессов несколько
    /// </summary>
    public class ChooseProcessDialogFragment : ChooserStyledDialogFragment
    {
        private const string DeliveryIcon = "v";
        private const string OutletIcon = "P";

        public static ChooseProcessDialogFragment NewInstance()
        {
            return new ChooseProcessDialogFragment();
        }

        /// <summary>
        /// Read from the backend on every access, so ItemCount and BindItem see the list as it is
        /// at that moment.
        /// </summary>
        private List<DOProcess> Processes => LpBackend.Instance.DOEngine.SortedProcesses;

        protected override int ItemCount => Processes.Count;

        protected override string Title => I18N.DO_PROCESS_CHOOSE_MESSAGE_TITLE;

        protected override Item BindItem(int position, View view)
        {
            var process = Processes[position];
            // The id is copied before the handler is attached, so the click sends the id of the
            // process bound here.
            int processId = process.Id;
            view.Click += delegate
            {
                Dismiss();
                LpBackend.Instance.OnSelectProcessOnDOSelectionMessage(processId);
            };

            string description;
            switch (process.Type)
            {
                case DOProcess.Types.Delivery:
                    description = I18N.DELIVERY_PROCESS_SHORT_DESCRIPTION;
                    break;
                case DOProcess.Types.Catering:
                    description = I18N.CATERING_PROCESS_SHORT_DESCRIPTION;
                    break;
                case DOProcess.Types.EatIn:
                    description = I18N.EATIN_PROCESS_SHORT_DESCRIPTION;
                    break;
                // Pickup, and any type not named above, share the pickup description.
                default:
                    description = I18N.PICKUP_PROCESS_SHORT_DESCRIPTION;
                    break;
            }
            // The icon follows IsDelivery rather than the type switch: delivery processes get
            // DeliveryIcon, and all others get OutletIcon.
            return new Item(process.Title, description, process.IsDelivery() ? DeliveryIcon : OutletIcon);
        }
    }
}
