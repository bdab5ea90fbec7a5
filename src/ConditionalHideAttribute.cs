/*
 * Defines an inspector attribute that records which bool field, or pair of fields, controls the
 * marked member, whether that member is hidden or only disabled, and whether the condition is
 * inverted; the constructors only store these choices for a property drawer to read.
 */
using System;
using UnityEngine;
// Place this in a file called ConditionalHideAttribute.cs

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class | AttributeTargets.Struct, Inherited = true)]

public class ConditionalHideAttribute : PropertyAttribute
{
    //The name of the bool field that will be in control
    public string ConditionalSourceField = "";
    /// <summary>
    /// Stays null unless the three-argument constructor is used.
    /// </summary>
    public string ConditionalSourceField2;

    //TRUE = Hide in inspector / FALSE = Disable in inspector 
    public bool HideInInspector = false;
    /// <summary>
    /// Only the constructor that takes an inverse argument can set this; every other constructor
    /// forces it to false.
    /// </summary>
    public bool Inverse = false;

    /// <summary>
    /// One controlling field, with disabling rather than hiding as the default.
    /// </summary>
    public ConditionalHideAttribute(string conditionalSourceField)
    {
        this.ConditionalSourceField = conditionalSourceField;
        this.HideInInspector = false;
        this.Inverse = false;
    }

    public ConditionalHideAttribute(string conditionalSourceField, bool hideInInspector)
    {
        this.ConditionalSourceField = conditionalSourceField;
        this.HideInInspector = hideInInspector;
        this.Inverse = false;
    }
    public ConditionalHideAttribute(string conditionalSourceField, string conditionalSourceField2, bool hideInInspector)
    {
        this.ConditionalSourceField = conditionalSourceField;
        this.ConditionalSourceField2 = conditionalSourceField2;
        this.HideInInspector = hideInInspector;
        this.Inverse = false;
    }
    public ConditionalHideAttribute(string conditionalSourceField, bool hideInInspector,bool inverse)
    {
        this.ConditionalSourceField = conditionalSourceField;
        this.HideInInspector = hideInInspector;
        this.Inverse = inverse;
    }
}
