// Stand-in for the Facebook SDK: SAVELOAD_4 only imports Facebook.Unity and uses nothing from it, so
// the namespace holds one internal placeholder type to exist.
namespace Facebook.Unity {
	internal static class Placeholder {
	}
}
