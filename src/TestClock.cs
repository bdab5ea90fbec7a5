/*
 * Coroutine, marked with EditorButton, that logs Tick and Tack in turn once per second; it runs
 * only when started as a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TestClock : MonoBehaviour
{
    [EditorButton]
    public IEnumerator RunClock(int duration = 3)
    {
        for (int i = 0; i < duration; i++)
        {
            Debug.Log(i % 2 == 0 ? "Tick" : "Tack");
            yield return new WaitForSeconds(1);
        }
    }
}
