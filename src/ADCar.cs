/*
 * Keeps the object tied to a start point: Start calls Init, which moves it to carBegin's world
 * position, and Init can be called again later to reset it there; posui switches on the first
 * object it is given.
 */
using UnityEngine;
using MoreMountains.NiceVibrations;
using DG.Tweening;
public class ADCar : MonoBehaviour
{
    // Start is called before the first frame update
    public GameObject carBegin;
    void Start()
    {
        Init();
    }
    public void Init()
    {
        transform.position = carBegin.transform.position;
    }
    private void OnTriggerEnter(Collider other)
    {
        if (!other.gameObject.name.Equals("polySurface8971_77") && !other.gameObject.name.Equals("polySurface8971_78") && !other.gameObject.name.Equals("polySurface8971_59") && !other.gameObject.name.Equals("polySurface8971_60"))
        {
            return;
        }
    }

    public void posui(GameObject baozha, GameObject baozhaPos)
    {
        baozha.SetActive(true);
    }
}
