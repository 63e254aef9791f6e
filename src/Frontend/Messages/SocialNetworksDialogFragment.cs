using System;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.SocialNetworks;
using BackendLibrary.SocialNetworks.Facebook;
using BackendLibrary.SocialNetworks.Odnoklassniki;
using BackendLibrary.SocialNetworks.Vkontakte;
using Frontend.Utils;
using Java.Util;
using BackendLibrary.Utils.i18n;
using Frontend.Utils.Androidextensions;
using BackendLibrary.LogFolder;

namespace Frontend.Messages
{
	/// <summary>
	/// Lets the user edit an invite-friend card's wall text and post it to the social network
	/// chosen by dialogId.
	/// </summary>
	public class SocialNetworksDialogFragment : BaseDialogFragment
	{
	    public const string DialogId = "DIALOG_ID";
	    public const string CardId = "CARD_ID";

	    public static SocialNetworksDialogFragment NewInstance(int dialogId, long cardId)
	    {
	        SocialNetworksDialogFragment f = new SocialNetworksDialogFragment();

	        Bundle args = new Bundle();
	        args.PutInt(DialogId, dialogId);
	        args.PutLong(CardId, cardId);
	        f.Arguments = args;

	        return f;
	    }

        public override void PopulateDialogContent(AlertDialog.Builder builder)
	    {
	        View dialogContent = LayoutInflater.From(Activity).Inflate(Resource.Layout.dialog_social_networks, null);
	        System.Action postDelegate = null;

	        EditText input = dialogContent.FindViewById<EditText>(Resource.Id.dialogWallPostInput);
	        // The card id is stored as a long but read through an int cast, so ids beyond int
	        // range are truncated. Anything that is not an InviteFriendCard counts as missing.
	        InviteFriendCard card = LpBackend.Instance.GetCard((int) Arguments.GetLong(CardId)) as InviteFriendCard;
	        if (card == null)
	        {
	            LpLogger.LOG_E($"SocialNetworksDialogFragment card == null) {Arguments.GetLong(CardId)}");
	            // Dismisses without adding buttons or content to the builder.
	            Dismiss();
	            return;
	        }

	        int dialogId = Arguments.GetInt(DialogId);
	        // Only Twitter has its own wall text; every other network starts from the Vkontakte
	        // text.
	        input.Text = (dialogId == SocialNetworkDialog.TwitterDialog)
	            ? card.GetWallText(SocialAccount.SocialNetworkType.Twitter)
	            : card.GetWallText(SocialAccount.SocialNetworkType.Vkontakte);

	        TextView iconButton = dialogContent.FindViewById<TextView>(Resource.Id.dialogWallPostIcon);
	        builder.SetTitle(I18N.INVITE_FRIEND_SHARE_VIA_SOCIAL_NETWORKS);
	        switch (dialogId)
	        {
	            case SocialNetworkDialog.FacebookDialog:
	                iconButton.SetIconFontSymbol("U");
	                // input.Text is read when Post is pressed, so the user's edits are what gets
	                // posted.
	                postDelegate = () =>
	                {
	                    FacebookPost.PostMessage(LpBackend.Instance.FacebookAccount,
	                        new SocialMessage(input.Text, card.LpLink));

                        Dismiss();
	                };
	                break;
	            case SocialNetworkDialog.VkontakteDialog:
	                iconButton.SetIconFontSymbol("T");
	                postDelegate = () =>
                    {
                        VkontaktePost.PostMessage(LpBackend.Instance.VkontakteAccount,
	                        new SocialMessage(input.Text, card.LpLink));

                        Dismiss();
	                };
	                break;
	            case SocialNetworkDialog.OdnoklassnikiDialog:
	                iconButton.SetIconFontSymbol("a");
	                postDelegate = () =>
	                {
	                    OdnoklassnikiPost.PostMessage(LpBackend.Instance.OdnoklassnikiAccount,
	                        new SocialMessage(input.Text, card.LpLink));

                        Dismiss();
                    };
                    break;
	            case SocialNetworkDialog.TwitterDialog:
	                iconButton.SetIconFontSymbol("X");
	                postDelegate = () =>
	                {
                        Dismiss();
	                };
	                break;
	        }

	        // An unknown dialogId leaves postDelegate null, so Post then sends nothing.
	        builder.SetPositiveButton(I18N.POST, (sender, e) => { postDelegate?.Invoke(); });

	        builder.SetNegativeButton(I18N.CANCEL, (sender, e) =>
	        {
	            Dismiss();
	        });
            
	        builder.SetView(dialogContent);

	        // Allows closing with back or a touch outside, with nothing posted.
	        Cancelable = true;
	    }
	}
}
