// Stand-in for Sirenix.OdinInspector (Odin Inspector): the inspector attributes src uses; they draw nothing here.
using System;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class ButtonAttribute : Attribute
    {
        public ButtonAttribute() { }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class EnableIfAttribute : Attribute
    {
        /// <summary>
        /// The condition is dropped here, unlike Odin, whose attribute keeps it in a public field.
        /// </summary>
        public EnableIfAttribute(string condition) { }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class MinValueAttribute : Attribute
    {
        public MinValueAttribute(double minValue) { }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class ShowIfAttribute : Attribute
    {
        public ShowIfAttribute(string condition, bool animate = true) { }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class ToggleLeftAttribute : Attribute
    {
        public ToggleLeftAttribute() { }
    }
}
