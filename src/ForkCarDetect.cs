/*
 * Sits on the digger's blade collider and sends every collision enter, stay and exit to Detect,
 * which acts on the other object's tag. Uneven ground is flattened under this object's renderer
 * bounds and switches the car's effect, while trees and stones are handed the car's childsRoot to
 * be carried off.
 */
using UnityEngine;

public class ForkCarDetect : MonoBehaviour
{
    ForkCar car;

    private void Awake()
    {
        car = gameObject.GetComponentInParent<ForkCar>();
    }

    public void OnCollisionEnter(Collision collision)
    {
        Detect(collision.gameObject);
    }

    public void OnCollisionStay(Collision collision)
    {
        Detect(collision.gameObject);
    }

    public void OnCollisionExit(Collision collision)
    {
        Detect(collision.gameObject);
    }

    void Detect(GameObject go)
    {
        if (go.CompareTag("UnevenGround"))
        {
            // Stay fires on every physics step of contact, so the ground keeps being pressed as
            // the blade moves over it.
            go.GetComponent<FloorDetect>().CheckBox(this.gameObject.GetComponent<MeshRenderer>().bounds);
            if (go.GetComponent<FloorDetect>().IsInWork())
                car.ChangeEffect(true);
            else
                car.ChangeEffect(false);
        }
        else if (go.CompareTag("Tree"))
        {
            go.GetComponent<FloorTreeCom>().OnDetect(car.childsRoot);
        }
        else if (go.CompareTag("Stone"))
        {
            go.GetComponent<FloorStoneCom>().OnDetect(car.childsRoot);
        }
    }
}
