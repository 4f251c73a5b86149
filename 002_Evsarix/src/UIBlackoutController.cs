/*
 * Pushes the BlackOut view whenever a game starts and removes it in onBlackOutFinished; it
 * subscribes in Awake and unsubscribes in OnDestroy.
 */
using UnityEngine;

public class UIBlackoutController : MonoBehaviour
{
    void Awake()
    {
        GameController.OnGameStarted += onGameStarted;
    }

    void OnDestroy()
    {
        GameController.OnGameStarted -= onGameStarted;
    }

    void onGameStarted()
    {
        MenuController.GetInstance().AddView(UIViewType.BlackOut);
    }

    void onBlackOutFinished()
    {
        MenuController.GetInstance().RemoveView(UIViewType.BlackOut);
    }
}
