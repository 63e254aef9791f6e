/*
 * Extension methods that write fragments of outgoing XML requests: application version, device and
 * Android identifiers, entered form answers, social network data, likes, features, feedback
 * records, and loyalty card and coupon state. Most values come from global singletons
 * (LpBackend.Instance.PlatformConfiguration, Engine.Instance.Model, ModelCache) read at call time
 * rather than from arguments. Each writer opens and closes its own element, so a caller must
 * invoke it where the writer can accept a child element. The application, device and Android
 * writers let exceptions propagate; every other public writer catches and logs them through
 * LpLogger instead of rethrowing.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using BackendLibrary;
using BackendLibrary.Backend.Utils;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.CacheFolder;
using BackendLibrary.SocialNetworks;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Forms;
using BackendLibrary.LogFolder;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.ModelFolder.Cards.LoyaltyCards;

namespace BackendLibrary.Backend.Network.Requests
{
    public static class XmlWriterExtentions
    {
        /// <summary>
        /// Writes an empty application element holding the app version string and the numeric build
        /// version from the platform configuration.
        /// </summary>
        public static void WriteApplicationElement(this XmlWriter writer)
        {
            writer.WriteStartElement("application");
            writer.WriteAttributeString("version", LpBackend.Instance.PlatformConfiguration.ApplicationVersion);
            writer.WriteAttributeString("build", LpBackend.Instance.PlatformConfiguration.BuildVersion.ToString());
            writer.WriteEndElement();
        }

        /// <summary>
        /// Attributes are written first and imei children last, because XmlWriter rejects
        /// attributes once child content has started inside an element.
        /// </summary>
        public static void WriteDeviceIdentifiersElement(this XmlWriter writer)
        {
            writer.WriteStartElement("device-ids");

            // device-id is left out when null or empty, yet the same value is still passed to
            // Crypto.GenerateUdi below.
            if (!string.IsNullOrEmpty(LpBackend.Instance.PlatformConfiguration.DeviceId))
            {
                writer.WriteAttributeString("device-id", LpBackend.Instance.PlatformConfiguration.DeviceId);
            }

            // The UDI is built from the device id, Android id, OS name, platform number and
            // fingerprint, with arguments two to four passed as null; device-id-udi is written on
            // every call.
            var deviceIdUdi = Crypto.GenerateUdi(LpBackend.Instance.PlatformConfiguration.DeviceId, null, null, null,
                                                 LpBackend.Instance.PlatformConfiguration.DeviceIdAndroid, LpBackend.Instance.PlatformConfiguration.OSName,
                                                 LpBackend.Instance.PlatformConfiguration.PlatformNumber.ToString(),
                                                 LpBackend.Instance.PlatformConfiguration.AndroidFingerprint);
            writer.WriteAttributeString("device-id-udi", deviceIdUdi);
            writer.WriteAttributeString("ad-tracking-enabled", LpBackend.Instance.PlatformConfiguration.AdTrackingEnabled ? "true" : "false");
            // last-client-id-ok-da appears only when ModelCache reports a stored last client id.
            if (ModelCache.LastClientIdExist())
            {
                writer.WriteAttributeString("last-client-id-ok-da", ModelCache.GetLastClientId());
            }

            // These two attributes are written unconditionally, unlike device-id and
            // device-id-android, which are skipped when empty.
            writer.WriteAttributeString("device-build-serial", LpBackend.Instance.PlatformConfiguration.AndroidBuildSerial);
            writer.WriteAttributeString("device-id-advertising", LpBackend.Instance.PlatformConfiguration.AndroidAdvertisingId);

            if (!string.IsNullOrEmpty(LpBackend.Instance.PlatformConfiguration.DeviceIdAndroid))
            {
                writer.WriteAttributeString("device-id-android", LpBackend.Instance.PlatformConfiguration.DeviceIdAndroid);
            }

            // A null ImeiList writes no imei children; otherwise each entry becomes its own imei
            // element with an id attribute, duplicates included.
            if (LpBackend.Instance.PlatformConfiguration.ImeiList != null)
            {
                foreach (var imei in LpBackend.Instance.PlatformConfiguration.ImeiList)
                {
                    writer.WriteStartElement("imei");
                    writer.WriteAttributeString("id", imei);
                    writer.WriteEndElement();
                }
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes android-identifiers with build and device details. When withCheckFiles is true,
        /// child elements for the GetQEmuFiles, GetQEmuProps and GetEmulatorPackages results
        /// follow, after all attributes.
        /// </summary>
        public static void WriteAndroidIdentifiers(this XmlWriter writer, bool withCheckFiles)
        {
            writer.WriteStartElement("android-identifiers");
            writer.WriteAttributeString("android-fingerprint", LpBackend.Instance.PlatformConfiguration.AndroidFingerprint);
            writer.WriteAttributeString("android-manufacturer", LpBackend.Instance.PlatformConfiguration.AndroidManufacturer);
            writer.WriteAttributeString("android-operator", LpBackend.Instance.PlatformConfiguration.AndroidOperator);
            // android-sim-id is sent only when the running OS is below API level M (23); on M and
            // later the attribute is left out.
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.M)
            {
                writer.WriteAttributeString("android-sim-id", LpBackend.Instance.PlatformConfiguration.AndroidSimId);
            }
            // android-mac is skipped when null or empty.
            if (!string.IsNullOrEmpty(LpBackend.Instance.PlatformConfiguration.AndroidMacAddress))
            {
                writer.WriteAttributeString("android-mac", LpBackend.Instance.PlatformConfiguration.AndroidMacAddress);
            }
            // bool.ToString yields True or False with a capital letter, unlike the lowercase true
            // or false written for ad-tracking-enabled.
            writer.WriteAttributeString("is-android-rooted", LpBackend.Instance.PlatformConfiguration.IsAndroidDeviceRooted.ToString());
            writer.WriteAttributeString("android-build-device", LpBackend.Instance.PlatformConfiguration.AndroidBuildDevice);
            writer.WriteAttributeString("android-build-hardware", LpBackend.Instance.PlatformConfiguration.AndroidBuildHardware);
            writer.WriteAttributeString("android-build-tags", LpBackend.Instance.PlatformConfiguration.AndroidBuildTags);
            writer.WriteAttributeString("android-build-board", LpBackend.Instance.PlatformConfiguration.AndroidBuildBoard);

            if (withCheckFiles)
            {
                // Each file tuple becomes a qemu-file element, with Item1 written as group and
                // Item2 as name.
                foreach (var file in LpBackend.Instance.PlatformConfiguration.GetQEmuFiles())
                {
                    writer.WriteStartElement("qemu-file");
                    writer.WriteAttributeString("group", file.Item1);
                    writer.WriteAttributeString("name", file.Item2);
                    writer.WriteEndElement();
                }

                // Each prop tuple maps Item1 to name and Item2 to value.
                foreach (var prop in LpBackend.Instance.PlatformConfiguration.GetQEmuProps())
                {
                    writer.WriteStartElement("qemu-prop");
                    writer.WriteAttributeString("name", prop.Item1);
                    writer.WriteAttributeString("value", prop.Item2);
                    writer.WriteEndElement();
                }

                foreach (var module in LpBackend.Instance.PlatformConfiguration.GetEmulatorPackages())
                {
                    writer.WriteStartElement("package");
                    writer.WriteAttributeString("name", module);
                    writer.WriteEndElement();
                }
            }

            writer.WriteEndElement();
        }

		/// <summary>
		/// Writes one entered-answer element per question that has a non-empty answer value; a null
		/// or empty list writes nothing. Any exception is logged, not thrown, and answers already
		/// written stay in the output.
		/// </summary>
		public static void WriteQuestions(this XmlWriter writer, List<QuestionField> questions)
		{
			try
			{
				if (questions == null || questions.Count == 0)
				{
					return;
				}

				foreach (var question in questions)
				{
					// A question is skipped when EnteredAnswer is null or its Value renders as
					// null or an empty string, so unanswered fields produce no element.
					if (question.EnteredAnswer != null)
					{
						if (!string.IsNullOrEmpty(question.EnteredAnswer.Value?.ToString()))
						{
							writer.WriteStartElement("entered-answer");
							writer.WriteAttributeString("question-id", question.Id.ToString());
							// type comes from GetQuestionType, which returns an empty string for
							// combinations it does not recognise.
							writer.WriteAttributeString("type", GetQuestionType(question));

							writer.WriteStartElement("answer");

							var date = question.EnteredAnswer.Value;
							// A dropdown Select whose value is a List<int> sends only the first
							// entry; for example, a value of [3, 5] writes 3. An empty list
							// renders as a non-empty type name, so it passes the check above and
							// then throws on index 0, which ends the loop in the catch.
							if (question.Type == ControlType.Select && question.Subtype == ControlSubtype.Dropdown &&
							    date is List<int>)
							{
								writer.WriteCData(((List<int>)date)[0].ToString());
							}
							else
							{
								// Every other answer is written as CDATA from
								// EnteredAnswer.ToString(), so that text form decides what the
								// server receives.
								writer.WriteCData(question.EnteredAnswer.ToString());
							}
							writer.WriteEndElement();

							writer.WriteEndElement();
						}
					}
				}
			}
			catch (Exception ex)
			{
				LpLogger.LOG_E("Cant write questions and answers", ex);
			}
		}

        /// <summary>
        /// Checks run in a fixed order and the first match wins, so the Phone, Email and Number
        /// subtypes take precedence over the Date or Time type. A Checkbox subtype also wins over
        /// the Select type; for example, a Select with a Checkbox subtype yields toggle, not
        /// combobox.
        /// </summary>
        private static string GetQuestionType(QuestionField question)
        {
            if (question.Subtype == ControlSubtype.Phone)
            {
                return "edit-phone";
            }
            if (question.Subtype == ControlSubtype.Email)
            {
                return "edit-email";
            }
            if (question.Subtype == ControlSubtype.Number)
            {
                return "edit-number";
            }
            if (question.Type == ControlType.Date)
            {
                return "date";
            }
            if (question.Type == ControlType.Time)
            {
                return "time";
            }
            if (question.Subtype == ControlSubtype.Checkbox)
            {
                return "toggle";
            }
            if (question.Type == ControlType.Select)
            {
                return "combobox";
            }
            if (question.Subtype == ControlSubtype.Password)
            {
                return "password";
            }
            if (question.Subtype == ControlSubtype.Multiline)
            {
                return "multiline-edit-text";
            }
            if (question.Type == ControlType.TextBlock)
            {
                return "text-only";
            }
            if (question.Subtype == ControlSubtype.SingleLine)
            {
                return "edit-text";
            }

            // With no match the result is an empty string, which callers still write as the type
            // attribute.
            return "";
        }

        /// <summary>
        /// Writes social-network-info with the network type code and each profile field that is not
        /// null or whitespace; the photo link goes in a CDATA child, which must come after every
        /// attribute.
        /// </summary>
        public static void WriteSocialAccountInfo(this XmlWriter writer, SocialAccount account)
        {
            try
            {
                writer.WriteStartElement("social-network-info");
                writer.WriteAttributeString("type", GetNetworkType(account));
                if (!string.IsNullOrWhiteSpace(account.Id))
                {
                    writer.WriteAttributeString("id", account.Id);
                }
                if (!string.IsNullOrWhiteSpace(account.FirstName))
                {
                    writer.WriteAttributeString("first-name", account.FirstName);
                }
                if (!string.IsNullOrWhiteSpace(account.LastName))
                {
                    writer.WriteAttributeString("last-name", account.LastName);
                }
                if (!string.IsNullOrWhiteSpace(account.BirthDate))
                {
                    writer.WriteAttributeString("bdate", account.BirthDate);
                }
                if (!string.IsNullOrWhiteSpace(account.Email))
                {
                    writer.WriteAttributeString("email", account.Email);
                }
                // PhotoLink is checked with IsNullOrEmpty rather than IsNullOrWhiteSpace, so a
                // whitespace-only link is still written.
                if (!string.IsNullOrEmpty(account.PhotoLink))
                {
                    writer.WriteStartElement("photo-link");
                    writer.WriteCData(account.PhotoLink);
                    writer.WriteEndElement();
                }
                
                writer.WriteEndElement();
            }
            catch (Exception ex)
            {
                LpLogger.LOG_E("Cant write social networks info for account: " + account.NetworkType, ex);
            }
        }

        /// <summary>
        /// Maps each listed SocialNetworkType to its short code; any other value is logged as an
        /// error and becomes an empty string, so callers still write a type attribute.
        /// </summary>
        internal static string GetNetworkType(SocialAccount account)
        {
            switch (account.NetworkType)
            {
                case SocialAccount.SocialNetworkType.Vkontakte:
                    return "vk";
                case SocialAccount.SocialNetworkType.Facebook:
                    return "fb";
                case SocialAccount.SocialNetworkType.Twitter:
                    return "twi";
                case SocialAccount.SocialNetworkType.Odnoklassniki:
                    return "odk";
                case SocialAccount.SocialNetworkType.Google:
                    return "google";
            }
            LpLogger.LOG_E("Unexpected network type: " + account.NetworkType);
            return "";
        }

        /// <summary>
        /// The network string is written exactly as given and is not mapped through GetNetworkType.
        /// </summary>
        public static void WriteSocialLikeElement(this XmlWriter writer, string networkType, int cardId)
        {
            try
            {
                writer.WriteStartElement("like");
                writer.WriteAttributeString("network", networkType);
                writer.WriteAttributeString("card-id", cardId.ToString());
                writer.WriteEndElement();
            }
            catch (Exception ex)
            {
                LpLogger.LOG_E("Cant write social like info: " + networkType, ex);
            }
        }

        /// <summary>
        /// Writes one feature child per name in Engine.Instance.Model.Features; a null list still
        /// produces an empty features element.
        /// </summary>
        public static void WriteFeaturesInfo(this XmlWriter writer)
        {
            try
            {
                writer.WriteStartElement("features");

                if (Engine.Instance.Model.Features != null)
                {
                    foreach (var feature in Engine.Instance.Model.Features)
                    {
                        writer.WriteStartElement("feature");
                        writer.WriteAttributeString("name", feature);
                        writer.WriteEndElement();
                    }
                }

                writer.WriteEndElement();
            }
            catch (Exception ex)
            {
                LpLogger.LOG_E("Cant write features element", ex);
            }
        }

        /// <summary>
        /// Writes one feedback-record per entry in Engine.Instance.Model.FeedbackRecords; unlike
        /// WriteFeaturesInfo there is no null check, so a null collection throws after the opening
        /// element and is logged.
        /// </summary>
        public static void WriteFeedbackRecordsInfo(this XmlWriter writer)
        {
            try
            {
                writer.WriteStartElement("feedback-records");
                foreach (var feedbackRecord in Engine.Instance.Model.FeedbackRecords)
                {
                    writer.WriteStartElement("feedback-record");
                    writer.WriteAttributeString("type", GetFeedbackRecordType(feedbackRecord.Type));
                    writer.WriteAttributeString("timestamp", feedbackRecord.Timestamp.ToString());
                    // client-coupon-id is written for any non-zero id, including negative ones.
                    if (feedbackRecord.ClientCouponId != 0)
                    {
                        writer.WriteAttributeString("client-coupon-id", feedbackRecord.ClientCouponId.ToString());
                    }
                    // At most one location attribute is written, chosen in this order: a non-zero
                    // OrderId sends order-id; otherwise a SalesOutletId of 0 or more with a
                    // ClientCouponId of 0 or less sends that outlet; otherwise a positive
                    // ClientCouponId sends the model's LastOutletId. For example, OrderId 0,
                    // SalesOutletId 4 and ClientCouponId 9 send LastOutletId, not 4, while OrderId
                    // 0, SalesOutletId -1 and ClientCouponId 0 send no location at all.
                    if (feedbackRecord.OrderId != 0)
                    {
                        writer.WriteAttributeString("order-id", feedbackRecord.OrderId.ToString());
                    }
                    else if (feedbackRecord.SalesOutletId > -1 && feedbackRecord.ClientCouponId <= 0)
                    {
                        writer.WriteAttributeString("sales-outlet-id", feedbackRecord.SalesOutletId.ToString());
                    }
                    else if (feedbackRecord.ClientCouponId > 0)
                    {
                        writer.WriteAttributeString("sales-outlet-id", Engine.Instance.Model.LastOutletId.ToString());
                    }
                    // grade is the last attribute; the CDATA text must follow it, because
                    // XmlWriter accepts no attributes once content starts.
                    writer.WriteAttributeString("grade", feedbackRecord.Grade.ToString());
                    writer.WriteCData(feedbackRecord.Text);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            catch (Exception ex)
            {
                LpLogger.LOG_E("Cant write feedback records element", ex);
            }
        }

        /// <summary>
        /// Unknown FeedbackType values fall back to default, the same result as
        /// FeedbackType.Default.
        /// </summary>
        private static string GetFeedbackRecordType(FeedbackType type)
        {
            switch (type)
            {
                case FeedbackType.Default:
                    return "default";
                case FeedbackType.Kitchen:
                    return "kitchen";
                case FeedbackType.Service:
                    return "service";
                default:
                    return "default";
            }
        }

        /// <summary>
        /// Writes an element named by the card's CardTypeString, with card id, version and section,
        /// plus a validation-codes child holding one validation element per entry from
        /// GetAllValidationInfos; a null card writes nothing.
        /// </summary>
        public static void WriteLoyaltyCardInformation(this XmlWriter writer, LoyaltyCard loyaltyCard)
        {
            if (loyaltyCard == null)
            {
                return;
            }
            try
            {
                writer.WriteStartElement(loyaltyCard.CardTypeString);
                writer.WriteAttributeString("card-id", loyaltyCard.Id.ToString());
                writer.WriteAttributeString("version", loyaltyCard.Version.ToString());
                writer.WriteAttributeString("section-id", loyaltyCard.SectionId.ToString());

                writer.WriteStartElement("validation-codes");
                foreach(var item in loyaltyCard.GetAllValidationInfos())
                {
                    writer.WriteStartElement("validation");
                    writer.WriteAttributeString("client-coupon-id", item.ClientCouponId.ToString());
                    writer.WriteAttributeString("server-id", item.ServerId.ToString());
                    writer.WriteAttributeString("generation-timestamp", item.GenerationTimestamp.ToString());
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();

                writer.WriteEndElement();
            }
            catch (Exception ex)
            {
                LpLogger.LOG_E("Cant write loyaltycard info: " + loyaltyCard.Id, ex);
            }
        }

        /// <summary>
        /// Writes a coupon element for any Card, with was-opened as lowercase true or false.
        /// Present cards also get digital-validation-code when it is non-empty, and the three
        /// validation attributes when ValidationInfo is set.
        /// </summary>
        public static void WriteCouponInformation(this XmlWriter writer, Card card)
        {
            try
            {
                writer.WriteStartElement("coupon");
                writer.WriteAttributeString("type", card.CardTypeString);
                writer.WriteAttributeString("card-id", card.Id.ToString());
                writer.WriteAttributeString("version", card.Version.ToString());
                writer.WriteAttributeString("section-id", card.SectionId.ToString());
                writer.WriteAttributeString("was-opened", card.WasOpened ? "true" : "false");
                if (card is Present && !string.IsNullOrEmpty((card as Present).DigitalValidationCode))
                {
                    writer.WriteAttributeString("digital-validation-code", (card as Present).DigitalValidationCode);
                }
                if (card is Present && (card as Present).ValidationInfo != null)
                {
                    writer.WriteAttributeString("client-coupon-id", (card as Present).ValidationInfo.ClientCouponId.ToString());
                    writer.WriteAttributeString("server-id", (card as Present).ValidationInfo.ServerId.ToString());
                    writer.WriteAttributeString("generation-timestamp", (card as Present).ValidationInfo.GenerationTimestamp.ToString());
                }
                writer.WriteEndElement();
            }
            catch (Exception ex)
            {
                LpLogger.LOG_E("Cant write coupon info: " + card.Id, ex);
            }
        }

        /// <summary>
        /// Writes a short social-network element with only the type code and id; unlike
        /// WriteSocialAccountInfo, the id is written even when it is empty.
        /// </summary>
        public static void WriteSocialNetworkInfo(this XmlWriter writer, SocialAccount account)
        {
            try
            {
                writer.WriteStartElement("social-network");
                writer.WriteAttributeString("type", GetNetworkType(account));
                writer.WriteAttributeString("id", account.Id);
				writer.WriteEndElement();
            }
            catch (Exception ex)
            {
                LpLogger.LOG_E("Cant write social network info: " + account.NetworkType, ex);
            }
        }
    }
}
