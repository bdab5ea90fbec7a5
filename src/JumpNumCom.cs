/*
 * Flickers a Text through option labels every rollGap seconds of unscaled time until a chosen
 * label is shown. SetRandOptions fills the options from a label-to-weight map. Select then decides
 * the final label, either the one given or a weighted random pick. On the next roll tick the text
 * shows that label, onSelectCb receives it and rolling stops.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JumpNumCom : MonoBehaviour
{
    public System.Action<string> onSelectCb;

    public List<Percentage> percents = new List<Percentage>();

    public Text numTxt;
    public float rollGap = 0.05f;

    string selectedTxt = "";
    float lastRollTime;

    public bool stoped = false;
    public bool waitForNext = false;
    // Start is called before the first frame update
    void Start()
    {
        numTxt = GetComponent<Text>();
    }
    // Update is called once per frame
    void Update()
    {
		if (!stoped)
		{
            if (Time.unscaledTime - lastRollTime > rollGap)
            {
                // Unscaled time keeps the flicker running while the game's time scale is slowed or
                // zero.
                lastRollTime = Time.unscaledTime;
                if (waitForNext)
                    RollSelectedNum();
                else
                    RollNewNum();
            }
        }			
    }

    void RollNewNum()
    {
        // The flicker picks uniformly, ignoring the weights; percents must be non-empty or
        // indexing fails.
        int index = Random.Range(0, percents.Count);
        numTxt.text = percents[index].txt;
    }

    void RollSelectedNum()
    {
        numTxt.text = selectedTxt;
        // Select must pass a non-null callback, as it is called directly here.
        onSelectCb(selectedTxt);
        stoped = true;
    }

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
    }

    public void Select(System.Action<string> cb, string txt = "")
    {
        stoped = false;
        waitForNext = true;
        onSelectCb = cb;
        if (string.IsNullOrEmpty(txt))
        {
            // Weights of duplicate labels are summed so each label appears once; e.g. a:1, a:2,
            // b:1 becomes a:3, b:1 before the weighted pick.
            Dictionary<object, float> dic = new Dictionary<object, float>();
            for (int j = 0; j < percents.Count; j++)
            {
                if (dic.ContainsKey(percents[j].txt))
                {
                    dic[percents[j].txt] = dic[percents[j].txt] + percents[j].percent;
                }
                else
                {
                    dic.Add(percents[j].txt, percents[j].percent);
                }
            }
            selectedTxt = (string)RandomUtils.GetRand(dic);
        }
        else
        {
            selectedTxt = txt;
        }
    }

    /// <summary>
    /// Returns to free rolling with no pending label; Unity also calls a method named Reset in the
    /// editor when the component is added or reset.
    /// </summary>
    void Reset()
    {
        stoped = false;
        waitForNext = false;
        selectedTxt = "";
    }
}
