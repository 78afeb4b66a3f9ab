using System.Windows;
using Prism.Commands;
using Prism.Regions;

namespace EyeSaviorDesktop.ViewModels
{
    /// <summary>
    /// The donation page: the address as text and QR code, and a way to copy it.
    /// </summary>
    public class QrCodeViewModel : PageViewModel
    {
        private bool _addressCopied;

        public bool AddressCopied
        {
            get => _addressCopied;
            set => SetProperty(ref _addressCopied, value);
        }

        public DelegateCommand CopyCommand { get; }

        public QrCodeViewModel(CommonModel commonModel, IRegionManager regionManager) : base(commonModel, regionManager)
        {
            CopyCommand = new DelegateCommand(() =>
            {
                if (CommonModel.CryptoAddress != null)
                {
                    Clipboard.SetText(CommonModel.CryptoAddress.Address);
                    AddressCopied = true;
                }
            });
        }
    }
}
