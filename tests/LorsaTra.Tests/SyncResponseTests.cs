/*
 * Builds sync answers as XML strings and reads them with SyncResponse. It applies them to the
 * model through SyncTask's private steps, called by reflection, so no network is needed. First is
 * a full first answer; its cards, sections, uses, messages and image servers cover the skipped and
 * odd cases. Second only moves, removes and updates what First left in the model, so the tests
 * apply First and then Second on the same reset model. ServerJobTests reuses First as its server
 * answer.
 */
using System.Linq;
using System.Reflection;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.Network.Responses;
using BackendLibrary.Backend.TasksFolder;
using Xunit;

namespace LorsaTra.Tests
{
    /// <summary>A sync answer read by SyncResponse and applied by SyncTask's own apply step (no network).</summary>
    public class SyncResponseTests : AppTest
    {
        /// <summary>
        /// Every answer starts with this head; without its closing tag, the body must end with
        /// "&lt;/response&gt;".
        /// </summary>
        const string Head = "<response type='sync' protocol-version='9' current-server-timestamp='1700000000000'>";
        /// <summary>
        /// Tail carries the personal info and two image servers, with priorities 1 and 2.
        /// </summary>
        const string Tail = "<current-personal-info last-edit-timestamp='5'/>" +
            "<image-servers><image-server url='http://img1' priority='1'/><image-server url='http://img2' priority='2'/></image-servers>";

        /// <summary>
        /// Builds a present with its priority equal to its id, so in a sorted section card 11 comes
        /// before a card of lower priority.
        /// </summary>
        static string Present(int id, int section, int price, string extra = "") =>
            $"<coupon card-id='{id}' type='present' version='1' section-id='{section}' image-url-part='p{id}'><priority value='{id}'/>" +
            $"<previewtext>Present {id}</previewtext><coupon-price value='{price}'/>{extra}</coupon>";

        /// <summary>
        /// Of the shown cards, 21 has no price and 22 an unknown type, and both are dropped. Of the
        /// three messages, the one with an unknown type is dropped.
        /// </summary>
        internal static readonly string First = Head +
            "<points amount='150'/><start-present start-present-id='11' can-use-now='false'>After the first visit</start-present>" + Tail +
            "<features><feature name='multicode'/></features>" +
            "<uses><use type='present' card-id='11' accepted='true' client-timestamp='777'/>" +
            "<use type='bonuscard' card-id='30' accepted='false' client-timestamp='778'><error-cause>Code already used</error-cause></use></uses>" +
            "<bonuscard card-id='30' version='1' section-id='1' image-url-part='b'><priority value='5'/><previewtext>Bonus</previewtext>" +
            "<text-to-show-on-validation-screen>Show</text-to-show-on-validation-screen><purchase min='1' max='1000'/><multiplier value='10'/>" +
            "<validation-codes><validation client-coupon-id='501' generation-timestamp='1000' server-id='7'/>" +
            "<validation client-coupon-id='502' generation-timestamp='1001' server-id='7'/></validation-codes></bonuscard>" +
            "<sections wp-fixed-section-id='0' offers-section-id='2'><add>" +
            "<section id='1' version='1' priority='10' type='parent'>Main</section>" +
            "<section id='2' version='1' priority='20' type='parent'>Offers</section>" +
            "<section id='3' version='1' priority='5' type='child' parent-section-id='1'>Child</section>" +
            "<section id='4' version='1' priority='30' type='parent'>Empty</section></add></sections>" +
            "<coupons><hidden><add>" + Present(12, 1, 500) + "</add></hidden><shown><add>" +
            Present(11, 1, 100, "<actual-period type='interval'><interval begin-timestamp='1000' end-timestamp='4102444800000'/></actual-period>")
                .Replace("type='present'", "type='present' client-coupon-id='601' generation-timestamp='900' server-id='7'") +
            "<coupon card-id='20' type='offer' version='1' section-id='2' image-url-part='o'><priority value='1'/><previewtext>Offer</previewtext></coupon>" +
            "<coupon card-id='21' type='present' version='1' section-id='1' image-url-part='x'><priority value='1'/><previewtext>No price</previewtext></coupon>" +
            "<coupon card-id='22' type='no-such-kind' version='1' section-id='1' image-url-part='x'><priority value='1'/><previewtext>?</previewtext></coupon>" +
            Present(13, 3, 0) + "</add></shown></coupons>" +
            "<messages><message type='text-plain'>Hello</message><message type='text-with-points' points='50' points-string='points'>Got</message>" +
            "<message type='no-such-message'>x</message></messages></response>";

