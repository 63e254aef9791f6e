/*
 * Implements a card that converts a points balance into a payment amount.
 * PointsToAmountConversionRate drives both directions: AmountLimit rounds the spendable amount
 * down, and PointsToSpend rounds the points charged for a sum up. Validate consumes the front
 * validation code and builds a QR string and pending for the entered amount. It adds the pending
 * under Model.Lock, subtracts the points and schedules a save. It then shows the payment screen,
 * refreshes the main screen and schedules a sync.
 */
using System;
using System.Runtime.Serialization;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.Utils;
using BackendLibrary.LogFolder;
using BackendLibrary.UtilsFolder;

namespace BackendLibrary.Backend.ModelFolder.Cards.LoyaltyCards
{
  // This class represents a card that can be used multiple times and exchange points into discount amount. 
  [Serializable]
  [DataContract]
  public class PayWithPointsCard : LoyaltyCard
  {
    [DataMember]
    public readonly int PurchaseMin;
    [DataMember]
    public readonly int PurchaseMax;
    [DataMember]
    public readonly int Multiplier;
    [DataMember] 
    public readonly string ShortTitle;
    [DataMember] 
    public readonly string Description;
    [DataMember] 
    public readonly string SumEnterText;
    [DataMember] 
    public readonly string QRCodeScreenText;
    [DataMember]
    public readonly double PointsToAmountConversionRate;

    public string PriceInCurrencyLimit => PurchaseAmount.IncreaseCurrencyRanc(AmountLimit, Multiplier);

    /// <summary>
    /// Inverse of the rate: 0.1 amount per point gives 10 points per amount unit. A rate of zero
    /// gives positive infinity.
    /// </summary>
    public double AmountToPointsConversionRate => 1.0 / PointsToAmountConversionRate;

    public int AmountLimit
    {
      get
      {
        // Rounds down so the limit never exceeds what the balance is worth. For example, 1255
        // points at rate 0.1 give 125.5, floored to 125.
        double amountLimit = Math.Floor(Engine.Instance.Model.GetPointsAmount() * PointsToAmountConversionRate);
        return (int)amountLimit;
      }
    }

    public int PointsToSpend(int enteredSum)
    {
      // Rounds up so the charged points cover the sum. At rate 0.3, a sum of 10 needs 10 × 3.333…
      // = 33.33 points and is charged 34.
      double pointsToSpend = Math.Ceiling(enteredSum * AmountToPointsConversionRate);
      return (int)pointsToSpend;
    }

    public PayWithPointsCard(
      int id, 
      long version, 
      string previewText, 
      string textToShowOnValidationScreen,
      int sectionId, 
      int priority,
      int purchaseMin,
      int purchaseMax,
      int multiplier,
      string shortTitle,
      string description,
      string sumEnterText,
      string qrCodeScreenText,
      float pointsToAmountConversionRate,
      string imageUrl) : base(id, version, previewText, textToShowOnValidationScreen, sectionId, priority, imageUrl)
    {
      PurchaseMin = purchaseMin;
      PurchaseMax = purchaseMax;
      Multiplier = multiplier;
      ShortTitle = shortTitle;
      Description = description;
      SumEnterText = sumEnterText;
      QRCodeScreenText = qrCodeScreenText;
      // Going through decimal keeps the float's seven significant digits. So 0.1f becomes exactly
      // 0.1 as a double, rather than the 0.100000001490116 a direct widening gives.
      PointsToAmountConversionRate = (double)(decimal)pointsToAmountConversionRate;

      // Replaces the special preview image set by the LoyaltyCard constructor with a regular one.
      PreviewImage = LPImage.CreatePreviewImage(this, imageUrl);
    }

    public void Validate(PurchaseAmount amount)
    {
      LpLogger.LOG_D("Trying to validate (with amount " + amount + ") : " + this);
      
      if (Engine.IsOnValidationScreen)
      {
        LpLogger.LOG_E("Validating PayWithPointsCard, but we are already on validation screen");
        return;
      }
      
      ValidationInformation validationInformation = GetLastValidationInfo();
      if (validationInformation == null)
      {
        LpLogger.LOG_E("Validation code for PayWithPointsCard is null");
        LpBackend.Instance.ShowOfflineTooLongMessage();
        return;
      }

      // The code is consumed here, before the QR string is built.
      RemoveLastValidationInfo();

      // PointsToSpend is evaluated for the QR string and again for the pending. Both calls use the
      // same amount and rate, so the values match.
      string payWithPointsQrcodeString = QRCodeGeneratorV4.GeneratePayWithPointsQrcodeString(
        Id, 
        amount.Amount, 
        PointsToSpend(amount.Amount), 
        Multiplier, 
        validationInformation);
      int pointsToSpend = PointsToSpend(amount.Amount);
      Pending pending = Pending.CreatePayWithPointsCardPending(
        Id,
        amount.Amount,
        Multiplier,
        validationInformation, 
        LpDateTime.DateTimeTotalMillis(LpDateTime.ServerUtcNow), 
        payWithPointsQrcodeString, 
        pointsToSpend);
      lock (Model.Lock)
      {
        Engine.Instance.Model.Pendings.Add(pending);
      }
      // Points are subtracted after the pending is queued. For example, 1250 points and a sum of
      // 125 at rate 0.1 are charged 1250, leaving 0.
      Engine.Instance.Model.SetPointsAmount(Engine.Instance.Model.GetPointsAmount() - pointsToSpend);

      Engine.Instance.Analytics.CARD_VALIDATED(this);
      Engine.ScheduleSaveModelImmediately();

      LpLogger.LOG_I("Validate PayWithPointsCard with pending: " + pending);

      AddSpecialLogAboutValidation();

      // The amount is formatted with the partner's currency format, then placed into
      // QRCodeScreenText, which serves as a format string with that sum as its only argument.
      string formattedSum = string.Format(Engine.Instance.Model.PartnerInfo.CurrencyFormat, amount);
      string qrCodeScreenTextV2 = string.Format(QRCodeScreenText, formattedSum);

      Engine.IsOnValidationScreen = true;

      LpBackend.LastObjectId = Id;
      LpBackend.Instance.Frontend.ShowPayWithPointsCardValidationScreen(
        this,
        qrCodeScreenTextV2,
        payWithPointsQrcodeString,
        formattedSum);

      // After the payment screen is shown, the main screen is refreshed without its first-argument
      // option and a sync is scheduled.
      LpBackend.Instance.Frontend.UpdateMainScreen(false);
      Engine.ScheduleUberSync();
    }
  }
}
