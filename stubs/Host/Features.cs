// Stand-in for the host program's features that the platform asks its feature manager for: the platform
// view, the SDF parser, the property pages, the firmware update and the transaction state. Plain: the
// providers of dialogs only report on the console what they were asked for. Not the real host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.PlatformManagement.Automation;

namespace torneTec.PlatformManagement.Host
{
    public sealed class HostFeatureManager : IFeatureManager, ITransactionState, IObjectFactory
    {
        private readonly Dictionary<string, object> features = new Dictionary<string, object>();
        private readonly HashSet<string> inTransaction = new HashSet<string>();

        public HostFeatureManager()
        {
            features[PlatformManagementConstants.PlatformViewTypeProvider] = ViewProvider = new PlatformViewProvider();
            features["SdfParserProvider"] = new SdfParser();
            features[PlatformManagementConstants.s_FeatureProviderPropertyPages] = new PropertyPagesProvider();
            features[PlatformManagementConstants.UpdateFirmwareProvider] = new FirmwareUpdateProvider();
        }

        public PlatformViewProvider ViewProvider { get; }

        public object GetFeature(string name) { object feature; return features.TryGetValue(name, out feature) ? feature : null; }

        public bool TryEnter(IEnumerable<string> platformNames, TransactionType type)
        {
            if (platformNames.Any(inTransaction.Contains)) return false;
            inTransaction.UnionWith(platformNames);
            return true;
        }

        public void Leave(IEnumerable<string> platformNames) { inTransaction.ExceptWith(platformNames); }
    }

    public sealed class PlatformViewProvider : IPlatformViewChange
    {
        public PlatformView CurrentView { get; private set; }
        public event EventHandler ViewChanged;

        public void SetView(PlatformView view)
        {
            if (view == CurrentView) return;
            CurrentView = view;
            if (ViewChanged != null) ViewChanged(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Reads a system description (.sdf) as XML: &lt;SDF TargetPath="?"&gt;&lt;RTP Name PlatformType TargetPath /&gt;&lt;/SDF&gt;.
    /// Target paths are taken relative to the .sdf file's folder.
    /// </summary>
    public sealed class SdfParser : ISdfParser2
    {
        private sealed class RtpInfo : IRtpInfo
        {
            public int PlatformType { get; set; }
            public string TargetPath { get; set; }
        }

        public IEnumerable<string> GetRTPs(string sdfPath)
        {
            return XDocument.Load(sdfPath).Root.Elements("RTP").Select(rtp => (string)rtp.Attribute("Name")).ToList();
        }

        public IRtpInfo GetRtpInfo(string sdfPath, string rtpName)
        {
            XElement rtp = XDocument.Load(sdfPath).Root.Elements("RTP").FirstOrDefault(element => (string)element.Attribute("Name") == rtpName);
            return rtp == null ? null : new RtpInfo
            {
                PlatformType = (int)Enum.Parse(typeof(PlatformType), (string)rtp.Attribute("PlatformType")),
                TargetPath = Resolve(sdfPath, (string)rtp.Attribute("TargetPath")),
            };
        }

        public string GetTargetPath(string sdfPath)
        {
            return Resolve(sdfPath, (string)XDocument.Load(sdfPath).Root.Attribute("TargetPath"));
        }

        private static string Resolve(string sdfPath, string target)
        {
            return string.IsNullOrEmpty(target) ? string.Empty : Path.Combine(Path.GetDirectoryName(Path.GetFullPath(sdfPath)), target);
        }
    }

    public sealed class PropertyPagesProvider : IPropertyPagesProvider
    {
        public string dialogTitle { get; set; }

        public void ShowModalPropertyPages(IPlatformObject platform, string nodeName)
        {
            Console.WriteLine("Property pages \"{0}\" of {1}, node {2}", dialogTitle, platform.PoName, nodeName);
        }
    }

    public sealed class FirmwareUpdateProvider : IUpdateFirmwareProvider
    {
        public void UpdateFirmware(IPlatformObject platform)
        {
            Console.WriteLine("Firmware update of {0}", platform.PoName);
        }
    }
}
