// Stand-in for the in-app purchase manager: there is no store, so every purchase answers
// "not paid" (onFailed(false)) unless a test sets IAPManager.TestPurchasesSucceed.
using System;
using UnityEngine;

public class IAPManager : MonoBehaviour
{
    // Tests only: when true, purchases succeed.
    public static bool TestPurchasesSucceed;
    static IAPManager instance;

    public static IAPManager Instance
    {
        get
        {
            if (!instance) instance = FindObjectOfType<IAPManager>();
            if (!instance) instance = new GameObject("IAPManager").AddComponent<IAPManager>();
            return instance;
        }
    }

    public void Purchase(string productId, Action onSucceeded, Action<bool> onFailed)
    {
        Console.WriteLine("[IAPManager] Purchase " + productId + " -> " + (TestPurchasesSucceed ? "paid" : "not paid"));
        if (TestPurchasesSucceed) onSucceeded?.Invoke();
        else onFailed?.Invoke(false);
    }
}
