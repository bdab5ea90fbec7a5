/*
 * Runs a two-page tutorial overlay. Open only wires the open button, and the tutorial starts when
 * that button is tapped: First adds the UI mask, shows the dim background, hides the open button
 * and fades in the first picture. Second swaps to the second page and fades in its picture. Each
 * page's button gets its listener only after its fade finishes. Close can come from the claim
 * button or from the third tap on the second page. It removes the mask and the listeners and
 * closes the panel through the UI manager.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using MoreMountains.NiceVibrations;
using PathCreation;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class AfterWorkerUnlockDirection : PririTo.UIObject
{
    public AfterWorkerUnlockDirectionCom m_panel;
    /// <summary>
    /// Number of taps on the second page that closes the overlay.
    /// </summary>
    private int MaxCount = 3;
    private int count = 0;

    public override void Init()
    {
        base.Init();
        this.m_panel = this.m_go.GetComponent<AfterWorkerUnlockDirectionCom>();
    }
    /// <summary>
    /// Removes the listeners that the fade callbacks add, so a reopened panel does not pile up
    /// duplicate handlers on these buttons.
    /// </summary>
    public override void Close()
    {
        Mgr.uiMgr.CloseMask(this);
        this.m_panel.FirstBtn.onClick.RemoveAllListeners();
        this.m_panel.GetButton.onClick.RemoveAllListeners();
        this.m_panel.SecondBtn.onClick.RemoveAllListeners();
        this.count = 0;
        this.m_panel.OpenButton.onClick.RemoveAllListeners();
        Mgr.uiMgr.Close<AfterWorkerUnlockDirection>(true, false);
        base.Close();
    }

    /// <summary>
    /// Only 1 or 2 shows a page; any other value hides both.
    /// </summary>
    public void ShowNextPage(int num)
    {
        m_panel.FirstBtn.gameObject.SetActive(num == 1);
        m_panel.SecondBtn.gameObject.SetActive(num == 2);
        this.SetBulePoint(num);
    }
    public void Open()
    {
        this.m_panel.OpenButton.onClick.AddListener(() =>
        {
            First();
        });
    }
    public void First()
    {
        Mgr.uiMgr.AddMask(this);
        this.m_panel.black_bgImg.gameObject.SetActive(true);

        this.m_panel.TitleTxt.gameObject.SetActive(true);
        this.m_panel.OpenButton.gameObject.SetActive(false);

        this.m_panel.SecondBtn.gameObject.SetActive(false);
        this.m_panel.FirstBtn.gameObject.SetActive(true);

        m_panel.pointSet.gameObject.SetActive(true);

        // The next-page listener and the finger hint appear together after the 0.2 s delay and 0.3
        // s fade, so a tap in the first 0.5 s does nothing. The picture needs a CanvasGroup.
        this.m_panel.centerImg1.GetComponent<CanvasGroup>().DOFade(1, 0.3f).SetDelay(0.2f).OnComplete(() =>
        {
            this.m_panel.FirstBtn.onClick.AddListener(() =>
            {
                Second();
            });
            this.m_panel.fingerImg1.gameObject.SetActive(true);
        });

    }

    public void Second()
    {
        m_panel.FirstBtn.gameObject.SetActive(false);
        m_panel.SecondBtn.gameObject.SetActive(true);
        this.m_panel.centerImg2.GetComponent<CanvasGroup>().DOFade(1, 0.3f).SetDelay(0.2f).OnComplete(() =>
        {
            this.m_panel.SecondBtn.onClick.AddListener(() =>
            {
                // With MaxCount 3, the first two taps only count and the third closes the overlay.
                count++;
                if (count >= MaxCount)
                {
                    this.Close();
                }
            });
            this.m_panel.GetButton.onClick.AddListener(() =>
            {
                this.Close();
            });
            this.m_panel.fingerImg2.gameObject.SetActive(true
            );
        });
        // Runs straight away rather than in the fade callback, so the dots change before the
        // picture appears.
        this.SetBulePoint(2);
    }
    /// <summary>
    /// When num equals the number of dots, the whole dot row is hidden. Otherwise only the
    /// highlight of dot num-1 is shown. With three dots, num 2 lights the middle dot and num 3
    /// hides the row.
    /// </summary>
    public void SetBulePoint(int num)
    {
       
        if (num == m_panel.pointSet.childCount)
        {
            m_panel.pointSet.gameObject.SetActive(false);
            return;
        }
        for (int i = 0; i < m_panel.pointSet.childCount; i++)
        {
            // Each dot must have at least one child, its highlight, or GetChild(0) throws.
            m_panel.pointSet.GetChild(i).GetChild(0).gameObject.SetActive(i == num - 1);
        }
    }
}
