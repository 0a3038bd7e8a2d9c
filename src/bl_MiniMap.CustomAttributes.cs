using System;
using UnityEngine;

/// <summary>
///  draw custom toggle in inspector
/// </summary>
public class CustomToggleAttribute : PropertyAttribute
{
    public readonly string title;

    /// <summary>
    /// Parameterless form for fields that need no title text.
    /// </summary>
    public CustomToggleAttribute()
    {
        this.title = string.Empty;
    }

    public CustomToggleAttribute(string _title)
    {
        this.title = _title;
    }
}

/// <summary>
///  Separator for inspector
/// </summary>
public class SeparatorAttribute : PropertyAttribute
{
    public readonly string title;
    public SeparatorAttribute()
    {
        this.title = string.Empty;
    }

    public SeparatorAttribute(string _title)
    {
        this.title = _title;
    }
}

/// <summary>
/// Show button for rull method on Inspector, use OnInspectorGUI to declare 
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class InspectorButtonAttribute : PropertyAttribute
{
    /// <summary>
    /// Static, so changing it only affects attributes constructed afterwards, since each instance
    /// copies it at construction.
    /// </summary>
    public static float kDefaultButtonWidth = 150;
    public readonly string MethodName;
    public float ButtonWidth { get { return _buttonWidth; } set { _buttonWidth = value; } }
    private float _buttonWidth = kDefaultButtonWidth;

    /// <summary>
    /// MethodName must match the method to run by name, so renaming that method is not caught by
    /// the compiler.
    /// </summary>
    public InspectorButtonAttribute(string MethodName)
    {
        this.MethodName = MethodName;
    }
}
/// <summary>
/// draw selector layer mask content
/// </summary>
public class LayerMaskAttribute : PropertyAttribute { }
