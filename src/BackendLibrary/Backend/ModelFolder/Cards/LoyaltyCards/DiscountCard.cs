/*
 * Implements a discount card whose validation turns the front validation code and a fixed discount
 * percent into a QR string and a pending. The flow mirrors the bonus card's single-amount path. It
 * checks the validation-screen flag, consumes a code, adds the pending under Model.Lock, records
 * analytics and schedules a save. It then sets the flag and shows the discount screen.
 */
using System;
using System.Runtime.Serialization;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.Utils;
using BackendLibrary.LogFolder;

namespace BackendLibrary.Backend.ModelFolder.Cards.LoyaltyCards
{
  // This card is used for discounts: Make some purchase and get a discount.
  [Serializable]
  [DataContract]
  public class DiscountCard : LoyaltyCard
  {
    [DataMember]
    public readonly int DiscountPercent;

    public DiscountCard(
      int id, 
      long version, 
      string previewText,
      string textToShowOnValidationScreen,
      int discountPercent,
      int sectionId,
      int priority, 
      string imageUrl) : 
      base(id, version, previewText, textToShowOnValidationScreen, sectionId, priority,imageUrl)
    {
      DiscountPercent = discountPercent;
    }

    /// <summary>
    /// The new modifier hides any inherited Validate with this signature, so a call through a
    /// base-typed reference does not reach this method.
    /// </summary>
    public new void Validate()
    {
      LpLogger.LOG_D("Trying to validate : " + this);
      
      if (Engine.IsOnValidationScreen)
      {
        LpLogger.LOG_E("Validating DiscountCard, but we are already on validation screen");
        return;
      }
      
      // An empty code list shows the offline-too-long message and leaves the model unchanged.
      ValidationInformation validationInformation = GetLastValidationInfo();
      if (validationInformation == null)
      {
        LpLogger.LOG_E("Validation code for DiscountCard is null");
        LpBackend.Instance.ShowOfflineTooLongMessage();
        return;
      }

      // The code is removed before the QR string is built, so each call past this point consumes
      // exactly one code.
      RemoveLastValidationInfo();

      string discountQrcodeString = QRCodeGeneratorV4.GenerateDiscountCardQrcodeString(Id, DiscountPercent, validationInformation);
      Pending pending = Pending.CreateDiscountCardPending(
        Id, 
        DiscountPercent, 
        validationInformation, 
        LpDateTime.DateTimeTotalMillis(LpDateTime.ServerUtcNow), 
        discountQrcodeString);
      DigitalCodeForCurrentQrCode = null;
      lock (Model.Lock)
      {
        Engine.Instance.Model.Pendings.Add(pending);
      }
      
      Engine.Instance.Analytics.CARD_VALIDATED(this);
      Engine.ScheduleSaveModelImmediately();

      LpLogger.LOG_I("Validate DiscountCard with pending: " + pending);

      AddSpecialLogAboutValidation();
      
      Engine.LastPending = pending;
      Engine.IsOnValidationScreen = true;

      LpBackend.LastObjectId = Id;
      // The discount screen gets an empty second argument; the percent travels only inside the QR
      // string and the pending.
      LpBackend.Instance.Frontend.ShowDiscountCardValidationScreen(
        TextToShowOnValidationScreen,
        "",
        discountQrcodeString);
    }
  }
}
