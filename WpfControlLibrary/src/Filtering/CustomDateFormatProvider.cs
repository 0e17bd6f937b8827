/*
 * Keeps a per-culture registry of providers that add extra date input formats and keyword regex
 * patterns to a caller's lists. The static constructor registers an English provider under en-GB
 * and en-US and a Swedish one under sv-SE. RegisterProvider overwrites any existing entry. Callers
 * look a provider up by culture name and call its two methods, whose base versions add nothing.
 */
using System;
using System.Collections.Generic;

namespace WpfControlLibrary.Filtering
{
	public class CustomDateFormatProvider
	{
		private static Dictionary<string, CustomDateFormatProvider> _customProviders;

		static CustomDateFormatProvider()
		{
			_customProviders = new Dictionary<string, CustomDateFormatProvider>();
			RegisterProvider("en-GB", new CustomDateFormatProviderEn());
			RegisterProvider("en-US", new CustomDateFormatProviderEn());
			RegisterProvider("sv-SE", new CustomDateFormatProviderSvse());
		}

		public static void RegisterProvider(string cultureName, CustomDateFormatProvider provider)
		{
			_customProviders[cultureName] = provider;
		}

		/// <summary>
		/// Returns null for a culture with no registered provider; a null culture name makes the
		/// dictionary throw ArgumentNullException.
		/// </summary>
		public static CustomDateFormatProvider GetProvider(string cultureName)
		{
			CustomDateFormatProvider provider = null;
			if (_customProviders.TryGetValue(cultureName, out provider))
				return provider;
			return null;
		}

		public virtual void AddCustomDateFormats(List<string> dateFormats)
		{
		}

		public virtual void AddKeywordPatterns(Action<DateKeywords, string> SetPattern)
		{
		}
	}

	public class CustomDateFormatProviderEn : CustomDateFormatProvider
	{
		public override void AddCustomDateFormats(List<string> dateFormats)
		{
            // The English formats put the month before the day. This class adds no keyword
            // patterns because it keeps the empty base AddKeywordPatterns.
            dateFormats.Add("MM/DD");
            dateFormats.Add("MM/DD YY");
            dateFormats.Add("MM/DD YYYY");

            dateFormats.Add("MMM DD");
            dateFormats.Add("MMM DD YY");
            dateFormats.Add("MMM DD YYYY");

            dateFormats.Add("MMDDYY");
            dateFormats.Add("MMDDYYYY");

            dateFormats.Add("MM DD YY");
            dateFormats.Add("MM DD YYYY");
		}
	}

	class CustomDateFormatProviderSvse : CustomDateFormatProvider
	{
		public override void AddCustomDateFormats(List<string> dateFormats)
		{
			// The Swedish formats put the day before the month, and the all-digit ones start with
			// the year.
			dateFormats.Add("DD/MM");
            dateFormats.Add("DD/MM YY");
            dateFormats.Add("DD/MM YYYY");

			dateFormats.Add("DD MMM");
			dateFormats.Add("DD MMM YY");
			dateFormats.Add("DD MMM YYYY");

			dateFormats.Add("YYMMDD");
			dateFormats.Add("YYYYMMDD");

			dateFormats.Add("YY MM DD");
			dateFormats.Add("YYYY MM DD");
		}

		public override void AddKeywordPatterns(Action<DateKeywords, string> SetPattern)
		{
			// Each pattern is anchored with ^ and makes the word's ending optional, so an
			// abbreviation or the full word matches: ^sep(t(ember)?)? accepts sep, sept and
			// september.
			SetPattern(DateKeywords.jan, "^jan(uari)?");
			SetPattern(DateKeywords.feb, "^feb(ruari)?");
			SetPattern(DateKeywords.mar, "^mar(s)?");
			SetPattern(DateKeywords.apr, "^apr(il)?");
			SetPattern(DateKeywords.may, "^maj");
			SetPattern(DateKeywords.jun, "^jun(i)?");
			SetPattern(DateKeywords.jul, "^jul(i)?");
			SetPattern(DateKeywords.aug, "^aug(usti)?");
			SetPattern(DateKeywords.sep, "^sep(t(ember)?)?");
			SetPattern(DateKeywords.oct, "^okt(ober)?");
			SetPattern(DateKeywords.nov, "^nov(ember)?");
			SetPattern(DateKeywords.dec, "^dec(ember)?");
			SetPattern(DateKeywords.mon, "^mån(dag)?");
			SetPattern(DateKeywords.tue, "^tis(dag)?");
			SetPattern(DateKeywords.wed, "^ons(dag)?");
			SetPattern(DateKeywords.thu, "^tor(s(dag)?)?");
			SetPattern(DateKeywords.fri, "^fre(dag)?");
			SetPattern(DateKeywords.sat, "^lör(dag)?");
			SetPattern(DateKeywords.sun, "^sön(dag)?");
			SetPattern(DateKeywords.future, "^n(ästa)?");
			SetPattern(DateKeywords.past, "^sen(aste)?|förra|tidigare");
			// add also matches a leading digit or plus sign, and subtract matches a leading minus
			// sign.
			SetPattern(DateKeywords.add, "^(\\+|\\d|eft(er)?|från)");
			SetPattern(DateKeywords.subtract, "^(\\-|inn(an)?|sedan)");
			// The three relative-day patterns allow optional whitespace after i. Yesterday and
			// tomorrow need g or m next, while everything after i in the today pattern is
			// optional.
			SetPattern(DateKeywords.yesterday, "^i\\s?g(år)?");
			SetPattern(DateKeywords.today, "^i\\s?d?(ag)?");
			SetPattern(DateKeywords.tomorrow, "^i\\s?m(orgon)?");
			SetPattern(DateKeywords.day, "^d(ag)?(ar)?");
			SetPattern(DateKeywords.week, "^v(eck)?(a|or)?");
			SetPattern(DateKeywords.month, "^m(ånad)?(er)?");
			SetPattern(DateKeywords.year, "^å(r)?");
		}
	}
}
