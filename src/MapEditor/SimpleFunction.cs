/*
 * Declares a delegate type that takes no arguments and returns nothing.
 */
namespace MapEditor
{
    public delegate void SimpleFunction();
}
