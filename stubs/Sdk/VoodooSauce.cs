// Stand-in for the VoodooSauce SDK (ads, analytics, billing, A/B cohorts): a plain stand-in.
// Every call logs one "[VoodooSauce] ..." line through Debug.Log.
// - Ads: an interstitial closes at once; a rewarded video is always available and is reported
//   watched (callback(true)); cross-promo is only logged (its callbacks are not called).
// - Billing answers unpaid: Purchase(id) ends in the registered delegate's OnPurchaseFailure
//   (PurchasingUnavailable); RestorePurchases() restores nothing. IsPremium() is false until
//   EnablePremium() is called.
// - Cohort: PlayerPrefs "VoodooSauce_Cohort" if that key exists, else "Control".
// - GDPR applies: true (RequestGdprApplicability always answers true).
// Host.Reset() forgets premium and the purchase delegate.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

public interface IPurchaseDelegate
{
    void OnInitializeSuccess();
    void OnInitializeFailure(InitializationFailureReason reason);
    void OnPurchaseComplete(string productId);
    void OnPurchaseFailure(string productId, PurchaseFailureReason reason);
}

public static class VoodooSauce
{
    private const string CohortKey = "VoodooSauce_Cohort";
    private const string DefaultCohort = "Control";

    private static IPurchaseDelegate _purchaseDelegate;
    private static bool _premium;

    static VoodooSauce()
    {
        Host.OnReset += () => { _purchaseDelegate = null; _premium = false; };
    }

    private static void Log(string line)
    {
        Debug.Log("[VoodooSauce] " + line);
    }

    private static string Describe(Dictionary<string, object> properties)
    {
        if (properties == null || properties.Count == 0) return string.Empty;
        return " {" + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value)) + "}";
    }

    // Ads
    public static void ShowInterstitial(Action onClosed)
    {
        Log("ShowInterstitial");
        onClosed?.Invoke();
    }

    public static bool IsRewardedVideoAvailable()
    {
        return true;
    }

    public static void ShowRewardedVideo(Action<bool> onComplete)
    {
        Log("ShowRewardedVideo: watched");
        onComplete?.Invoke(true);
    }

    public static void ShowCrossPromo(Action onShown, Action onHidden)
    {
        Log("ShowCrossPromo");
    }

    public static void HideCrossPromo()
    {
        Log("HideCrossPromo");
    }

    // Analytics
    public static void OnGameStarted()
    {
        Log("OnGameStarted");
    }

    public static void OnGameFinished(float score)
    {
        Log("OnGameFinished score=" + score);
    }

    public static void OnGameFinished(bool levelComplete, float score, Dictionary<string, object> eventProperties)
    {
        Log("OnGameFinished levelComplete=" + levelComplete + " score=" + score + Describe(eventProperties));
    }

    public static void TrackCustomEvent(string eventName, Dictionary<string, object> eventProperties = null)
    {
        Log("TrackCustomEvent " + eventName + Describe(eventProperties));
    }

    // Billing
    public static void RegisterPurchaseDelegate(IPurchaseDelegate purchaseDelegate)
    {
        _purchaseDelegate = purchaseDelegate;
    }

    public static void Purchase(string productId)
    {
        Log("Purchase " + productId + ": not paid");
        _purchaseDelegate?.OnPurchaseFailure(productId, PurchaseFailureReason.PurchasingUnavailable);
    }

    public static void RestorePurchases()
    {
        Log("RestorePurchases: nothing to restore");
    }

    public static bool IsPremium()
    {
        return _premium;
    }

    public static void EnablePremium()
    {
        Log("EnablePremium");
        _premium = true;
    }

    // A/B tests and privacy
    public static string GetPlayerCohort()
    {
        return PlayerPrefs.HasKey(CohortKey) ? PlayerPrefs.GetString(CohortKey) : DefaultCohort;
    }

    public static void RequestGdprApplicability(Action<bool> onAnswer)
    {
        Log("RequestGdprApplicability: true");
        onAnswer?.Invoke(true);
    }
}

namespace Voodoo.Sauce.Internal
{
    // The SDK's settings asset, loaded by the game with Resources.Load<VoodooSettings>("VoodooSettings"),
    // i.e. read from <Application.dataPath>/Resources/VoodooSettings.json: { "RunningABTests": ["A", "B"] }.
    public class VoodooSettings : ScriptableObject
    {
        public string[] RunningABTests = new string[0];
    }
}
