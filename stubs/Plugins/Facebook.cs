// Stand-in for the Facebook SDK: only its namespaces, which the game names in using lines.
namespace Facebook.Unity
{
	// A namespace seen from another assembly needs a type in it.
	internal class Placeholder
	{
	}
}

namespace Facebook.MiniJSON
{
	internal class Placeholder
	{
	}
}
