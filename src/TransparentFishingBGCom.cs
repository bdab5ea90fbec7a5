/*
 * Finds the backdrop's button under "Root/Button" when Awake runs, along with the first active
 * BasePlayerCtrl in the scene, or null if there is none.
 */
using UnityEngine;
using UnityEngine.UI;

public class TransparentFishingBGCom : MonoBehaviour
{
    public Button button;
    public BasePlayerCtrl player;
    private void Awake()
    {
        button = transform.Find("Root/Button").GetComponent<Button>();
        player = FindObjectOfType<BasePlayerCtrl>();
    }
}
