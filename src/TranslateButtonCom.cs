/*
 * Works as a floor switch: when the player steps off after stepping on, it flips isOpen, lifts and
 * recolours the pad, and passes the new state to TranslateMachiemCom through ChangeOpen.
 */
using UnityEngine;

public class TranslateButtonCom : MonoBehaviour
{
    public bool isOpen = true;
    private bool isStay = false;

    Color canColor = new Color(52 / 255f, 217 / 255f, 52 / 255f);
    Color noColor = new Color(246 / 255f, 48 / 255f, 76 / 255f);

    public Transform trans;

    private TranslateMachiemCom translateMachime;

    private void Start()
    {
        translateMachime = FindObjectOfType<TranslateMachiemCom>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!other.gameObject.CompareTag("Player"))
        {
            return;
        }
        // isStay links enter to exit, so only a player who entered toggles the switch on leaving;
        // the pad sinks while it is pressed.
        isStay = true;
        trans.localPosition = new Vector3(0f, -0.1f, 0f);
    }

    private void OnTriggerExit(Collider other)
    {
        if (!other.gameObject.CompareTag("Player"))
        {
            return;
        }

        if (isStay)
        {
            isOpen = !isOpen;
            isStay = false;
            trans.localPosition = new Vector3(0f, 0.11f, 0f);
            // The pad turns green when open and red when closed.
            trans.GetComponent<MeshRenderer>().material.color = isOpen ? canColor : noColor;
            translateMachime.ChangeOpen(isOpen);
        } 
    }
}
