/*
 * Fills a UI element from the localization manager each time it is enabled. A Text gets the string
 * for key and, when one is set, the localized font; an Image gets a sprite loaded from resources,
 * using the localized string as its path.
 */
using UnityEngine;
using UnityEngine.UI;

public class UGUILocalzitionCom:MonoBehaviour {
    public eUGUIType	assetType;
    public string		key;

    private void OnEnable() {
        if(this.assetType == eUGUIType.Text) {
            Text text = this.GetComponent<Text>();
            text.text = Mgr.localizationMgr.GetStr(this.key);
            if(Mgr.localizationMgr.GetFont() != null) {
                text.font = Mgr.localizationMgr.GetFont();
            }
        }else if(this.assetType == eUGUIType.Image) {
            Image img = this.GetComponent<Image>();
            img.sprite = Mgr.assetMgr.LoadFromResource<Sprite>(eAssetType.Texture, Mgr.localizationMgr.GetStr(this.key));
        }
    }
}
