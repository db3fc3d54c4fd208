/*
 * Declares a class with no fields, properties or methods.
 */
namespace Obsalin
{
    public class IndonetworkUserData
    {
    }
}
