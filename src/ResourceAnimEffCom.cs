/*
 * Plays a burst of copies of a prefab that scatter from a start point and then fly to an end
 * point, calling one callback as each copy lands and another once the whole effect is treated as
 * over.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using SystemTask = System.Threading.Tasks.Task;

public class ResourceAnimEffCom
{
    /// <summary>
    /// Spawns one copy every 0.02 s, then waits coinNum * 0.05 s (750 ms for the default 15) before
    /// calling cb; this wait does not follow the tweens, so cb can fire before the last copies
    /// land.
    /// </summary>
    public static async void CreateResourceEffect(System.Action cb , System.Action everyDestroyCb, GameObject prefab, Vector3 start, Vector3 end, int coinNum = 15)
    {
        for (var i = 0; i < coinNum; i++)
        {
            await SystemTask.Delay(System.TimeSpan.FromSeconds(0.02f));
            CreateCoinAnim(prefab, start, end, everyDestroyCb);
        }
        await SystemTask.Delay((int)(1000 * coinNum * 0.05f));
        if(cb != null)
        {
            cb();
        }
    }
    static void CreateCoinAnim(GameObject prefab, Vector3 pos, Vector3 toPos, System.Action destroyCb)
    {
        if (prefab != null)
        {
            var _parent = prefab.transform.parent;
            var coin = GameObject.Instantiate(prefab, _parent) as GameObject;
            coin.transform.localScale = Vector3.one;
            coin.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, UnityEngine.Random.Range(-90f, 90f)));
            coin.SetActive(true);
            // Copies share the prefab's parent, so the world start and end points are converted
            // into that parent's local space.
            var tempPos = _parent.InverseTransformPoint(pos);
            var tempV = UnityEngine.Random.insideUnitCircle;
            coin.transform.localPosition = tempPos;
            coin.transform.DOLocalMove(new Vector3(tempPos.x + (tempV.x * 150f), tempPos.y + (tempV.y * 200), 0), 0.5f).onComplete = () =>
            {
                coin.transform.DOLocalMove(_parent.InverseTransformPoint(toPos), 0.5f).onComplete = () =>
                {
                    GameObject.Destroy(coin);
                    if (destroyCb != null)
                    {
                        destroyCb();
                    }
                };
            };
        }
    }

}
