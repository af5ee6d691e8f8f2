// Stand-in for the UnityEngine attributes src/ uses.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    /// <summary>
    /// The header, tooltip, range and menu arguments are discarded here; Unity keeps them for the
    /// Inspector.
    /// </summary>
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string pHeader) { } }
    public sealed class SpaceAttribute : Attribute { }
    public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string pTooltip) { } }
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float pMin, float pMax) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string pMenuName) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type pType) { m_Type0 = pType; }
    }
}
