using System;
using System.Text.RegularExpressions;

namespace ZalraVik.gdIMDbImporter
{
	public class gdConvertHTMLToText
	{
		/// <summary>
		/// Replaces numeric character references such as "&amp;#233;" with the character they name,
		/// one distinct reference at a time.
		/// </summary>
		public static string convertDec(string inputStr)
		{
			// Zamena Dec2HEx
			string[] matchList, charList;
			// Captures everything between "&#" and the first ";", so hex forms like "&#x41;" also
			// match but then fail the integer parse below.
			string pattern = @"(?<full>&\x23(?<char>.+?);)";

			Regex re = new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace | RegexOptions.CultureInvariant);

			MatchCollection retList = re.Matches(inputStr);
			if (retList.Count > 0)
			{
				matchList = new string[retList.Count];
				charList = new string[retList.Count];
				int count = 0;

				for (int i = 0; i < retList.Count; i++)
				{
					string currMatch = retList[i].Groups["full"].Captures[0].Value;

					// Walks the slots filled so far and records the match as soon as one slot
					// differs, so the list can still hold repeated references; each replace below
					// covers all copies anyway.
					for (int j = 0; j < i + 1; j++)
					{
						if (matchList[j] != currMatch)
						{
							// Value
							matchList[count] = retList[i].Groups["full"].Captures[0].Value;
							// Char
							charList[count] = retList[i].Groups["char"].Captures[0].Value;
							count++;
							break;
						}
					}
				}
				for (int i = 0; i < count; i++)
				{
					string replaceStr = matchList[i];
					int charCode;
					// Skips codes that are not decimal or fall outside 0..65535, leaving that
					// reference untouched rather than throwing in Convert.ToChar.
					if (!int.TryParse(charList[i], out charCode) || charCode < 0 || charCode > char.MaxValue)
						continue;
					string replaceChar = Convert.ToChar(charCode).ToString();
					// The matched text is used as a regex pattern; "&#" and ";" are not special,
					// and digits are literal, so "&#65;" replaces every occurrence with "A".
					inputStr = Regex.Replace(inputStr, replaceStr, replaceChar);
				}
			}

			return inputStr;
		}
	}
}
