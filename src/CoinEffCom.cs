/*
 * Bursts a set of coins outward, fades each one, and fires a single callback once every coin has
 * finished.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PririTo;
public class CoinEffCom :MonoBehaviour
{
    Tween t1;
    Tween t2;
    // 当前目标点
    Vector3 currentTarget;
    void Update()
    {
      
    }

    

    public void CoinMove(Vector3 tmp, Action cb)
    {
        t1 = transform.DOLocalMove(tmp, 0.3f);
        t1.timeScale = 1f;
        // SetUpdate(true) runs the tween on unscaled time, so the effect still plays when
        // timeScale pauses the game.
        t1.SetUpdate(true);
        t1.onComplete = () =>
        {
            // Fades the first Image found on this object or its children.
            t2 = GetComponentInChildren<Image>().DOFade(0.1f, 0.2f);
            t2.SetUpdate(true);
            t2.timeScale = 1f;
            t2.SetDelay(UnityEngine.Random.Range(0f, 0.5f));
            t2.onComplete = cb.Invoke;
        };
    }

    public void Reset()
    {
        if (t1 != null)
        {
            t1.Kill();
        }
        if (t2 != null)
        {
            t2.Kill();
        }
    }

    public static void BoomAndFlyTo(List<GameObject> coins, float r, float spd, Action cb)
    {
        int arrivedCount = 0;
        for (int i = 0; i < coins.Count; i++)
        {
            var it = coins[i].GetMissingComponent<CoinEffCom>();
            // Killing leftover tweens first keeps a reused coin from running two animations at
            // once.
            it.Reset();
            it.CoinMove(coins[i].transform.localPosition + (Vector3)(UnityEngine.Random.insideUnitCircle * r), new Action(() =>
            {
                // Every coin's callback shares this counter, so with three coins cb runs on the
                // third completion; an empty list never calls it.
                arrivedCount++;
                if (arrivedCount == coins.Count)
                {
                    cb.Invoke();
                }
            }));
        }

    }
}
