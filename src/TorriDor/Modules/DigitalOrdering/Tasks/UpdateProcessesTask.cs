/*
 * Downloads the digital-ordering process list and rebuilds the engine's Processes from scratch.
 * For each process it reads the type, form and default settings. For pickup and eat-in it builds
 * one outlet zone per partner outlet; for delivery and catering it builds one district zone per
 * listed district, each copied from the default zone. Per-zone custom settings are then overlaid
 * on the matching zones. ParseSettings is the shared reader that only overwrites the fields
 * present in a settings object, so defaults survive where the overlay is silent. On success the
 * menu cache is saved. On any exception the process list is emptied.
 */
using BackendLibrary;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.LogFolder;
using TorriDor.Modules.Billing;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace TorriDor.Modules.DigitalOrdering.Tasks
{
	public class UpdateProcessesTask
	{
		/// <summary>
		/// These values equal the literal 2 and 7 arguments passed to the DODistrict and DOOutlet
		/// constructors in Execute.
		/// </summary>
		private const int DefaultDeliveryDaysCount = 2;

		private const int DefaultPickUpEatInDaysCount = 2;

		private const int DefaultCateringDaysCount = 7;

		public UpdateProcessesTask()
		{
		}

		public async Task<bool> Execute()
		{
			try
			{
				LpLogger.LOG_I("DO UpdateProcessesTask started", null, null);
				string response = await DOServerRequester.SendPostRequest(this.GenerateRequest(), "processes", "");
				if (response == null)
				{
					LpLogger.LOG_W("Cannot update DO processes", null, null);
					return false;
				}
				else
				{
					DOEngine doEngine = Engine.Instance.DOEngine;
					JObject root = JObject.Parse(response);
					// Version and title are stored before the processes are parsed. They stay
					// updated even if a later step throws and the list is emptied.
					doEngine.ProcessesVersion = long.Parse((string)root["version"]);
					doEngine.ProcessesTitle = (string)root["title"];
					JArray processes = root["processes"] as JArray;
					// The list is replaced rather than merged, so processes missing from the reply
					// disappear.
					doEngine.Processes = new List<DOProcess>();
					foreach (JToken processToken in processes)
					{
						DOProcess process = new DOProcess();
						BaseDOZone defaultZone = null;
						string type = (string)processToken["type"];
						// An unknown or missing type leaves the default Type. Such a process gets
						// an outlet default zone and skips both the outlet and the district blocks
						// below.
						if (type != null)
						{
							if (type == "DELIVERY")
							{
								process.Type = DOProcess.Types.Delivery;
							}
							else if (type == "PICKUP")
							{
								process.Type = DOProcess.Types.TakeOut;
							}
							else if (type == "EAT_IN")
							{
								process.Type = DOProcess.Types.EatIn;
							}
							else if (type == "CATERING")
							{
								process.Type = DOProcess.Types.Catering;
							}
						}
						process.Id = int.Parse((string)processToken["id"]);
						process.Title = (string)processToken["title"];
						process.Description = (string)processToken["description"];
						process.Priority = int.Parse((string)processToken["priority"]);
						if (processToken["form"] != null)
						{
							process.FormId = int.Parse((string)processToken["form"]["id"]);
							process.FormVersion = long.Parse((string)processToken["form"]["version"]);
						}
						if (processToken["defaultSettings"] != null)
						{
							// Delivery gets a district zone built with 2, catering a district zone
							// built with 7, and every other type an outlet zone built with 2.
							JToken defaultSettings = processToken["defaultSettings"];
							if (process.Type == DOProcess.Types.Delivery)
							{
								defaultZone = new DODistrict(2);
							}
							else if (process.Type != DOProcess.Types.Catering)
							{
								defaultZone = new DOOutlet(2);
							}
							else
							{
								defaultZone = new DODistrict(7);
							}
							this.ParseSettings(defaultSettings, ref defaultZone);
						}
						// Outlets come from the partner's outlet list, not from the reply. The
						// reply's ids only set IsAvailable. For example, partner outlets 1, 2 and
						// 3 with "outlets": [2] give three zones, of which only outlet 2 is
						// available. An outlet id that the partner doesn't have is never added.
						if (process.Type == DOProcess.Types.TakeOut || process.Type == DOProcess.Types.EatIn)
						{
							if (processToken["outlets"] != null)
							{
								process.Outlets = new List<DOOutlet>();
								IEnumerable<int> outletIds = processToken["outlets"].Values<int>();
								foreach (BackendLibrary.Backend.ModelFolder.Cards.Outlet outlet in Engine.Instance.Model.PartnerInfo.Outlets)
								{
									// Each zone is a copy of the default zone, so later per-outlet
									// overrides don't touch the shared default. Without a default
									// outlet zone, a fresh one built with 2 is used.
									DOOutlet doOutlet = (defaultZone is DOOutlet ? new DOOutlet((BaseDOZone)(defaultZone as DOOutlet)) : new DOOutlet(2));
									doOutlet.IsAvailable = outletIds.Contains<int>(outlet.Id);
									doOutlet.Id = outlet.Id;
									process.Outlets.Add(doOutlet);
								}
							}
						}
						if (process.Type == DOProcess.Types.Delivery || process.Type == DOProcess.Types.Catering)
						{
							if (processToken["districts"] != null)
							{
								JArray districts = processToken["districts"] as JArray;
								process.Districts = new List<DODistrict>();
								foreach (JToken districtToken in districts)
								{
									DODistrict district = (defaultZone is DODistrict ? new DODistrict(defaultZone as DODistrict) : new DODistrict((process.Type == DOProcess.Types.Delivery ? 2 : 7)));
									district.Id = int.Parse((string)districtToken["id"]);
									// A district uses either zip codes or polygon points. When
									// zipCodes is present, any points are not read.
									if (districtToken["zipCodes"] != null)
									{
										district.ZipCodes = districtToken["zipCodes"].Values<string>().ToList<string>();
									}
									else if (districtToken["points"] != null)
									{
										JArray points = districtToken["points"] as JArray;
										district.Points = new List<DOPolygonePoint>();
										foreach (JToken point in points)
										{
											DOPolygonePoint polygonePoint = new DOPolygonePoint()
											{
												Latitude = double.Parse((string)point["lat"], CultureInfo.InvariantCulture),
												Longitude = double.Parse((string)point["lon"], CultureInfo.InvariantCulture)
											};
											district.Points.Add(polygonePoint);
										}
									}
									process.Districts.Add(district);
								}
							}
						}
						// This must run after the outlets and districts are built, because it
						// looks zones up by id in those lists.
						if (processToken["customSettings"] != null)
						{
							try
							{
								foreach (JToken customSetting in processToken["customSettings"] as JArray)
								{
									// Delivery and catering read "districtsIds"; all other types
									// read "outletsIds".
									foreach (int zoneId in customSetting[(process.Type == DOProcess.Types.Delivery || process.Type == DOProcess.Types.Catering ? "districtsIds" : "outletsIds")].Values<int>().ToList<int>())
									{
										BaseDOZone foundZone;
										if (process.Type != DOProcess.Types.Delivery && process.Type != DOProcess.Types.Catering)
										{
											foundZone = process.Outlets.FirstOrDefault<DOOutlet>((DOOutlet arg) => arg.Id == zoneId);
										}
										else
										{
											foundZone = process.Districts.FirstOrDefault<DODistrict>((DODistrict arg) => arg.Id == zoneId);
										}
										BaseDOZone zone = foundZone;
										if (zone == null)
										{
											// Ids that match no built zone are skipped.
											continue;
										}
										this.ParseSettings(customSetting, ref zone);
									}
								}
							}
							catch
							{
							}
						}
						doEngine.Processes.Add(process);
					}
					DOCache.SaveMenu();
				}
			}
			catch (Exception exception)
			{
				// Clears the list instead of keeping a partial one, and the cache is not saved on
				// this path.
				Engine.Instance.DOEngine.Processes = new List<DOProcess>();
				LpLogger.LOG_W("Cannot update DO processes because of an exception", exception, null);
				return false;
			}
			return true;
		}

		public string GenerateRequest()
		{
			JsonObject jsonObject = new JsonObject()
			{
				{
					"clientId",
					Engine.Instance.Model.ClientId
				}
			};
			// The request carries only the client id.
			return jsonObject.ToString();
		}

		/// <summary>
		/// Maps server payment type names to PaymentMethod.Types and keeps their order. Null and
		/// unrecognised names are dropped, and duplicates are kept. For example, ["APPLE_PAY", "X",
		/// "BANK_CARD_APP"] gives ApplePay, BankCardApp.
		/// </summary>
		private List<PaymentMethod.Types> ParsePaymentTypes(List<string> paymentTypes)
		{
			List<PaymentMethod.Types> types = new List<PaymentMethod.Types>();
			foreach (string paymentType in paymentTypes)
			{
				if (paymentType != null)
				{
				    switch (paymentType)
				    {
				        case "BANK_CARD_APP":
				            {
				                types.Add(PaymentMethod.Types.BankCardApp);
				                continue;
				            }
				        case "BANK_CARD_COURIER":
				            {
				                types.Add(PaymentMethod.Types.BankCardCourier);
				                continue;
				            }
				        case "CACHE_COURIER":
				            {
				                types.Add(PaymentMethod.Types.CacheCourier);
				                continue;
				            }
				        case "APPLE_PAY":
				            {
				                types.Add(PaymentMethod.Types.ApplePay);
				                continue;
				            }
				        case "ANDROID_PAY":
				            {
				                types.Add(PaymentMethod.Types.AndroidPay);
				                continue;
				            }
				    }
				}
			}
			return types;
		}

		/// <summary>
		/// Overwrites only the fields whose keys are present, so a copied default zone keeps its
		/// values for anything the given object omits. The same method reads default settings and
		/// per-zone custom settings.
		/// </summary>
		private void ParseSettings(JToken defaultRoot, ref BaseDOZone defaultZone)
		{
			if (defaultRoot["checkout"] != null)
			{
				JToken checkout = defaultRoot["checkout"];
				if (checkout["tax"] != null)
				{
					defaultZone.Tax = decimal.Parse((string)checkout["tax"], CultureInfo.InvariantCulture);
				}
				if (checkout["minimalOrderSum"] != null)
				{
					defaultZone.MinimalOrderSum = decimal.Parse((string)checkout["minimalOrderSum"], CultureInfo.InvariantCulture);
				}
				if (checkout["defaultTip"] != null)
				{
					defaultZone.DefaultTip = int.Parse((string)checkout["defaultTip"]);
				}
				if (checkout["tips"] != null)
				{
					defaultZone.Tips = checkout["tips"].Values<int>().ToList<int>();
				}
				if (checkout["paymentTypes"] != null)
				{
					defaultZone.PaymentTypes = this.ParsePaymentTypes(checkout["paymentTypes"].Values<string>().ToList<string>());
				}
			}
			// Delivery fee, zero-fee threshold, time interval and maximum days apply only to
			// district zones. Outlet zones ignore deliverySettings.
			if (defaultRoot["deliverySettings"] != null && defaultZone is DODistrict)
			{
				JToken deliverySettings = defaultRoot["deliverySettings"];
				DODistrict district = (DODistrict)defaultZone;
				if (deliverySettings["feePercent"] != null)
				{
					// feePercent must be a whole number, so a value such as "2.5" throws and the
					// exception reaches the caller.
					district.FeePercent = int.Parse((string)deliverySettings["feePercent"]);
				}
				if (deliverySettings["feeFix"] != null)
				{
					district.FeeFix = decimal.Parse((string)deliverySettings["feeFix"], CultureInfo.InvariantCulture);
				}
				if (deliverySettings["minimalOrderSumForZeroFee"] != null)
				{
					district.MinimalOrderSumForZeroFee = decimal.Parse((string)deliverySettings["minimalOrderSumForZeroFee"], CultureInfo.InvariantCulture);
				}
				if (deliverySettings["timeInterval"] != null)
				{
					district.TimePickerInterval = int.Parse((string)deliverySettings["timeInterval"]);
				}
				if (deliverySettings["maximumDaysForOrder"] != null)
				{
					// Read with ToObject rather than through a string cast plus int.Parse.
					district.MaximumDaysForOrder = deliverySettings["maximumDaysForOrder"].ToObject<int>();
				}
			}
			if (defaultRoot["enableOrderWhileNotWorking"] != null)
			{
				// Convert.ToBoolean accepts only "true" or "false" in any letter case, and throws
				// on other text.
				defaultZone.EnableOrderWhileNotWorking = Convert.ToBoolean((string)defaultRoot["enableOrderWhileNotWorking"]);
			}
			if (defaultRoot["defaultExecutionTime"] != null)
			{
				defaultZone.DefaultExecutionTime = int.Parse((string)defaultRoot["defaultExecutionTime"]);
			}
			if (defaultRoot["onlineOrderStartTimeOffset"] != null)
			{
				defaultZone.DelayAfterOpening = int.Parse((string)defaultRoot["onlineOrderStartTimeOffset"]);
			}
			if (defaultRoot["onlineOrderEndTimeOffset"] != null)
			{
				defaultZone.StopBeforeClosing = int.Parse((string)defaultRoot["onlineOrderEndTimeOffset"]);
			}
			if (defaultRoot["peakHours"] != null)
			{
				defaultZone.PeakHours = this.ParsePeakHours(defaultRoot["peakHours"] as JArray);
			}
			if (defaultRoot["workingHours"] != null)
			{
				defaultZone.WorkingDays = this.ParseWorkingDays(defaultRoot["workingHours"] as JArray);
			}
			// Runs on every call, even when peakHours was absent, so the intervals are rebuilt
			// from the zone's existing PeakHours.
			defaultZone.SetupPeakIntervals(defaultZone.PeakHours);
		}

		/// <summary>
		/// Groups the intervals by day string. An entry with days ["MON", "TUE"], a from of "09:00"
		/// and a duration of 480 adds that interval to both MON and TUE. A later entry listing MON
		/// adds a second interval to the same MON day rather than creating another one.
		/// </summary>
		private List<WorkingDay> ParseWorkingDays(JArray root)
		{
			List<WorkingDay> workingDays = new List<WorkingDay>();
			
			foreach (JToken jToken in root)
			{
				List<string> days = jToken["days"].Values<string>().ToList<string>();
				string from = jToken["from"].ToString();
				int duration = int.Parse((string)jToken["duration"]);
				foreach (string day in days)
				{
				    WorkingDay workingDay = workingDays.FirstOrDefault<WorkingDay>((WorkingDay arg) => arg.DayStr == day);
				    if (workingDay == null)
				    {
				        workingDay = new WorkingDay()
				        {
				            DayStr = day
				        };
				        workingDays.Add(workingDay);
				    }
				    workingDay.Intervals.Add(new WorkingDayInterval()
				    {
				        Duration = duration,
				        FromStr = from
				    });
				}
			}
			return workingDays;
		}

		/// <summary>
		/// Unlike ParseWorkingDays, this does not group by day. Each day of each entry becomes its
		/// own tuple sharing that entry's from, duration and execution time, so two entries for MON
		/// give two MON tuples.
		/// </summary>
		private List<Tuple<string, PeakInterval>> ParsePeakHours(JArray root)
		{
			List<Tuple<string, PeakInterval>> tuples = new List<Tuple<string, PeakInterval>>();
			foreach (JToken jToken in root)
			{
				List<string> days = jToken["days"].Values<string>().ToList<string>();
				string from = jToken["from"].ToString();
				int duration = int.Parse((string)jToken["duration"]);
				int executionTime = int.Parse((string)jToken["executionTime"]);
				using (var enumerator = days.GetEnumerator())
				{
				    while (enumerator.MoveNext())
				    {
				        var day = enumerator.Current;
				        tuples.Add(new Tuple<string, PeakInterval>(day, new PeakInterval()
				        {
				            FromStr = from,
				            Duration = duration,
				            ExecutionTime = executionTime
				        }));
				    }
				}
			}
			return tuples;
		}
	}
}
