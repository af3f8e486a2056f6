// Stand-in for the SolidFramework licence service: no licence is ever granted here.
using SolidFramework.Plumbing;

namespace SolidFramework
{
    public static class License
    {
        public static bool Allows(LicensePermissions permissions)
        {
            return false;
        }
    }
}
