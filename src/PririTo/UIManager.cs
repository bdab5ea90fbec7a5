/*
 * Opens, stacks and closes UI panels under one scene root. Add<T> instantiates a panel prefab
 * named after the panel's full type name, gives it its own override-sorting Canvas at an
 * ever-rising sort order, tracks it in m_currentUI and plays any configured in-effects. Close<T>
 * plays out-effects, blocks the panel's buttons and removes it after ANIM_SEC. A single shared
 * dimming mask sits one sort order below the newest panel that asked for it, and maskUIs records
 * those panels in opening order. Init must find or build the root before panels are parented.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;

namespace PririTo
{
    /// <summary>
    /// UI Manager
    /// </summary>
    public class UIManager : IUIManager
    {
        /// <summary>
        /// Length in seconds of panel in and out effects, and also the delay before a panel with
        /// out-effects is really closed, so the two end together.
        /// </summary>
        public const float ANIM_SEC = 0.3f;
        /// <summary>
        /// Tracked panels in opening order, at most one per exact type when added through
        /// Add&lt;T&gt;; system panels stay here while they are only hidden.
        /// </summary>
        public List<UIObject> m_currentUI = new List<UIObject>();
        /// <summary>
        /// Panels that called AddMask, oldest first; the last entry is the one the shared mask sits
        /// under.
        /// </summary>
        public List<UIObject> maskUIs = new List<UIObject>();
        /// <summary>
        /// The one shared backdrop object, built lazily by CreateMask and destroyed by CloseMask
        /// when no panel needs it any more.
        /// </summary>
        public GameObject mask;
        public GameObject root;
        public GameObject uiRoot;
        public Camera uiCam;
        public eUIType uiType;
        public eUIMatchType matchType;

        private IAssetManager assetMgr;
        private ICacheManager cacheMgr;
        /// <summary>
        /// Highest sort order handed out so far; it only ever grows, by two for each new panel that
        /// has no preset order.
        /// </summary>
        private int currentUILayer = 0;
        private bool isInit = false;

        public UIManager(IAssetManager _assetMgr, ICacheManager _cacheMgr, eUIType _uiType, eUIMatchType _matchType)
        {
            assetMgr = _assetMgr;
            cacheMgr = _cacheMgr;
            uiType = _uiType;
            matchType = _matchType;
        }

        /// <summary>
        /// Runs once. A scene object named UIRoot is reused if present; otherwise a root is built
        /// only for the UGUI type, so other types leave uiRoot null.
        /// </summary>
        public void Init()
        {
            if (isInit)
                return;
            isInit = true;
            uiRoot = GameObject.Find("UIRoot");
            if (uiRoot == null)
            {
                if (uiType == eUIType.UGUI)
                    CreateUGUIRoot();
            }
        }

        /// <summary>
        /// Reports ready only when the asset manager reports ready and a root was found or built.
        /// </summary>
        public bool IsInited() {
            return assetMgr.IsInited() && uiRoot != null;
        }
        public bool CanSkip() {
            return false;
        }
        public void Dispose() {
        }

        public Camera GetUICam()
        {
            return uiCam;
        }

        public GameObject GetUIRoot()
        {
            return uiRoot;
        }

        /// <summary>
        /// Spawns the UI prefab from Resources, then looks up UIRoot by name again, expecting the
        /// prefab to contain it. The traversal overwrites uiCam at every Camera it meets, so the
        /// last one visited becomes the UI camera.
        /// </summary>
        void CreateUGUIRoot()
        {
            root = GameObject.Instantiate(Resources.Load("UI")) as GameObject;
            root.AddComponent<DontDestroyCom>();
            uiRoot = GameObject.Find("UIRoot");
            root.IterateGameObject((g) =>
            {
                if( g.GetComponent<Camera>() != null){
                    uiCam = g.GetComponent<Camera>();
                }
                
            });
        }

        Canvas CreateCanvas(GameObject r)
        {
            Canvas canvas = r.AddComponent<Canvas>();
            // 设置模式
            canvas.renderMode = RenderMode.ScreenSpaceCamera;
            // 设置Camera
            canvas.worldCamera = CreateUGUICamera(r);
            // 距离屏幕的距离
            canvas.planeDistance = 100f;
            canvas.sortingOrder = 0;

            r.layer = LayerMask.NameToLayer("UI");

            canvas.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(1125, 2001);
            return canvas;
        }

        Camera CreateUGUICamera(GameObject r)
        {
            GameObject uiCamobj = new GameObject("UICamera");
            uiCamobj.transform.SetParent(r.transform, false);
            uiCamobj.Reset();
            uiCamobj.tag = "MainCamera";
            uiCamobj.transform.localPosition = new Vector3(0, 0, -1000);
            uiCam = uiCamobj.AddComponent<Camera>();
            uiCam.cullingMask = LayerMask.GetMask("UI", "Game");
            uiCam.clearFlags = CameraClearFlags.Depth;
            uiCam.backgroundColor = Color.black;
            uiCam.orthographic = true;
            uiCam.orthographicSize = 5f;
            uiCam.depth = 100f;
            return uiCam;
        }
        void CreateCanvasScaler(GameObject root)
        {
            CanvasScaler canvasScaler = root.AddComponent<CanvasScaler>();
            canvasScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
            canvasScaler.referenceResolution = new Vector2(720, 1280);
            canvasScaler.matchWidthOrHeight = 0;
            canvasScaler.scaleFactor = 1;
            canvasScaler.referencePixelsPerUnit = 100;
        }

        void CreateRoot(GameObject r)
        {
            uiRoot = new GameObject("UIRoot");
            uiRoot.layer = LayerMask.NameToLayer("UI");
            uiRoot.AddComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
            uiRoot.transform.SetParent(r.transform);
            uiRoot.Reset();
        }

        void CreateGraphicRay(GameObject r)
        {
            GraphicRaycaster raycaster = r.AddComponent<GraphicRaycaster>();
            raycaster.ignoreReversedGraphics = true;
            raycaster.blockingObjects = GraphicRaycaster.BlockingObjects.None;
        }
        void CreateEventSystem(GameObject r)
        {
            GameObject esObj = new GameObject("EventSystem");
            esObj.AddComponent<UnityEngine.EventSystems.EventSystem>();
            esObj.AddComponent<UnityEngine.EventSystems.StandaloneInputModule>();
            esObj.transform.SetParent(r.transform);
        }
        /// <summary>
        /// 添加到UI，并且显示
        /// </summary>
        /// <typeparam name="T">想要创建的UI</typeparam>
        public virtual T Add<T>(bool playSound = true) where T : UIObject, new()
        {
            // An existing panel of exactly type T is shown and returned instead of creating a
            // second one; derived types don't match.
            for (int i = 0; i < m_currentUI.Count; i++)
            {
                if (m_currentUI[i].GetType() == typeof(T))
                {
                    m_currentUI[i].Show();
                    return m_currentUI[i] as T;
                }
            }
            // The panel object is created before its GameObject so that its full type name can
            // pick the prefab and its preset sort layer can be read.
            T ui = Activator.CreateInstance<T>();
            GameObject ins = Add(ui.GetType().ToString());

            int layer = ui.GetCurrentSortLayer();
            // A sort layer of -1 means none is preset. The counter then rises by two, so panels
            // get 2, 4, 6 and so on, leaving the odd order just below each panel free for the mask
            // that AddMask places at the panel's order minus one.
            if (ui.GetCurrentSortLayer() == -1)
            {
                layer = currentUILayer += 2;
                ui.SetCurrentSortLayer(layer);
            }
            AddCanvas(ins, layer);

            // m_go is assigned before Init, so Init already sees the instantiated GameObject.
            ui.m_go = ins;
            ui.Init();
            m_currentUI.Add(ui);

            UIConfigData config = UIConfig.GetUIConfig<T>();
            // In-effects start only when the panel type has a config with at least one effect;
            // otherwise the panel appears at once.
            if (config != null && config.m_inEffects.Count > 0)
            {
                UIPanelTweenCtrl.PushTweenInHandler(ins, config.m_inEffects, ANIM_SEC, ui.neediOSScreenFix);
            }

            return ui;
        }


        /// <summary>
        /// Gives a panel its own Canvas with overrideSorting, so its sortingOrder decides draw
        /// order regardless of the root canvas, and a raycaster limited to the UI layer. Here layer
        /// is a sort order, not a Unity layer.
        /// </summary>
        void AddCanvas(GameObject go, int layer)
        {
            Canvas canvas = go.AddComponent<Canvas>();
            canvas.overrideSorting = true;
            canvas.renderMode = RenderMode.ScreenSpaceCamera;
            canvas.worldCamera = uiCam;
            canvas.sortingOrder = layer;
            LayerMask mask = new LayerMask();
            mask.value = LayerMask.GetMask("UI");
            go.GetMissingComponent<UIGraphicRaycaster>().SetLayerMask(mask);
            go.GetMissingComponent<UIGraphicRaycaster>().ignoreReversedGraphics = false;
        }

        /// <summary>
        /// Only one mask exists: later calls just move its canvas to the given sort order and
        /// return it. A new mask gets a BG image that fades from clear to 52% black over half a
        /// second and catches raycasts, so clicks don't reach the panels beneath it.
        /// </summary>
        public GameObject CreateMask(int layer)
        {
            if (mask != null)
            {
                mask.GetMissingComponent<Canvas>().sortingOrder = layer;
                return mask;
            }
            mask = new GameObject("Mask");

            GameObject bg = new GameObject("BG");
            bg.transform.SetParent(mask.transform);
            bg.transform.localPosition = Vector3.zero;
            bg.transform.localScale = Vector3.one;

            Image img = bg.AddComponent<Image>();
            img.color = new Color(0, 0, 0, 0);
            img.DOColor(new Color(0, 0, 0, 0.52f), 0.5f);

            img.rectTransform.sizeDelta = new Vector2(Screen.width, Screen.height);
            img.raycastTarget = true;

            AddToRoot(mask, GetLayer());

            AddCanvas(mask, layer);

            // Stretching must follow AddCanvas, because adding a Canvas turns the new mask's plain
            // Transform into the RectTransform read here; BG already has one from its Image.
            SetRectFullScreen(mask.GetComponent<RectTransform>());
            SetRectFullScreen(bg.GetComponent<RectTransform>());

            return mask;
        }

        /// <summary>
        /// Trace: each SetInsetAndSizeFromParentEdge call with inset 0 and size 0 zeroes that
        /// axis's size and position. Anchors from 0 to 1 then stretch the rect, so with zero
        /// offsets it exactly covers its parent.
        /// </summary>
        private void SetRectFullScreen(RectTransform rectTrans)
        {
            rectTrans.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, 0);
            rectTrans.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, 0);
            rectTrans.anchorMin = Vector2.zero;
            rectTrans.anchorMax = Vector2.one;
        }

        /// <summary>
        /// 通过名字获取
        /// </summary>
        public T Get<T>() where T : UIObject
        {
            // Matches the exact type only and returns the first hit in opening order; returns null
            // when no such panel is tracked, which Close<T> treats as nothing to do.
            for (int i = 0; i < m_currentUI.Count; i++)
            {
                if (m_currentUI[i].GetType() == typeof(T))
                {
                    return m_currentUI[i] as T;
                }
            }

            return null;
        }

        /// <summary>
        /// With configured out-effects, the panel animates out and its buttons are disabled so it
        /// can't be clicked mid-animation; the mask is then moved or faded, and the real close
        /// happens ANIM_SEC later. Without effects the panel closes at once. force lets system
        /// panels be removed instead of hidden.
        /// </summary>
        public virtual void Close<T>(bool playSound = true, bool force = false) where T : UIObject
        {
            var ui = Get<T>();
            if (ui != null)
            {
                GameObject go = ui.m_go;

                UIConfigData config = UIConfig.GetUIConfig<T>();
                if (config != null && config.m_outEffects.Count > 0)
                {
                    UIPanelTweenCtrl.PopTweenOutHandler(go, config.m_outEffects, ANIM_SEC, ui.neediOSScreenFix);
                    go.IterateGameObject((g) =>
                    {
                        if (g.GetComponent<Button>() != null)
                        {
                            g.GetComponent<Button>().interactable = false;
                        }
                        if (g.GetComponent<UIMultiClickButton>() != null)
                        {
                            g.GetComponent<UIMultiClickButton>().SetActive(false);
                        }
                    }
                    );
                    // background animating should be played independently, no matter how many ui obj closed simultaneously
                    if (mask != null)
                    {
                        // With more than one masked panel, the mask drops under the second-to-last
                        // entry when the closing panel is the last; the entry itself is not
                        // removed here.
                        if (maskUIs.Count > 1)
                        {
                            UIObject uiObj = maskUIs[maskUIs.Count - 2];
                            if(mask.GetComponent<Canvas>() != null && maskUIs[maskUIs.Count - 1] == ui)
                                MoveMaskToUI(uiObj);
                        }
                        else
                        {
                            // With a single masked panel, the mask only fades to clear when that
                            // panel is the one closing; the mask object itself remains.
                            if (maskUIs[0].GetType() == typeof(T))
                            {
                                Image bg = mask.GetComponentInChildren<Image>();
                                if (bg != null)
                                {
                                    bg.DOColor(new Color(0, 0, 0, 0), ANIM_SEC);
                                }
                            }
                                
                        }
                    }
                    // The captured ui is closed once the out-effect time has passed, so until then
                    // it stays in m_currentUI and Get<T> still returns it.
                    if (SupportBehavior.inst != null)
                        SupportBehavior.inst.AddCbAfter(ANIM_SEC, () =>
                        {
                            Close(ui, force);
                        }, false);
                }
                else
                {
                    Close(ui, force);
                }
            }
        }

        /// <summary>
        /// System panels are only hidden unless forced, and they stay in m_currentUI; all other
        /// panels leave the list and get their own Close. The mask is left alone here, since
        /// CloseMask handles it separately.
        /// </summary>
        private void Close(UIObject ui, bool force = false)
        {
            if (ui.isSystemUI && !force)
            {
                ui.Hide();
                return;
            }

            m_currentUI.Remove(ui);
            ui.Close();
        }

        public GameObject Add(string name)
        {
            return Add(name, GetLayer());
        }

        /// <summary>
        /// Instantiates the UI-type asset with this name, renames the clone to the plain name so it
        /// drops Unity's clone suffix, then parents it under the root.
        /// </summary>
        public GameObject Add(string name, int layer)
        {
            GameObject uiIns = null;
            uiIns = GameObject.Instantiate(assetMgr.LoadFromResource<GameObject>(eAssetType.UI, name));
            if (uiIns != null)
            {
                uiIns.name = name;
                AddToRoot(uiIns, layer);
            }
            else
            {
                Debug.LogError("UIName = " + name + "Not Exist!!!");
            }
            return uiIns;
        }

        /// <summary>
        /// Offsets are saved before SetParent and restored after it, because reparenting keeps the
        /// world pose by adjusting local values, which would shift a stretched panel's margins. The
        /// object is then centred at unit scale. Every descendant still on the Default layer moves
        /// to the given layer, and others keep theirs.
        /// </summary>
        private void AddToRoot(GameObject ui, int layer)
        {
            RectTransform uiInsTF = ui.transform.GetComponent<RectTransform>();
            Vector2 offsetMax = Vector2.zero;
            Vector2 offsetMin = Vector2.zero;
            if (uiInsTF != null)
            {
                offsetMax = uiInsTF.offsetMax;
                offsetMin = uiInsTF.offsetMin;
            }
            if (uiRoot != null)
            {
                ui.transform.SetParent(uiRoot.transform);
            }
            else
            {
                // Without a root it logs and runs Init to build one before parenting.
                Debug.LogError("InitUIManagerStartFalse!");
                Init();
                ui.transform.SetParent(uiRoot.transform);
            }
            if (uiInsTF != null)
            {
                uiInsTF.offsetMax = offsetMax;
                uiInsTF.offsetMin = offsetMin;
            }
            ui.transform.localPosition = Vector3.zero;
            ui.transform.localScale = Vector3.one;

            ui.IterateGameObject((go) =>
            {
                if (go.layer == LayerMask.NameToLayer("Default"))
                {
                    go.layer = layer;
                }
            });
        }

        /// <summary>
        /// 获取层级
        /// </summary>
        private int GetLayer()
        {
            return LayerMask.NameToLayer("UI");
        }

        /// <summary>
        /// 添加监听panel层级
        /// </summary>
        public void AddMask(UIObject uiObj)
        {
            // The mask sorts one below the panel. Moving the mask last first means the panel's
            // sibling index is read after the mask has left its old slot, so setting the mask to
            // that index puts it directly before the panel. Example: [A, Mask, P] becomes [A, P,
            // Mask], P is at 1, and the mask goes back to 1.
            GameObject maskUI = CreateMask(uiObj.GetCurrentSortLayer() - 1);
            maskUI.transform.SetAsLastSibling();
            int index = uiObj.m_go.transform.GetSiblingIndex();
            maskUI.transform.SetSiblingIndex(index);
            // Appended, so the newest masked panel is last; CloseMask and Close<T> rely on that
            // order.
            maskUIs.Add(uiObj);
        }

        /// <summary>
        /// Uses the same placement as AddMask: the mask goes just before the panel in the hierarchy
        /// and one sort order below the panel's canvas, so a panel at order 6 gives a mask at 5.
        /// The backdrop then fades to 70% black.
        /// </summary>
        private void MoveMaskToUI(UIObject _ui)
        {
            int index = _ui.m_go.transform.GetSiblingIndex();
            mask.transform.SetSiblingIndex(index);
            if (_ui.m_go.GetComponent<Canvas>() != null)
            {
                int layer = _ui.m_go.GetComponent<Canvas>().sortingOrder;
                mask.GetComponent<Canvas>().sortingOrder = layer - 1;
            }
            if (mask.GetComponentInChildren<Image>() != null)
            {
                mask.GetComponentInChildren<Image>().DOColor(new Color(0, 0, 0, 0.7f), 0.5f);
            }
        }

        /// <summary>
        /// Ignores panels that never registered. After removal, the mask follows the newest
        /// remaining masked panel; with none left, it is destroyed and the field cleared so that
        /// the next CreateMask builds a fresh one.
        /// </summary>
        public void CloseMask(UIObject uiObj)
        {
            if (maskUIs.Count > 0 && maskUIs.Contains(uiObj))
            {
                maskUIs.Remove(uiObj);

                // 关闭的时候再检查一遍, 找出带有遮罩层的ui
                if (maskUIs.Count > 0)
                {
                    UIObject _ui = maskUIs[maskUIs.Count - 1];
                    MoveMaskToUI(_ui);
                }
                else
                {
                    // 删除mask
                    GameObject.Destroy(mask);
                    mask = null;
                }
            }
        }


        /// <summary>
        /// 关闭所有UI
        /// </summary>
        public void ClearAll()
        {
            // Walks backwards because Close removes entries from the list. System panels are only
            // hidden, since force stays false, so they remain afterwards.
            for (int i = m_currentUI.Count - 1; i > -1; i--)
            {
                Close(m_currentUI[i]);
            }
        }

    }
}
