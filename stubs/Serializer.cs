// Stands in for the attributes of the Unity Serializer save-game package.
using System;

[AttributeUsage(AttributeTargets.Class)]
public class SerializeAllAttribute : Attribute { }

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public class DoNotSerializeAttribute : Attribute { }
