using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using QRCoder;

namespace App.Views
{
    /// <summary>
    /// Shares a work by WeChat: shows its address as a QR code to scan with the phone.
    /// </summary>
    public sealed partial class DetailWindow : Window
    {
        public DetailWindow(string url)
        {
            InitializeComponent();
            using (QRCodeGenerator generator = new QRCodeGenerator())
            using (QRCodeData data = generator.CreateQrCode(url, QRCodeGenerator.ECCLevel.M))
            {
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                image.StreamSource = new MemoryStream(new PngByteQRCode(data).GetGraphic(8));
                image.EndInit();
                CodeImage.Source = image;
            }
        }
    }
}
