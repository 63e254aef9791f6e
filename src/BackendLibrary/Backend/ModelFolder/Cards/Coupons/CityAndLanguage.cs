/*
 * Two selectable list items, a city and a language, each an id and a name exposed through
 * ILpSelectable.
 */
using System;
using System.Runtime.Serialization;
using TorriDor;

namespace BackendLibrary.Backend.ModelFolder.Cards.Coupons
{
  // A city the client can choose (get-cities).
  [Serializable]
  [DataContract]
  public class City : ILpSelectable
  {
    [DataMember] public int Id;
    [DataMember] public string Name;

    public City(int id, string name)
    {
      Id = id;
      Name = name;
    }

    public int GetId()
    {
      return Id;
    }

    /// <summary>
    /// The title is the name, and ToString returns it too, so anything that prints the item shows
    /// the name.
    /// </summary>
    public string GetTitle()
    {
      return Name;
    }

    public override string ToString()
    {
      return Name;
    }
  }

  // A language the client can choose (get-languages).
  [Serializable]
  [DataContract]
  public class Language : ILpSelectable
  {
    [DataMember] public int Id;
    [DataMember] public string Name;

    public Language(int id, string name)
    {
      Id = id;
      Name = name;
    }

    public int GetId()
    {
      return Id;
    }

    /// <summary>
    /// Same as City: the title and ToString both give the name.
    /// </summary>
    public string GetTitle()
    {
      return Name;
    }

    public override string ToString()
    {
      return Name;
    }
  }
}
