/*
 * Scrolls a row of UI objects sideways by a fixed step each frame and moves any object that passes
 * endTrans back behind the leftmost one, giving an endless strip.
 */
using System.Collections.Generic;
using UnityEngine;

public class PatternEffCom : MonoBehaviour
{
    public List<GameObject> objs = new List<GameObject>();
    public GameObject startTrans;
    public GameObject endTrans;
    public float speed;
    public float width;
    public bool needResort;
    // Start is called before the first frame update
    void Start()
    {
        if(needResort)
        {
            var tempLength = objs.Count;
            var tempDistance = endTrans.transform.position - startTrans.transform.position;
            // Spaces the objects evenly from startTrans: 4 objects over a 400-unit span sit at 0,
            // 100, 200 and 300, so none starts on endTrans.
            tempDistance = tempDistance / tempLength;
            for (int i = 0; i < objs.Count; i++)
            {
                objs[i].transform.position = startTrans.transform.position + tempDistance * i;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Starting from endTrans means the leftmost x found is never to the right of the end
        // point.
        var leftPos = endTrans.GetComponent<RectTransform>().localPosition.x;
        for (int i = 0; i < objs.Count; i++)
        {
            objs[i].GetComponent<RectTransform>().localPosition = objs[i].GetComponent<RectTransform>().localPosition + new Vector3(speed, 0, 0);
            if (objs[i].GetComponent<RectTransform>().localPosition.x < leftPos)
            {
                leftPos = objs[i].GetComponent<RectTransform>().localPosition.x;
            }
        }
        for (int i = 0; i < objs.Count; i++)
        {
            // Objects are recycled only to the right of endTrans, so they wrap only when speed is
            // positive; the reset position also sets y and z to zero.
            if (objs[i].GetComponent<RectTransform>().localPosition.x > endTrans.GetComponent<RectTransform>().localPosition.x)
            {
                objs[i].GetComponent<RectTransform>().localPosition = new Vector3((leftPos - width), 0, 0);
            }
        }
    }
}
