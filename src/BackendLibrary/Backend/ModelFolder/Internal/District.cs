/*
 * Models a city district with a name, a priority and border polygons made of latitude/longitude
 * points. Positive priority marks a featured district, and PriorityComparator puts higher
 * priorities first. Null polygon or point lists become empty lists.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder.Internal
{
    /// <summary>
    /// City district (get-cities): featured districts (Priority > 0) go first, sorted by priority; polygons are its borders
    /// </summary>
    [Serializable]
    [DataContract]
    public class District
    {
        [DataMember] public int Id;
        [DataMember] public string Name;
        [DataMember] public int Priority;
        [DataMember] public List<DistrictPolygon> Polygons;

        public District(int id, string name, int priority, List<DistrictPolygon> polygons)
        {
            Id = id;
            Name = name;
            Priority = priority;
            // Null becomes an empty list, so a district can have no borders at all.
            Polygons = polygons ?? new List<DistrictPolygon>();
        }

        public bool IsFeaturedDistrict()
        {
            // Zero or negative priority means the district is not featured.
            return Priority > 0;
        }

        /// <summary>Higher priority first</summary>
        public static int PriorityComparator(District first, District second)
        {
            // Reversed comparison: priority 3 sorts before 1; all non-featured districts with
            // equal priority compare as equal.
            return second.Priority.CompareTo(first.Priority);
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// One border outline of a district, as an ordered list of points.
    /// </summary>
    [Serializable]
    [DataContract]
    public class DistrictPolygon
    {
        [DataMember] public List<DistrictPolygonPoint> DistrictPolygonPoints;

        public DistrictPolygon(List<DistrictPolygonPoint> points)
        {
            // A null list becomes an empty polygon.
            DistrictPolygonPoints = points ?? new List<DistrictPolygonPoint>();
        }
    }

    /// <summary>
    /// A single point of a border, in latitude and longitude degrees.
    /// </summary>
    [Serializable]
    [DataContract]
    public class DistrictPolygonPoint
    {
        [DataMember] public double Latitude;
        [DataMember] public double Longitude;

        public DistrictPolygonPoint(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }
    }
}
