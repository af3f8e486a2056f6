// Stand-in for the SolidFramework PDF SDK: its PDF/A levels and licence permissions.
using System;

namespace SolidFramework.Plumbing
{
    public enum ValidationMode
    {
        None,
        NonPDF,
        Pdfa1a,
        Pdfa1b,
        Pdfa2a,
        Pdfa2b,
        Pdfa2u,
        Pdfa3a,
        Pdfa3b,
        Pdfa3u,
        Pdfa4,
        NONE = None,
        Unknown = None,
        A1a = Pdfa1a, A1b = Pdfa1b, A2a = Pdfa2a, A2b = Pdfa2b, A2u = Pdfa2u, A3a = Pdfa3a, A3b = Pdfa3b, A3u = Pdfa3u,
        PDFA1a = Pdfa1a, PDFA1b = Pdfa1b, PDFA2a = Pdfa2a, PDFA2b = Pdfa2b, PDFA2u = Pdfa2u, PDFA3a = Pdfa3a, PDFA3b = Pdfa3b, PDFA3u = Pdfa3u,
        PDFA4 = Pdfa4,
    }

    [Flags]
    public enum LicensePermissions
    {
        None = 0,
        BasicEdition = 1,
    }
}
