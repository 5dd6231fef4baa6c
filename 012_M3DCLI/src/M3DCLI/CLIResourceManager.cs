/*
 * Resource manager wrapper that materials and textures keep a reference to.
 */
namespace M3DCLI
{
	public partial class CLIResourceManager
	{
	}
}
