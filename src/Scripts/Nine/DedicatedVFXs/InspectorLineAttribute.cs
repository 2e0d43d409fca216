using System;

namespace Data
{
    // Editor-only inspector decoration: it changes nothing at run time.
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class InspectorLineAttribute : Attribute
    {
    }
}
