/*
 * Declares an empty base type with only a parameterless constructor.
 */
using UnityEngine;
using PririTo;

public class BaseSave {
    public BaseSave() {
    }
}
