using System;

namespace EyeSaviorServiceCommon.Service
{
    /// <summary>
    /// Disposing ends what Start began; call Start once, after setup.
    /// </summary>
    public interface IEyeService : IDisposable
    {
        /// <summary>
        /// Starts the eye service.
        /// </summary>
        void Start();
    }
}
