using UnityEngine;

/// <summary>
/// Hides or greys out a field in the inspector depending on a bool field of the same object. The
/// drawer that reads it is editor-only.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property | System.AttributeTargets.Class | System.AttributeTargets.Struct, Inherited = true)]
public class ConditionalHideAttribute : PropertyAttribute
{
    // The name of the bool field that decides whether this field is shown.
    public string ConditionalSourceField = "";
    // Hidden when true, only greyed out when false.
    public bool HideInInspector = false;
    // Shows the field when the source field is false instead of true.
    public bool Inverse = false;

    public ConditionalHideAttribute(string conditionalSourceField, bool hideInInspector)
    {
        this.ConditionalSourceField = conditionalSourceField;
        this.HideInInspector = hideInInspector;
    }

    public ConditionalHideAttribute(string conditionalSourceField, bool hideInInspector, bool inverse)
    {
        this.ConditionalSourceField = conditionalSourceField;
        this.HideInInspector = hideInInspector;
        this.Inverse = inverse;
    }
}
