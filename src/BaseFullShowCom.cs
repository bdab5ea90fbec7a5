/*
 * Pins a UI element over a world-space target. SetProgress or SetPosAndDuration store the target
 * transform and offset, and Update then projects target position plus offset through the main
 * camera into the UI camera's space every frame. Scale is scaleIndex times scaleAddIndex. Only
 * OnChangeBaseFull events whose id matches show or hide root.
 */
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BaseFullShowCom : MonoBehaviour
{
	public GameObject root;

	private BoxNeedInfo info;

	public Vector3 realPos;

	private Vector3 cameraPos;

	private float startTime;

	public Transform targetTrans;

	public Vector3 offset;

	private float scaleIndex = 1f;

	private float originScaleIndex = 1f;

	public bool changeScale = true;

	private bool isFinish;

	private Camera cameraMain;

	private float maxCameraZoom = 30f;

	private float minCameraZoom = 8f;

	public int id;

	private float scaleAddIndex = 1f;

	private float curFill = 1f;

	private Coroutine enterCoroutine;

	private Coroutine exitCoroutine;

	public void Awake()
	{
		EvtDispatcher.AddListener(Events.OnChangeBaseFull, OnChangePackageFull);
	}

	private void OnDestroy()
	{
		EvtDispatcher.RemoveListener(Events.OnChangeBaseFull, OnChangePackageFull);
	}

	/// <summary>
	/// args[0] is an int id and args[1] is the bool visibility for root. Events for other ids are
	/// ignored.
	/// </summary>
	private void OnChangePackageFull(object[] args)
	{
		if ((int)args[0] == id)
		{
			root.SetActive((bool)args[1]);
		}
	}

	private void OnDestroyInfluence(object[] args)
	{
		if ((int)args[0] == id && base.gameObject)
		{
			isFinish = true;
			if (base.gameObject)
			{
				Object.Destroy(base.gameObject);
			}
		}
	}

	private void OnPlayerEnter(object[] args)
	{
		if ((int)args[0] == id)
		{
			if (exitCoroutine != null)
			{
				StopCoroutine(exitCoroutine);
			}
			enterCoroutine = StartCoroutine(AddScaleAddIndex());
		}
	}

	private void OnPlayerExit(object[] args)
	{
		if ((int)args[0] == id)
		{
			if (enterCoroutine != null)
			{
				StopCoroutine(enterCoroutine);
			}
			exitCoroutine = StartCoroutine(RemoveScaleAddIndex());
		}
	}

	private IEnumerator AddScaleAddIndex()
	{
		while (scaleAddIndex < 1f)
		{
			scaleAddIndex += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
	}

	private IEnumerator RemoveScaleAddIndex()
	{
		while (scaleAddIndex > 0.6f)
		{
			scaleAddIndex -= Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// Clears changeScale so Update leaves the scale set here alone. SetPosAndDuration then applies
	/// scaleIndex × scaleAddIndex once, 1 × 1 by default.
	/// </summary>
	public void SetProgress(int index, Transform trans, Vector3 ost)
	{
		id = index;
		changeScale = false;
		originScaleIndex = scaleIndex;
		SetPosAndDuration(trans, ost);
	}

	public void SetPosAndDuration(Transform trans, Vector3 ost)
	{
		targetTrans = trans;
		offset = ost;
		base.gameObject.SetActive(true);
		ResetPos();
		cameraMain = Camera.main;
		ResetScale();
	}

	private void Update()
	{
		if (!isFinish && changeScale)
		{
			ResetScale();
		}
		// Repositioning runs only while realPos is non-zero. An exact zero skips it.
		if (realPos != Vector3.zero)
		{
			ResetPos();
		}
	}

	private void ResetScale()
	{
		if (base.gameObject && cameraMain)
		{
			base.transform.localScale = Vector3.one * scaleIndex * scaleAddIndex;
		}
	}

	/// <summary>
	/// Maps the world point to screen pixels with the main camera, then into world space through
	/// the UI camera. Without a target, the last realPos is reused.
	/// </summary>
	private void ResetPos()
	{
		if (targetTrans != null)
		{
			realPos = targetTrans.position + offset;
		}
		cameraPos = Camera.main.WorldToScreenPoint(realPos);
		cameraPos = Mgr.uiMgr.GetUICam().ScreenToWorldPoint(cameraPos);
		base.transform.position = cameraPos;
	}
}
