namespace App2.Utils
{
    public static class MyNewsManager
    {
        /// <summary>
        /// News items from the app's server, synchronously.
        /// </summary>
        public static NewsModel[] loadNews()
        {
            return LottoManager.Get<NewsModel[]>("news");
        }
    }
}
