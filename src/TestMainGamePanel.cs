/*
 * Shows context-dependent action buttons when gameplay events arrive, and turns the player's
 * clicks on those buttons into outgoing events or scene changes. Init first reads the
 * TestMainGamePanelCom from m_go, then subscribes handlers to the dispatcher and to every button,
 * then hides everything. Incoming trigger events reveal groups of buttons: room buttons, fridge
 * options, TV and table choices, the cockroach button, or the Next button. A click usually hides
 * all buttons through CloseAllBtn and then fires an event carrying a numeric code. Visibility of
 * the children under btnRoot and chooseRoot is the shared state that CloseAllBtn resets, and Close
 * removes the dispatcher subscriptions.
 */
using PririTo;
using UnityEngine;
using UnityEngine.UI;

public class TestMainGamePanel : UIObject
{
    /// <summary>
    /// Holds the scene references for every button and root used here. It is assigned in Init, and
    /// every other method reads it, so no handler may run before Init.
    /// </summary>
    public TestMainGamePanelCom m_panel;
    public override void Init()
    {
        base.Init();
        m_panel = m_go.GetComponent<TestMainGamePanelCom>();
        // Subscriptions are made before CloseAllBtn runs, and the panel then starts with no
        // buttons showing until an event reveals some.
        InitEvts();
        CloseAllBtn();
    }

    private void InitEvts()
    {
        // The handlers for these seven dispatcher events are removed again in RemoveEvts, which
        // must list the same method groups for the removals to match.
        EvtDispatcher.AddListener(Events.OnTriggerRoom, OnTriggerRoom);
        EvtDispatcher.AddListener(Events.OnTriggerFridge, OnTriggerFridge);
        EvtDispatcher.AddListener(Events.OnTriggerTV,OnTriggerTV);
        EvtDispatcher.AddListener(Events.OnTriggerTable, OnTriggerTable);
        EvtDispatcher.AddListener(Events.OnTriggerCockroach, OnTriggerCockroach);
        EvtDispatcher.AddListener(Events.OnCloseChoose, OnCloseChoose);
        EvtDispatcher.AddListener(Events.OnNeedChangeScene, OnNeedChangeScene);
       
        m_panel.floorBtn.onClick.AddListener(OnClickFloor);
        m_panel.CockroachBtn.onClick.AddListener(OnClickCockroach);
        m_panel.PipeBtn.onClick.AddListener(OnClickPipe);
        m_panel.WallpaperBtn.onClick.AddListener(OnClickWallpaper);
        m_panel.FurnitureBtn.onClick.AddListener(OnClickFurniture);
        m_panel.FurnitureRecycleBtn.onClick.AddListener(OnClickFurnitureRecycle);
        m_panel.CeramicTileBtn.onClick.AddListener(OnClickCeramicTile);
        m_panel.GarbageBtn.onClick.AddListener(OnClickGarbage);
        m_panel.FurnitureInstallBtn.onClick.AddListener(OnClickFurnitureInstall);
        
        m_panel.FridgeTwoBtn.onClick.AddListener(OnClickFridgeTwo);
        m_panel.FridgeThreeBtn.onClick.AddListener(OnClickFridgeThree);
        
        m_panel.GrassBtn.onClick.AddListener(OnClickGrass);
        
        m_panel.TVOneBtn.onClick.AddListener(OnClickTVOne);
        m_panel.TVTwoBtn.onClick.AddListener(OnClickTVTwo);
        m_panel.TVThreeBtn.onClick.AddListener(OnClickTVThree);
        
        m_panel.TableOneBtn.onClick.AddListener(OnClickTableOne);
        m_panel.TableTwoBtn.onClick.AddListener(OnClickTableTwo);
        m_panel.TableThreeBtn.onClick.AddListener(OnClickTableThree);
        
        m_panel.NextBtn.onClick.AddListener(OnClickNext);
        m_panel.TopBtn.onClick.AddListener(OnClickTop);

        m_panel.BuyBtn.onClick.AddListener(OnClickBuyBtn);
        m_panel.SellBtn.onClick.AddListener(OnClickSellBtn);
        
        // Each direct child of TopShow must carry a Button component, otherwise GetComponent
        // returns null and AddListener throws.
        for (int i = 0; i < m_panel.TopShow.transform.childCount; i++)
        {
            // The loop variable is copied into a fresh local so each lambda keeps its own value;
            // capturing i directly would share one variable across all closures. Child 0 passes
            // index 1, which leads to scene "S11".
            int index = i + 1;
            m_panel.TopShow.transform.GetChild(i).GetComponent<Button>().onClick.AddListener(() =>
            {
                OnClickChooseItem(index);
            });
        }
    }

