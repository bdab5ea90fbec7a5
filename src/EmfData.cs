/*
 * Plain holder for a status string and a message string.
 */
using UnityEngine;

public class EmfData {
    public string status;
    public string message;
}
