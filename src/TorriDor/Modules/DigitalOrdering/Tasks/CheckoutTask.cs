/*
 * Builds the checkout request for the current digital order, posts it to the server and records
 * the accepted order locally. GenerateRequest reads the current order from LpBackend's DOEngine
 * and assembles a JSON body with the client and process ids, delivery or outlet details,
 * completion time, the payment breakdown and two cart arrays. WriteCardPositionInfo turns cart
 * positions into JSON and calls GetModifiersPriceInGroup to price each modifier after the group's
 * free allowance. Execute sends that body to the "checkout" endpoint, copies the returned order
 * id, version, status and delivery phone onto the current order, and stores a DOPaidOrder copy in
 * the engine's order list before saving the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RestSharp;
using Newtonsoft.Json.Linq;
using BackendLibrary;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.LogFolder;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;

namespace TorriDor.Modules.DigitalOrdering.Tasks
{
    public class CheckoutTask
    {
        /// <summary>
        /// Turns the current order into the checkout JSON string. For ASAP orders it also
        /// overwrites OrderDate with AsapTime, so calling it changes the order.
        /// </summary>
        public string GenerateRequest()
        {
            var doOrder = LpBackend.Instance.DOEngine.CurrentOrder;

            var request = new JsonObject();
            request.Add("clientId", Engine.Instance.Model.ClientId);
            request.Add("processId", doOrder.ProcessId);

            // Delivery orders carry the address, apartment and district. The zip code is added
            // only when it is non-empty, so the key is absent rather than blank.
            if (doOrder.IsDelivery())
            {
                request.Add("addressBuilding", doOrder.Address);
                request.Add("addressApartment", doOrder.Address2);
                request.Add("districtId", doOrder.SelectedRegionId);
                if (!string.IsNullOrEmpty(doOrder.AddressZipCode))
                {
                    request.Add("addressZipCode", doOrder.AddressZipCode);
                }
            }
            
            // Only take-out and eat-in orders name an outlet. Delivery orders are located by
            // address and district instead.
            if (doOrder.Process.Type == DOProcess.Types.TakeOut || doOrder.Process.Type == DOProcess.Types.EatIn)
            {
                request.Add("outletId", doOrder.OutletId);   
            }

            var completeOrderTimeObj = new JsonObject();
            completeOrderTimeObj.Add("type", doOrder.CompleteOrderType == DOOrder.CompleteOrderTypes.Asap ? "ASAP" : "CUSTOM");
            // For ASAP orders the date sent is the ASAP time. It is written back onto the order,
            // so later reads of OrderDate match what was submitted.
            if (doOrder.CompleteOrderType == DOOrder.CompleteOrderTypes.Asap)
            {
                doOrder.OrderDate = doOrder.AsapTime;
            }
            completeOrderTimeObj.Add("date", LpDateTime.DateToStringServerFormat(doOrder.OrderDate));
            completeOrderTimeObj.Add("timeFrom", LpDateTime.TimeToStringServerFormat(doOrder.OrderTimeFrom));
            // timeTo is sent only for delivery orders. All other orders send just timeFrom.
            if (doOrder.IsDelivery())
            {
                completeOrderTimeObj.Add("timeTo", LpDateTime.TimeToStringServerFormat(doOrder.OrderTimeTo));
            }
            request.Add("completeOrderTime", completeOrderTimeObj);

            // The filled form token is sent whenever the order has a form attached.
            if (doOrder.Form != null)
            {
                request.Add("filledFormId", doOrder.FilledFormToken);
            }

            var paymentObj = new JsonObject();
            // Both tipAmount and total are computed from SelectedTipPercent, so the two fields
            // stay consistent with each other.
            paymentObj.Add("type", PaymentModule.Instance.GetCurrentPaymentMethod().PaymentTypeStr);
            paymentObj.Add("subtotal", doOrder.GetSubtotal());
            paymentObj.Add("tipPercent", doOrder.SelectedTipPercent);
            paymentObj.Add("tipAmount", doOrder.GetTip(doOrder.SelectedTipPercent));
            if (doOrder.IsDelivery())
            {
                paymentObj.Add("deliveryFee", doOrder.GetDeliveryFee());
            }
            paymentObj.Add("tax", doOrder.GetTax());
            paymentObj.Add("total", doOrder.GetTotal(doOrder.SelectedTipPercent));
            // Gift cards are included only when the gift certificate module is initialised and a
            // certificate is selected. The array then holds exactly that one unformatted number.
            if (GiftCertificatesModule.IsInitialized())
            {
                GiftCertificate giftCertificate = GiftCertificatesModule.Instance.GetCurrentSelectedGiftCertificate();
                if (giftCertificate != null)
                {
                    var giftCards = new JsonArray();
                    giftCards.Add(giftCertificate.NumberWithoutFormat);
                    paymentObj.Add("giftCards", giftCards);
                }
            }
            request.Add("payment", paymentObj);

            // The cart is split by position type: DOMenuPosition entries go to items and
            // DOGiftPosition entries go to gifts. Positions of any other type are sent in neither
            // array.
            request.Add("items", WriteCardPositionInfo(doOrder.GetCartItemsList().Where(arg => arg.Position is DOMenuPosition)));

            request.Add("gifts", WriteCardPositionInfo(doOrder.GetCartItemsList().Where(arg => arg.Position is DOGiftPosition)));

            return request.ToString();
        }

        /// <summary>
        /// Each cart position becomes an object with its id, count, unit price and modifier groups.
        /// The modifier prices are the values left after the free allowance, as returned by
        /// GetModifiersPriceInGroup.
        /// </summary>
        JsonArray WriteCardPositionInfo(IEnumerable<DOCartPosition> positions)
        {
            var arrayString = new JsonArray();

            foreach(var pos in positions)
            {
                var posObj = new JsonObject();
                posObj.Add("id", pos.Id);
                posObj.Add("count", pos.Count);
                posObj.Add("price", pos.Position.Price);
                // A gift position whose linked present has at least one linked item also sends the
                // first of them as item-id. The null and count checks stop an empty or missing
                // list from throwing.
                if (pos.Position is DOGiftPosition && 
                    (pos.Position as DOGiftPosition).LinkedPresent.DigitalOrderingLinkedItems != null && 
                    (pos.Position as DOGiftPosition).LinkedPresent.DigitalOrderingLinkedItems.Count > 0)
                {
                    posObj.Add("item-id", (pos.Position as DOGiftPosition).LinkedPresent.DigitalOrderingLinkedItems [0]);
                }

                var modGroupJsonArr = new JsonArray();
                // Modifiers is keyed by group id, with the chosen modifiers as the value, so each
                // entry produces one group object.
                foreach(var modGroup in pos.Modifiers)
                {
                    var groupPricesDict = this.GetModifiersPriceInGroup (modGroup.Key, modGroup.Value, pos.Position);

                    var modGroupJsonObj = new JsonObject();
                    modGroupJsonObj.Add("id", modGroup.Key);

                    var modJsonArr = new JsonArray();
                    foreach (KeyValuePair<int,decimal> priceModPair in groupPricesDict) 
                    {
                        var modJsonObj = new JsonObject();
                        modJsonObj.Add("id", priceModPair.Key);
                        modJsonObj.Add("price", priceModPair.Value);

                        modJsonArr.Add(modJsonObj);
                    }
                    modGroupJsonObj.Add("modifiers", modJsonArr);

                    modGroupJsonArr.Add(modGroupJsonObj);
                }
                posObj.Add("modifiersGroups", modGroupJsonArr);

                arrayString.Add(posObj);
            }

            return arrayString;
        }

        /// <summary>
        /// Returns a map from modifier id to charged price for one group, applying the group's free
        /// allowance for this position in list order. A modifier id that appears twice makes
        /// Dictionary.Add throw. A free type outside the three cases below returns an empty map.
        /// </summary>
        Dictionary<int, decimal> GetModifiersPriceInGroup(int gmid, List<DOModifier> modifiers, DOPosition position)
        {
            var result = new Dictionary<int, decimal>();

            var groupModifier = Engine.Instance.DOEngine.GroupModifiers.FirstOrDefault (arg => arg.Id == gmid);
            var freeType = groupModifier.FreeType(position);
            switch (freeType)
            {
            case DOGroupModifierSetting.FreeTypes.None:
                foreach (var mod in modifiers) 
                {
                    result.Add (mod.Id, mod.Price);
                }
                break;

            // The free amount is used up in list order. With freePrice 5 and modifiers priced 3, 4
            // and 2: the first is charged 0, leaving 2; the second is charged 4 - 2 = 2, leaving
            // 0; the third pays its full 2.
            case DOGroupModifierSetting.FreeTypes.Price:
                {
                    var freePrice = groupModifier.FreePrice (position);

                    var actualFreePrice = freePrice;
                    foreach (var mod in modifiers) 
                    {
                        if (actualFreePrice > 0) 
                        {
                            if (mod.Price >= actualFreePrice)
                            {
                                result.Add (mod.Id, mod.Price - actualFreePrice);
                                actualFreePrice = 0;
                            }
                            else
                            {
                                actualFreePrice -= mod.Price;
                                result.Add (mod.Id, 0);
                            }
                        } 
                        else 
                        {
                            result.Add (mod.Id, mod.Price);
                        }
                    }
                }
                break;

            // The first freeQuantity modifiers in list order are free and the rest pay full price.
            // With freeQuantity 2 and modifiers A, B and C, only C is charged. Take and Skip make
            // every modifier free when the quantity exceeds the list length.
            case DOGroupModifierSetting.FreeTypes.Quantity:
                {
                    var freeQuantity = groupModifier.FreeQuantity (position);
                    foreach (var mod in modifiers.Take(freeQuantity)) 
                    {
                        result.Add (mod.Id, 0);
                    }
                    foreach (var mod in modifiers.Skip(freeQuantity)) 
                    {
                        result.Add (mod.Id, mod.Price);
                    }
                }
                break;
            }

            return result;
        }

        /// <summary>
        /// Returns true only when the server accepts the order. A failed send, a rejected order or
        /// any exception while parsing gives false.
        /// </summary>
        public async Task<bool> Execute()
        {
            try
            {
                LpLogger.LOG_I("DO CheckoutTask started");
                // generate request
                var requestStr = GenerateRequest ();

                // send request
                var responseStr = await DOServerRequester.SendPostRequest(requestStr, "checkout");
                // DOServerRequester returns null when the response is not a string, and that is
                // treated as a send failure.
                if (responseStr == null) 
                {
                    LpLogger.LOG_W("Cannot send DO checkout");
                    return false;
                }

                var rootObject = JObject.Parse(responseStr);

                // If accepted is missing, the indexer returns null and ToString throws. The
                // exception is caught below and reported as a failure.
                var isSuccessfull = Convert.ToBoolean(rootObject ["accepted"].ToString());
                var resultText = rootObject ["resultText"] != null ? (string)rootObject ["resultText"] : "";
                if (isSuccessfull)
                {
                    LpBackend.Instance.DOEngine.CurrentOrder.OrderId = Convert.ToInt32 (rootObject ["orderId"].ToString ());
                    LpBackend.Instance.DOEngine.CurrentOrder.Version = Convert.ToInt64 (rootObject ["version"].ToString ());
                    // statusString and deliveryServicePhone are optional, so the order keeps its
                    // existing values when the server leaves them out.
                    if (rootObject ["statusString"] != null) 
                    {
                        LpBackend.Instance.DOEngine.CurrentOrder.StatusString = (string)rootObject ["statusString"];
                    }
                    if (rootObject ["deliveryServicePhone"] != null) 
                    {
                        LpBackend.Instance.DOEngine.CurrentOrder.DeliveryServicePhoneToCall = (string)rootObject ["deliveryServicePhone"] ["dialFormat"];
                        LpBackend.Instance.DOEngine.CurrentOrder.DeliveryServicePhoneToShow = (string)rootObject ["deliveryServicePhone"] ["visibleFormat"];
                    }

                    // The paid order is built after the server fields are copied, so it carries
                    // the new order id. Any earlier entry with the same id is removed first, so
                    // the list holds one entry per order id. The cache is then saved.
                    DOPaidOrder paidOrder = new DOPaidOrder (LpBackend.Instance.DOEngine.CurrentOrder);
                    paidOrder.SuccessMessage = resultText;
                    Engine.Instance.DOEngine.Orders.RemoveAll(arg => arg.OrderId == paidOrder.OrderId);
                    Engine.Instance.DOEngine.Orders.Add(paidOrder);
                    DOCache.SaveMenu();
                }

                return isSuccessfull;
            }
            catch(Exception ex)
            {
                LpLogger.LOG_W("Cannot send DO checkout because of an exception", ex);
                return false;
            }
        }
    }
}
