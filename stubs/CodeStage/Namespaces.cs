// Stand-in for the Anti-Cheat Toolkit (CodeStage): SAVELOAD_1 only imports these namespaces and
// uses nothing from them, so each holds one internal placeholder type to exist.
namespace CodeStage.AntiCheat.ObscuredTypes {
	internal static class Placeholder {
	}
}

namespace CodeStage.AntiCheat.Storage {
	internal static class Placeholder {
	}
}
