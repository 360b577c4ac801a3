// Stand-in for the billing service behind Bridge.BuyPack1..6 (not a real store; nothing is charged): it answers unpaid unless a test sets answerPaid.
using System;
using UnityEngine;

namespace Store
{
    public static class StoreService
    {
        /// <summary>Only tests set this: true makes every purchase answer paid.</summary>
        public static bool answerPaid;

        public static void Purchase(string pack, Action onPaid)
        {
            if (!answerPaid)
            {
                Host.Print("[store] " + pack + " not paid");
                return;
            }
            Host.Print("[store] " + pack + " paid");
            if (onPaid != null)
                onPaid();
        }
    }
}
