/*
 * Builds the list of cities and the districts with their map polygons from a get-cities answer.
 * Parse starts both lists empty, so absent sections leave them empty rather than null. Districts
 * are assembled bottom-up, points into polygons and polygons into a district. The finished list is
 * sorted once all districts are read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.ModelFolder.Internal;
using BackendLibrary.Backend.Network.ResponseParser;

namespace BackendLibrary.Backend.Network.Responses
{
    /// <summary>
    /// &lt;response type="get-cities"&gt;&lt;text-to-ask-city&gt;CDATA&lt;/text-to-ask-city&gt;
    /// &lt;cities&gt;&lt;city id&gt;name&lt;/city&gt;*&lt;/cities&gt;
    /// &lt;districts&gt;&lt;district id priority&gt;&lt;name&gt;CDATA&lt;/name&gt;&lt;polygons&gt;&lt;polygon&gt;&lt;point lat lon/&gt;*&lt;/polygon&gt;*&lt;/polygons&gt;&lt;/district&gt;*&lt;/districts&gt;&lt;/response&gt;
    /// </summary>
    public class GetCitiesResponse : Response
    {
        public string TextToAskCity { get; set; }
        public List<City> Cities { get; set; }
        public List<District> Districts { get; set; }

        public GetCitiesResponse(string response)
            : base(response)
        {
        }

        public override void Parse()
        {
            Cities = new List<City>();
            Districts = new List<District>();
            TextToAskCity = RootElement.GetCData("text-to-ask-city");
            foreach (var cityElement in RootElement.GetElementsList("cities", "city"))
            {
                // The city name is the element's whole text; a missing id converts to 0.
                Cities.Add(new City(Convert.ToInt32(cityElement.GetAttributeValue("id")), cityElement.Value));
            }
            foreach (var districtElement in RootElement.GetElementsList("districts", "district"))
            {
                var polygons = new List<DistrictPolygon>();
                foreach (var polygonElement in districtElement.GetElementsList("polygons", "polygon"))
                {
                    var points = new List<DistrictPolygonPoint>();
                    // Points are direct children of polygon, with no wrapping list element.
                    foreach (var pointElement in polygonElement.Elements("point"))
                    {
                        // Coordinates use the invariant culture, so "55.75" reads as 55.75 even
                        // where the device culture uses a comma as the decimal separator.
                        points.Add(new DistrictPolygonPoint(
                            Convert.ToDouble(pointElement.GetAttributeValue("lat"), CultureInfo.InvariantCulture),
                            Convert.ToDouble(pointElement.GetAttributeValue("lon"), CultureInfo.InvariantCulture)));
                    }
                    polygons.Add(new DistrictPolygon(points));
                }
                Districts.Add(new District(Convert.ToInt32(districtElement.GetAttributeValue("id")), districtElement.GetCData("name"),
                    Convert.ToInt32(districtElement.GetAttributeValue("priority")), polygons));
            }
            // List.Sort is not stable, so districts that the comparator treats as equal may change
            // their relative order.
            Districts.Sort(District.PriorityComparator);
        }
    }
}
