/*
 * Shows mask models under StatueRoot from the player's statue progress. All of them appear once
 * the set is unlocked; otherwise the first N appear with an N/5 counter. Start hides and caches
 * every child before the first refresh, and each UnlockStatueIndex event refreshes again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StatueCom : MonoBehaviour
{
    public Transform StatueRoot;
    public GameObject ProgressSign;//16等级解锁左上角百慕大面具显示的x/5的标识
    public Text ProgressTxt;//16等级解锁面具 x/5的ui组件
    List<Transform> StatueTrans;//16等级解锁获取到的5个面具的预制体
    private void Start()
    {
        // The list exists only after Start, so OnShowStatue must not run before it.
        StatueTrans = new List<Transform>();
        for (int i = 0; i < StatueRoot.childCount; i++)
        {
            StatueRoot.GetChild(i).gameObject.SetActive(false);
            StatueTrans.Add(StatueRoot.GetChild(i));
        }
        OnShowStatue();
        AddEvents();
    }
	#region events
	
	private void AddEvents()
	{
        EvtDispatcher.AddListener(Events.UnlockStatueIndex, UnlockStatueIndex);
    }
    private void RemoveEvents()
	{
        EvtDispatcher.RemoveListener(Events.UnlockStatueIndex, UnlockStatueIndex);
    }

	private void UnlockStatueIndex(object[] args)
	{
        OnShowStatue();
    }

	#endregion
	/// <summary>
	/// Children are only switched on here, never off, so a lower progress index leaves earlier
	/// masks visible.
	/// </summary>
	public void OnShowStatue()
    {
        bool isUnlockSta = DataStatic.player.GetUnlockStatue();

        // The counter objects are shown only while the set is still locked.
        ProgressSign.SetActive(!isUnlockSta);
        ProgressTxt.gameObject.SetActive(!isUnlockSta);
        if (isUnlockSta)
        {
            //面具序列已解锁则挂在每个面具的预制体
            for (int i = 0; i < StatueTrans.Count; i++)
            {
                StatueTrans[i].gameObject.SetActive(true);
            }
        }
        else
        {
            //面具序列未解锁则挂x/5的ui组件
            int index = DataStatic.player.GetUnlockStatueIndex();
            // The denominator is fixed at 5 whatever the child count. For example, index 3 shows
            // "3/5" and activates children 0 to 2.
            ProgressTxt.text = index.ToString() + "/" + 5.ToString();
            for (int i = 0; i < index; i++)
            {
                // This skips indexes beyond the number of cached children.
                if (i < StatueTrans.Count)
                {
                    StatueTrans[i].gameObject.SetActive(true);
                }
            }
        }
    }

    private void OnDestroy()
    {
        RemoveEvents();
    }
}
