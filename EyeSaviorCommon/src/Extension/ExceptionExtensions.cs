/*
 * Reports whether an exception is a WCF CommunicationException, which includes its subclass
 * CommunicationObjectFaultedException.
 */
using System;
using System.ServiceModel;

namespace EyeSaviorCommon.Extension
{
    public static class ExceptionExtensions
    {
        public static bool IsWcfDisconnected(this Exception exception)
        {
            return exception is CommunicationObjectFaultedException || exception is CommunicationException;
        }
    }
}
