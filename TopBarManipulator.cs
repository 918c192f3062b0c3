using UnityEngine;

// The top bar: on the menu screen it shows the menu's own buttons, on the other screens only the currencies.
public class TopBarManipulator : MonoBehaviour
{
    public GameObject menuItems;

    public void SetRestScreenBar()
    {
        SetMenuScreenBar(false);
    }

    /// <summary>
    /// false hides only menuItems. The currencies sit outside it and stay shown.
    /// </summary>
    public void SetMenuScreenBar(bool showMenuItems)
    {
        menuItems.SetActive(showMenuItems);
    }
}
