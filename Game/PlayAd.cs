/*
 * Shows an advertisement through Unity Ads when ShowAd is called.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class PlayAd : MonoBehaviour
{

    //реклама
    public void ShowAd()
    {
        Advertisement.Show();

    }
}
