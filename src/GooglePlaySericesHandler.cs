using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The store's games service: sign-in, achievement progress and the player's purchase stats. No
/// games service answers on this platform, so sign-in never completes, achievement progress is kept
/// here (highest tier reached per achievement) until a service could take it, and the stats stay
/// unknown (-1).
/// </summary>
public class GooglePlaySericesHandler : MonoBehaviour
{
    public static int numberOfPurchases = -1;
    public static float spendPercentile = -1f;

    private readonly Dictionary<ACHIVEMENT_ID, int> pending = new Dictionary<ACHIVEMENT_ID, int>();

    /// <summary>Asks the service to sign the player in (silently when silent is set); nothing answers here.</summary>
    public void login(bool silent)
    {
        Debug.Log("Games service sign-in" + (silent ? " (silent)" : string.Empty) + ": no service available");
    }

    /// <summary>Reports that an achievement reached tier targetIndex.</summary>
    public void IncreamentAchivement(ACHIVEMENT_ID id, int targetIndex)
    {
        int known;
        if (!pending.TryGetValue(id, out known) || targetIndex > known)
        {
            pending[id] = targetIndex;
        }
    }
}
