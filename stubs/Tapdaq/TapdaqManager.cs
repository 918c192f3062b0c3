// Stand-in for the Tapdaq ads manager (a scene object): logs what was asked; no ad ever loads, so none is available.
using UnityEngine;

public class TapdaqManager : MonoBehaviour
{
    public bool isAdAvailable => false;

    public bool getIsMainMenuAdLoaded() => false;

    public void showMainMenu() => Debug.Log("Tapdaq main menu ad asked");

    public void HideMainMenuAd() => Debug.Log("Tapdaq main menu ad hidden");
}
