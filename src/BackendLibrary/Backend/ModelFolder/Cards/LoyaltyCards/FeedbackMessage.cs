/*
 * Stores a postponed feedback request: the rating picked so far, the client coupon id, the
 * feedback type and message, and the linked order and outlet. All values are set once in the
 * constructor except the rating, which UpdateRating can change; NeedToShow decides whether the
 * card appears.
 */
using System;
using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder.Cards.LoyaltyCards
{
  /* Отложенный отзыв ("оставить позже"): показывается карточкой на главном экране */
  [Serializable]
  [DataContract]
  public class FeedbackMessage
  {
    /// <summary>
    /// Private setters: only UpdateRating changes the rating after construction.
    /// </summary>
    [DataMember]
    public int CurrentRating { get; private set; }

    [DataMember]
    public int Ccid { get; private set; }

    [DataMember]
    public FeedbackType Type { get; private set; }

    [DataMember]
    public string Message { get; private set; }

    [DataMember]
    public int OrderId { get; private set; }

    [DataMember]
    public int LastSelectedOutletId { get; private set; }

    public FeedbackMessage(int currentRating, int ccid, FeedbackType type, string message, int orderId, int lastSelectedOutletId)
    {
      CurrentRating = currentRating;
      Ccid = ccid;
      Type = type;
      Message = message;
      OrderId = orderId;
      LastSelectedOutletId = lastSelectedOutletId;
    }

    public void UpdateRating(int currentRating)
    {
      CurrentRating = currentRating;
    }

    public bool NeedToShow()
    {
      // FeedbackType.None marks a message that should not be shown as a card.
      return Type != FeedbackType.None;
    }
  }
}
