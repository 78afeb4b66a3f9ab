// Stand-in for ThoughtWorks.QRCode (not served by NuGet): the encoder the QR page calls, handing
// on to QRCoder.
using System.Drawing;
using System.IO;
using QRCoder;

namespace ThoughtWorks.QRCode.Codec
{
    public class QRCodeEncoder
    {
        /// <summary>
        /// Pixels per module of the code.
        /// </summary>
        public int QRCodeScale { get; set; } = 4;

        public Bitmap Encode(string content)
        {
            using (var generator = new QRCodeGenerator())
            using (var data = generator.CreateQrCode(content, QRCodeGenerator.ECCLevel.M))
            {
                var png = new PngByteQRCode(data).GetGraphic(QRCodeScale);
                return new Bitmap(new MemoryStream(png));
            }
        }
    }
}