        /// <summary>
        /// Against First: 12 moves from hidden to shown, 20 is removed, 13 gets price 70, 11 moves
        /// to hidden with client coupon id 602, section 2 is removed and points become 40.
        /// </summary>
        static readonly string Second = Head +
            "<points amount='40'/><start-present start-present-id='11'/>" + Tail +
            "<sections wp-fixed-section-id='0'><remove><section id='2'/></remove></sections>" +
            "<coupons><hidden><from-hidden-to-shown><coupon card-id='12' type='present'/></from-hidden-to-shown></hidden>" +
            "<shown><remove><coupon card-id='20'/></remove><update>" + Present(13, 3, 70) + "</update>" +
            "<from-shown-to-hidden><coupon card-id='11' type='present' client-coupon-id='602' generation-timestamp='901' server-id='7'/>" +
            "</from-shown-to-hidden></shown></coupons></response>";

        /// <summary>
        /// Runs the two private steps by reflection in this order, so renaming either one makes
        /// GetMethod return null and the call throw here.
        /// </summary>
        static void Apply(SyncResponse response)
        {
            var task = new SyncTask(isNecessaryTask: true);
            var flags = BindingFlags.NonPublic | BindingFlags.Instance;
            typeof(SyncTask).GetMethod("ApplyResponseToModel", flags).Invoke(task, new object[] { response });
            typeof(SyncTask).GetMethod("SafeApplyPointsAmount", flags).Invoke(task, new object[] { response.PointsAmount });
        }

        [Fact]
        public void FirstSyncFillsCardsSectionsLoyaltyCardAndAnswersThePendings()
        {
            var model = TestApp.Reset();
            model.Pendings.Add(Pending.CreatePresentPending(11, null, 777, "q"));
            model.Pendings.Add(Pending.CreateBonusCardPending(30, 10, 1, null, 778, "q"));
            model.Pendings.Add(Pending.CreatePresentPending(12, null, 999, "q"));
            // The answer's 150 points combined with this -100 delta give the 50 points checked
            // below.
            Engine.PointsSyncDelta = -100; // a present taken while the sync was on its way

            var response = new SyncResponse(First);
            Assert.Equal(new[] { 11, 20, 13 }, response.ShownAddCards.Select(c => c.Id)); // 21 (no price) and 22 (unknown) skipped
            // Pendings 11 and 30 are answered by the uses, while 12 has no use in the answer and
            // remains.
            Apply(response);

            Assert.Equal(50, model.GetPointsAmount());
            Assert.Equal(new[] { 11, 20, 13 }, model.ShownCards.Select(c => c.Id));
            // Card 12 arrives under hidden, so it is held but not shown.
            Assert.Equal(new[] { 12 }, model.HiddenCards.Select(c => c.Id));
            var present = (Present)model.GetCard(11);
            Assert.Equal(100, present.GetPrice());
            Assert.Equal(601, present.ValidationInfo.ClientCouponId);
            Assert.Equal(4102444800000, ((PeriodInterval)present.ActualPeriod).EndTimestamp);
            // The two validation codes come back in the reverse of their order in the answer.
            Assert.Equal(new[] { 502, 501 }, model.BonusCard.GetAllValidationInfos().Select(v => v.ClientCouponId));
            Assert.Equal(10, model.BonusCard.Multiplier);

            // parents by priority, each followed by its children with cards; the empty section is left out
            Assert.Equal(new[] { 2, 1, 3 }, model.SortedSections.Select(s => s.Id));
            // Section 2 comes first with priority 20, then section 1 with priority 10; its child 3
            // follows it, and section 4 has no cards. Section 1 lists card 11 (priority 11) before
            // bonus card 30 (priority 5).
            Assert.Equal(new[] { 11, 30 }, model.SortedSections[1].Cards.Select(c => c.Id));

            Assert.Equal(new[] { 12 }, model.Pendings.Select(p => p.CardId)); // both answered pendings gone
            Assert.Contains(Engine.Instance.MessageCenter.Messages, m => m.Text == "Code already used");
            // Two of the three messages remain, because the unknown type is skipped.
            Assert.Equal(2, model.Messages.Count);
            Assert.False(model.CanUseStartPresentNow);
            Assert.Equal("After the first visit", model.CantUseStartPresentReason);
            Assert.True(model.IsMulticodeActive());
            // Of the two image servers, the one with priority 2 becomes current.
            Assert.Equal("http://img2", Engine.CurrentImageServer.Url);
        }

