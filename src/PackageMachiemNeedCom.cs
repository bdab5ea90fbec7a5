/*
 * Keeps a UI badge pinned over a world object, showing an egg count, a fill-based progress bar and
 * a size that grows while the player is near. SetProgress must run first: it stores the id,
 * target, offset and scale, then places and shows the badge. Global events are filtered by that
 * id, except progress, which every listening badge applies. Update then rescales each frame and
 * re-projects the position once a world position has been set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PackageMachiemNeedCom : MonoBehaviour
{
	private PackageMachiemNeedInfo info;
	public GameObject EggBox;
	public Text EggText;
	/// <summary>
	/// World position being tracked; while it stays at zero, Update skips repositioning, so a badge
	/// with no target stays where it was first placed.
	/// </summary>
	public Vector3 realPos = Vector3.zero;
	private Vector3 cameraPos;
	private float startTime;
	public Transform targetTrans = null;
	public Vector3 offset;
    /// <summary>
    /// Raised just before self-destruction so Update stops rescaling.
    /// </summary>
    private bool isFinish = false;
    Camera cameraMain;
    public int id;
    private Coroutine enterCoroutine;
    private Coroutine exitCoroutine;
    /// <summary>
    /// Base scale taken from the info; ResetScale multiplies it by scaleAddIndex.
    /// </summary>
    private float scaleIndex = 1;
    private float originScaleIndex = 1;
    public bool changeScale = true;
    private float maxCameraZoom = 30;
    private float minCameraZoom = 8;
    public Image PackageProgressImg;
    /// <summary>
    /// Every listener added here is removed in OnDestroy; each handler casts args[0] to the type it
    /// expects.
    /// </summary>
    public void Awake()
	{
        EvtDispatcher.AddListener(Events.OnChangePackageMachiemNeed, OnChangeBoxNeed);
		EvtDispatcher.AddListener(Events.OnDestroyBubble, OnDestroyInfluence);
        EvtDispatcher.AddListener(Events.OnPlayerEnter, OnPlayerEnter);
        EvtDispatcher.AddListener(Events.OnPlayerExit, OnPlayerExit);
        EvtDispatcher.AddListener(Events.OnPackageProgress, OnPackageProgress);
    }
	private void OnDestroy() {
		EvtDispatcher.RemoveListener(Events.OnChangePackageMachiemNeed, OnChangeBoxNeed);
		EvtDispatcher.RemoveListener(Events.OnDestroyBubble, OnDestroyInfluence);
        EvtDispatcher.RemoveListener(Events.OnPlayerEnter, OnPlayerEnter);
        EvtDispatcher.RemoveListener(Events.OnPlayerExit, OnPlayerExit);
        EvtDispatcher.RemoveListener(Events.OnPackageProgress, OnPackageProgress);
    }
    /// <summary>
    /// No id check, so every listening badge gets the same fill. Image.fillAmount is clamped to
    /// 0–1, so 0.5 fills half and 1.5 fills all.
    /// </summary>
    private void OnPackageProgress(object[] args) {
        float size = (float)args[0];
        PackageProgressImg.fillAmount = size / 1f;
    }
    private void OnChangeBoxNeed(object[] args) {
        PackageMachiemNeedInfo _info = (PackageMachiemNeedInfo)args[0];
        if (_info.Id == id) {
            OpenBox(_info);
        }
    }
    void OnDestroyInfluence(object[] args) {
        int id = (int)args[0];
        // isFinish is raised before Destroy because destruction is deferred to the end of the
        // frame.
        if (id == this.id && this.gameObject) {
            this.isFinish = true;
            if (this.gameObject)
            {
                Destroy(this.gameObject);
            }
        }
    }
    void OnPlayerEnter(object[] args) {
        int id = (int)args[0];
        if (id == this.id) {
            // Stops the shrink coroutine first so the two loops don't both change scaleAddIndex.
            if (exitCoroutine != null) {
                StopCoroutine(exitCoroutine);
            }
            enterCoroutine = StartCoroutine(AddScaleAddIndex());
        }
    }

    void OnPlayerExit(object[] args) {
        int id = (int)args[0];
        if (id == this.id) {
            if (enterCoroutine != null) {
                StopCoroutine(enterCoroutine);
            }
            exitCoroutine = StartCoroutine(RemoveScaleAddIndex());
        }
    }
    /// <summary>
    /// Size multiplier of about 0.6–1 that grows by one per second near the player and shrinks back
    /// on exit; the last step can pass the bound by one frame's delta. With ScaleIndex 2 the badge
    /// ranges from 1.2 to 2.
    /// </summary>
    private float scaleAddIndex = 0.6f;
    IEnumerator AddScaleAddIndex() {
        while (scaleAddIndex < 1) {
            scaleAddIndex += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }
    IEnumerator RemoveScaleAddIndex() {
        while (scaleAddIndex > 0.6f) {
            scaleAddIndex -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
    }
    /// <summary>
    /// Entry point after creation; originScaleIndex keeps the starting scale.
    /// </summary>
    public void SetProgress(PackageMachiemNeedInfo minfo)
    {
		info = minfo;
        id = info.Id;
        changeScale = info.ChangeScale;
        scaleIndex = info.ScaleIndex;
        originScaleIndex = scaleIndex;
        SetPosAndDuration(info.Target, info.Offset);
		OpenBox(info);
	}
    public void SetPosAndDuration(Transform trans, Vector3 ost)
    {
        targetTrans = trans;
        offset = ost;
        gameObject.SetActive(true);
        ResetPos();
        // cameraMain is cached only here, and ResetScale does nothing until it is set, so scaling
        // starts after this call.
        cameraMain = Camera.main;
        ResetScale();
    }
    public void OpenBox(PackageMachiemNeedInfo info) {
        // Nothing changes when Egg is false. The text reads count/max, e.g. 3/10, and a zero count
        // turns red only at player level 2.
        if (info.Egg)
        {
            if (!EggBox.activeSelf) {
                EggBox.SetActive(true);
            }
            EggText.text = info.EggCount.ToString() + "/" + info.EggMaxCount.ToString();
            if (DataStatic.player.GetLevel() == 2) {
                EggText.color = info.EggCount == 0 ? Color.red : Color.black;
            }
        }
    }
	void Update()
	{
		if (!isFinish)
        {
            if (changeScale)
            {
                ResetScale(); ;
            }
        }
        if (realPos != Vector3.zero) {
            ResetPos();
        }
    }
    void ResetScale()
    {
        if (gameObject && cameraMain) {
            this.transform.localScale = Vector3.one * scaleIndex * scaleAddIndex;
        }
    }
    /// <summary>
    /// The target's position plus offset is recomputed, then passed through the main camera to
    /// screen space and back out through the UI camera so the badge sits over the object on the
    /// canvas.
    /// </summary>
    void ResetPos()
	{
        if (targetTrans != null)
        {
            realPos = targetTrans.position + offset;
        }
        cameraPos = UnityEngine.Camera.main.WorldToScreenPoint(realPos); //世界坐标转屏幕坐标
        cameraPos = Mgr.uiMgr.GetUICam().ScreenToWorldPoint(cameraPos); //屏幕坐标转UI相机
        transform.position = cameraPos;  //赋予cavans画布下的子对象的坐标
    }
}
