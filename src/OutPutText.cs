using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System.Text.RegularExpressions;


public class OutPutText : Text
{
    private string fullText= "";
    private float updateGap = 0.1f;
    private Dictionary<int, string> dic = new Dictionary<int, string>();
    int index;
    float lastUpdateTime;
    //用来告诉外面，这段代码完成没有
    public bool isFinishTxtAnim = false;
    public override string text
    {
        get { return base.text; }
        set
        {
            isFinishTxtAnim = false;
            fullText = value;
            index = 0;
            base.text = "";
            dic = GetAllRichTextIndex(fullText);
            fullText = fullText.Replace("\\n", "\n");
        }
    }
    public Dictionary<int, string> GetAllRichTextIndex(string t)
    {
        string colorNTag = "\\<color.*?\\>(.*?)\\</color\\>";
        string boldTag = "<b.*?\\>(.*?)\\</b\\>";
        string italicTag = "<i.*?\\>(.*?)\\</i\\>";
        string sizeTag = "<size.*?\\>(.*?)\\</size\\>";

        Dictionary<int, string> textDic = new Dictionary<int, string>();

        GetRichText(textDic, colorNTag, t, "</color>");
        GetRichText(textDic, boldTag, t, "</b>");
        GetRichText(textDic, italicTag, t, "</i>");
        GetRichText(textDic, sizeTag, t, "</size>");

        return textDic;
    }

    private static void ReplaceText(Dictionary<int, string> originDic, string pattern, string txt, string replaceStr)
    {
        //创建Regex对象，传入正则表达式
        Regex regex = new Regex(pattern);
        //匹配在指定文本中找到正则表达式的所有匹配项
        MatchCollection ms = regex.Matches(txt);
        for (int i = 0; i < ms.Count; i++)
        {
            originDic.Add(ms[i].Index, txt.Substring(ms[i].Index, replaceStr.Length));
        }
    }

    private static void GetRichText(Dictionary<int, string> originDic, string pattern, string txt, string endStr)
    {
        //创建Regex对象，传入正则表达式
        Regex regex = new Regex(pattern);
        //匹配在指定文本中找到正则表达式的所有匹配项
        MatchCollection ms = regex.Matches(txt);
        for (int i = 0; i < ms.Count; i++)
        {
            originDic.Add(ms[i].Index, txt.Substring(ms[i].Index, txt.IndexOf(endStr, ms[i].Index) + endStr.Length - ms[i].Index));
        }
    }

    protected override void Awake()
    {
        base.Awake();
        if(!string.IsNullOrEmpty(text))
        {
            fullText = text;
            base.text = "";
        }
    }


    private void FixedUpdate()
    {
        if (!string.IsNullOrEmpty(fullText) && !fullText.Equals(text))
        {
            //控制文字生成速度
            if (Time.time - lastUpdateTime > updateGap)
            {
                lastUpdateTime = Time.time;
                if (dic.ContainsKey(index))
                {
                    index += dic[index].Length;
                }
                index = Mathf.Min(fullText.Length, index);
                //剪切字符串 0 - index
                base.text = fullText.Substring(0, index);
                //更新索引
                index++;
            }
        }
        else
        {
            isFinishTxtAnim = true;
            FinishTxt();
        }
    }

    public void FinishTxt()
    {
        base.text = fullText;
    }
}
