/*
 * Synchronises the locally held digital-ordering orders with the server. Each attempt posts the
 * client id with every known order id and version, then merges the reply into the engine's Orders
 * list. Active orders are created or refilled in place, and orders in any other state are removed.
 * A caller waiting on a just-paid order passes its id and a repeat count. The task polls until
 * that order has a PosId, until the server deletes it, or until the attempts run out. Each
 * successful exit saves the cache and refreshes the main screen.
 */
using BackendLibrary;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.PaymentProcessing;
using BackendLibrary.LogFolder;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace TorriDor.Modules.DigitalOrdering.Tasks
{
	public class UpdateOrdersTask : IPaymentProcessingTask
	{
		public UpdateOrdersTask()
		{
		}

		/// <summary>
		/// The delay comes before every attempt, the first included. With repeatCount 3 and
		/// waitTimeSeconds 5, up to three requests are sent, about 5 s apart. With repeatCount 0 or
		/// less, no request is made and the method still saves and returns true.
		/// </summary>
		public async Task<bool> Execute(int waitTimeSeconds, int repeatCount, int paidOrderId = -1)
		{

			int i = 0;
			while (i < repeatCount)
			{
				if (waitTimeSeconds > 0)
				{
					await Task.Delay(waitTimeSeconds * 1000);
				}
				try
				{
					LpLogger.LOG_I("DO UpdateOrdersTask started", null, null);
					// With no DO engine the attempt returns false at once and nothing is saved.
					if (Engine.Instance.DOEngine != null)
					{
						string response = await DOServerRequester.SendPostRequest(this.GenerateRequest(), "orders", "");
						if (response == null)
						{
							LpLogger.LOG_W("Cannot update DO orders", null, null);
							return false;
						}
						else
						{
							DOEngine doEngine = LpBackend.Instance.DOEngine;
							// Any parse failure or missing field in this block throws into the
							// catch below, which ends every remaining attempt with false. Orders
							// already merged at that point stay in the list.
							JArray orders = (JObject.Parse(response))["orders"] as JArray;
							foreach (JToken orderToken in orders)
							{
								int orderId = int.Parse((string)orderToken["id"]);
								long version = long.Parse((string)orderToken["version"]);
								// ParseState treats anything other than "ACTIVE" as deleted.
								DOEntityState state = this.ParseState((string)orderToken["state"]);
								DOPaidOrder paidOrder = doEngine.Orders.FirstOrDefault<DOPaidOrder>((DOPaidOrder order) => order.OrderId == orderId);
								if (state != DOEntityState.Deleted)
								{
									if (paidOrder == null)
									{
										// An existing order is reset and reused rather than
										// replaced, so references held elsewhere stay valid. A new
										// one is only added to the list further down.
										paidOrder = new DOPaidOrder();
									}
									else
									{
										paidOrder.ResetOrderInformation();
									}
									paidOrder.OrderId = orderId;
									string processType = (string)orderToken["processType"];
									// An unknown processType leaves Type at whatever the new or
									// reset order holds.
									if (processType != null)
									{
										if (processType == "DELIVERY")
										{
											paidOrder.Type = DOProcess.Types.Delivery;
										}
										else if (processType == "PICKUP")
										{
											paidOrder.Type = DOProcess.Types.TakeOut;
										}
										else if (processType == "EAT_IN")
										{
											paidOrder.Type = DOProcess.Types.EatIn;
										}
										else if (processType == "CATERING")
										{
											paidOrder.Type = DOProcess.Types.Catering;
										}
									}
									if (orderToken["posId"] != null)
									{
										paidOrder.PosId = (string)orderToken["posId"];
									}
									if (orderToken["customTextToShowInsteadOfPosId"] != null)
									{
										paidOrder.CustomTextToShowInsteadOfPosId = (string)orderToken["customTextToShowInsteadOfPosId"];
									}
									paidOrder.Version = version;
									// Checked by id rather than by reference, so a reused order is
									// never added twice.
									if (!doEngine.Orders.Any<DOPaidOrder>((DOPaidOrder order) => order.OrderId == orderId))
									{
										doEngine.Orders.Add(paidOrder);
									}
									paidOrder.StatusString = (string)orderToken["statusString"];
									paidOrder.Address = (string)orderToken["address"];
									// Dates arrive as day.month.four-digit-year and times as
									// 24-hour HH:mm, both parsed with the invariant culture.
									// TimeTo is optional and keeps its previous or reset value
									// when absent.
									paidOrder.Date = DateTime.ParseExact((string)orderToken["date"], "dd.MM.yyyy", CultureInfo.InvariantCulture);
									paidOrder.TimeFrom = DateTime.ParseExact((string)orderToken["timeFrom"], "HH:mm", CultureInfo.InvariantCulture);
									if (orderToken["timeTo"] != null)
									{
										paidOrder.TimeTo = DateTime.ParseExact((string)orderToken["timeTo"], "HH:mm", CultureInfo.InvariantCulture);
									}
									// The item and gift lists are rebuilt from scratch on every
									// update.
									paidOrder.Total = Convert.ToDecimal((string)orderToken["total"], CultureInfo.InvariantCulture);
									paidOrder.Entities = new List<DOCartPosition>();
									JArray positions = orderToken["items"] as JArray;
									foreach (JToken position in positions)
									{
										string title = (string)position["title"];
										int count = int.Parse((string)position["count"]);
										decimal sum = Convert.ToDecimal((string)position["price"], CultureInfo.InvariantCulture);
										List<string> modifiers = new List<string>();
										if (position["modifiers"] != null)
										{
											modifiers = position["modifiers"].Values<string>().ToList<string>();
										}
										DOCartPosition cartPosition = new DOCartPosition(new DOMenuPosition(), count, title, sum, modifiers);
										paidOrder.Entities.Add(cartPosition);
									}
									positions = orderToken["gifts"] as JArray;
									foreach (JToken gift in positions)
									{
										string giftTitle = (string)gift["title"];
										int giftCount = int.Parse((string)gift["count"]);
										// Gift prices are parsed as whole numbers, so a value such
										// as "1.5" throws and ends the attempt.
										int giftPrice = Convert.ToInt32((string)gift["price"]);
										List<string> giftModifiers = new List<string>();
										if (gift["modifiers"] != null)
										{
											giftModifiers = gift["modifiers"].Values<string>().ToList<string>();
										}
										DOCartPosition giftPosition = new DOCartPosition(new DOGiftPosition(giftTitle, giftPrice), giftCount, giftTitle, (decimal)giftPrice, giftModifiers);
										paidOrder.Entities.Add(giftPosition);
									}
								}
								else
								{
									// A deletion for an order not held locally is ignored.
									if (paidOrder == null)
									{
										continue;
									}

									doEngine.Orders.Remove(paidOrder);
									// Only the deletion of the awaited paid order aborts polling
									// with false. Other deletions are just dropped.
									if (paidOrderId != orderId)
									{
										continue;
									}
									LpLogger.LOG_W(string.Format("Order {0} failed and deleted by server", paidOrderId), null, null);
									DOCache.SaveMenu();
									LpBackend.Instance.Frontend.UpdateMainScreen(true);
									return false;
								}
							}
							// With the default paidOrderId of -1, a match only occurs if an order
							// has that id. Otherwise the loop runs all attempts and then falls
							// through to the final save.
							DOPaidOrder confirmedOrder = doEngine.Orders.FirstOrDefault<DOPaidOrder>((DOPaidOrder arg) => paidOrderId == arg.OrderId);
							// A non-blank PosId marks the paid order as confirmed and stops the
							// polling early. Without one, the next attempt is made after the
							// delay.
							if (confirmedOrder != null && !string.IsNullOrWhiteSpace(confirmedOrder.PosId))
							{
								DOCache.SaveMenu();
								LpBackend.Instance.Frontend.UpdateMainScreen(true);
								return true;
							}
						}
					}
					else
					{
						return false;
					}
				}
				catch (Exception exception)
				{
					LpLogger.LOG_W("Cannot update DO orders because of an exception", exception, null);
					return false;
				}
				i++;
			}
			// Reached when the attempts run out without confirmation or deletion; this path still
			// returns true.
			DOCache.SaveMenu();
			LpBackend.Instance.Frontend.UpdateMainScreen(true);
			return true;
		}

		/// <summary>
		/// Lists every order currently held, so the reply can be matched against these ids and
		/// versions.
		/// </summary>
		public string GenerateRequest()
		{
			JsonObject jsonObject = new JsonObject()
			{
				{
					"clientId",
					Engine.Instance.Model.ClientId
				}
			};
			JsonArray jsonArrays = new JsonArray();
			foreach (DOPaidOrder order in Engine.Instance.DOEngine.Orders)
			{
				JsonObject orderObject = new JsonObject()
				{
					{
						"id",
						order.OrderId
					},
					{
						"version",
						order.Version
					}
				};
				jsonArrays.Add(orderObject);
			}
			jsonObject.Add("orders", jsonArrays);
			return jsonObject.ToString();
		}

		private DOEntityState ParseState(string state)
		{
			// Only the exact string "ACTIVE" counts as active. For example, "PAUSED" or a null
			// state both map to Deleted.
			return (state == "ACTIVE" ? DOEntityState.Active : DOEntityState.Deleted);
		}
	}
}
