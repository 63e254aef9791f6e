/*
 * Models a present card that is paid for with points and used through a one-time validation code,
 * reading and changing shared engine state. The price is kept only in encrypted form in
 * SecurePrice, and GetPrice/SetPrice read and write it; IsCardForPoints and GetPriceTextToShow
 * build on them. How many times it can still be taken comes from a linked balance in
 * Engine.Instance.Model.Balances or from whether ValidationInfo is still held. CanUseNow combines
 * this with the use conditions and the actual period. Validate consumes the present: under
 * Model.Lock it adds a pending and updates points and visibility, then either schedules a sync
 * (remote) or opens the validation screen.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.Utils;
using BackendLibrary.LogFolder;
using BackendLibrary.Utils.i18n;

namespace BackendLibrary.Backend.ModelFolder.Cards.Coupons
{
  // A present that the client gets for points (price) with a one-time validation code.
  [Serializable]
  [DataContract]
  public class Present : Coupon
  {
    /// <summary>
    /// Null means the present cannot be validated: CanUseNow returns false, AvailableCount is 0 for
    /// presents without a balance, and Validate stops with the offline-too-long message.
    /// </summary>
    [DataMember] public ValidationInformation ValidationInfo;
    /// <summary>
    /// Holds the price only as the string returned by Crypto.LpEncryptInt; set it through SetPrice
    /// and read it through GetPrice rather than directly.
    /// </summary>
    [DataMember] public string SecurePrice;
    [DataMember] public long ExpirationTimestamp;
    [DataMember] public bool MoveToHiddenAfterUse;
    [DataMember] public string CustomTextPrice;
    [DataMember] public string DigitalValidationCode;
    [DataMember] public string DigitalValidationQrCodeString;
    [DataMember] public bool ShowTimerOnValidationScreen;
    /// <summary>
    /// A negative value means no linked balance; zero or more links the present to the balance with
    /// that Id.
    /// </summary>
    [DataMember] public int BalanceId;
    [DataMember] public bool PriceVisible;
    [DataMember] public string PresentUseConditionUnableCustomReason;
    [DataMember] public long PresentUseConditionEnableIntervalBeginTimestamp;
    [DataMember] public List<int> DigitalOrderingLinkedItems;
    [DataMember] public int DigitalOrderingLinkedDiscountId;

    public Present(
      int id,
      long version,
      string previewText,
      string shortDescription,
      string offerDetails,
      int priority,
      ValidationInformation validationInfo,
      int price,
      int sectionId,
      long expirationTimestamp,
      bool moveToHiddenAfterUse,
      string customTextPrice,
      string digitalValidationCode,
      string digitalValidationQrCodeString,
      string imageUrl,
      bool showTimerOnValidationScreen,
      int balanceId,
      bool priceVisible) : base(id, version, previewText, shortDescription, offerDetails, priority, sectionId, imageUrl)
    {
      ValidationInfo = validationInfo;
      // Goes through SetPrice so the price is stored encrypted from the start.
      SetPrice(price);
      ExpirationTimestamp = expirationTimestamp;
      MoveToHiddenAfterUse = moveToHiddenAfterUse;
      CustomTextPrice = customTextPrice;
      DigitalValidationCode = digitalValidationCode;
      DigitalValidationQrCodeString = digitalValidationQrCodeString;
      ShowTimerOnValidationScreen = showTimerOnValidationScreen;
      BalanceId = balanceId;
      PriceVisible = priceVisible;
    }

    public int GetPrice()
    {
      return Crypto.LpDecryptInt(SecurePrice);
    }

    public void SetPrice(int value)
    {
      SecurePrice = Crypto.LpEncryptInt(value);
    }

    /// <summary>
    /// A price of 0 (or less) means the present is free rather than bought with points.
    /// </summary>
    public bool IsCardForPoints()
    {
      return GetPrice() > 0;
    }

    public bool IsPresentWithBalance()
    {
      return BalanceId >= 0;
    }

    // How many times the present can still be taken: the balance it is linked to, or one while it has a validation code.
    public int AvailableCount
    {
      get
      {
        if (IsPresentWithBalance())
        {
          var balance = Engine.Instance.Model.Balances?.Find(b => b.Id == BalanceId);
          return balance == null ? 0 : balance.Value;
        }
        // Without a balance, the held validation code counts as exactly one use: 1 while
        // ValidationInfo is set, otherwise 0. A balance id that matches no balance also gives 0.
        return ValidationInfo == null ? 0 : 1;
      }
      // For a balance present, writes go to the shared balance object, so all presents linked to
      // the same BalanceId see the new value. For others, only a value of 0 or less has an effect,
      // and it drops the validation code. Positive values are ignored.
      set
      {
        if (IsPresentWithBalance())
        {
          var balance = Engine.Instance.Model.Balances?.Find(b => b.Id == BalanceId);
          if (balance != null)
            balance.Value = value;
        }
        else if (value <= 0)
        {
          ValidationInfo = null;
        }
      }
    }

    public bool IsDOLinkedPresent()
    {
      // True when the present is linked to digital ordering items or to a discount with a positive
      // id.
      return (DigitalOrderingLinkedItems != null && DigitalOrderingLinkedItems.Count > 0) || DigitalOrderingLinkedDiscountId > 0;
    }

    public bool IsCardFromMenu()
    {
      // Looks the present up in the synced menu by its own card Id; false when no menu is loaded.
      return Engine.Instance.Model.Menu != null && Engine.Instance.Model.Menu.FindMenuItemById(Id) != null;
    }

    public bool NeedToShowUnableUseCustomReason()
    {
      return !string.IsNullOrEmpty(PresentUseConditionUnableCustomReason);
    }

    public bool NeedToShowEnableIntervalForUsing()
    {
      // Only a begin time still in the future counts, measured against server UTC now in
      // milliseconds; 0 means no such condition.
      return PresentUseConditionEnableIntervalBeginTimestamp > 0 &&
             PresentUseConditionEnableIntervalBeginTimestamp > LpDateTime.DateTimeTotalMillis(LpDateTime.ServerUtcNow);
    }

    // Time (partner's time zone) from which the present can be used.
    public string GetIntervalForUsingValue()
    {
      // Adds the partner's time-zone offset to the stored UTC milliseconds before adding them to
      // LpDateTime.DefaultDateTime, so the shown time is in partner-local time.
      var begin = LpDateTime.DefaultDateTime.AddMilliseconds(PresentUseConditionEnableIntervalBeginTimestamp + Engine.Instance.Model.GetTimeZoneOffsetMillis());
      return LpDateTime.TimeToStringCurrentFormat(begin);
    }

    public bool CanUseNow()
    {
      // A custom refusal reason or a begin time not yet reached blocks use whatever the validation
      // code says.
      if (NeedToShowUnableUseCustomReason() || NeedToShowEnableIntervalForUsing())
        return false;
      // Only a PeriodInterval period is checked here; any other kind of ActualPeriod does not
      // block use.
      if (ActualPeriod is PeriodInterval && !((PeriodInterval) ActualPeriod).IsIntervalAvailablePresent())
        return false;
      return ValidationInfo != null;
    }

    public void DropValidationInfo()
    {
      ValidationInfo = null;
    }

    // Text of the price: the custom text, or the points (needToShowCoin), or null when the price is hidden.
    public string GetPriceTextToShow(out bool needToShowCoin)
    {
      needToShowCoin = false;
      // Custom text takes precedence over visibility and price, and needToShowCoin stays false for
      // it.
      if (!string.IsNullOrEmpty(CustomTextPrice))
        return CustomTextPrice;
      // Example: no custom text, PriceVisible true and price 150 give "150" with needToShowCoin
      // true; price 0 or PriceVisible false give null.
      if (!PriceVisible || !IsCardForPoints())
        return null;
      needToShowCoin = true;
      return GetPrice().ToString();
    }

    // Takes the present: makes the pending for the next sync, removes the points and shows the validation screen.
    public void Validate(bool remote = false)
    {
      LpLogger.LOG_D("Trying to validate : " + this);

      // Prevents a second local validation while the screen is already open; remote validations
      // skip this check because they never open the screen.
      if (Engine.IsOnValidationScreen && !remote)
      {
        LpLogger.LOG_E("Validating Present, but we are already on validation screen");
        return;
      }

      // Local copy so the checks and the pending use the same code even if the field is cleared
      // later in this method.
      ValidationInformation validationInformation = ValidationInfo;
      if (validationInformation == null)
      {
        LpLogger.LOG_E("Validation code for Present is null");
        LpBackend.Instance.ShowOfflineTooLongMessage();
        return;
      }

      // A QR string supplied by the server wins; otherwise one is generated from the card Id and
      // validation code.
      string qrCodeString = string.IsNullOrEmpty(DigitalValidationQrCodeString)
        ? QRCodeGeneratorV4.GeneratePresentCardQrcodeString(Id, validationInformation)
        : DigitalValidationQrCodeString;
      Pending pending = Pending.CreatePresentPending(Id, validationInformation,
        LpDateTime.DateTimeTotalMillis(LpDateTime.ServerUtcNow), qrCodeString);

      // Model lists and point amounts are changed together under the shared model lock.
      lock (Model.Lock)
      {
        Engine.Instance.Model.Pendings.Add(pending);
        // Example: price 50 with 120 points leaves 70, unless the
        // "validate-present-without-removing-points" feature is active.
        if (!Engine.Instance.Model.IsFeatureActive("validate-present-without-removing-points"))
        {
          Engine.Instance.Model.SetPointsAmount(Engine.Instance.Model.GetPointsAmount() - GetPrice());
        }
        if (IsPresentWithBalance())
        {
          // Goes through the AvailableCount setter, so the linked balance value drops by one; at
          // zero or below the card moves to the hidden cards.
          AvailableCount--;
          if (AvailableCount <= 0)
            Engine.Instance.Model.MoveCardFromShownToHidden(this);
        }
        // Hides the card and drops its code, so CanUseNow is false afterwards.
        if (MoveToHiddenAfterUse)
        {
          Engine.Instance.Model.MoveCardFromShownToHidden(this);
          DropValidationInfo();
        }
        // Re-sorts the sections after cards may have moved between shown and hidden.
        Engine.Instance.Model.SortSections();
      }

      Engine.Instance.Analytics.CARD_VALIDATED(this);
      // Saving and the points update happen for both remote and local validations.
      Engine.ScheduleSaveModelImmediately();
      LpLogger.LOG_I("Validate Present with pending: " + pending);
      AddSpecialLogAboutValidation();
      LpBackend.Instance.Frontend.UpdatePoints();

      if (remote)
      {
        // A remote validation sends its pending right away and shows no screen.
        Engine.ScheduleSyncImmediately();
        return;
      }

      // These statics record what is on the validation screen; IsOnValidationScreen blocks further
      // local validations until it is reset elsewhere.
      Engine.LastPending = pending;
      Engine.IsOnValidationScreen = true;
      LpBackend.LastObjectId = Id;
      // The fourth argument is true when there is no digital validation code to show.
      LpBackend.Instance.Frontend.ShowPresentValidationScreen(this, OfferDetails, qrCodeString,
        string.IsNullOrEmpty(DigitalValidationCode), DigitalValidationCode);
    }
  }
}
