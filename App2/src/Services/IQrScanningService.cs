using System.Threading.Tasks;

namespace App2.Services
{
    public interface IQrScanningService
    {
        Task<string> ScanAsync();
    }
}
