/*
 * Identifies an account by a numeric id and a text code.
 */
namespace Obsalin
{
    public class Account
    {
        public int Id { get; set; }
        public string Code { get; set; }
    }
}
