/*
 * Declares a public class with no members in the RenroVia.Common namespace.
 */
namespace RenroVia.Common
{
    public class PlatformClass1
    {
    }
}
