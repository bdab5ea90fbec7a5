/*
 * Forwards Unity's 2D physics messages on this object to assignable delegates, so other code can
 * react without writing its own MonoBehaviour; unassigned delegates are skipped.
 */
using System;
using UnityEngine;
public class Collider2DTriggerCom : MonoBehaviour
{
    /// <summary>
    /// Trigger delegates receive the other Collider2D and fire for trigger colliders; Unity sends
    /// these only when one of the pair has a Rigidbody2D.
    /// </summary>
    public Action<Collider2D> OnTriggerEnter;
    public Action<Collider2D> OnTriggerStay;
    public Action<Collider2D> OnTriggerExit;
    /// <summary>
    /// Collision delegates receive a Collision2D carrying contact details for non-trigger contacts.
    /// </summary>
    public Action<Collision2D> OnCollisionEnter;
    public Action<Collision2D> OnCollisionStay;
    public Action<Collision2D> OnCollisionExit;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (OnTriggerEnter != null)
            OnTriggerEnter(collision);
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (OnTriggerStay != null)
            OnTriggerStay(collision);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (OnTriggerExit != null)
            OnTriggerExit(collision);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (OnCollisionEnter != null)
            OnCollisionEnter(collision);
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        if (OnCollisionStay != null)
            OnCollisionStay(collision);
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (OnCollisionExit != null)
            OnCollisionExit(collision);
    }
}
