using System.Collections.Generic;
using EyeSaviorCommon.Wcf;
using EyeSaviorDesktop;
using EyeSaviorDesktop.ViewModels;
using Xunit;

namespace EyeSavior.Tests
{
    /// <summary>
    /// The desktop client's rules that run without WPF.
    /// </summary>
    public class DesktopRuleTests
    {
        private static MonitorInfoWithMultiplier Monitor(int index, double multiplier = 1) =>
            new MonitorInfoWithMultiplier(index, "Monitor " + index, true, false, multiplier);

        [Fact]
        public void CheckingMarksTheFirstEqualItemAndNeverClears()
        {
            Assert.Empty(CheckableCollection<MonitorInfoWithMultiplier>.CheckedFromList(null));
            var collection = CheckableCollection<MonitorInfoWithMultiplier>.FromList(new List<MonitorInfoWithMultiplier> { Monitor(1), Monitor(2), Monitor(2) });
            Assert.Equal(0, collection.CheckedItemsCount);

            collection.CheckItemsFrom(new[] { Monitor(2) });
            collection.CheckItemsFrom(new[] { Monitor(1, 1.5) });
            collection.CheckItemsFrom(null);

            Assert.Equal(new[] { false, true, false }, new[] { collection[0].Checked, collection[1].Checked, collection[2].Checked });
            Assert.Same(collection[1].Item, Assert.Single(collection.GetCheckedItems()));
        }

        [Fact]
        public void MonitorsAreEqualOnlyWithTheSameMultiplier()
        {
            Assert.Equal(Monitor(1, 1.2), Monitor(1, 1.2));
            Assert.Equal(Monitor(1, 1.2).GetHashCode(), Monitor(1, 1.2).GetHashCode());
            Assert.NotEqual(Monitor(1, 1.2), Monitor(1, 1.0));
            Assert.NotEqual(Monitor(1), Monitor(2));
            Assert.False(Monitor(1).Equals(null));
            Assert.Equal(1.2, Monitor(1, 1.2).ToMonitorRecord().Multiplier);
        }

        /// <summary>
        /// The Settings page keeps its chosen port when the port list is fetched again.
        /// </summary>
        [Fact]
        public void ARefetchedPortListHoldsTheChosenPort()
        {
            var chosen = new SerialPortInfo { PortName = "COM3", Description = "USB Serial Port" };
            var refetched = new HashSet<SerialPortInfo> { new SerialPortInfo(), new SerialPortInfo { PortName = "COM3" } };

            Assert.Contains(chosen, refetched);
            Assert.DoesNotContain(new SerialPortInfo { PortName = "COM4" }, refetched);
        }
    }
}
