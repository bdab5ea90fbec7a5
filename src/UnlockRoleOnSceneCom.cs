/*
 * Runs a floor button that unlocks role 17 after two watched rewarded ads, with a 180-second
 * cooldown before each ad. The cooldown time and the watch count are stored in the shop model, so
 * progress carries across scenes. While cooling down, the gray button and a draining CD image
 * show; once the cooldown is done, the blue button shows. Stepping on the ready button with the
 * Player tag plays an ad, and a watched ad restarts the cooldown and counts toward the unlock.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockRoleOnSceneCom : MonoBehaviour
{
    public GameObject role;
    private GameObject buttonBlue;
    private GameObject buttonBlueImg;
    private GameObject buttonGray;
    bool buttonCanUp;
    /// <summary>
    /// Cooldown image whose fillAmount is the remaining fraction of the cooldown.
    /// </summary>
    public Image CD;
    /// <summary>
    /// Seconds elapsed in the current cooldown, counting up to 180 and saved to the shop model
    /// every frame while it runs.
    /// </summary>
    public float timer;
    public Text unlockText;
    /// <summary>
    /// Makes the ready-state setup in Update run once per cooldown; it is cleared again after a
    /// reset timer drops below 175.3.
    /// </summary>
    bool logobool = false;
    public int lookTimes;
    ShopModel shopModel;
    bool IsNoAd = false;
    public int RoleId = 17;

    void Start()
    {
        shopModel = DataStatic.shop;
        buttonBlue = transform.Find("Button_Blue/pCubeBlue").gameObject;
        buttonBlueImg = transform.Find("Button_Blue/pCubeBlueImg").gameObject;
        buttonGray = transform.Find("Button_Gray/pCubeGray").gameObject;
        lookTimes = shopModel.GetWatchEvaTimes();
        timer = shopModel.GetWatchCD();
        CD.gameObject.SetActive(true);
        // Starts the fill from the saved time: a timer of 45 gives (180 - 45) / 180 = 0.75.
        CD.fillAmount = (180f - timer) / 180f;
        unlockText.gameObject.SetActive(true);
        // Shows the watch count out of the two watches needed.
        unlockText.text = lookTimes.ToString() + "/2";
    }

    void Update()
    {
        // The first two branches run the same countdown; only the first one also clears logobool.
        if (timer < 175.3f)
        {
            if (logobool)
            {
                logobool = false;
            }

            CD.gameObject.SetActive(true);
            buttonGray.SetActive(true);
            buttonBlue.SetActive(false);
            // Fill and timer move by the same frame time, so the fill stays at (180 - timer) /
            // 180.
            CD.fillAmount -= Time.deltaTime / 180f;
            timer += Time.deltaTime;
            shopModel.SetWatchCD(timer);
        }
        else if (timer >= 175.3f && timer < 180f && logobool == false)
        {
            CD.gameObject.SetActive(true);
            buttonGray.SetActive(true);
            buttonBlue.SetActive(false);
            CD.fillAmount -= Time.deltaTime / 180f;
            timer += Time.deltaTime;
            shopModel.SetWatchCD(timer);
        }
        else if (timer >= 180f && logobool == false)
        {
            // Switches to the ready state once and rereads the count in case it changed elsewhere.
            logobool = true;
            lookTimes = shopModel.GetWatchEvaTimes();
            CD.gameObject.SetActive(false);
            buttonGray.SetActive(false);
            buttonBlue.SetActive(true);
            CD.fillAmount = 1f;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (!other.gameObject.CompareTag("Player")) return;
        buttonCanUp = true;
        // Presses the image and buttons down by 0.15 units; OnTriggerExit raises them back only if
        // buttonCanUp was set here.
        CD.transform.position = new Vector3(CD.transform.position.x, CD.transform.position.y - 0.15f,
            CD.transform.position.z);
        buttonBlue.transform.position = new Vector3(buttonBlue.transform.position.x,
            buttonBlue.transform.position.y - 0.15f, buttonBlue.transform.position.z);
        buttonBlueImg.transform.position = new Vector3(buttonBlueImg.transform.position.x,
            buttonBlueImg.transform.position.y - 0.15f, buttonBlueImg.transform.position.z);
        buttonGray.transform.position = new Vector3(buttonGray.transform.position.x, buttonGray.transform.position.y -
            0.15f, buttonGray.transform.position.z);

        // The ad is offered only once the cooldown has finished; an unwatched ad leaves the timer
        // and the count unchanged.
        if (timer >= 180)
        {
            var ps = "lookTimes" + lookTimes.ToString() + "_getevarole";
            Mgr.adMgr.ShowRewardAD("adunlockevarole", ps, (bool isWatched) =>
            {
                if (isWatched)
                {
                    // A watched ad restarts the cooldown at 0 and stores the new count before the
                    // unlock check.
                    timer = 0;
                    shopModel.SetWatchCD(timer);
                    lookTimes = shopModel.GetWatchEvaTimes();
                    lookTimes++;
                    shopModel.SetEvaTimes(lookTimes);
                    unlockText.text = lookTimes.ToString() + "/2";

                    // The second watched ad unlocks role 17 and hides the role, this station, the
                    // CD image and the label.
                    if (lookTimes >= 2)
                    {
                        DataStatic.player.AddUnlockRoleList(RoleId);
                        Mgr.uiMgr.Get<GetCharacterPanel>().SetPosZ(-700);
                        role.SetActive(false);
                        this.gameObject.SetActive(false);
                        CD.gameObject.SetActive(false);
                        unlockText.gameObject.SetActive(false);
                    }
                }
            });
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (!other.gameObject.CompareTag("Player")) return;
        if (buttonCanUp)
        {
            buttonCanUp = false;
            CD.transform.position = new Vector3(CD.transform.position.x, CD.transform.position.y + 0.15f,
                CD.transform.position.z);
            buttonBlue.transform.position = new Vector3(buttonBlue.transform.position.x,
                buttonBlue.transform.position.y + 0.15f, buttonBlue.transform.position.z);
            buttonBlueImg.transform.position = new Vector3(buttonBlueImg.transform.position.x,
                buttonBlueImg.transform.position.y + 0.15f, buttonBlueImg.transform.position.z);
            buttonGray.transform.position = new Vector3(buttonGray.transform.position.x, buttonGray.transform.position.y
                + 0.15f
                , buttonGray.transform.position.z);
        }
    }

    public void OnLeave()
    {
        // Hides only the cooldown image and the label; the buttons stay as they are.
        CD.gameObject.SetActive(false);
        unlockText.gameObject.SetActive(false);
    }

    void OnDestroy()
    {
    }
}
