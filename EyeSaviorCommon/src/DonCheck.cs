using System;
using System.Configuration;
using System.Net;
using System.Threading.Tasks;
using log4net;

/// <summary>
/// Fetches the donation address from the address URL, a setting of the service, when none is
/// stored or the stored one is older than a day.
/// </summary>
public static class DonCheck
{
    private static readonly ILog Log = LogManager.GetLogger(typeof(DonCheck));

    public const string AddressUrlSetting = "DonationAddressUrl";

    private static readonly TimeSpan MaxAddressAge = TimeSpan.FromDays(1);

    public static string AddressUrl { get; set; } = ConfigurationManager.AppSettings[AddressUrlSetting];

    /// <summary>
    /// Runs in the background; a failed fetch is logged and leaves the stored address as it was.
    /// </summary>
    public static Task DoCheck(IDonCheckExchange exchange)
    {
        return Task.Run(() =>
        {
            var time = exchange.CryptoAddressTime;
            if (exchange.GetStoredAddress() != null && time.HasValue && DateTime.Now - time.Value < MaxAddressAge)
            {
                return;
            }
            try
            {
                string address;
                using (var client = new WebClient())
                {
                    address = client.DownloadString(AddressUrl).Trim();
                }
                exchange.CryptoAddressTime = DateTime.Now;
                exchange.PostResult(new Don.CryptoAddress { Address = address });
            }
            catch (Exception e)
            {
                Log.Error("Could not fetch the donation address from " + AddressUrl, e);
            }
        });
    }
}
