// Stand-in for the DragonBones animation runtime: CoreUI only has `using DragonBones;`. No real
// skeletal animation here.
namespace DragonBones
{
    // A namespace with no type in it does not exist in the compiled assembly, so
    // `using DragonBones;` in the game's assembly would not compile; this one internal type keeps
    // the namespace there.
    internal static class NamespaceMarker
    {
    }
}
