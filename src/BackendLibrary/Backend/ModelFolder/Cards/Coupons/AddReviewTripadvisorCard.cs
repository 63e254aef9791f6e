/*
 * Defines a review-leaving social-following card that adds no state of its own and passes every
 * constructor argument to SocialFollowingCard.
 */
using System;
using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder.Cards.Coupons
{
  /* This card contains url (URL field) and message        */
  [Serializable]
  [DataContract]
  public class AddReviewTripadvisorCard : SocialFollowingCard
  {
    /// <summary>
    /// Detects a submitted review by searching the page HTML for any of five fixed markup
    /// fragments. Null or empty HTML returns false, and a match on any single fragment returns
    /// true.
    /// </summary>
    public static bool CheckHtmlForLeavedReview(string html)
    {
      if (string.IsNullOrEmpty(html))
      {
        return false;
      }
      
      return html.Contains("<div class=\"drawer reviewSubmitted\"") ||
             html.Contains("<div id=\"UR_THANKS\" class=\"box thanks\"") ||
             html.Contains("UserReviewThanksQuickrate") ||
             html.Contains("reviewSubmittedActions") ||
             html.Contains("<div class=\"writeReviewSubmitted\">");
    }
    public AddReviewTripadvisorCard(
      int id, 
      long version, 
      string previewText,
      int priority,
      string successMessage,
      string link,
      int sectionId, 
      string imageUrl) : base(id, version, previewText, priority, successMessage, link, sectionId, imageUrl)
    {
    }
  }
}
