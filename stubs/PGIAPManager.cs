// Stand-in for the billing (in-app purchase) service behind PGIAPManager: a purchase request is
// logged and answered unpaid; no store is contacted.
using System;
using UnityEngine;

public class PGIAPManager
{
    private static PGIAPManager instance;

    private bool payForTests;

    public int SlotDeclaration = 0;

    public static PGIAPManager sharedInstance
    {
        get
        {
            if (instance == null)
                instance = new PGIAPManager();
            return instance;
        }
    }

    // Only for tests' own calls (the game never calls it): later purchases answer paid.
    public void PayForTests(bool pay)
    {
        payForTests = pay;
    }

    public void Buy(string productId, Action onPaid, Action onFailed)
    {
        Debug.Log("[billing] Buy " + productId + " -> " + (payForTests ? "paid" : "unpaid"));
        if (payForTests)
        {
            if (onPaid != null)
                onPaid();
        }
        else if (onFailed != null)
        {
            onFailed();
        }
    }
}
