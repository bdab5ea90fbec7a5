/*
 * Animates a slot-machine style vertical roll of two text tiles that cycle labels until a selected
 * one lands. SetRandOptions loads the weighted options, starts the roll and spawns the tiles.
 * Update moves the tiles by currentSpeed and wraps any tile that rises past one tile height to the
 * bottom with a new label. RefreshSpeed is driven by these wraps: it accelerates to 800, waits for
 * Select to supply the result, then decelerates. The selected label is placed on a tile, and
 * onSelectCb is called when speed reaches zero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum eRollNumState
{
    Wait,
    Start,
    WaitToStop,
    ReadyToStop,
    StartToStop,
    WaitToChangeName,
    StartChangeName,
    Stop
}

public class RollNumCom : MonoBehaviour
{
    public const float MAX_ROLL_SPEED = 800;
    public const float NUM_HEIGHT = 50;
    public const int STOP_ID = 3;
    public GameObject prefab;

    public float num_height;
    public eRollNumState currentState;

    public float countedDecelerate;

    public System.Action<string> onSelectCb;

    public List<GameObject> textObjs = new List<GameObject>();
    public List<Percentage> percents = new List<Percentage>();
    int lastChangeSpeedId = -1;

    public float currentSpeed;
    public float currentLength;
    public string selectedTxt = "";
    public int selectedId = 0;
    public int currentId = 0;
    float t;
    bool canFinish = false;
    void Awake()
    {
        currentState = eRollNumState.Wait;
        // Ceil of 800/3 gives 267, so speed climbs 267, 534, then clamps at 800 over three steps,
        // and falls 533, 266, 0 over three steps.
        countedDecelerate = Mathf.CeilToInt(MAX_ROLL_SPEED / 3);
        // Tile spacing comes from the prefab's rect height, so all positions scale with the
        // prefab.
        this.num_height = this.prefab.GetComponent<RectTransform>().rect.size.y;
    }

    public void InitObjs()
    {
        for (int j = 0; j < 2; j++)
        {
            GameObject textObj = GameObject.Instantiate(this.prefab);
            textObj.SetActive(true);
            this.textObjs.Add(textObj);
            // Tiles start one height apart, at -h and 0, and keep that spacing because each wrap
            // moves a tile down by exactly 2h.
            this.ResetObj(textObj, this.GetRandTxt(), -this.num_height + (float)j * this.num_height);
        }
    }

    /// <summary>
    /// Each call also spawns two more tiles through InitObjs and restarts acceleration.
    /// </summary>
    public void SetRandOptions(Dictionary<string, float> dic)
    {
        percents.Clear();
        foreach (var v in dic)
        {
            Percentage p = new Percentage();
            p.txt = v.Key;
            p.percent = v.Value;
            percents.Add(p);
        }
        currentState = eRollNumState.Start;
        InitObjs();
    }

    /// <summary>
    /// Only stores the result and allows finishing. The slowdown begins on wraps after top speed is
    /// reached, so calling this early is fine.
    /// </summary>
    public void Select(System.Action<string> cb, string txt = "")
    {
        canFinish = true;
        if (string.IsNullOrEmpty(txt))
            selectedTxt = GetRandStr();
        else
            selectedTxt = txt;
        onSelectCb = cb;
    }


    private string GetRandStr()
    {
        // Duplicate labels have their weights summed before the weighted pick, as in
        // JumpNumCom.Select.
        Dictionary<object, float> dic = new Dictionary<object, float>();
        for (int j = 0; j < this.percents.Count; j++)
        {
            if (dic.ContainsKey(this.percents[j].txt))
            {
                dic[this.percents[j].txt] = dic[this.percents[j].txt] + this.percents[j].percent;
            }
            else
            {
                dic.Add(this.percents[j].txt, this.percents[j].percent);
            }
        }
        string result = (string)RandomUtils.GetRand(dic);
        return result;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        this.MoveTxt();
    }

    private string GetRandTxt()
    {
        int index = UnityEngine.Random.Range(0, percents.Count);
        return percents[index].txt;
    }

    private void MoveTxt()
    {
        this.currentLength += this.currentSpeed * Time.unscaledDeltaTime;
        for (int i = this.textObjs.Count - 1; i > -1; i--)
        {
            // Falls back to scaled deltaTime on frames where the unscaled delta is zero.
            float frameDelta = (Time.unscaledDeltaTime == 0f) ? Time.deltaTime : Time.unscaledDeltaTime;
            this.textObjs[i].transform.localPosition += new Vector3(0f, this.currentSpeed, 0f) * frameDelta;
            Vector3 localPosition = this.textObjs[i].transform.localPosition;
            // A large frame step can carry a tile well past the top, so whole 2h cycles are
            // removed until it sits at or below 1.5h.
            while (localPosition.y > 1.5f * this.num_height)
            {
                localPosition.y -= this.num_height * 2f;
            }
            this.textObjs[i].transform.localPosition = localPosition;
            // Rising above one height counts as one wrap: currentId advances and the tile is moved
            // 2h down with a new label.
            if (this.textObjs[i].transform.localPosition.y > this.num_height)
            {
                this.currentId++;
                float y = this.textObjs[i].transform.localPosition.y;
                if (this.currentState == eRollNumState.ReadyToStop)
                {
                    // Setting selectedId three wraps ahead fixes the stop point. The selected
                    // label goes on the tile that wraps at selectedId-2. The next wrap drops speed
                    // to zero while that tile sits near y 0.
                    this.selectedId = this.currentId + 3;
                    this.currentState = eRollNumState.StartToStop;
                }
                if (this.currentId == this.selectedId - 2 && this.currentState == eRollNumState.StartToStop)
                {
                    this.ResetObj(this.textObjs[i], this.selectedTxt, y - this.num_height * 2f);
                }
                else if (this.currentState == eRollNumState.Stop)
                {
                    this.ResetObj(this.textObjs[i], this.selectedTxt, -this.num_height * (float)i * 2f);
                }
                else
                {
                    this.ResetObj(this.textObjs[i], this.GetRandTxt(), y - this.num_height * 2f);
                }
            }
        }
        this.RefreshSpeed();
    }

    /// <summary>
    /// The state step runs at most once per wrap, by comparing currentId with the id at the last
    /// speed change. The initial -1 lets the first Start step fire at once, so the roll moves from
    /// speed 0. WaitToStop leaves lastChangeSpeedId unchanged, so after a wrap it rechecks
    /// canFinish every frame.
    /// </summary>
    private void RefreshSpeed()
    {
        if (this.currentId != this.lastChangeSpeedId)
        {
            switch (this.currentState)
            {
                case eRollNumState.Start:
                    this.lastChangeSpeedId = this.currentId;
                    this.currentSpeed = Mathf.Clamp(this.currentSpeed + this.countedDecelerate, 0f, 800f);
                    if (this.currentSpeed == 800f)
                    {
                        this.currentState = eRollNumState.WaitToStop;
                    }
                    break;
                case eRollNumState.WaitToStop:
                    if (this.canFinish)
                    {
                        this.currentState = eRollNumState.ReadyToStop;
                    }
                    break;
                case eRollNumState.StartToStop:
                    this.lastChangeSpeedId = this.currentId;
                    this.currentSpeed = Mathf.Clamp(this.currentSpeed - this.countedDecelerate, 0f, 800f);
                    if (this.currentSpeed == 0f)
                    {
                        this.currentState = eRollNumState.Stop;
                        if (onSelectCb != null)
                            onSelectCb(this.selectedTxt);
                    }
                    break;
            }
        }
    }

    private void ResetObj(GameObject obj, string txt, float ypos)
    {
        obj.transform.Find("TextNum").GetComponent<Text>().text = txt;
        // Tiles are parented next to the prefab so they share its layout space; each tile needs a
        // child named TextNum.
        obj.transform.SetParent(this.prefab.transform.parent);
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = new Vector3(0f, ypos, 0f);
    }
}
