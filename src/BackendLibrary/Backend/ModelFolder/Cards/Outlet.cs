/*
 * Models a sales outlet (location, name, address, phones, metro stations, opening hours) and its
 * Phone entries, each with a number to dial and one to display.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder.Cards
{
  // A sales outlet of the partner (pos-on-map card, partner info).
  [Serializable]
  [DataContract]
  public class Outlet
  {
    [DataMember] public int Id;
    [DataMember] public double Latitude;
    [DataMember] public double Longitude;
    [DataMember] public string Name;
    [DataMember] public string Address;
    [DataMember] public List<Phone> Phones;
    [DataMember] public List<string> MetroStations;
    [DataMember] public string OpeningHours;

    public Outlet(int id, double latitude, double longitude, string name, string address, List<Phone> phones, List<string> metroStations, string openingHours)
    {
      Id = id;
      Latitude = latitude;
      Longitude = longitude;
      Name = name;
      Address = address;
      // Null lists become empty lists, so callers can enumerate Phones and MetroStations without
      // null checks.
      Phones = phones ?? new List<Phone>();
      MetroStations = metroStations ?? new List<string>();
      OpeningHours = openingHours;
    }

    public override string ToString()
    {
      // Returns only the name, for example in lists or logs.
      return Name;
    }
  }

  /// <summary>
  /// Phone number pair: PhoneToCall is dialed and PhoneToShow is displayed.
  /// </summary>
  [Serializable]
  [DataContract]
  public class Phone
  {
    [DataMember] public string PhoneToCall;
    [DataMember] public string PhoneToShow;

    public Phone(string phoneToCall, string phoneToShow)
    {
      PhoneToCall = phoneToCall;
      // Falls back to the dial number: ("+123", "") gives PhoneToShow "+123".
      PhoneToShow = string.IsNullOrEmpty(phoneToShow) ? phoneToCall : phoneToShow;
    }
  }
}
