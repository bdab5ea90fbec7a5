/*
 * Picks position, angles or scale; scale exists only in local form.
 */
using UnityEngine;

public enum VectorType
{
    LocalPos,
    Pos,
    LocalAngle,
    Angle,
    LocalScale,
}
