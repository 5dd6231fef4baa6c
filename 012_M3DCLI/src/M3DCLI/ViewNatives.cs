/*
 * Declares an empty ViewNatives class with no members or behaviour.
 */
namespace M3DCLI
{
    public class ViewNatives
    {

    }
}
