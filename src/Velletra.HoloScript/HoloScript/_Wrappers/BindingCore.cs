/*
 * Declares attribute classes for marking types, methods and properties; each AttributeUsage limits
 * where that attribute may be applied.
 */
using System;

[AttributeUsage(AttributeTargets.Class)]
class JsBindObject : Attribute
{
    public string JsName { get; set; }
}

/// <summary>
/// Carries no properties, so only its presence on a type matters.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface)]
class JsBindInterface : Attribute
{
}

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
class JsDeclObject : Attribute
{
}

[AttributeUsage(AttributeTargets.Method)]
class JsBindMethod : Attribute
{
    public string JsName { get; set; }
}

[AttributeUsage(AttributeTargets.Property)]
class JsBindProperty : Attribute
{
    public string JsName { get; set; }
    /// <summary>
    /// Stays false unless set where the attribute is applied.
    /// </summary>
    public bool Optional { get; set; } = false;
    public string Default { get; set; }
}