    /// <summary>
    /// Hides every direct child of btnRoot. For each child of chooseRoot it also resets the
    /// selection visuals (children 0 and 3 off, child 4 on) before hiding the child itself, so each
    /// chooseRoot child needs at least five children or GetChild throws. TopShow is not touched.
    /// </summary>
    private void CloseAllBtn()
    {
        for (int i = 0; i < m_panel.btnRoot.transform.childCount; i++)
        {
            m_panel.btnRoot.transform.GetChild(i).gameObject.SetActive(false);
        }
        
        for (int i = 0; i < m_panel.chooseRoot.transform.childCount; i++)
        {
            m_panel.chooseRoot.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
            m_panel.chooseRoot.transform.GetChild(i).GetChild(3).gameObject.SetActive(false);
            m_panel.chooseRoot.transform.GetChild(i).GetChild(4).gameObject.SetActive(true);

            m_panel.chooseRoot.transform.GetChild(i).gameObject.SetActive(false);


        }
    }

    /// <summary>
    /// Public entry that leaves the buy button as the only one opened by this call. Everything is
    /// hidden first, and the activeSelf check skips a redundant SetActive.
    /// </summary>
    public void OpenBuyBtn()
    {
        CloseAllBtn();
        if (!m_panel.BuyBtn.gameObject.activeSelf)
        {
            m_panel.BuyBtn.gameObject.SetActive(true);
        }
    }

