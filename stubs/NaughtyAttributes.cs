// Stand-in for the NaughtyAttributes inspector package, which is not served here: only the attribute src/ uses.
using System;

namespace NaughtyAttributes
{
    /// <summary>
    /// Marks a method that the inspector shows as a button.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ButtonAttribute : Attribute
    {
    }
}
