/*
 * Holds the finger effect image, found by its path under Root on Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using PririTo;
using DG.Tweening;
public class FingerEffPanelCom : MonoBehaviour
{
    public Image FingerEffImg;

	private void Awake()
	{
		// Overwrites any value assigned in the inspector.
		FingerEffImg = transform.Find("Root/FingerEff").GetComponent<Image>();
	}
}
