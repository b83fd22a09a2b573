// Stands in for the third-party REST plug-in (P31RestKit) that DNADialog.cs and Hero.cs import but
// never use: only the namespace has to exist. It holds no public types (so nothing can clash with the
// names those files use); the internal marker only makes the namespace visible to other assemblies.
namespace P31RestKit
{
    internal static class P31RestKitMarker
    {
    }
}
