/*
 * Declares a class with only an empty constructor and no state.
 */
namespace AssemblyCSharp
{
    public class EmptyClass
    {
        public EmptyClass()
        {
        }
    }
}
