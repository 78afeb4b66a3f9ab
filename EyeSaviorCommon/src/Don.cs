using System.Runtime.Serialization;

/// <summary>
/// Donation data shared by the service and its clients.
/// </summary>
public class Don
{
    /// <summary>
    /// A cryptocurrency address that donations can be sent to.
    /// </summary>
    [DataContract]
    public class CryptoAddress
    {
        [DataMember]
        public string Address { get; set; }
    }
}
