/*
 * Turns a gem amount into a quick-serve amount: divided by the AppConstants ratio, then passed
 * through CeilToInt.
 */
using Belsavel.Currency;
using UnityEngine;

namespace Belsavel.Game
{
public class AppCurrencyConverter : CurrencyConverter
{
    public static int QuickServeAmountForGem(int gemAmount)
    {
        return Mathf.CeilToInt(gemAmount / Singleton<AppConstants>.Instance.SocialGemToQickServeRatio);
    }
}
}
