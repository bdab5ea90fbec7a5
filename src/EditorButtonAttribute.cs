/*
 * Marker attribute with no data, allowed only on methods, for drawing inspector buttons.
 */
using UnityEngine;

//在inspector面板添加一个按钮属性
[System.AttributeUsage(System.AttributeTargets.Method)]
public class EditorButtonAttribute : PropertyAttribute
{
    public EditorButtonAttribute()
    {

    }
}
