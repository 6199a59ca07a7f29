// Stands in for the namespaces UnityEngine.Assertions and UnityEngine.Advertisements, which the
// scripts only import: one small type each so the namespace exists.
namespace UnityEngine.Assertions
{
	public static class Assert { }
}

namespace UnityEngine.Advertisements
{
	public static class Advertisement { }
}
