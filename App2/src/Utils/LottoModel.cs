namespace App2.Utils
{
    /// <summary>
    /// One draw as the server sends it. date is the draw id (yyyy-MM-dd).
    /// </summary>
    public class LottoModel
    {
        public string date;
        public string prize_1;
        public string prize_last2;
        public string[] prize_first3;
        public string[] prize_last3;
        public string[] prize1_close;
        public string[] prize_2;
        public string[] prize_3;
        public string[] prize_4;
        public string[] prize_5;
    }
}
