/*
 * Tests LottoManager's date helpers on a fixed list that is newest first and has no January 2020
 * dates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App2.Utils;
using Xunit;

namespace App2.Tests
{
    public class LottoManagerTests
    {
        static readonly List<string> DATES = new List<string> { "2020-03-16", "2020-03-01", "2020-02-16", "2019-12-16" };

        [Fact]
        public void FormatDateGivesDayThaiMonthAndBuddhistYear()
        {
            // The year is the Gregorian year plus 543, so 2019 gives 2562.
            Assert.Equal("16 ธันวาคม 2562", LottoManager.formatDate("2019-12-16"));
            Assert.Equal("1 มกราคม 2563", LottoManager.formatDate("2020-01-01"));
        }

        [Fact]
        public void LoadDateListKeepsTheListOrder()
        {
            // Keys are the formatted dates and values the raw ones, in input order.
            var dic = LottoManager.LoadDateList(DATES);
            Assert.Equal(DATES, dic.Values.ToList());
            Assert.Equal("16 มีนาคม 2563", dic.Keys.First());
        }

        [Fact]
        public void GetPeriodDateFindsTheHalfMonthOfTheDraw()
        {
            // The arguments are a half-month index and a two-digit year. 5 and 63 give 2020-03-01,
            // 4 gives 2020-02-16, and 24 with 62 gives 2019-12-16. Index 3 would be 2020-02-01,
            // which is not in the list, so the call throws.
            Assert.Equal("2020-03-01", LottoManager.GetPeriodDate(5, 63, DATES));
            Assert.Equal("2020-02-16", LottoManager.GetPeriodDate(4, 63, DATES));
            Assert.Equal("2019-12-16", LottoManager.GetPeriodDate(24, 62, DATES));
            Assert.Throws<InvalidOperationException>(() => LottoManager.GetPeriodDate(3, 63, DATES));
        }
    }
}
