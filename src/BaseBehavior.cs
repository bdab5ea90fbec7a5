/*
 * Sets the static APP_QUIT flag when the application quits; nothing here resets it.
 */
using UnityEngine;

public class BaseBehavior : MonoBehaviour {

    public static bool APP_QUIT = false;

    public virtual void OnApplicationQuit()
    {
        APP_QUIT = true;
    }
}
