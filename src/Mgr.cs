/*
 * Builds the game's managers in dependency order, then initializes them one at a time through a
 * per-frame callback on SupportBehavior. Each manager has up to MAX_TIMEOUT seconds to report
 * IsInited, unless it CanSkip. When the list is exhausted, the callback unhooks itself and runs
 * the queued completion callbacks. The managers are also kept in static fields, so other code
 * reaches them as Mgr.xxx.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Mgr {
    private static Mgr m_inst;
    public static Mgr inst {
        get {
            Mgr inst = Mgr.m_inst ?? new Mgr();
            Mgr.m_inst = inst;
            return inst;
        }
    }

    public const float		MAX_TIMEOUT = 5.0f;
    private float			loadingSec;

    public static IWebManager                       webMgr;
    public static ILoadManager                      loadMgr;
    public static IAssetManager                     assetMgr;
    public static IEffectManager					effectMgr;
    public static ICacheManager						cacheMgr;
    public static PririTo.IUIManager			    uiMgr;
    public static ISceneManager						sceneMgr;
    public static IProtoManager					    protoMgr;
    public static ILocalizationManager				localizationMgr;
    public static INotificationManager				notificationMgr;
    public static GameSaveManager					saveMgr;
    public static GameAudioManager					audioMgr;
    public static GameADManager					    adMgr;
    public static AnalyticsManager					analyMgr;    

    /// <summary>
    /// Initialization and disposal both follow this insertion order.
    /// </summary>
    public LinkedList<IMgr> mgrList = new LinkedList<IMgr>();
    private LinkedListNode<IMgr> currentNode;
    private LinkedListNode<IMgr> lastInitedNode;

    public List<Action> onInitedCb = new List<Action>();
    public bool isInitGame = false;
    public void Add(IMgr m) {
        mgrList.AddLast(m);
    }

    /// <summary>
    /// isInitGame is set as soon as the managers are constructed, so any later call runs its
    /// callback immediately, even while the per-frame initialization is still in progress.
    /// </summary>
    public void Init(Action _onInitedCb) {
        if(this.isInitGame) {
            if(_onInitedCb != null) {
                _onInitedCb();
            }
            return;
        }
        if(_onInitedCb != null) {
            this.onInitedCb.Add(_onInitedCb);
        }

        Mgr.webMgr = new PririTo.WebManager();
        this.Add(Mgr.webMgr);

        Mgr.loadMgr = new PririTo.LoadManager();
        this.Add(Mgr.loadMgr);
        Mgr.assetMgr = new PririTo.AssetManager(Mgr.loadMgr);
        this.Add(Mgr.assetMgr);
        Mgr.protoMgr = new PririTo.StaticProtoDataManager();
        this.Add(Mgr.protoMgr);
        // Constructor arguments fix the order: saveMgr is added before audioMgr, which receives
        // it, and loadMgr and assetMgr come before everything built on them.
        this.Add(Mgr.saveMgr = new GameSaveManager(Mgr.loadMgr, new SaveFactory()));        
        Mgr.effectMgr = new PririTo.EffectManager(Mgr.assetMgr);
        this.Add(Mgr.effectMgr);
        Mgr.cacheMgr = new PririTo.CacheManager(Mgr.assetMgr);
        this.Add(Mgr.cacheMgr);        

        Mgr.uiMgr = new PririTo.UIManager(Mgr.assetMgr, Mgr.cacheMgr, eUIType.UGUI, eUIMatchType.Dock);
        this.Add(Mgr.uiMgr);        

        Mgr.sceneMgr = new PririTo.SceneManager(Mgr.cacheMgr);
        this.Add(Mgr.sceneMgr);
        Mgr.localizationMgr = new PririTo.LocalizationManager(Mgr.assetMgr, eUIType.UGUI);
        this.Add(Mgr.localizationMgr);
        Mgr.notificationMgr = new PririTo.NotificationManager();
        this.Add(Mgr.notificationMgr);
        this.Add(Mgr.analyMgr = new AnalyticsManager());
        this.Add(Mgr.adMgr = new GameADManager());
        this.Add(Mgr.audioMgr = new GameAudioManager(Mgr.assetMgr, Mgr.saveMgr));

        // Without SupportBehavior.inst, InitUpdate is never hooked, so no manager's Init runs and
        // the completion callbacks never fire.
        if(SupportBehavior.inst != null) {
            SupportBehavior.inst.m_onUpdate.Add(this.InitUpdate);
        }

        currentNode = mgrList.First;
        isInitGame = true;
    }

    void InitUpdate() {
        if(currentNode != null) {
            // Init runs once per manager; later frames only poll it. A manager that finishes
            // inside Init is passed on the same frame, so each manager takes at least one frame.
            if(lastInitedNode != currentNode) {//Prevent init again when return back
                lastInitedNode = currentNode;
                currentNode.Value.Init();
            }            
            if(!currentNode.Value.IsInited() && !currentNode.Value.CanSkip()) {
                // loadingSec resets whenever a manager finishes, so the limit applies per manager;
                // at 60 frames per second that is about 300 frames. Exceeding it unhooks the step
                // and throws.
                loadingSec += Time.deltaTime;
                if(loadingSec >= MAX_TIMEOUT) {
                    string errorStr = currentNode.Value.GetType().ToString() + " Init cost too much time!(5s)";
                    Debug.LogError(errorStr);
                    if(SupportBehavior.inst != null) {
                        SupportBehavior.inst.m_onUpdate.Remove(this.InitUpdate);
                    }
                    throw new Exception(errorStr);
                }
            } else {
                loadingSec = 0;
                currentNode = currentNode.Next;
            }
        } else {
            if(SupportBehavior.inst != null) {
                SupportBehavior.inst.m_onUpdate.Remove(this.InitUpdate);
            }
            if(onInitedCb != null) {
                for(int i = 0; i < onInitedCb.Count; i++) {
                    onInitedCb[i]();
                }
            }
        }
    }

    /// <summary>
    /// Disposes every manager in list order, including ones that never finished Init.
    /// </summary>
    public void Dispose() {
        if(SupportBehavior.inst != null) {
            SupportBehavior.inst.m_onUpdate.Remove(this.InitUpdate);
        }
        for(var node = mgrList.First; node != null; node = node.Next) {
            node.Value.Dispose();
        }
    }
}
