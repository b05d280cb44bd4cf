namespace App2.CustomViews
{
    /// <summary>
    /// The camera preview that reads QR codes on the scanner page.
    /// </summary>
    public class ZXingScannerView : ZXing.Net.Mobile.Forms.ZXingScannerView
    {
    }
}
