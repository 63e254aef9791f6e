/*
 * Server message that shows a points amount with text, using the frontend's points view. It
 * carries both the number and a ready-made PointsString, and its constructor sets Priority to
 * Priorities.Points.
 */
using System;
using System.Runtime.Serialization;
using BackendLibrary;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.EngineFolder.AnalyticsFolder;

namespace TorriDor
{
    [Serializable, DataContract]
    public class TextWithPointsMessage : ServerMessage
    {
        [DataMember]
        public readonly int Points;
        [DataMember]
        public readonly string PointsString;

        public TextWithPointsMessage(int points, string pointsString, string text, long expirationTimestamp) : base(ServerMessageTypes.TextWithPoints, text, expirationTimestamp)
        {
            Points = points;
            PointsString = pointsString;
            Priority = Priorities.Points;
        }

        public override IMessage InitFrontendMessage()
        {
            return LpBackend.Instance.Frontend.CreatePointsWithTextMessage(this);
        }

    }
}
