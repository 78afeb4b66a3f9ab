/*
 * Adds a brightness multiplier to a monitor's description, stores it through the base SetProperty,
 * converts the whole to a MonitorRecord, and includes it in equality and hashing.
 */
using EyeSaviorCommon.Wcf;
using System;

namespace EyeSaviorDesktop.ViewModels
{
    public class MonitorInfoWithMultiplier : MonitorInfo, IEquatable<MonitorInfoWithMultiplier>
    {
        public double Multiplier
        {
            get => multiplier;
            set => SetProperty(ref multiplier, value);
        }
        private double multiplier = 1;

        public MonitorInfoWithMultiplier(int virtualMonitorIndex, string description, bool supportsBrightness, bool monitorDisconnected, double multiplier) :
            base(virtualMonitorIndex, description, supportsBrightness, monitorDisconnected)
        {
            this.Multiplier = multiplier;
        }

        /// <summary>
        /// The record carries only the index, description and multiplier, so the brightness-support
        /// and disconnected flags are not included.
        /// </summary>
        public MonitorRecord ToMonitorRecord()
        {
            return new MonitorRecord()
            {
                VirtualMonitorIndex = VirtualMonitorIndex,
                Description = Description,
                Multiplier = Multiplier
            };
        }

        public override bool Equals(object obj) => Equals(obj as MonitorInfoWithMultiplier);

        /// <summary>
        /// A null argument, or an object of another type arriving through Equals(object), gives
        /// false; otherwise base equality and exact double equality of multipliers must both hold.
        /// </summary>
        public bool Equals(MonitorInfoWithMultiplier other) =>
            !(other is null) &&
            base.Equals(other) &&
            Multiplier == other.Multiplier;

        public override int GetHashCode()
        {
            // Mixes the base hash with the multiplier's hash so that instances Equals treats as
            // equal get the same hash code.
            int hashCode = -1201816570;
            hashCode = hashCode * -1521134295 + base.GetHashCode();
            hashCode = hashCode * -1521134295 + Multiplier.GetHashCode();
            return hashCode;
        }
    }
}
