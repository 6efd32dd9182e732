// Stands in for the namespace of Unity's advertisement package (UnityEngine.Advertisements):
// GameManager.RangeAndRoute.cs names it in a using directive and calls nothing from it.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
	}
}
