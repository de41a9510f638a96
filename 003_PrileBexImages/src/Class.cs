/*
 * Declares an empty public class whose only member is a parameterless constructor.
 */
namespace PrileBex.Images
{
    public class Class
    {
        public Class()
        {
        }
    }
}