        [Fact]
        public void NextSyncMovesRemovesAndUpdatesWhatTheModelHolds()
        {
            var model = TestApp.Reset();
            Apply(new SyncResponse(First));
            // Marks a client-side flag that the update of card 13 in Second must keep.
            model.ShownCards.First(c => c.Id == 13).WasOpened = true;

            Apply(new SyncResponse(Second));

            // Card 12, moved in from hidden, goes after card 13.
            Assert.Equal(new[] { 13, 12 }, model.ShownCards.Select(c => c.Id));
            Assert.Equal(new[] { 11 }, model.HiddenCards.Select(c => c.Id));
            Assert.Equal(602, ((Present)model.GetCard(11)).ValidationInfo.ClientCouponId);
            var updated = (Present)model.GetCard(13);
            Assert.Equal(70, updated.GetPrice());
            Assert.True(updated.WasOpened); // what the client did with the card survives an update
            // Second sends no bonus card, so the model no longer has one.
            Assert.Null(model.BonusCard); // not sent again: gone
            Assert.DoesNotContain(model.Sections, s => s.Id == 2);
            // Section 4 is still empty, so only section 1 and its child 3 are sorted.
            Assert.Equal(new[] { 1, 3 }, model.SortedSections.Select(s => s.Id));
            Assert.Equal(40, model.GetPointsAmount());
        }

        [Fact]
        public void SyncWithoutImageServersStillAppliesItsCards()
        {
            var model = TestApp.Reset();
            // Only the image servers are cut from the tail, and the cards must still be applied.
            Apply(new SyncResponse(First.Replace(Tail, "<current-personal-info last-edit-timestamp='5'/>")));
            Assert.NotNull(model.GetCard(11));
        }

        [Fact]
        public void MissingRequiredElementStopsParsingSilently()
        {
            TestApp.Reset();
            // The answer lacks its points element, and reading stops there without an exception.
            var response = new SyncResponse(Head + "<start-present start-present-id='1'/></response>"); // no <points>
            Assert.Equal(1700000000000, response.CurrentServerTimestamp);
            // Although start-present is in the answer, its id stays 0 and the shown cards stay
            // null, so nothing after the missing element is read.
            Assert.Equal(0, response.StartPresentId);
            Assert.Null(response.ShownAddCards);
        }

        [Fact]
        public void ErrorAnswerNamesItsTypeWipesAndForcedUpdate()
        {
            var response = new ErrorResponse("<error error-type='force-update'><update version='2.0' build='77' url='http://market'/>" +
                                             "<wipe type='wipe-model'/><wipe type='wipe-logs'/></error>");
            Assert.Equal(ErrorType.ForceUpdate, response.ErrorType);
            Assert.Equal(77, response.UpdateInfo.UpdateBuild);
            // The wipes come back in the order they appear in the answer.
            Assert.Equal(new[] { Wipe.Model, Wipe.Logs }, response.Wipes);
            // An unknown error type reads as ErrorType.Default.
            Assert.Equal(ErrorType.Default, new ErrorResponse("<error error-type='strange'/>").ErrorType);
        }
    }
}
