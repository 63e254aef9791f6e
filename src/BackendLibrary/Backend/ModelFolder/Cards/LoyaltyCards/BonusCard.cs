/*
 * Implements a reusable bonus card that turns a purchase amount, or a present, into a pending
 * record and a QR code string. Both validation paths refuse to run while
 * Engine.IsOnValidationScreen is set. Each consumes the front ValidationInformation, adds pendings
 * to the shared model under Model.Lock, schedules a save, then marks and shows a validation
 * screen. Validate encodes one purchase amount. MutlicodeValidate bundles the bonus card with an
 * optional present into one multicode, deducting the present's points and rolling back points and
 * the code if the multicode comes out empty.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.Utils;
using BackendLibrary.LogFolder;
using BackendLibrary.Utils.i18n;
using TorriDor;

namespace BackendLibrary.Backend.ModelFolder.Cards.LoyaltyCards
{
  // This class represents a card that can be used multiple times and always returns sum specified in Purchase. 
  [Serializable]
  [DataContract]
  public class BonusCard : LoyaltyCard
  {
    /// <summary>
    /// PurchaseMin and PurchaseMax bound the accepted purchase amount in IsCorrectBonusCardSum.
    /// </summary>
    [DataMember]
    public readonly int PurchaseMin;
    [DataMember]
    public readonly int PurchaseMax;
    /// <summary>
    /// Passed unchanged into every QR string and pending this card creates.
    /// </summary>
    [DataMember] 
    public readonly int Multiplier;

    public BonusCard(
      int id, 
      long version, 
      string previewText,
      string textToShowOnValidationScreen, 
      int purchaseMin,
      int purchaseMax,
      int multiplier,
      int sectionId, 
      int priority,
      string imageUrl) : base(id, version, previewText, textToShowOnValidationScreen, sectionId, priority, imageUrl)
    {
      PurchaseMin = purchaseMin;
      PurchaseMax = purchaseMax;
      Multiplier = multiplier;
    }

    /// <summary>
    /// Both limits are inclusive. With PurchaseMin 100 and PurchaseMax 5000, amounts 100 and 5000
    /// pass, while 99 and 5001 fail.
    /// </summary>
    public bool IsCorrectBonusCardSum(PurchaseAmount amount)
    {
      return amount.Amount >= PurchaseMin && amount.Amount <= PurchaseMax;
    }
    
    public void Validate(PurchaseAmount amount)
    {
      LpLogger.LOG_D("Trying to validate (with amount " + amount + ") : " + this);
      
      // Refuses a second validation while a validation screen is already open; nothing is consumed
      // in that case.
      if (Engine.IsOnValidationScreen)
      {
        LpLogger.LOG_E("Validating BonusCard, but we are already on validation screen");
        return;
      }
      
      ValidationInformation validationInformation = null;
      // The front code is read and removed in one locked block, so other code holding Model.Lock
      // sees either both steps or neither.
      lock (Model.Lock)
      {
        validationInformation = GetLastValidationInfo();
        if (validationInformation == null)
        {
          LpLogger.LOG_E("Validation code for BonusCard is null");
          // With no codes left, the user gets the offline-too-long message and no pending is
          // created.
          LpBackend.Instance.ShowOfflineTooLongMessage();
          return;
        }

        RemoveLastValidationInfo();
      }

      string bonusCardQrcodeString = QRCodeGeneratorV4.GenerateBonusCardQrcodeString(
        Id, 
        amount.Amount, 
        Multiplier, 
        validationInformation);
      Pending pending = Pending.CreateBonusCardPending(
        Id, 
        amount.Amount,
        Multiplier,
        validationInformation,
        LpDateTime.DateTimeTotalMillis(LpDateTime.ServerUtcNow), 
        bonusCardQrcodeString);
      // Clears the digital code that belonged to the previous QR code before a new one is shown.
      DigitalCodeForCurrentQrCode = null;
      lock (Model.Lock)
      {
        Engine.Instance.Model.Pendings.Add(pending);
      }
      
      Engine.Instance.Analytics.CARD_VALIDATED(this);
      Engine.ScheduleSaveModelImmediately();

      LpLogger.LOG_I("Validate BonusCard with amount " + amount + " and pending: " + pending);

      AddSpecialLogAboutValidation();
      
      // LastPending records which pending the open screen belongs to. The screen flag blocks
      // further validations until it is cleared elsewhere.
      Engine.LastPending = pending;
      Engine.IsOnValidationScreen = true;
      Engine.Instance.Model.BonusCardValidationScreenShownTimestamp = LpDateTime.DateTimeTotalMillis(LpDateTime.ServerUtcNow);

      // The sum is the amount's string form followed by the currency string. When the
      // no-sum-enter-on-bc feature is active, an empty string is shown instead.
      string formattedSum = amount + LpBackend.Instance.CurrencyString;
      LpBackend.LastObjectId = Id;
      // The last argument keeps only the localized amount label's text before its first colon and
      // re-appends a single colon.
      LpBackend.Instance.Frontend.ShowBonusCardValidationScreen(
        TextToShowOnValidationScreen,
        LpBackend.Instance.IsFeatureActive("no-sum-enter-on-bc") ? "" : formattedSum,
        bonusCardQrcodeString, I18N.VALIDATION_SCREEN_AMOUNT("").Split(':')[0] + ":");

      Engine.Instance.Model.CurrentFeedbackMessage = null;
    }

    /// <summary>
    /// Runs MutlicodeValidate on a thread-pool thread so callers can await it. Exceptions thrown
    /// inside surface from the awaited task.
    /// </summary>
    public async Task MutlicodeValidateAsync(Present presentToValidateWithBonusCard = null)
    {
      await Task.Run(() =>
      {
        MutlicodeValidate(presentToValidateWithBonusCard);
      });
    }

    public void MutlicodeValidate(Present presentToValidateWithBonusCard)
    {
      LpLogger.LOG_D("Trying to validate (multicode) : " + this);
      
      if (Engine.IsOnValidationScreen)
      {
        LpLogger.LOG_E("Validating BonusCard, but we are already on validation screen");
        return;
      }

      // Stops with a not-enough-points message when the present's price exceeds the balance,
      // unless validate-present-without-removing-points is active. For example, a price of 300
      // against 250 points stops here.
      if (presentToValidateWithBonusCard != null)
      {
        int? priceOfPresent = presentToValidateWithBonusCard?.GetPrice();
        if(priceOfPresent > Engine.Instance.Model.GetPointsAmount() 
           && !Engine.Instance.Model.IsFeatureActive("validate-present-without-removing-points"))
        {
          MessagesConstructor.CreateOkMessage(I18N.NOT_ENOUGH_POINTS_MULTICODE);
          return;
        }
      }
      
      ValidationInformation validationInformation = GetLastValidationInfo();
      if (validationInformation == null)
      {
        LpLogger.LOG_E("Validation code for BonusCard is null");
        LpBackend.Instance.ShowOfflineTooLongMessage();
        return;
      }

      // The flag is set before the code is removed, so a second call arriving now returns at the
      // guard above. The empty-multicode branch below resets it.
      Engine.IsOnValidationScreen = true;
      RemoveLastValidationInfo();


      var presentsToValidate = new List<Present>();
      if (presentToValidateWithBonusCard != null)
      {
        presentsToValidate.Add(presentToValidateWithBonusCard);
      }

      // Snapshot of the balance, so the empty-multicode branch can restore points deducted for
      // presents.
      var pointsBeforeValidation = Engine.Instance.Model.GetPointsAmount();
      var simpleCardsToValidate = new List<Pending>();
      //add BC
      Pending bcPending = Pending.CreateBonusCardPending(Id, 0, Multiplier, validationInformation,
        LpDateTime.DateTimeTotalMillis(LpDateTime.ServerUtcNow), "");
      // The bonus card's own pending goes first, with amount 0 and an empty QR string. It lets the
      // generator see the bonus card and its timestamp, and it is removed again before pendings
      // are stored.
      simpleCardsToValidate.Add(bcPending);

      //add regular presents
      foreach (Present present in presentsToValidate)
      {
        if (!Engine.Instance.Model.IsFeatureActive("validate-present-without-removing-points"))
        {
          // Deducts the present's price per present. For example, 1000 points and a price of 300
          // leave 700.
          Engine.Instance.Model.SetPointsAmount(Engine.Instance.Model.GetPointsAmount() - present.GetPrice());
        }
        ValidationInformation presentValidationInfo = present.ValidationInfo;
        if (presentValidationInfo != null)
        {
          // Present pendings reuse the bonus card pending's UseTimestamp, so all entries in the
          // multicode share one timestamp. A present without ValidationInfo is still charged but
          // adds no entry.
          simpleCardsToValidate.Add(Pending.CreatePresentPending(present.Id, presentValidationInfo,
            bcPending.UseTimestamp,""));
        }

        // Presents with a balance lose one use and move to hidden once the count reaches zero or
        // below.
        if (present.IsPresentWithBalance())
        {
          present.AvailableCount--;
          if (present.AvailableCount <= 0)
          {
            Engine.Instance.Model.MoveCardFromShownToHidden(present);
          }
        }

        // Runs independently of the balance branch above, so both may move the same present to
        // hidden.
        if (present.MoveToHiddenAfterUse)
        {
          Engine.Instance.Model.MoveCardFromShownToHidden(present);
          present.DropValidationInfo();
        }

        // Records one CARD_VALIDATED event for the bonus card per present, besides the one
        // recorded after the pendings are stored.
        Engine.Instance.Analytics.CARD_VALIDATED(this);
      }

      Engine.ScheduleSaveModelImmediately();
      Engine.Instance.Model.SortSections();
      
      // Counts only the non-bonus entries. One present with validation info gives a list of 2 and
      // a value of 1, and no present gives 0.
      Engine.MulticodeSimpleCardsCountToValidateWithBonusCard = simpleCardsToValidate.Count - 1;

      //generate multicode
      string multicodeString = QRCodeGeneratorV5.GenerateQrCode(simpleCardsToValidate,Multiplier, bcPending.UseTimestamp);
      // On an empty multicode, the points snapshot is restored and the consumed code is
      // re-inserted at the front, where it was taken from. The model is then saved and the screen
      // flag cleared.
      if (string.IsNullOrWhiteSpace(multicodeString))
      {
        LpLogger.LOG_E("Multicode for BonusCard is empty");
        Engine.Instance.Model.SetPointsAmount(pointsBeforeValidation);
        AddValidationInfo(validationInformation);
        Engine.ScheduleSaveModelImmediately();
        Engine.IsOnValidationScreen = false;
        return;
      }
      // The stored bonus card pending keeps amount 0 but carries the multicode string and the
      // shared timestamp.
      Pending pending = Pending.CreateBonusCardPending(
        Id, 
        0,
        Multiplier,
        validationInformation,
        bcPending.UseTimestamp,
        multicodeString);
      DigitalCodeForCurrentQrCode = null;
      lock (Model.Lock)
      {
        // bcPending is dropped so the bonus card appears once in Pendings. The present pendings
        // are added first and the pending carrying the multicode last.
        simpleCardsToValidate.Remove(bcPending);
        Engine.Instance.Model.Pendings.AddRange(simpleCardsToValidate);
        Engine.Instance.Model.Pendings.Add(pending);
      }
      
      Engine.Instance.Analytics.CARD_VALIDATED(this);
      Engine.ScheduleSaveModelImmediately();

      LpLogger.LOG_I("Validate BonusCard with pending: " + pending);

      AddSpecialLogAboutValidation();
      // Unlike Validate, this path also schedules an immediate sync.
      Engine.ScheduleSyncImmediately();
      Engine.LastPending = pending;
      LpBackend.LastObjectId = Id;

      Engine.Instance.Model.BonusCardValidationScreenShownTimestamp = LpDateTime.DateTimeTotalMillis(LpDateTime.ServerUtcNow);

      // A present gets its own validation screen unless the digital QR button is needed on the
      // loyalty card screen. The flag argument is true when the present has a digital QR string or
      // has no digital code.
      if (presentToValidateWithBonusCard != null && !LpBackend.Instance.NeedToShowDigitalQrCodeButtonOnLoyaltyCardScreen())
      {
        LpBackend.Instance.Frontend.ShowPresentValidationScreen(
          presentToValidateWithBonusCard,
          presentToValidateWithBonusCard.PreviewText,
          multicodeString,
          !string.IsNullOrWhiteSpace(presentToValidateWithBonusCard.DigitalValidationQrCodeString) ||
          string.IsNullOrWhiteSpace(presentToValidateWithBonusCard.DigitalValidationCode),
          presentToValidateWithBonusCard.DigitalValidationCode
        );
      }
      else
      {
        // Otherwise the bonus card screen is shown with an empty sum, since the multicode carries
        // amount 0.
        LpBackend.Instance.Frontend.ShowBonusCardValidationScreen(
          TextToShowOnValidationScreen,
          "",
          multicodeString, I18N.VALIDATION_SCREEN_AMOUNT("").Split(':')[0] + ":");
      }
    }
  }
}
