/*
 * A serializable latitude/longitude vertex; DODistrict.Contains tests places against polygons
 * built from lists of these.
 */
using System;
using System.Runtime.Serialization;

namespace TorriDor.Modules.DigitalOrdering.Tasks
{
	/// <summary> Вершина многоугольника района доставки </summary>
	[Serializable, DataContract]
	public class DOPolygonePoint
	{
		[DataMember] public double Latitude { get; set; }

		[DataMember] public double Longitude { get; set; }
	}
}
