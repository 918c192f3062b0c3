// Stand-in for the in-app billing plugin: nothing is ever paid; only a test's own call reports a purchase.
using System;

public static class InAppHandler
{
    public static event Action<bool> AdStatusRecieved = delegate { };
    public static event Action<int> CashPurchased = delegate { };

    // Billing's answer to the ads-removed query: unpaid.
    public static void initialize() => AdStatusRecieved(false);

    // The host's part, for tests only: billing reporting a bought ad removal or cash.
    public static void ReportAdsRemoved() => AdStatusRecieved(true);

    public static void ReportCashPurchased(int amount) => CashPurchased(amount);
}
