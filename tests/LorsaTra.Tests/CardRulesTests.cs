/*
 * Tests for presents bought with points, bonus cards and pay-with-points cards. Each test starts
 * from the fresh model that TestApp.Reset() returns. It drives LpBackend or the card itself, then
 * checks points, pendings, shown and hidden cards, the message center and frontend calls.
 * AddPresent puts in one present that later asserts refer to as card 11 with validation code 601.
 * Some tests clear the message list and IsMessageShowing, or set Engine.IsOnValidationScreen back
 * to false, between steps. That way the next call starts with no message or validation screen
 * still open.
 */
using System.Linq;
using BackendLibrary;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.ModelFolder.Cards.LoyaltyCards;
using BackendLibrary.Utils.i18n;
using Xunit;

namespace LorsaTra.Tests
{
    /// <summary>Presents for points: the redeem job's refusals, what a validation takes and moves, and validity periods.</summary>
    public class CardRulesTests : AppTest
    {
        /// <summary>
        /// Builds present 11 with one validation code (601), the given price, and the hidden-move
        /// and balance choices. It puts the present in parent section 1, shows it, re-sorts the
        /// sections and stamps the model's server sync time with the current server time.
        /// </summary>
        static Present AddPresent(Model model, int price, bool moveToHidden = true, int balanceId = -1)
        {
            // The first ValidationInformation argument is the code that a pending later reports as
            // ClientCouponId (601). The 18 positional arguments must stay in this order.
            var present = new Present(11, 1, "Coffee", "", "Details", 1, new ValidationInformation(601, 900, 7), price, 1, 0,
                                      moveToHidden, "", "", "", "p11", false, balanceId, true);
            // The present is the only card in this section, so the section leaves SortedSections
            // once the present is hidden.
            model.Sections.Add(new ParentSection(1, 10, "Main", 1, "", 2));
            model.AddCardToShown(present);
            model.SortSections();
            model.LastSyncTimestampServer = LpDateTime.DateTimeTotalMillis(LpDateTime.ServerUtcNow);
            return present;
        }

        [Fact]
        public void PresentShortOfPointsIsRefused()
        {
            var model = TestApp.Reset();
            model.SetPointsAmount(50);
            AddPresent(model, 100);

            Assert.False(LpBackend.Instance.OnClickedGetPresentOnPresentScreen(11));

            Assert.Equal(I18N.NOT_ENOUGH_POINTS(100), Assert.Single(Engine.Instance.MessageCenter.Messages).Text);
            Assert.Empty(model.Pendings);
            Assert.Equal(50, model.GetPointsAmount());
            Assert.NotNull(model.GetCardFromShown(11));
        }

        [Fact]
        public void RedeemedPresentTakesItsPointsLeavesAPendingAndGoesToHidden()
        {
            var model = TestApp.Reset();
            model.SetPointsAmount(150);
            var present = AddPresent(model, 100);

            LpBackend.Instance.OnClickedGetPresentOnPresentScreen(11); // asks "redeem for 100?"
            Assert.Single(Engine.Instance.MessageCenter.Messages);
            LpBackend.Instance.OnClickedProceedButtonOnRedeemMessageBoxOnPresentScreen(11);

            Assert.Equal(50, model.GetPointsAmount());
            var pending = Assert.Single(model.Pendings);
            Assert.Equal(PendingType.Present, pending.PendingType);
            Assert.Equal(601, pending.ValidationInfo.ClientCouponId);
            Assert.False(string.IsNullOrEmpty(pending.QrCode));
            Assert.Null(model.GetCardFromShown(11));
            Assert.Same(present, model.HiddenCards.Single());
            Assert.Null(present.ValidationInfo); // the code is used up
            Assert.Empty(model.SortedSections); // its section has nothing left to show
            Assert.True(TestApp.Frontend.Called("ShowPresentValidationScreen"));
            Assert.True(Engine.IsOnValidationScreen);
        }

        [Fact]
        public void FeatureKeepsPointsOnValidation()
        {
            var model = TestApp.Reset();
            model.SetPointsAmount(150);
            model.Features.Add("validate-present-without-removing-points");
            AddPresent(model, 100).Validate();
            Assert.Equal(150, model.GetPointsAmount());
            Assert.Single(model.Pendings);
        }

        [Fact]
        public void PresentWithBalanceStaysShownUntilItsBalanceRunsOut()
        {
            var model = TestApp.Reset();
            model.SetPointsAmount(0);
            model.Balances.Add(new Balance(3, 2, "count"));
            var present = AddPresent(model, 0, moveToHidden: false, balanceId: 3);

            present.Validate();
            // Cleared between the two validations so the second one is not made while the engine
            // still counts a validation screen as open.
            Engine.IsOnValidationScreen = false;
            Assert.Equal(1, present.AvailableCount);
            Assert.NotNull(model.GetCardFromShown(11));

            present.Validate();
            Assert.Equal(0, model.Balances[0].Value);
            Assert.Null(model.GetCardFromShown(11));
            Assert.Equal(2, model.Pendings.Count);
        }

