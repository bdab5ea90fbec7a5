/*
 * Runs a reward pickup spot: while the player stands in its trigger it hands out one stored box
 * every 0.05 seconds, drawing from the base and package counts on the scene's ADReward object and
 * saving after each one. OnPlayerEnter decides how many base boxes go out before the spot switches
 * to package boxes. After every hand-out, RefershResources raises a refresh event for the bubble.
 * It tweens the spawned VideoRes model to zero scale once both counts are empty, and back to full
 * scale when stock returns.
 */
using DG.Tweening;
using UnityEngine;

public class AddReward : MonoBehaviour
{
    public float timer = 0f;
    private BasePlayerCtrl playerCtrl;
    private int BubbleId;
    private ADReward adReward;
    private Transform resTrans;
    private bool isTransDis;

    /// <summary>
    /// Base boxes still to hand out during this visit; when this countdown reaches zero, boxType
    /// flips to 1, the package box.
    /// </summary>
    private int baseCount;
    /// <summary>
    /// 0 hands out base boxes and 1 hands out package boxes; any other value hands out nothing.
    /// </summary>
    private int boxType;
    private void Start()
    {
        playerCtrl = FindObjectOfType<BasePlayerCtrl>();
        adReward = GameObject.Find("reward").GetComponent<ADReward>();
        BubbleId = 4396;
        // The same BubbleId is passed to every later event so that they all address this bubble.
        EvtDispatcher.Trigger(Events.OnShowVideoResources, transform, new Vector3(0f, 4f, 0f), BubbleId);
        GameObject videoRes = Object.Instantiate(Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "VideoRes"), transform.GetChild(0));
        videoRes.transform.localPosition = Vector3.zero;
        videoRes.transform.localEulerAngles = Vector3.zero;
        videoRes.transform.localScale = Vector3.one;
        videoRes.SetActive(value: true);
        resTrans = videoRes.transform;

        // This reads the saved world model rather than the ADReward fields; with both counts at
        // zero the model starts at scale zero, and isTransDis is set so that a later refill grows
        // it back.
        if (DataStatic.player.GetCurrentWorld().adRewardModel.GetBaseBoxCount() <= 0 && DataStatic.player.GetCurrentWorld().adRewardModel.GetPackageBoxCount() <= 0)
        {
            isTransDis = true;
            resTrans.localScale = Vector3.zero;
        }
    }

    private void OnTriggerStay(Collider other)
    {
        // Anything but the player is ignored, and nothing happens while both stocks are empty.
        if (!other.gameObject.CompareTag("Player") || (adReward.baseBoxCount <= 0 && adReward.packageBoxCount <= 0))
        {
            return;
        }

        // timer keeps growing while the bag is full, so the next box goes out as soon as space
        // frees up.
        timer += Time.deltaTime;
        if (timer >= 0.05f && !playerCtrl.IsBagFull())
        {
            timer = 0f;
            switch (boxType)
            {
                case 0:
                    // A box is taken only when its own stock is positive; if the chosen type is
                    // empty, this tick hands out nothing, yet the save, refresh and countdown
                    // below still run.
                    if (adReward.baseBoxCount > 0)
                    {
                        adReward.baseBoxCount--;
                        other.GetComponent<BasePlayerCtrl>().AddBaseBox();
                    }
                    break;
                case 1:
                    if (adReward.packageBoxCount > 0)
                    {
                        adReward.packageBoxCount--;
                        other.GetComponent<BasePlayerCtrl>().AddPackageBox();
                    }
                    break;
            }
            adReward.Save();
            RefershResources();
            // baseCount counts down only while positive, so a visit that began with baseCount 0
            // keeps the boxType set on entry.
            if (baseCount > 0)
            {
                baseCount--;
                if (baseCount == 0)
                {
                    boxType = 1;
                }
            }
        }
    }

    public void RefershResources()
    {
        EvtDispatcher.Trigger(Events.OnRefreshVideoResourcs, BubbleId);

        if (adReward.baseBoxCount <= 0 && adReward.packageBoxCount <= 0)
        {
            isTransDis = true;
            resTrans.DOScale(Vector3.zero, 0.5f);
        }
        else
        {
            if (isTransDis)
            {
                isTransDis = false;
                // Stops a shrink tween that may still be running, so it cannot fight the grow back
                // to full scale.
                resTrans.DOKill();
                resTrans.DOScale(Vector3.one, 0.5f);
            }
        }
    }
    public void OnPlayerEnter()
    {
        int canAddCount = playerCtrl.GetCanAddBoxCount();
        if (canAddCount > 1)
        {
            // Example: room for 10 with 3 package boxes in stock gives baseCount 5; since 3 < 5 it
            // then becomes 10 - 3 = 7, so base boxes fill the space package stock cannot.
            baseCount = canAddCount / 2;

            if (adReward.packageBoxCount < baseCount)
            {
                //给基础箱子太多了
                baseCount = canAddCount - adReward.packageBoxCount;
            }

            boxType = 0;
            // With no base stock, the visit goes straight to package boxes.
            if (adReward.baseBoxCount == 0)
            {
                baseCount = 0;
                boxType = 1;
            }
        }
        else
        {
            // With room for 0 or 1 box, that many base boxes are given and there is no split.
            baseCount = canAddCount;
            boxType = 0;
            if (adReward.baseBoxCount == 0)
            {
                baseCount = 0;
                boxType = 1;
            }
        }
        EvtDispatcher.Trigger(Events.OnPlayerEnter, BubbleId);
    }
    public void OnPlayerExit()
    {
        EvtDispatcher.Trigger(Events.OnPlayerExit, BubbleId);
    }
}
