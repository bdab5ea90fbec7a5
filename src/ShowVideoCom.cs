/*
 * Raises EvtDispatcher events for one video bubble. Start takes a bubble ID from S1, and Show
 * waits wait seconds before Init announces the bubble with its target, offset, scale and reward
 * values. The finish and player enter/exit methods then raise events tagged with the same ID.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowVideoCom : MonoBehaviour
{
    public int id;
    public Transform target_trans;
    
    public Vector3 offset;
    
    public int egg;
    public int package;
    public int feed;
    public float scale;
    public float wait;
    private void Start()
    {
        id = S1.GetNewBubbleID();
    }
    
    public void Show()
    {
        // Invoke finds Init by its name string, so renaming Init stops this call from working
        // without any compile error.
        Invoke("Init", (float)wait);
    }
    
    public void Init()
    {
        // The offset is reset on every Init, so a value set in the Inspector is overwritten. Level
        // 6 uses its own offset, and feed is forced to 0 before sending.
        offset = new Vector3(-13.78f, -0.4f, 0);

        if (DataStatic.player.GetLevel() == 6)
        {
            offset = new Vector3(4.5f, 7f, 0);
        }
            
        feed = 0;
        EvtDispatcher.Trigger(Events.OnShowVideoBoxShow, id, target_trans, offset, egg, package, feed, scale);
    }
    
    public void OnFinish()
    {
        EvtDispatcher.Trigger(Events.OnDestroyBubble, id);
    }
    
    
    public void OnPlayerEnter()
    {
        EvtDispatcher.Trigger(Events.OnPlayerEnter, id);
    }
    
    public void OnPlayerExit()
    {
        EvtDispatcher.Trigger(Events.OnPlayerExit, id);
    }
}
