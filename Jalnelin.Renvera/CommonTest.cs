/*
 * An NUnit fixture that calls AppendParamToURL and FormatPlural with fixed inputs and compares
 * each result to an exact expected string.
 */
using NUnit.Framework;

namespace Jalnelin.Renvera
{
	[TestFixture]
	public class CommonTest
	{
		[Test]
		public void AppendQueryParameter()
		{
			string url = "http://www.example.org/dir?a=a&b=b";
			string ret = "";
			string exp = "";

			// replace
			ret = Common.AppendParamToURL(url, "a", "new");
			exp = "http://www.example.org/dir?a=new&b=b";
			Assert.AreEqual(exp, ret);

			ret = Common.AppendParamToURL(url, "b", "new");
			exp = "http://www.example.org/dir?a=a&b=new";
			Assert.AreEqual(exp, ret);

			// The name c is absent from a query that already exists, so the pair is appended after
			// &.
			ret = Common.AppendParamToURL(url, "c", "new");
			exp = "http://www.example.org/dir?a=a&b=b&c=new";
			Assert.AreEqual(exp, ret);

			url = "http://www.example.org/dir";

			// The URL has no query, so the new pair starts it with ?.
			ret = Common.AppendParamToURL(url, "a", "new");
			exp = "http://www.example.org/dir?a=new";
			Assert.AreEqual(exp, ret);

			// The names aa and ba end in a, but only the standalone a=c may change.
			url = "http://www.example.org/dir?aa=a&ba=b&a=c";

			ret = Common.AppendParamToURL(url, "a", "new");
			exp = "http://www.example.org/dir?aa=a&ba=b&a=new";
			Assert.AreEqual(exp, ret);

		}

		[Test]
		public void FormatPlural()
		{
			string actual = "";
			string expected = "";

			expected = "1 Message";
			actual = Jalnelin.Renvera.Common.FormatPlural(1, "Message", "Messages");
			Assert.AreEqual(actual, expected);

			expected = "2 Messages";
			actual = Jalnelin.Renvera.Common.FormatPlural(2, "Message", "Messages");
			Assert.AreEqual(actual, expected);

			// Zero takes the plural form, because only a count of exactly 1 is singular.
			expected = "0 Messages";
			actual = Jalnelin.Renvera.Common.FormatPlural(0, "Message", "Messages");
			Assert.AreEqual(actual, expected);

			// Negative counts also take the plural form.
			expected = "-1 Messages";
			actual = Jalnelin.Renvera.Common.FormatPlural(-1, "Message", "Messages");
			Assert.AreEqual(actual, expected);



		}
	}
}
