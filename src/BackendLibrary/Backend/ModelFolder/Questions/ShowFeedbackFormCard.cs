/*
 * Two card types that add no data or behavior of their own: each passes all six constructor
 * arguments to Card, so only the concrete type tells a feedback card from a gift certificates
 * card.
 */
using System;
using System.Runtime.Serialization;
using BackendLibrary.Backend.ModelFolder.Cards;

namespace BackendLibrary.Backend.ModelFolder.Questions
{
  // Opens the feedback screen.
  [Serializable]
  [DataContract]
  public class ShowFeedbackFormCard : Card
  {
    /// <summary>
    /// Takes priority before sectionId but hands them to Card in the order sectionId, priority.
    /// </summary>
    public ShowFeedbackFormCard(int id, long version, string previewText, int priority, int sectionId, string imageUrl)
      : base(id, version, previewText, sectionId, priority, imageUrl)
    {
    }
  }

  // Opens the gift certificates screen.
  [Serializable]
  [DataContract]
  public class ShowGiftCertificatesCard : Card
  {
    /// <summary>
    /// Uses the same argument order as ShowFeedbackFormCard.
    /// </summary>
    public ShowGiftCertificatesCard(int id, long version, string previewText, int priority, int sectionId, string imageUrl)
      : base(id, version, previewText, sectionId, priority, imageUrl)
    {
    }
  }
}
