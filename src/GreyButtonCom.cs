/*
 * Swaps a button's background sprite between its original sprite and a grey one whenever its
 * enabled state changes. Awake uses a Unity Button if one is on the same object and otherwise a
 * UIMultiClickButton. It records the current sprite name as the enabled image and applies the
 * matching sprite. Update then polls interactable or isActive each frame and reloads the sprite
 * only when the value differs from the last one seen.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GreyButtonCom : MonoBehaviour
{
    bool lastEnable = true;

    public Button target;
    public UIMultiClickButton multiBtnTarget;

    public string disableImgPath = "grey_btn_bg";
    public string enableImgPath = "";
    public bool isNativeBtn = true;

    // Use this for initialization
    void Awake()
    {
        multiBtnTarget = GetComponent<UIMultiClickButton>();
        target = GetComponent<Button>();
        // When no Button is present, a UIMultiClickButton must be, because the else branch reads
        // it directly.
        isNativeBtn = target != null;

        if (isNativeBtn)
        {
            lastEnable = target.interactable;
            // The enabled image is stored by sprite name, so the original sprite must be loadable
            // from resources under that same name for RefreshImg to restore it.
            enableImgPath = target.image.sprite.name;
            RefreshImg();
        }
        else
        {
            lastEnable = multiBtnTarget.isActive;
            enableImgPath = multiBtnTarget.bg.sprite.name;
            RefreshMultiImg();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isNativeBtn)
        {
            // Comparing with lastEnable keeps the sprite load to frames where the state actually
            // flipped.
            if (target != null && target.interactable != lastEnable)
            {
                lastEnable = target.interactable;
                RefreshImg();
            }
        }
        else
        {
            if (multiBtnTarget != null && multiBtnTarget.isActive != lastEnable)
            {
                lastEnable = multiBtnTarget.isActive;
                RefreshMultiImg();
            }
        }
    }

    void RefreshImg()
    {
        target.image.sprite = Mgr.assetMgr.LoadFromResource<Sprite>(eAssetType.Texture, lastEnable ? enableImgPath : disableImgPath);
    }

    void RefreshMultiImg()
    {
        multiBtnTarget.bg.sprite = Mgr.assetMgr.LoadFromResource<Sprite>(eAssetType.Texture, lastEnable ? enableImgPath : disableImgPath);
    }
}
