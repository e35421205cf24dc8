/*
 * Declares a COM interface for adding and removing filters by integer ID. Warning 1591 about
 * missing XML comments is switched off for these public members.
 */
#pragma warning disable 1591

namespace torneTec.CmnDSFilterManagerInterfacesLib2
{
    [global::System.Runtime.InteropServices.TypeIdentifier]
    [global::System.Runtime.InteropServices.ComImport]
    [global::System.Runtime.InteropServices.Guid("CB1794E6-2ABC-4C1E-B997-2864BABAC8FD")]
    public interface IDSFilterManager
    {
        [global::System.Runtime.InteropServices.DispId(1)]
        void AddFilter([global::System.Runtime.InteropServices.In] int lFilterID);

        [global::System.Runtime.InteropServices.DispId(2)]
        void RemoveFilter([global::System.Runtime.InteropServices.In] int lFilterID);
    }
}
