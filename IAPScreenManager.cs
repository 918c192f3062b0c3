using UnityEngine;

// The in-app purchase screen, with its cash panel.
public class IAPScreenManager : MonoBehaviour
{
    public GameObject cashPanel;

    // MainMenu ignores input until the screen has opened its cash panel.
    void onGetCash()
    {
        // Though private, this is reached by SendMessage from MainMenu after the screen slides in.
        cashPanel.SetActive(true);
        FindObjectOfType<MainMenu>().SetIgnoreInput(false);
    }

    // Closes the open panel, else the screen; true while the screen still shows.
    public bool onBACK()
    {
        if (cashPanel.activeSelf)
        {
            cashPanel.SetActive(false);
            return true;
        }
        // MainMenu stores this return in isIAPView, so false ends its IAP handling of back.
        GetComponent<AnimateTweenUsingPositionArray>().MoveToPostion(1);
        return false;
    }
}
