/*
 * The test waits for the shared start to find both simulated monitors with brightness support. It
 * then checks that Quit on a fresh service object publishes ApplicationQuitEvent with true.
 */
using System.Linq;
using EyeSaviorCommon.Monitor;
using EyeSaviorCommon.Wcf;
using EyeSaviorServiceCommon.Wcf;
using Prism.Events;
using Xunit;

namespace EyeSavior.Tests
{
    [Collection("service")]
    public class ServiceStartTests
    {
        [Fact]
        public void StartFindsBothMonitorsAndQuitPublishesTheQuitEvent()
        {
            var monitorService = ServiceFixture.Resolve<MonitorService>();
            // Monitor discovery may still be running, so the count is polled.
            Assert.True(ServiceFixture.WaitFor(() => monitorService.AllPhysicalMonitors.Count == 2));
            var monitors = monitorService.AllPhysicalMonitors;
            Assert.Equal(new[] { "Simulated Monitor 1", "Simulated Monitor 2" }, monitors.Select(m => m.Description));
            Assert.All(monitors, m => Assert.True(m.SupportsBrightness));

            bool? quit = null;
            // The true argument keeps a strong reference to the handler.
            ServiceFixture.Resolve<IEventAggregator>().GetEvent<ApplicationQuitEvent>().Subscribe(q => quit = q, true);
            new EyeSaviorServiceImpl().Quit();

            // Assert.True on a bool? fails when it is null, so the event must have been published
            // with true.
            Assert.True(quit);
        }
    }
}
