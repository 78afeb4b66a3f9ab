/*
 * Names three application states: CONNECTING, CONNECTED and WAITING.
 */
using EyeSaviorCommon.Wcf;
using Prism.Mvvm;
using Prism.Events;

namespace EyeSaviorDesktop.ViewModels
{
    public enum AppState
    {
        CONNECTING,
        CONNECTED,
        WAITING
    }
}
