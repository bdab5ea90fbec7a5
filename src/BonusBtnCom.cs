/*
 * Drains a radial fill from full to empty over the given duration and then hides the button;
 * re-enabling it restarts the countdown.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 广告奖励计时按钮
/// </summary>
public class BonusBtnCom : MonoBehaviour
{

    public Image fillImg;

    float startTime;
    float duration;
    void OnEnable()
    {
        startTime = Time.time;
        fillImg.fillAmount = 0;
    }

    public void SetDuration(float dr)
    {
        duration = dr;
    }

    // Update is called once per frame
    void Update()
    {
        if(Time.time - startTime > duration)
        {
            Hide();
        }
       else
        {
            // With a duration of 10 and 4 seconds elapsed, the fill is 1 - 0.4 = 0.6.
            fillImg.fillAmount = Mathf.Clamp(1 - ((Time.time - startTime) / duration), 0, 1);
        }
    }

    void Hide()
    {
        gameObject.SetActive(false);
    }
}
