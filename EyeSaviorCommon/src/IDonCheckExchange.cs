using System;

/// <summary>
/// The interface between client (UI) and the service. UI schedules persisted 'Don' cryptocurrency updates.
/// </summary>
public interface IDonCheckExchange {
    /// <summary>
    /// Last time a crypto address was stored or scheduled; null when none has been recorded.
    /// </summary>
    DateTime? CryptoAddressTime { get; set; }
    
    /// <summary>
    /// Hands a fetched address back to the service side for storing.
    /// </summary>
    void PostResult(Don.CryptoAddress cryptoAddress);
    
    Don.CryptoAddress GetStoredAddress();
}
