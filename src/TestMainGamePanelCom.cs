/*
 * Caches references to the controls of a test main-game panel when Awake runs, by looking them up
 * under this object's transform. The bottom-bar buttons sit under the "Down" child and the TV and
 * table choices under "Choose". The remaining buttons and the "Show" object sit directly under
 * this object. Nothing here attaches handlers or changes any state; the public fields are only
 * filled.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestMainGamePanelCom : MonoBehaviour
{
    public GameObject btnRoot;
    public GameObject chooseRoot;
    public Button floorBtn;
    public Button CockroachBtn;
    public Button PipeBtn;
    public Button WallpaperBtn;
    public Button FurnitureBtn;
    public Button FurnitureRecycleBtn;
    public Button CeramicTileBtn;
    public Button GarbageBtn;
    public Button FurnitureInstallBtn;
    public Button GrassBtn;
    public Button FridgeTwoBtn;
    public Button FridgeThreeBtn;
    public Button TVOneBtn;
    public Button TVTwoBtn;
    public Button TVThreeBtn;
    public Button TableOneBtn;
    public Button TableTwoBtn;
    public Button TableThreeBtn;
    public Button NextBtn;
    public Button TopBtn;
    public GameObject TopShow;
    public Button BuyBtn;
    public Button SellBtn;

    /// <summary>
    /// Each lookup overwrites whatever the field held from the Inspector. transform.Find returns
    /// null for a missing path, so a renamed or removed child makes the following .gameObject or
    /// GetComponent call throw. Every field assigned after that line then keeps its old value.
    /// </summary>
    private void Awake()
    {
        btnRoot = transform.Find("Down").gameObject;
        chooseRoot = transform.Find("Choose").gameObject;
        floorBtn = transform.Find("Down/FloorBtn").GetComponent<Button>();
        CockroachBtn = transform.Find("Down/CockroachBtn").GetComponent<Button>();
        PipeBtn = transform.Find("Down/PipeBtn").GetComponent<Button>();
        WallpaperBtn = transform.Find("Down/WallpaperBtn").GetComponent<Button>();
        FurnitureBtn = transform.Find("Down/FurnitureBtn").GetComponent<Button>();
        FurnitureRecycleBtn = transform.Find("Down/FurnitureRecycleBtn").GetComponent<Button>();
        GrassBtn = transform.Find("Down/GrassBtn").GetComponent<Button>();
        CeramicTileBtn = transform.Find("Down/CeramicTileBtn").GetComponent<Button>();
        GarbageBtn = transform.Find("Down/GarbageBtn").GetComponent<Button>();
        FurnitureInstallBtn = transform.Find("Down/FurnitureInstallBtn").GetComponent<Button>();
        FridgeTwoBtn = transform.Find("Down/FridgeTwoBtn").GetComponent<Button>();
        FridgeThreeBtn = transform.Find("Down/FridgeThreeBtn").GetComponent<Button>();
        TVOneBtn  = transform.Find("Choose/TVOneBtn").GetComponent<Button>();
        TVTwoBtn = transform.Find("Choose/TVTwoBtn").GetComponent<Button>();
        TVThreeBtn = transform.Find("Choose/TVThreeBtn").GetComponent<Button>();
        TableOneBtn = transform.Find("Choose/TableOneBtn").GetComponent<Button>();
        TableTwoBtn = transform.Find("Choose/TableTwoBtn").GetComponent<Button>();
        TableThreeBtn = transform.Find("Choose/TableThreeBtn").GetComponent<Button>();
        NextBtn = transform.Find("NextBtn").GetComponent<Button>();
        TopBtn = transform.Find("TopBtn").GetComponent<Button>();
        TopShow = transform.Find("Show").gameObject;
        BuyBtn = transform.Find("BuyBtn").GetComponent<Button>();
        // The field is named SellBtn, but the child it is found under is called "SaleBtn", so a
        // change to either name must keep this path in step.
        SellBtn = transform.Find("SaleBtn").GetComponent<Button>();
    }
}
