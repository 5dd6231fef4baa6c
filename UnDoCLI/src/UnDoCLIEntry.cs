/*
 * Declares UnDoCLIEntry, an empty class with no members.
 */
namespace UnDoCLI
{
	public class UnDoCLIEntry
	{
	}
}
