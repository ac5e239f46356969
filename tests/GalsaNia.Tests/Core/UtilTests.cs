/*
 * Checks the collection and math helpers, exception formatting and the static Logger event. The
 * logging test subscribes to a static event, so it unsubscribes in a finally block to keep its
 * handler from seeing logs from other tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalsaNia.Core.Util;
using GalsaNia.Core.Utils;
using Xunit;

namespace GalsaNia.Tests.Core
{
	public class UtilTests
	{
		[Fact]
		public void Utility_ExtensionsAndMath()
		{
			var list = new List<int> { 1, 2, 3 };
			list.Swap(0, 2);
			Assert.Equal(new[] { 3, 2, 1 }, list);
			// -1 modulo 3 is kept in 0..2, giving 2.
			Assert.Equal(2, MathUtil.PositiveModulo(-1, 3));
			// Asking for all three elements returns each one once in any order, so they are sorted
			// before comparing.
			Assert.Equal(new[] { 3, 2, 1 }, list.GetRandomDistinctElements(3).OrderByDescending(x => x));
			// ToList forces enumeration, so the too-large request throws whether the helper checks
			// eagerly or lazily.
			Assert.Throws<ArgumentException>(() => list.GetRandomDistinctElements(4).ToList());
			// Every element that ties for the minimum is returned, in input order.
			Assert.Equal(new[] { "bb", "cc" }, new[] { "ddd", "bb", "cc" }.ElemenentWithMin(s => s.Length));
			Assert.Equal(new[] { 0 }, new[] { 4, 0, 9 }.ElemenentWithMin(x => x));
			Assert.Equal(new[] { 0.0 }, new[] { 2.5, 0, 7 }.ElemenentWithMin(x => x));
			Assert.Equal(new[] { 0, 0 }, new[] { 3, 0, 5, 0 }.ElemenentWithMin(x => x));
			Assert.Same(list, list.AsList());
			Assert.Equal(new[] { 7 }, 7.Yield().AsArray());
			Assert.Null(((IEnumerable<int>)null).AsArray());
			var lazy = Enumerable.Range(0, 2).Select(x => x);
			// A deferred Select query comes back as an ICollection rather than as the query
			// itself.
			Assert.IsAssignableFrom<ICollection<int>>(lazy.AsMultiEnumerable());

			Exception error;
			try { throw new InvalidOperationException("outer", new ArgumentException("inner")); }
			catch (Exception e) { error = e; }
			// The formatted text has the outer message on its first line and the inner message on
			// a tab-indented line.
			var lines = error.GetFormatted().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
			Assert.Equal("outer", lines[0]);
			Assert.Contains("\tinner", lines);
		}

		[Fact]
		public void Logging_RaisesEventsWithLevelsAndTimes()
		{
			var seen = new List<LogEventArgs>();
			EventHandler<LogEventArgs> handler = (s, e) => seen.Add(e);
			Logger.LoggingMessage += handler;
			try
			{
				Logger.Log("plain");
				// A WebError is logged at Error level with its data included in the message.
				Logger.Log(new GalsaNia.Core.WebServices.WebError { message = "failed", data = new object[] { "detail" } });
				Logger.ResetTime();
				// TimeLog after ResetTime reports the step under a [time:m] prefix.
				Logger.TimeLog("step");
			}
			finally
			{
				Logger.LoggingMessage -= handler;
			}
			// This is logged after the handler is removed, so it must not reach the list.
			Logger.Log("unheard");

			Assert.Equal(LogLevel.Log, seen.Single(e => e.message == "plain").level);
			var error = seen.Single(e => e.message.Contains("failed"));
			Assert.Equal(LogLevel.Error, error.level);
			Assert.Contains("detail", error.message);
			Assert.Contains(seen, e => e.message.StartsWith("[time:m]step took "));
			Assert.DoesNotContain(seen, e => e.message == "unheard");
		}
	}
}
