/*
 * Covers storing and reloading the settings container, schedule evaluation by CServiceScheduler,
 * QR image persistence, the text and HTML parsers' handling of RT blocks, and empty-RTF detection.
 * Fits is the helper every schedule test uses: it builds a new scheduler for each date, so every
 * answer depends only on the description and the date given.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using C2Common;
using ER.Shared.Common;
using ER.Shared.Placeholders;
using ER.Shared.Placeholders.Utils;
using ER.Shared.RulesProcessor.Parser;
using ER.Shared.RulesProcessor.RTF;
using ER.Shared.RulesProcessor.Services;
using ER.Shared.Settings;
using ER.Shared.Settings.Conditions;
using ER.Shared.Settings.Conditions.UserFilters;
using ER.Shared.Settings.Scheduler;
using ExchangeRulesLib;
using Xunit;

namespace Backend.Tests
{
    // J10 (settings stored and loaded) and the schedule half of J1 (parts 006 and 012).
    public class ProcessorLibrariesTests
    {
        [Fact]
        public void SettingsAreStoredLoadedAndSignalled()
        {
            CSettingsContainer settings = new CSettingsContainer();
            CRuleDesc rule = new CRuleDesc("Disclaimer for sales", true);
            CRuleConditionSenderIs senderIs = new CRuleConditionSenderIs();
            senderIs.Filters.Add(new CUserFilterSmtpAddress("*@example.com", true));
            rule.Conditions.Add(senderIs);
            settings.RulesContainer.Add(rule);
            // A rule with a wildcard sender filter plus one advanced flag, both checked after
            // reloading.
            settings.AdvancedSettings.SplitMessages = true;

            CSettingsLoaderLocal loader = new CSettingsLoaderLocal(EnumSettingsFolderLocation.locationExport);
            // The change key is made before Store, so CheckIfKeysChanged reports the change that
            // Store signals.
            CSettingsChangeKey key = new CSettingsChangeKey(CProductConfig.ProductName);
            loader.Store(settings);

            Assert.True(key.CheckIfKeysChanged());
            // A separate loader reads back from the export location, so values come from storage
            // and not from the object in memory.
            CSettingsContainer loaded = new CSettingsLoaderLocal(EnumSettingsFolderLocation.locationExport).Load();
            CRuleDesc loadedRule = loaded.RulesContainer.Single();
            // The rule keeps its ID across store and load.
            Assert.Equal(rule.ID, loadedRule.ID);
            Assert.Equal("Disclaimer for sales", loadedRule.Name);
            // The SMTP filter's Addresses prints back the pattern it was built with.
            Assert.Equal("*@example.com", ((CUserFilterSmtpAddress)((CRuleConditionSenderIs)loadedRule.Conditions.Single()).Filters[0]).Addresses.ToString());
            Assert.True(loaded.AdvancedSettings.SplitMessages);
        }

        /// <summary>
        /// Returns whether the scheduler accepts date for desc.
        /// </summary>
        private static bool Fits(IScheduleDesc desc, DateTime date)
        {
            CServiceScheduler scheduler = new CServiceScheduler();
            scheduler.Proceed(desc, date);
            return scheduler.Result;
        }

        [Fact]
        public void SimpleRangeHoldsItsTimePoints()
        {
            CScheduleSimpleFromToDesc desc = new CScheduleSimpleFromToDesc();
            // A single range from 1 March 08:00 to 5 March 18:00: 17:00 on the last day is inside,
            // and 19:00 is past the end time.
            desc.Add(new CRuleDateRange(new DateTime(2026, 3, 1, 8, 0, 0), new DateTime(2026, 3, 5, 18, 0, 0)));
            Assert.True(Fits(desc, new DateTime(2026, 3, 5, 17, 0, 0)));
            Assert.False(Fits(desc, new DateTime(2026, 3, 5, 19, 0, 0)));
        }

        [Fact]
        public void DateRangeAndTimeWindowBoundEverySchedule()
        {
            CScheduleYearlyDesc desc = new CScheduleYearlyDesc { Months = new List<EnumMonths> { EnumMonths.March } };
            desc.RangeStart = new DateTime(2026, 3, 2);
            desc.RangeType = CScheduleTimeAndRangeDesc.EnumRangeType.EndBy;
            desc.RangeEnd = new DateTime(2026, 3, 20);
            // TimeType Range with the time window left as constructed: 12:00 passes and 18:00 does
            // not.
            desc.TimeType = CScheduleTimeAndRangeDesc.EnumTimeType.Range;

            Assert.True(Fits(desc, new DateTime(2026, 3, 10, 12, 0, 0)));
            // The 1st falls before RangeStart and the 21st after RangeEnd, so both fail even
            // though March is an allowed month.
            Assert.False(Fits(desc, new DateTime(2026, 3, 1, 12, 0, 0)));
            Assert.False(Fits(desc, new DateTime(2026, 3, 21, 12, 0, 0)));
            Assert.False(Fits(desc, new DateTime(2026, 3, 10, 18, 0, 0)));
        }

        [Fact]
        public void DailyScheduleRunsOnWeekdaysOrEveryXDays()
        {
            // 11 December 2026 is a Friday and 12 December a Saturday.
            CScheduleDailyDesc weekdays = new CScheduleDailyDesc(CScheduleDailyDesc.EnumDailyTrigger.OnWeekdays, 1);
            Assert.True(Fits(weekdays, new DateTime(2026, 12, 11)));
            Assert.False(Fits(weekdays, new DateTime(2026, 12, 12)));

            // Counting every 3 days from 1 December gives the 4th and the 7th; the 3rd and the 5th
            // fall between them.
            CScheduleDailyDesc everyThird = new CScheduleDailyDesc(CScheduleDailyDesc.EnumDailyTrigger.EveryXDays, 3) { LastDayCheck = new DateTime(2026, 12, 1) };
            Assert.False(Fits(everyThird, new DateTime(2026, 12, 3)));
            Assert.True(Fits(everyThird, new DateTime(2026, 12, 4)));
            Assert.False(Fits(everyThird, new DateTime(2026, 12, 5)));
            Assert.True(Fits(everyThird, new DateTime(2026, 12, 7)));
        }

        [Fact]
        public void WeeklyScheduleRunsOnItsDaysEveryNthWeek()
        {
            // With Interval 2 and the last check on Monday 30 November, Monday 7 December is only
            // one week on and fails, Tuesday 15 December is the wrong weekday, and Monday 14
            // December is two weeks on and fits.
            CScheduleWeeklyDesc desc = new CScheduleWeeklyDesc { Interval = 2, LastDateCheck = new DateTime(2026, 11, 30) };
            desc.DaysOfWeek.Add(DayOfWeek.Monday);
            Assert.False(Fits(desc, new DateTime(2026, 12, 7)));
            Assert.False(Fits(desc, new DateTime(2026, 12, 15)));
            Assert.True(Fits(desc, new DateTime(2026, 12, 14)));

            // The same two-week rule across a year boundary: from 28 December, 4 January fails and
            // 11 January fits.
            desc.LastDateCheck = new DateTime(2026, 12, 28);
            Assert.False(Fits(desc, new DateTime(2027, 1, 4)));
            Assert.True(Fits(desc, new DateTime(2027, 1, 11)));
        }

        [Fact]
        public void MonthlyScheduleNeedsMonthAndDayIncludingTheLastDay()
        {
            CScheduleMonthlyDesc desc = new CScheduleMonthlyDesc
            {
                Months = new List<EnumMonths> { EnumMonths.February },
                Days = new List<EnumDays> { EnumDays.Day10, EnumDays.LastDay }
            };
            Assert.True(Fits(desc, new DateTime(2026, 2, 10)));
            // 2024 is a leap year, so 29 February is the last day and fits, while the 28th is
            // neither day 10 nor the last day.
            Assert.True(Fits(desc, new DateTime(2024, 2, 29)));
            Assert.False(Fits(desc, new DateTime(2024, 2, 28)));
            // The day matches but March is not in Months, so the date fails.
            Assert.False(Fits(desc, new DateTime(2026, 3, 10)));
        }

        [Fact]
        public void QrImagesMadeBeforeAStartAreKept()
        {
            // A restarted CServiceQRImages created on the same container finds the item by its key
            // with the same image path, so items outlive the instance that made them.
            CServicesContainer services = new CServicesContainer();
            services.AddService(new CServiceCommonConfig());
            CQRItemContainer item = services.GetService<CServiceQRImages>().AddQRItem("D-QR-KEPT", new Bitmap(2, 2));
            CServiceQRImages restarted = new CServiceQRImages();
            restarted.Create(services);
            Assert.Equal(item.ImagePath, restarted.GetQRItem("D-QR-KEPT").ImagePath);
        }

        /// <summary>
        /// Ignores the placeholder and always returns "D-CUSTOM", so the tests see when a field was
        /// filled.
        /// </summary>
        private class CFixedCalculator : IPlaceholderValueCalculator
        {
            public void Proceed(IPlaceholderDesc placeholder) { }
            public IPlaceholderValue Result { get { return new CPlaceholderValueString("D-CUSTOM"); } }
        }

        [Fact]
        public void ParsersFillOrDropRtBlocksAndKeepWebImages()
        {
            string strBlob = CPlaceholderHelper.PlaceholderToBlob(new CPlaceholderSenderProperty("title"));
            string strOpen = CPlaceholderHelper.PlaceholderToBlob(new CPlaceholderRtOpenTag());
            string strClose = CPlaceholderHelper.PlaceholderToBlob(new CPlaceholderRtCloseTag());
            // All four parser parameters are null.
            CParserParams parameters = new CParserParams(null, null, null, null);

            CParserPureText text = new CParserPureText { CustomPlaceholderValueCalculator = new CFixedCalculator() };
            // The RT open and close markers disappear, and the field between them is replaced by
            // the calculator's value, giving "Title D-CUSTOM".
            text.Proceed("{C2RTOpen/" + strOpen + "}Title {C2Field/" + strBlob + "}{C2RTClose/" + strClose + "}", parameters);
            Assert.Equal("Title D-CUSTOM", text.Result);

            CParserHtml html = new CParserHtml("/tmp/templates/bottom.htm", null) { CustomPlaceholdersCalculator = new CFixedCalculator() };
            html.Proceed("<span id=C2RTOpen alt=\"" + strOpen + "\">{x}</span>Title <span id=C2Field alt=\"" + strBlob + "\">{x}</span>"
                + "<span id=C2RTClose alt=\"" + strClose + "\">{x}</span><img src=\"http://Example.com/Logo.png\">", parameters);
            // In HTML, the marker spans go as well, and the image URL is kept exactly, including
            // its letter case.
            Assert.Equal("Title D-CUSTOM<img src=\"http://Example.com/Logo.png\">", html.Result);

            // Without a calculator, and with an empty services container, the field yields no
            // value, so the whole RT block, including the text "Title ", is dropped, leaving only
            // the paragraph tags.
            CParserHtml unfilled = new CParserHtml(null, null);
            unfilled.Proceed("<p><span id=C2RTOpen alt=\"" + strOpen + "\">{x}</span>Title <span id=C2Field alt=\"" + strBlob + "\"><b>{x}</b></span>"
                + "<span id=C2RTClose alt=\"" + strClose + "\">{x}</span></p>", new CParserParams(null, null, null, new CServicesContainer()));
            Assert.Equal("<p></p>", unfilled.Result);
        }

        [Fact]
        public void RtfWithoutTextIsEmpty()
        {
            CRtfProcessor processor = new CRtfProcessor();
            // Only control words and an empty paragraph count as empty; one visible word makes the
            // text non-empty.
            Assert.True(processor.IsRtfTextEmpty("{\\rtf1\\ansi{\\fonttbl{\\f0 Arial;}}\\pard\\f0\\par}"));
            Assert.False(processor.IsRtfTextEmpty("{\\rtf1\\ansi{\\fonttbl{\\f0 Arial;}}\\pard\\f0 Hello\\par}"));
        }
    }
}
