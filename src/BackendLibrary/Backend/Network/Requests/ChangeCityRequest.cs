/*
 * Sends change-city with the model's selected city id as its only attribute, formatted with
 * invariant culture.
 */
using BackendLibrary.Backend.EngineFolder;

namespace BackendLibrary.Backend.Network.Requests
{
    public class ChangeCityRequest : Request
    {
        public ChangeCityRequest() : base("change-city")
        {
        }

        public override void Generate()
        {
            GenerateOneAttributeRequest("city-id", Engine.Instance.Model.SelectedCityId);
        }
    }
}
