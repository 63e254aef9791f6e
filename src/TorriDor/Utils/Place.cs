/*
 * Stores a serializable location with address, coordinates, postal code and a temporary flag, and
 * defines equality for it.
 */
using System;
using System.Runtime.Serialization;

namespace TorriDor.Utils
{
    [Serializable]
    [DataContract]
    public class Place
    {
        [DataMember]
        public string Address { get; set; }

        [DataMember]
        public double Latitude { get; set; }

        [DataMember]
        public double Longitude { get; set; }

        [DataMember]
        public string Zip { get; set; }

        [DataMember]
        public bool IsTemporary { get; set; }

        public Place()
        {
        }

        /// <summary>
        /// Coordinates match within 0.0000001, while Zip and Address must match exactly;
        /// IsTemporary is not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as Place;
            return other != null && 
                   Math.Abs(Latitude - other.Latitude) < 0.0000001 && 
                   Math.Abs(Longitude - other.Longitude) < 0.0000001 &&
                   Zip == other.Zip && 
                   Address == other.Address;
        }
    }
}
