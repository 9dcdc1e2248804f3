using System;
using System.Collections;
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Core.GameContext;
using Belsavel.Game;
using GameServer;
using Newtonsoft.Json.Linq;

namespace Belsavel.Social
{
    /// <summary>
    /// The social inbox: gifts and requests polled from the game server, handed to the game context
    /// as "News" when the reply arrives (a frame later). Accepting a gift sends one back; accepting
    /// a request sends the social point asked for; each has a daily limit.
    /// </summary>
    public class FBGiftingModel : GameContextModel<NewsMessage, FBGiftingModel>
    {
        public const string kContextKey = "News";
        private const int kDailyGiftAcceptLimit = 30;
        private const int kDailyRequestAcceptLimit = 30;
        private const long kSecondsPerDay = 86400;
        private const string kAcceptedGiftsKey = "FBGiftingAcceptedGifts";
        private const string kAcceptedRequestsKey = "FBGiftingAcceptedRequests";

        protected override string ContextKey
        {
            get { return kContextKey; }
        }

        public void PollNewsMessage()
        {
            StartCoroutine(PollNews());
        }

        public List<GiftMessage> AcceptAndResendGiftEntries()
        {
            return HasData() ? new List<GiftMessage>(Data.gifts) : new List<GiftMessage>();
        }

        public List<ReceivedRequestMessage> RequestEntries()
        {
            return HasData() ? new List<ReceivedRequestMessage>(Data.requests) : new List<ReceivedRequestMessage>();
        }

        /// <summary>
        /// Accepts the selected gifts up to today's limit: onItem gets each gift's item and quantity,
        /// the same gift goes back to its sender, then onSuccessCount gets the number accepted and
        /// onLimitReached runs if the limit stopped the rest.
        /// </summary>
        public void AcceptAndResendGifts(HashSet<string> giftIds, Action<int, int> onItem, string title, string message, object data, Action<int> onSuccessCount, Action onLimitReached)
        {
            GameServerStandIn server = GameServerStandIn.Instance;
            int accepted = 0;
            bool limitReached = false;
            foreach (GiftMessage gift in AcceptAndResendGiftEntries())
            {
                if (!giftIds.Contains(gift.giftId))
                {
                    continue;
                }
                if (!TakeDailyAllowance(kAcceptedGiftsKey, kDailyGiftAcceptLimit))
                {
                    limitReached = true;
                    break;
                }
                Data.gifts.Remove(gift);
                if (server.AcceptGift(gift.giftId))
                {
                    onItem(gift.itemId, gift.itemQuantity);
                    server.SendGift(gift.senderFbuid, gift.itemId, gift.itemQuantity, title, message, data == null ? null : data.ToString());
                    accepted++;
                }
            }
            Report(accepted, limitReached, onSuccessCount, onLimitReached);
        }

        /// <summary>Answers the selected requests up to today's limit by sending each sender a social point.</summary>
        public void AcceptRequests(HashSet<string> requestIds, string title, string message, object data, Action<int> onSuccessCount, Action onLimitReached)
        {
            GameServerStandIn server = GameServerStandIn.Instance;
            int accepted = 0;
            bool limitReached = false;
            foreach (ReceivedRequestMessage request in RequestEntries())
            {
                if (!requestIds.Contains(request.requestId))
                {
                    continue;
                }
                if (!TakeDailyAllowance(kAcceptedRequestsKey, kDailyRequestAcceptLimit))
                {
                    limitReached = true;
                    break;
                }
                Data.requests.Remove(request);
                if (server.AcceptRequest(request.requestId))
                {
                    server.SendGift(request.senderFbuid, AppConstants.Instance.SocialPointsItemId, 1, title, message, data == null ? null : data.ToString());
                    accepted++;
                }
            }
            Report(accepted, limitReached, onSuccessCount, onLimitReached);
        }

        private IEnumerator PollNews()
        {
            string news = GameServerStandIn.Instance.PollNews();
            yield return null;
            GameContextController.UpdateGameContext(new Dictionary<string, object> { { kContextKey, JToken.Parse(news) } });
        }

        private static void Report(int accepted, bool limitReached, Action<int> onSuccessCount, Action onLimitReached)
        {
            if (accepted > 0 && onSuccessCount != null)
            {
                onSuccessCount(accepted);
            }
            if (limitReached && onLimitReached != null)
            {
                onLimitReached();
            }
        }

        /// <summary>Counts one more of today's answers; false when today's limit is used up.</summary>
        private static bool TakeDailyAllowance(string key, int limit)
        {
            long today = TimeUtils.Now / kSecondsPerDay;
            long count = PlayerPrefsX.GetLong(key + "Day", -1) == today ? PlayerPrefsX.GetLong(key + "Count") : 0;
            if (count >= limit)
            {
                return false;
            }
            PlayerPrefsX.SetLong(key + "Day", today);
            PlayerPrefsX.SetLong(key + "Count", count + 1);
            return true;
        }
    }
}
