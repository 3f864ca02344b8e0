// Stand-in for DMAD, the game's ad and analytics manager, which is not served here: it shows no ad and reports each call through Debug.Log.
using UnityEngine;

public class DMAD
{
    public static readonly DMAD Instance = new DMAD();

    public void LogEvent(string name) => Debug.Log("DMAD event: " + name);

    public void ShowInterstitial(string id) => Debug.Log("DMAD interstitial: " + id);
}
