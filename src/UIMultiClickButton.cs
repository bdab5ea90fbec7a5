/*
 * Implements a press-and-hold button. A short tap fires the callback on release, while holding
 * past a gap fires it repeatedly at an accelerating rate. Start subscribes to pointer down and up
 * through UIEventListener, and Update measures the hold and repeats the callback. Each firing
 * plays a scale punch and particle effect. Nothing fires while isActive is false; SetActive sets
 * that flag along with a grey, faded background.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UIMultiClickButton : MonoBehaviour
{
    public const float MIN_CLICK_GAP = 0.05f;
    public const float MAX_CLICK_GAP = 0.5f;
    /// <summary>
    /// The 0.2 start value applies only to the first hold; every release resets the gap to 0.5.
    /// </summary>
    float currentGap = 0.2f;
    float lastTriggerTime = 0;

    public bool isActive = false;
    public Image bg;
    public ParticleSystem clickEff;

    bool isLongTap = false;
    bool isPressed = false;
    float startTapTime = 0;
    System.Action callback;

    // Start is called before the first frame update
    void Start()
    {
        UIEventListener.Get(gameObject).onDown += OnClickDown;
        UIEventListener.Get(gameObject).onUp += OnClickUp;
    }

    public void SetCallback(System.Action cb)
    {
        callback = cb;
    }

    void OnClickDown(GameObject go)
    {
        isPressed = true;
        startTapTime = Time.time;
        isLongTap = false;
    }

    void OnClickUp(GameObject go)
    {
        currentGap = MAX_CLICK_GAP;
        isPressed = false;
        // A release after a long hold fires nothing extra, since the repeats already fired during
        // the hold.
        if (!isLongTap && isActive)
        {
            if (callback != null)
                callback();
            PlayEffect();
        }
    }

    void PlayEffect()
    {
        if (clickEff != null)
        {
            //做个特效
            transform.DOKill();
            transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            transform.DOScale(1.0f, 0.3f);
            clickEff.gameObject.SetActive(true);
            clickEff.Play();
        }
    }

    public void SetActive(bool flag)
    {
        bg.color = flag ? Color.white : Color.gray;
        // The second assignment keeps the white or grey tint and sets alpha to 1 or 0.6.
        bg.color = new Color(bg.color.r, bg.color.g, bg.color.b, flag ? 1f : 0.6f);
        isActive = flag;
    }

    // Update is called once per frame
    void Update()
    {
        if (isPressed && isActive)
        {
            // Timing uses scaled Time.time, so hold detection slows or stops with Time.timeScale.
            if (Time.time - startTapTime > currentGap)
            {
                isLongTap = true;
            }

            // Each repeat shortens the gap by 0.1 down to 0.05; e.g. starting at 0.5 the repeats
            // come 0.4, 0.3, 0.2, 0.1 seconds apart, then every 0.05.
            if (isLongTap && Time.time - currentGap > lastTriggerTime)
            {
                currentGap = Mathf.Clamp(currentGap - 0.1f, MIN_CLICK_GAP, MAX_CLICK_GAP);//加速
                lastTriggerTime = Time.time;
                if (callback != null)
                    callback();//长按连续
                PlayEffect();
            }
        }
    }
}
