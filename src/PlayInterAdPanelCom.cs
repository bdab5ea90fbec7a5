/*
 * Caches the panel's play button from its child path on Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayInterAdPanelCom : MonoBehaviour
{
    public Button playBtn;
    private void Awake()
    {
        playBtn = transform.Find("Root/Button").GetComponent<Button>();
   
    }

}
