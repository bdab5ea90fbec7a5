/*
 * Spawns a balloon at the BalloonStart child and schedules the next spawn whenever
 * OnAddDropBalloon fires. Start schedules the first spawn 20–39 s after startup. The balloon
 * raises that event when it reaches its end, and its dropped box raises it when clicked, which
 * keeps the cycle going.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class CreatDropBalloon : MonoBehaviour
{
    /// <summary>
    /// Read once in Start, so OpenResources sees the level the player had when this component
    /// started.
    /// </summary>
    private int curLevel = 1;
    private Transform BalloonStart;
    private Transform BalloonEnd;
    private void Start()
    {
        BalloonStart = transform.Find("BalloonStart");
        BalloonEnd = transform.Find("BalloonEnd");
        curLevel = DataStatic.player.GetLevel();
        AddEvents();
        // Integer Random.Range excludes the upper bound, so the delay is 20 to 39 seconds.
        int freshTime = Random.Range(20, 40);
        Invoke("OpenResources", freshTime);
    }
	#region Events
	private void AddEvents()
	{
        EvtDispatcher.AddListener(Events.OnAddDropBalloon, OnAddDropBalloon);
    }

    
    private void OnAddDropBalloon(object[] args)
	{
        int freshTime = Random.Range(20, 40);
        Invoke("OpenResources", freshTime);
    }
	#endregion
	/// <summary>
	/// When curLevel is 3 or less, no balloon is made, so no OnAddDropBalloon follows and no
	/// further spawn is scheduled.
	/// </summary>
	void OpenResources()
    {
        if (curLevel > 3)
            CreatBalloon();
    }
    void CreatBalloon()
    {
        GameObject effPrefab = Mgr.assetMgr.LoadFromResource<GameObject>(eAssetType.Prefab, "DropBalloon");
        // Parenting under this transform puts the copied local pose and BalloonEnd.localPosition
        // in the same space as the two marker children.
        GameObject effObj = Instantiate(effPrefab, transform);
        effObj.transform.localPosition = BalloonStart.localPosition;
        effObj.transform.localRotation = BalloonStart.localRotation;
        effObj.transform.localScale = BalloonStart.localScale;
        effObj.SetActive(true);
        effObj.GetComponent<DropBalloonCom>().Init(BalloonEnd.localPosition);
    }
	#region Removeevents
	private void RemoveEvents()
	{
        EvtDispatcher.RemoveListener(Events.OnAddDropBalloon, OnAddDropBalloon);
    }
    private void OnDestroy()
    {
        // Dropping pending Invoke calls and the listener keeps spawns and callbacks from reaching
        // a destroyed object.
        CancelInvoke();
        RemoveEvents();
    }
    #endregion

}
