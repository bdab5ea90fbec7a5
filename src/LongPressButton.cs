/*
 * A button that, while held, re-invokes its onClick at a fixed interval from Update. Update
 * accumulates frame time in PressTime while IsPressed() is true, fires and restarts the count each
 * time it passes TrigerEvtTime, and clears it on release.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// A long press eventhandler.
public class LongPressButton : Button
{
    //total time required to be pressed for long press to trigger
    private float timeLongPress = 1f;
    public GameObject Obj;
    
    private float TrigerEvtTime = .15f;
    private float PressTime = 0;
    
    protected override void Awake()
    {
        base.Awake();
        // This overrides any inspector value, so the active check uses this button's own object.
        Obj = gameObject;
    }
    private void Update()
    {          
        if (IsPressed())
        {          
            // The check comes before the add, so with 0.02s frames the first call comes on the 9th
            // held frame (0.16 > 0.15).
            if (PressTime > TrigerEvtTime)
            {
                PressTime = 0;
                //only trigger event when ui object was active                
                if (Obj.activeInHierarchy)
                {                    
                    //trigger method callback
                    onClick.Invoke();
                }
            }
            PressTime += Time.deltaTime;
        }
        else
        {
            PressTime = 0;
        }
    }

    bool isPointerDown = false;
    float timePointerDown = 0;
    public UnityEvent MethodCallBack;
}
