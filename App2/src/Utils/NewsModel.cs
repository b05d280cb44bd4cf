namespace App2.Utils
{
    /// <summary>
    /// One news item as the server sends it.
    /// </summary>
    public class NewsModel
    {
        public string title;
        public string date;
        public string imageSrc;
        public string url;
    }
}
