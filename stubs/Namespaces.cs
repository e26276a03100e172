// Stands in for two plug-ins whose namespaces the scripts name only in `using` lines:
// Code Stage Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes) and Unity's Standard Assets
// image effects (UnityStandardAssets.ImageEffects). No type of theirs is used.
// An empty namespace declaration does not make a namespace exist for a `using`, so each one holds
// a single internal placeholder type that nothing uses.

namespace CodeStage.AntiCheat.ObscuredTypes
{
    // Only `using` lines name this namespace.
    internal static class NamespaceMarker
    {
    }
}

namespace UnityStandardAssets.ImageEffects
{
    // Only `using` lines name this namespace.
    internal static class NamespaceMarker
    {
    }
}
