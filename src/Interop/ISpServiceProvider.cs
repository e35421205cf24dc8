/*
 * Declares an IUnknown-based COM interface whose GetService takes a service interface GUID and
 * returns the matching object as an IUnknown reference. Warning 1591 on missing XML comments is
 * suppressed.
 */
#pragma warning disable 1591

namespace torneTec.Common.ServiceProviderInterfaces
{
    [global::System.Runtime.InteropServices.TypeIdentifier]
    [global::System.Runtime.InteropServices.Guid("8DBC6302-80FC-4377-B09B-51827B7C88A2")]
    [global::System.Runtime.InteropServices.InterfaceType(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [global::System.Runtime.InteropServices.ComImport]
    public interface ISpServiceProvider
    {
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.IUnknown)]
        object GetService([global::System.Runtime.InteropServices.In] global::System.Guid ServiceIID);
    }
}
