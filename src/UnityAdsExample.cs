/*
 * Initializes Unity Ads with the inspector-set game id, only on platforms that support ads.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsExample : MonoBehaviour {
	
public string gameId;
void Start () {
        if (Advertisement.isSupported) {
            Advertisement.Initialize (gameId);
       }
    }
}
