/*
 * The project hides some of its own strings; they are not decoded here. DecryptSERTString hands its
 * text back as given.
 */
namespace Obsalin
{
    public static class CommonFunctionExtension
    {
        public static string DecryptSERTString(this string value)
        {
            return value;
        }
    }
}
