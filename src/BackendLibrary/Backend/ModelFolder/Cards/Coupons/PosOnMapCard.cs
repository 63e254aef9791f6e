/*
 * A coupon that lists the partner's outlets for a map view.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder.Cards.Coupons
{
  // Shows the partner's outlets on a map.
  [Serializable]
  [DataContract]
  public class PosOnMapCard : Coupon
  {
    [DataMember]
    public List<Outlet> Outlets;

    public PosOnMapCard(int id, long version, string previewText, string shortDescription, string offerDetails, int priority,
      int sectionId, List<Outlet> outlets, string imageUrl)
      : base(id, version, previewText, shortDescription, offerDetails, priority, sectionId, imageUrl)
    {
      // A null list becomes an empty one, so Outlets can be enumerated without a null check.
      Outlets = outlets ?? new List<Outlet>();
    }
  }
}