    public void OpenSellBtn()
    {
        CloseAllBtn();
        if (!m_panel.SellBtn.gameObject.activeSelf)
        {
            m_panel.SellBtn.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Each room button sends OnChooseWork with the same code that OnTriggerRoom used to reveal it:
    /// floor 1, pipe 3, wallpaper 4, recycle 5, furniture 6, ceramic tile 7, garbage 8, install 9,
    /// grass 11. Cockroach (room code 2) is the exception and sends its own event with no argument.
    /// </summary>
    private void OnClickFloor()
    {
        CloseAllBtn();
        EvtDispatcher.Trigger(Events.OnChooseWork,1);
    }

    private void OnClickCockroach()
    {
        CloseAllBtn();
        EvtDispatcher.Trigger(Events.OnChooseCockroach);
    }
    private void OnClickPipe()
    {
        CloseAllBtn();
        EvtDispatcher.Trigger(Events.OnChooseWork,3);
    }
    private void OnClickWallpaper()
    {
        CloseAllBtn();
        EvtDispatcher.Trigger(Events.OnChooseWork,4);
    }
    private void OnClickFurniture()
    {
        CloseAllBtn();
        EvtDispatcher.Trigger(Events.OnChooseWork,6);
    }
    private void OnClickFurnitureRecycle()
    {
        CloseAllBtn();
        EvtDispatcher.Trigger(Events.OnChooseWork,5);
    }
    private void OnClickCeramicTile()
    {
        CloseAllBtn();
        EvtDispatcher.Trigger(Events.OnChooseWork,7);
    }
    private void OnClickGarbage()
    {
        CloseAllBtn();
        EvtDispatcher.Trigger(Events.OnChooseWork,8);
    }
    private void OnClickFurnitureInstall()
    {
        CloseAllBtn();
        EvtDispatcher.Trigger(Events.OnChooseWork,9);
    }
    /// <summary>
    /// Fridge choices are sent zero-based (0 and 1), unlike the TV and table choices, which are
    /// sent as 1 to 3.
    /// </summary>
    private void OnClickFridgeTwo()
    {
        CloseAllBtn();
        EvtDispatcher.Trigger(Events.OnChooseFridge,0);
    }
    private void OnClickFridgeThree()
    {
        CloseAllBtn();
        EvtDispatcher.Trigger(Events.OnChooseFridge,1);
    }
    private void OnClickGrass()
    {
        CloseAllBtn();
        EvtDispatcher.Trigger(Events.OnChooseWork,11);
    }

    /// <summary>
    /// Radio-style selection across the three TV buttons. The clicked one gets children 0 and 3
    /// shown and child 4 hidden, and the other two get the opposite. CloseAllBtn is not called, so
    /// all three buttons stay visible while the player switches between them. Each button needs at
    /// least five children.
    /// </summary>
    private void OnClickTVOne()
    {
        m_panel.TVOneBtn.transform.GetChild(0).gameObject.SetActive(true);
        m_panel.TVOneBtn.transform.GetChild(3).gameObject.SetActive(true);
        m_panel.TVOneBtn.transform.GetChild(4).gameObject.SetActive(false);
        m_panel.TVTwoBtn.transform.GetChild(0).gameObject.SetActive(false);
        m_panel.TVTwoBtn.transform.GetChild(3).gameObject.SetActive(false);
        m_panel.TVTwoBtn.transform.GetChild(4).gameObject.SetActive(true);
        m_panel.TVThreeBtn.transform.GetChild(0).gameObject.SetActive(false);
        m_panel.TVThreeBtn.transform.GetChild(3).gameObject.SetActive(false);
        m_panel.TVThreeBtn.transform.GetChild(4).gameObject.SetActive(true);
        
        
        // Sends the 1-based choice, matching the tvIndex values that OnTriggerTV accepts.
        EvtDispatcher.Trigger(Events.OnChooseTV,1);
    }
    private void OnClickTVTwo()
    {
        m_panel.TVTwoBtn.transform.GetChild(0).gameObject.SetActive(true);
        m_panel.TVTwoBtn.transform.GetChild(3).gameObject.SetActive(true);
        m_panel.TVTwoBtn.transform.GetChild(4).gameObject.SetActive(false);
        m_panel.TVOneBtn.transform.GetChild(0).gameObject.SetActive(false);
        m_panel.TVOneBtn.transform.GetChild(3).gameObject.SetActive(false);
        m_panel.TVOneBtn.transform.GetChild(4).gameObject.SetActive(true);
        m_panel.TVThreeBtn.transform.GetChild(0).gameObject.SetActive(false);
        m_panel.TVThreeBtn.transform.GetChild(3).gameObject.SetActive(false);
        m_panel.TVThreeBtn.transform.GetChild(4).gameObject.SetActive(true);

        
        // The selected TV button is set first and the other two are reset afterwards. Because each
        // button is written only once, the order of these writes does not change the result.
        EvtDispatcher.Trigger(Events.OnChooseTV,2);
    }
    private void OnClickTVThree()
    {
        m_panel.TVThreeBtn.transform.GetChild(0).gameObject.SetActive(true);
        m_panel.TVThreeBtn.transform.GetChild(3).gameObject.SetActive(true);
        m_panel.TVThreeBtn.transform.GetChild(4).gameObject.SetActive(false);
        m_panel.TVOneBtn.transform.GetChild(0).gameObject.SetActive(false);
        m_panel.TVOneBtn.transform.GetChild(3).gameObject.SetActive(false);
        m_panel.TVOneBtn.transform.GetChild(4).gameObject.SetActive(true);
        m_panel.TVTwoBtn.transform.GetChild(0).gameObject.SetActive(false);
        m_panel.TVTwoBtn.transform.GetChild(3).gameObject.SetActive(false);
        m_panel.TVTwoBtn.transform.GetChild(4).gameObject.SetActive(true);

        EvtDispatcher.Trigger(Events.OnChooseTV,3);
    }

    /// <summary>
    /// Same radio-style pattern as the TV buttons, applied to the three table buttons. The panel
    /// stays open and the 1-based choice is sent.
    /// </summary>
    private void OnClickTableOne()
    {
        m_panel.TableOneBtn.transform.GetChild(0).gameObject.SetActive(true);
        m_panel.TableOneBtn.transform.GetChild(3).gameObject.SetActive(true);
        m_panel.TableOneBtn.transform.GetChild(4).gameObject.SetActive(false);
        m_panel.TableTwoBtn.transform.GetChild(0).gameObject.SetActive(false);
        m_panel.TableTwoBtn.transform.GetChild(3).gameObject.SetActive(false);
        m_panel.TableTwoBtn.transform.GetChild(4).gameObject.SetActive(true);
        m_panel.TableThreeBtn.transform.GetChild(0).gameObject.SetActive(false);
        m_panel.TableThreeBtn.transform.GetChild(3).gameObject.SetActive(false);
        m_panel.TableThreeBtn.transform.GetChild(4).gameObject.SetActive(true);

        // The value 1 here matches case 1 of OnTriggerTable, so a later trigger with the same
        // index marks this button as selected.
        EvtDispatcher.Trigger(Events.OnChooseTable,1);
    }
    private void OnClickTableTwo()
    {
        m_panel.TableTwoBtn.transform.GetChild(0).gameObject.SetActive(true);
        m_panel.TableTwoBtn.transform.GetChild(3).gameObject.SetActive(true);
        m_panel.TableTwoBtn.transform.GetChild(4).gameObject.SetActive(false);
        m_panel.TableOneBtn.transform.GetChild(0).gameObject.SetActive(false);
        m_panel.TableOneBtn.transform.GetChild(3).gameObject.SetActive(false);
        m_panel.TableOneBtn.transform.GetChild(4).gameObject.SetActive(true);
        m_panel.TableThreeBtn.transform.GetChild(0).gameObject.SetActive(false);
        m_panel.TableThreeBtn.transform.GetChild(3).gameObject.SetActive(false);
        m_panel.TableThreeBtn.transform.GetChild(4).gameObject.SetActive(true);
        
        EvtDispatcher.Trigger(Events.OnChooseTable,2);
    }
    private void OnClickTableThree()
    {
        m_panel.TableThreeBtn.transform.GetChild(0).gameObject.SetActive(true);
        m_panel.TableThreeBtn.transform.GetChild(3).gameObject.SetActive(true);
        m_panel.TableThreeBtn.transform.GetChild(4).gameObject.SetActive(false);
        m_panel.TableOneBtn.transform.GetChild(0).gameObject.SetActive(false);
        m_panel.TableOneBtn.transform.GetChild(3).gameObject.SetActive(false);
        m_panel.TableOneBtn.transform.GetChild(4).gameObject.SetActive(true);
        m_panel.TableTwoBtn.transform.GetChild(0).gameObject.SetActive(false);
        m_panel.TableTwoBtn.transform.GetChild(3).gameObject.SetActive(false);
        m_panel.TableTwoBtn.transform.GetChild(4).gameObject.SetActive(true);
        
        EvtDispatcher.Trigger(Events.OnChooseTable,3);
    }

    private void OnClickNext()
    {
        // Requests a scene change with a null argument. No buttons are hidden first, so hiding is
        // left to whatever happens on the scene change.
        SceneStatic.ChangeToScene(null);
    }

    private void OnClickTop()
    {
        
    }

    /// <summary>
    /// Everything is reset, and then BuyBtn is hidden directly, whether or not CloseAllBtn already
    /// covered it. The buy event is raised only after the panel is hidden.
    /// </summary>
    private void OnClickBuyBtn()
    {
        CloseAllBtn();
        if (m_panel.BuyBtn.gameObject.activeSelf)
        {
            m_panel.BuyBtn.gameObject.SetActive(false);
        }
        
        EvtDispatcher.Trigger(Events.OnClickBuy);
    }

    /// <summary>
    /// Mirrors OnClickBuyBtn for the sell button, hiding it before OnClickSell is raised.
    /// </summary>
    private void OnClickSellBtn()
    {
        CloseAllBtn();
        if (m_panel.SellBtn.gameObject.activeSelf)
        {
            m_panel.SellBtn.gameObject.SetActive(false);
        }
        
        EvtDispatcher.Trigger(Events.OnClickSell);
    }

    private void OnClickChooseItem(int index)
    {
        // Builds the scene name from the 1-based index set up in InitEvts. For example, index 3
        // gives "S" + 13, which is "S13".
        SceneStatic.ChangeToSceneName("S"+(10 + index), null);
    }
    


    /// <summary>
    /// args[0] must be a boxed int, and an empty array or another type throws. Code 0 hides
    /// everything, code 10 does nothing, and codes outside 0 to 11 match no case and change
    /// nothing. Codes 1 to 11 do not hide other buttons first, so several room buttons can be
    /// visible together.
    /// </summary>
    private void OnTriggerRoom(object[] args)
    {
        switch ((int)args[0])
        {
            case 0:
                CloseAllBtn();
                break;
            case 1:
                // The activeSelf check only avoids calling SetActive on a button that is already
                // visible; the resulting state is the same either way.
                if (!m_panel.floorBtn.gameObject.activeSelf)
                {
                    m_panel.floorBtn.gameObject.SetActive(true);
                }
                break;
            case 2:
                if (!m_panel.CockroachBtn.gameObject.activeSelf)
                {
                    m_panel.CockroachBtn.gameObject.SetActive(true);
                }
                break;
            case 3:
                if (!m_panel.PipeBtn.gameObject.activeSelf)
                {
                    m_panel.PipeBtn.gameObject.SetActive(true);
                }
                break;
            case 4:
                if (!m_panel.WallpaperBtn.gameObject.activeSelf)
                {
                    m_panel.WallpaperBtn.gameObject.SetActive(true);
                }
                break;
            case 5:
                if (!m_panel.FurnitureRecycleBtn.gameObject.activeSelf)
                {
                    m_panel.FurnitureRecycleBtn.gameObject.SetActive(true);
                }
                break;
            case 6:
                if (!m_panel.FurnitureBtn.gameObject.activeSelf)
                {
                    m_panel.FurnitureBtn.gameObject.SetActive(true);
                }
                break;
            case 7:
                if (!m_panel.CeramicTileBtn.gameObject.activeSelf)
                {
                    m_panel.CeramicTileBtn.gameObject.SetActive(true);
                }
                break;
            case 8:
                if (!m_panel.GarbageBtn.gameObject.activeSelf)
                {
                    m_panel.GarbageBtn.gameObject.SetActive(true);
                }
                break;
            case 9:
                if (!m_panel.FurnitureInstallBtn.gameObject.activeSelf)
                {
                    m_panel.FurnitureInstallBtn.gameObject.SetActive(true);
                }
                break;
            case 10:
                break;
            case 11:
                if (!m_panel.GrassBtn.gameObject.activeSelf)
                {
                    m_panel.GrassBtn.gameObject.SetActive(true);
                }
                break;
        }
    }

    /// <summary>
    /// The arguments are ignored. Both fridge options are shown together after a full reset, and no
    /// option is marked as selected.
    /// </summary>
    private void OnTriggerFridge(object[] args)
    {
        CloseAllBtn();
        if (!m_panel.FridgeTwoBtn.gameObject.activeSelf)
        {
            m_panel.FridgeTwoBtn.gameObject.SetActive(true);
        }

        if (!m_panel.FridgeThreeBtn.gameObject.activeSelf)
        {
            m_panel.FridgeThreeBtn.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// After the reset, all three TV buttons are shown and only the one matching tvIndex (1 to 3)
    /// gets its selected look. The other two are not touched here, so their appearance depends on
    /// what CloseAllBtn reset. Any other index leaves no button marked.
    /// </summary>
    private void OnTriggerTV(object[] args)
    {
        CloseAllBtn();

        // The cast happens before any button is shown, so a missing or non-int argument throws
        // after the reset but before anything becomes visible.
        int tvIndex = (int)args[0];
        
        if (!m_panel.TVOneBtn.gameObject.activeSelf)
        {
            m_panel.TVOneBtn.gameObject.SetActive(true);
        }

        if (!m_panel.TVTwoBtn.gameObject.activeSelf)
        {
            m_panel.TVTwoBtn.gameObject.SetActive(true);
        }

        if (!m_panel.TVThreeBtn.gameObject.activeSelf)
        {
            m_panel.TVThreeBtn.gameObject.SetActive(true);
        }


        switch (tvIndex)
        {
            case 1:
                m_panel.TVOneBtn.transform.GetChild(0).gameObject.SetActive(true);
                m_panel.TVOneBtn.transform.GetChild(3).gameObject.SetActive(true);
                m_panel.TVOneBtn.transform.GetChild(4).gameObject.SetActive(false);
                break;
            case 2:
                m_panel.TVTwoBtn.transform.GetChild(0).gameObject.SetActive(true);
                m_panel.TVTwoBtn.transform.GetChild(3).gameObject.SetActive(true);
                m_panel.TVTwoBtn.transform.GetChild(4).gameObject.SetActive(false);
                break;
            case 3:
                m_panel.TVThreeBtn.transform.GetChild(0).gameObject.SetActive(true);
                m_panel.TVThreeBtn.transform.GetChild(3).gameObject.SetActive(true);
                m_panel.TVThreeBtn.transform.GetChild(4).gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Same flow as OnTriggerTV, applied to the table buttons. tableIndex 1 to 3 marks the matching
    /// button as selected, and other values mark none.
    /// </summary>
    private void OnTriggerTable(object[] args)
    {
        CloseAllBtn();

        int tableIndex = (int)args[0];
        
        if (!m_panel.TableOneBtn.gameObject.activeSelf)
        {
            m_panel.TableOneBtn.gameObject.SetActive(true);
        }

        if (!m_panel.TableTwoBtn.gameObject.activeSelf)
        {
            m_panel.TableTwoBtn.gameObject.SetActive(true);
        }

        if (!m_panel.TableThreeBtn.gameObject.activeSelf)
        {
            m_panel.TableThreeBtn.gameObject.SetActive(true);
        }
        
        switch (tableIndex)
        {
            case 1:
                m_panel.TableOneBtn.transform.GetChild(0).gameObject.SetActive(true);
                m_panel.TableOneBtn.transform.GetChild(3).gameObject.SetActive(true);
                m_panel.TableOneBtn.transform.GetChild(4).gameObject.SetActive(false);
                break;
            case 2:
                m_panel.TableTwoBtn.transform.GetChild(0).gameObject.SetActive(true);
                m_panel.TableTwoBtn.transform.GetChild(3).gameObject.SetActive(true);
                m_panel.TableTwoBtn.transform.GetChild(4).gameObject.SetActive(false);
                break;
            case 3:
                m_panel.TableThreeBtn.transform.GetChild(0).gameObject.SetActive(true);
                m_panel.TableThreeBtn.transform.GetChild(3).gameObject.SetActive(true);
                m_panel.TableThreeBtn.transform.GetChild(4).gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Unlike room code 2 in OnTriggerRoom, this path hides all other buttons before showing the
    /// cockroach button, so it ends up shown on its own.
    /// </summary>
    private void OnTriggerCockroach(object[] args)
    {
        CloseAllBtn();
        
        if (!m_panel.CockroachBtn.gameObject.activeSelf)
        {
            m_panel.CockroachBtn.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Lets other code hide every button without touching the panel directly; the arguments are
    /// ignored.
    /// </summary>
    private void OnCloseChoose(object[] args)
    {
        CloseAllBtn();
    }

    /// <summary>
    /// Leaves Next as the only button this handler shows; clicking it goes to OnClickNext.
    /// </summary>
    private void OnNeedChangeScene(object [] args)
    {
        CloseAllBtn();
        if (!m_panel.NextBtn.gameObject.activeSelf)
        {
            m_panel.NextBtn.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Removes exactly the seven dispatcher subscriptions made in InitEvts. The UI button listeners
    /// are not removed here.
    /// </summary>
    void RemoveEvts()
    {
        EvtDispatcher.RemoveListener(Events.OnTriggerRoom, OnTriggerRoom);
        EvtDispatcher.RemoveListener(Events.OnTriggerFridge, OnTriggerFridge);
        EvtDispatcher.RemoveListener(Events.OnTriggerTV, OnTriggerTV);
        EvtDispatcher.RemoveListener(Events.OnTriggerTable, OnTriggerTable);
        EvtDispatcher.RemoveListener(Events.OnTriggerCockroach, OnTriggerCockroach);
        EvtDispatcher.RemoveListener(Events.OnCloseChoose, OnCloseChoose);
        EvtDispatcher.RemoveListener(Events.OnNeedChangeScene, OnNeedChangeScene);
    }

    /// <summary>
    /// Unsubscribes before base.Close runs, so no dispatcher event reaches a handler that reads
    /// m_panel once the panel is closing.
    /// </summary>
    public override void Close()
    {
        RemoveEvts();
        base.Close();
    }
}