        [Fact]
        public void BonusCardTakesASumInRangeAndEachCodeOnce()
        {
            var model = TestApp.Reset();
            var card = new BonusCard(30, 1, "Bonus", "Show", 100, 100000, 100, 1, 5, "b"); // 1.00 .. 1000.00
            card.AddValidationInfo(new ValidationInformation(501, 1000, 7));
            card.AddValidationInfo(new ValidationInformation(502, 1001, 7));
            model.SetBonusCard(card);
            model.PartnerInfo = new BackendLibrary.Backend.ModelFolder.PartnerInfo.PartnerInfo { CurrencyFormat = "{0} EUR", QrCodePrefix = "LP" };
            var messages = Engine.Instance.MessageCenter.Messages;

            LpBackend.Instance.OnClickedNextButtonOnSumInputScreen("0,50", card);
            Assert.Empty(model.Pendings);
            Assert.Single(messages); // wrong sum: min and max told
            messages.Clear();
            Engine.Instance.MessageCenter.IsMessageShowing = false;

            LpBackend.Instance.OnClickedNextButtonOnSumInputScreen("12,34", card);
            // Reset after each accepted sum so the next sum is taken as a new validation.
            Engine.IsOnValidationScreen = false;
            LpBackend.Instance.OnClickedNextButtonOnSumInputScreen("20", card);
            Engine.IsOnValidationScreen = false;
            Assert.Equal(new[] { 1234, 2000 }, model.Pendings.Select(p => p.Amount));
            Assert.Equal(new[] { 502, 501 }, model.Pendings.Select(p => p.ValidationInfo.ClientCouponId));
            Assert.True(TestApp.Frontend.Called("ShowBonusCardValidationScreen"));
            Assert.Empty(messages);

            LpBackend.Instance.OnClickedNextButtonOnSumInputScreen("20", card); // no code left
            Assert.Equal(2, model.Pendings.Count);
            Assert.Single(messages);
        }

        [Fact]
        public void PayWithPointsTakesOnlyWhatThePointsCoverAndSpendsThem()
        {
            var model = TestApp.Reset();
            model.SetPointsAmount(500);
            model.PartnerInfo = new BackendLibrary.Backend.ModelFolder.PartnerInfo.PartnerInfo { CurrencyFormat = "{0} EUR", QrCodePrefix = "LP" };
            // a point pays 10 cents: 500 points cover 50.00
            var card = new PayWithPointsCard(40, 1, "Pay", null, 1, 1, 1, 1000000, 100, "Pay", "", "Sum", "Pay {0}", 10f, "w");
            card.AddValidationInfo(new ValidationInformation(701, 1000, 7));
            model.SetPayWithPointsCard(card);
            var messages = Engine.Instance.MessageCenter.Messages;

            LpBackend.Instance.OnClickedNextButtonOnSumInputScreen("60", card);
            Assert.Equal(I18N.NOT_ENOUTH_POINTS_TO_PAY, Assert.Single(messages).Text);
            messages.Clear();
            Engine.Instance.MessageCenter.IsMessageShowing = false;

            LpBackend.Instance.OnClickedNextButtonOnSumInputScreen("12.34", card); // asks to proceed
            Assert.Empty(model.Pendings);
            Assert.Single(messages).PositiveButtonClicked(false);

            var pending = Assert.Single(model.Pendings);
            Assert.Equal(1234, pending.Amount);
            Assert.Equal(124, pending.PointsSpent); // rounded up
            Assert.Equal(376, model.GetPointsAmount());
            Assert.True(TestApp.Frontend.Called("ShowPayWithPointsCardValidationScreen"));
        }

        [Fact]
        public void PayWithPointsAtARateOfPointSevenTakesTenPointsForSeven()
        {
            TestApp.Reset().SetPointsAmount(10);
            var card = new PayWithPointsCard(40, 1, "Pay", null, 1, 1, 1, 1000000, 1, "Pay", "", "Sum", "Pay {0}", 0.7f, "w");
            Assert.Equal(10, card.PointsToSpend(7));
            Assert.Equal(7, card.AmountLimit);
        }

        [Theory]
        [InlineData("period-over", false)]
        [InlineData("period-on", true)]
        [InlineData("unable-reason", false)]
        [InlineData("enabled-later", false)]
        [InlineData("no-code", false)]
        public void PresentCanBeUsedOnlyInsideItsPeriodAndConditions(string state, bool canUse)
        {
            var model = TestApp.Reset();
            var present = AddPresent(model, 0);
            long now = LpDateTime.DateTimeTotalMillis(LpDateTime.PartnerNow);
            switch (state)
            {
                case "period-over": present.ActualPeriod = new PeriodInterval(now - 100000, now - 1000); break;
                case "period-on": present.ActualPeriod = new PeriodInterval(now - 100000, now + 100000); break;
                case "unable-reason": present.PresentUseConditionUnableCustomReason = "Only on weekdays"; break;
                case "enabled-later": present.PresentUseConditionEnableIntervalBeginTimestamp = now + 3600000; break;
                case "no-code": present.DropValidationInfo(); break;
            }
            Assert.Equal(canUse, present.CanUseNow());
        }
    }
}
