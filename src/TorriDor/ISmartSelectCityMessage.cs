/*
 * A district selector message that can detect the location, test it against a district's polygon
 * points, or show the full list of districts.
 */
using System.Collections.Generic;
using BackendLibrary.Backend.ModelFolder.Internal;

namespace TorriDor
{
    public interface ISmartSelectCityMessage : IMessage
    {
        bool CanAutoDetectLocation();

        void DetectLocation();

        /// <summary>
        /// The latitude and longitude are doubles, checked against the list of DistrictPolygonPoint
        /// vertices.
        /// </summary>
        bool IsLocationInPolygon(List<DistrictPolygonPoint> districtPolygonPoints, double latitude, double longitude);

        void UpdateAutoDetectionCityText(string name);

        void ShowFullDistrictsList(string text);
        string GetSelectedAnswer();
    }
}
