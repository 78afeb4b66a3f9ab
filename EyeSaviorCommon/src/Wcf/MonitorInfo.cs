/*
 * Serializable, bindable view of one physical monitor for clients, built from
 * MonitorService.PhysicalMonitor or from its four values. Equality compares all four data members.
 * The hash uses only the index and description, so objects that are equal always hash alike.
 */
using System.Runtime.Serialization;
using EyeSaviorCommon.Monitor;
using Prism.Mvvm;

namespace EyeSaviorCommon.Wcf
{
    /// <summary>
    /// A physical monitor as the client sees it; the index is the physical handle.
    /// </summary>
    [DataContract]
    public class MonitorInfo : BindableBase
    {
        [DataMember]
        public int VirtualMonitorIndex { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public bool SupportsBrightness { get; set; }

        [DataMember]
        public bool MonitorDisconnected { get; set; }

        public MonitorInfo(int virtualMonitorIndex, string description, bool supportsBrightness, bool monitorDisconnected)
        {
            VirtualMonitorIndex = virtualMonitorIndex;
            Description = description;
            SupportsBrightness = supportsBrightness;
            MonitorDisconnected = monitorDisconnected;
        }

        /// <summary>
        /// The physical handle is converted to int and becomes the index.
        /// </summary>
        public MonitorInfo(MonitorService.PhysicalMonitor physicalMonitor)
            : this((int)physicalMonitor.HPhysicalMonitor, physicalMonitor.Description, physicalMonitor.SupportsBrightness, physicalMonitor.MonitorDisconnected)
        {
        }

        public override bool Equals(object obj) =>
            obj is MonitorInfo other && VirtualMonitorIndex == other.VirtualMonitorIndex && Description == other.Description
            && SupportsBrightness == other.SupportsBrightness && MonitorDisconnected == other.MonitorDisconnected;

        /// <summary>
        /// Uses only the members that Equals also compares, so equal objects share a hash; monitors
        /// that differ only in their flags collide.
        /// </summary>
        public override int GetHashCode() => VirtualMonitorIndex.GetHashCode() ^ (Description?.GetHashCode() ?? 0);
    }
}
