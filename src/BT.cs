// The namespace that several popup scripts import with `using BT;`. Nothing they use is declared in it.
namespace BT {
}
