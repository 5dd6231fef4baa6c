/*
 * Declares an empty public class with no members.
 */
namespace AnimationDesignerCLI
{
    public class Class1
    {
    
    }
}
