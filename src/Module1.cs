/*
 * Transforms a string by XOR-ing each character with an integer key, returning the result only to
 * callers inside this same assembly.
 */
using System.Reflection;
using System.Text;

internal class Module1 {
    public static string SERT(string value, int key)
    {
        // Callers from any other assembly get null instead of the transformed text.
        if (Assembly.GetExecutingAssembly().FullName == Assembly.GetCallingAssembly().FullName)
        {
            StringBuilder builder = new StringBuilder();
            for (int index = 0; index < value.Length; index++)
            {
                char c = value[index];
                // The XOR yields an int, and the cast keeps only its low 16 bits, so only the
                // key's low 16 bits affect the output.
                builder.Append((char) (c ^ key));
            }
            return builder.ToString();
        }
        return null;
    }
}
