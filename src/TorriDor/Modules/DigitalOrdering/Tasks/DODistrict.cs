using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using TorriDor.Utils;

namespace TorriDor.Modules.DigitalOrdering.Tasks
{
	/// <summary>
	/// Район доставки (кейтеринга): задаётся списком индексов или многоугольником на карте; стоимость доставки
	/// </summary>
	[Serializable, DataContract]
	public class DODistrict : BaseDOZone
	{
		/// <summary>
		/// When this list has at least one entry, the address is matched by zip code only and
		/// Points are ignored.
		/// </summary>
		[DataMember] public List<string> ZipCodes { get; set; }

		[DataMember] public List<DOPolygonePoint> Points { get; set; }

		/// <summary> Стоимость доставки в процентах от суммы заказа </summary>
		[DataMember] public int FeePercent { get; set; }

		/// <summary> Фиксированная стоимость доставки </summary>
		[DataMember] public decimal FeeFix { get; set; }

		/// <summary> Сумма заказа, начиная с которой доставка бесплатна </summary>
		[DataMember] public decimal MinimalOrderSumForZeroFee { get; set; }

		public DODistrict(int daysCount) : base(daysCount)
		{
			// Free delivery starts at decimal.MaxValue, so no order sum reaches it until a real
			// threshold is set.
			MinimalOrderSumForZeroFee = decimal.MaxValue;
		}

		public DODistrict(DODistrict source) : base(source)
		{
			// The copy gets new lists, so adding or removing entries does not affect the source.
			// The point objects themselves are shared references.
			ZipCodes = source.ZipCodes != null ? new List<string>(source.ZipCodes) : null;
			Points = source.Points != null ? new List<DOPolygonePoint>(source.Points) : null;
			FeePercent = source.FeePercent;
			FeeFix = source.FeeFix;
			MinimalOrderSumForZeroFee = source.MinimalOrderSumForZeroFee;
		}

		/// <summary>
		/// Попадает ли адрес в район: по индексу, если район задан индексами, иначе по многоугольнику
		/// </summary>
		public bool Contains(Place place)
		{
			if (ZipCodes != null && ZipCodes.Count > 0)
			{
				// Both sides are trimmed, and the comparison is case-sensitive. A blank zip on the
				// place never matches.
				return !string.IsNullOrWhiteSpace(place.Zip) && ZipCodes.Any(zip => zip.Trim() == place.Zip.Trim());
			}
			// Fewer than three vertices cannot enclose an area, so the address is outside.
			if (Points == null || Points.Count < 3)
			{
				return false;
			}

			bool inside = false;
			// This is a ray-casting test. j trails i, so every pair is one edge, including the
			// closing edge from the last vertex back to the first. Each edge the ray crosses flips
			// inside.
			for (int i = 0, j = Points.Count - 1; i < Points.Count; j = i++)
			{
				var pi = Points[i];
				var pj = Points[j];
				// The first condition ensures the edge straddles the place's latitude. That keeps
				// pj.Latitude - pi.Latitude nonzero in the division below.
				if ((pi.Latitude > place.Latitude) != (pj.Latitude > place.Latitude) &&
					place.Longitude < (pj.Longitude - pi.Longitude) * (place.Latitude - pi.Latitude) / (pj.Latitude - pi.Latitude) + pi.Longitude)
				{
					inside = !inside;
				}
			}
			return inside;
		}
	}
}
