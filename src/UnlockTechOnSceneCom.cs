/*
 * Drives a floor button that grants a tech level-up on a 180-second cooldown. Update advances
 * timer and shrinks the CD fill while the gray button shows, saving timer to the shop model every
 * frame, and it swaps to the blue button once timer reaches 180. When the player steps on the
 * button, it sinks by 0.15 units. If the cooldown is done, the first use is free and later uses
 * need a completed reward ad. Either path ends in OnAddTech, which restarts the cooldown and
 * raises the forced tech level-up event.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockTechOnSceneCom : MonoBehaviour
{
    public float timer;
    private GameObject buttonBlue;
    private GameObject buttonBlueImg;
    private GameObject buttonGray;
    private bool buttonCanUp;
    public Image CD;
    public Text unlockText;
    public Text freeText;
    private bool logobool;
    private ShopModel shopModel;
    /// <summary>
    /// Set by OnLeave; if that happens before Start runs, Start skips its setup.
    /// </summary>
    private bool isInit = false;
    void Start()
    {
        if (isInit)
        {
            return;
        }
        shopModel = DataStatic.shop;
        buttonBlue = transform.Find("Button_Blue/pCubeBlue").gameObject;
        buttonBlueImg = transform.Find("Button_Blue/pCubeBlueImg").gameObject;
        buttonGray = transform.Find("Button_Gray/pCubeGray").gameObject;
        // Before the free use has been taken, timer starts at 175, leaving 5 seconds to wait;
        // afterwards the saved cooldown resumes.
        if (!shopModel.HasWatchTech())
        {
            timer = 175f;
        }
        else
        {
            timer = shopModel.GetWatchTechCD();
        }
        CD.gameObject.SetActive(true);
        // The fill shows the time left: a timer of 175 gives (180 - 175) / 180, about 0.03.
        CD.fillAmount = (180f - timer) / 180f;
        unlockText.gameObject.SetActive(true);
        freeText.gameObject.SetActive(!shopModel.HasWatchTech());
    }
    void Update()
    {
        // Below 175.3 the countdown runs and logobool is cleared, which re-arms the ready swap
        // after OnAddTech resets timer to 0.
        if (timer < 175.3f)
        {
            if (logobool)
            {
                logobool = false;
            }
            CD.gameObject.SetActive(true);
            buttonGray.SetActive(true);
            buttonBlue.SetActive(false);
            CD.fillAmount -= Time.deltaTime / 180f;
            timer += Time.deltaTime;
            shopModel.SetWatchTechCD(timer);
        }
        else
        {
            // From 175.3 up to 180, the same countdown step continues only while logobool is
            // false.
            if (timer >= 175.3f && timer < 180f && !logobool)
            {
                CD.gameObject.SetActive(true);
                buttonGray.SetActive(true);
                buttonBlue.SetActive(false);
                CD.fillAmount -= Time.deltaTime / 180f;
                timer += Time.deltaTime;
                shopModel.SetWatchTechCD(timer);
            }
            else
            {
                // The ready swap happens once per cooldown, because logobool stays true until
                // timer drops below 175.3 again.
                if (timer >= 180f && !logobool)
                {
                    logobool = true;
                    CD.gameObject.SetActive(false);
                    buttonGray.SetActive(false);
                    buttonBlue.SetActive(true);
                    CD.fillAmount = 1f;
                }
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!other.gameObject.CompareTag("Player"))
        {
            return;
        }
        buttonCanUp = true;
        // Press-down offset; OnTriggerExit raises the parts by the same 0.15 only when buttonCanUp
        // shows they were lowered.
        CD.transform.position = new Vector3(CD.transform.position.x, CD.transform.position.y - 0.15f, CD.transform.position.z);
        buttonBlue.transform.position = new Vector3(buttonBlue.transform.position.x, buttonBlue.transform.position.y - 0.15f, buttonBlue.transform.position.z);
        buttonBlueImg.transform.position = new Vector3(buttonBlueImg.transform.position.x, buttonBlueImg.transform.position.y - 0.15f, buttonBlueImg.transform.position.z);
        buttonGray.transform.position = new Vector3(buttonGray.transform.position.x, buttonGray.transform.position.y - 0.15f, buttonGray.transform.position.z);
        // During the cooldown the button sinks but grants nothing.
        if (timer >= 180f)
        {
            // The first grant is free and records that it was taken, which also hides the free
            // label.
            if (!shopModel.HasWatchTech())
            {
                shopModel.SetWatchTech(isSet: true);
                freeText.gameObject.SetActive(false);
                OnAddTech();
                return;
            }

            string tag = "unlocktech";
            // Later grants need a reward ad, and OnAddTech runs only when the callback reports it
            // was watched.
            Mgr.adMgr.ShowRewardAD("adunlocktech", tag, delegate (bool isWatched)
            {
                if (isWatched)
                {
                    OnAddTech();
                }
            });
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player") && buttonCanUp)
        {
            buttonCanUp = false;
            CD.transform.position = new Vector3(CD.transform.position.x, CD.transform.position.y + 0.15f, CD.transform.position.z);
            buttonBlue.transform.position = new Vector3(buttonBlue.transform.position.x, buttonBlue.transform.position.y + 0.15f, buttonBlue.transform.position.z);
            buttonBlueImg.transform.position = new Vector3(buttonBlueImg.transform.position.x, buttonBlueImg.transform.position.y + 0.15f, buttonBlueImg.transform.position.z);
            buttonGray.transform.position = new Vector3(buttonGray.transform.position.x, buttonGray.transform.position.y + 0.15f, buttonGray.transform.position.z);
        }
    }

    public void OnAddTech()
    {
        // Restarting at 0 puts Update back into the countdown branch and saves the new cooldown.
        timer = 0f;
        shopModel.SetWatchTechCD(timer);
        EvtDispatcher.Trigger(Events.OnForceTechLevelUp);
    }
    public void OnLeave()
    {
        // Marks the component as set up, so a Start that has not yet run will not redo the UI.
        isInit = true;
        gameObject.SetActive(false);
        CD.gameObject.SetActive(false);
        unlockText.gameObject.SetActive(false);
        freeText.gameObject.SetActive(false);
    }
    private void OnDestroy()
    {
    }
}
