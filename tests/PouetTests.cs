/*
 * Tests reading prod records from a question file, scraping a comment out of an HTML page loaded
 * through a file URI, and an end-to-end fetch. A record is a title, an author and comment lines
 * ending at a "--EOComment--" line.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using SchaedelSchaedelSchaedel;
using Xunit;

public class PouetTests
{
	[Fact]
	public void ReadsARecordInCapitalsWithItsCommentLinesJoined()
	{
		string file = Path.GetTempFileName();
		File.WriteAllText(file, "Rise\nUnique\nfirst line\n second line\n--EOComment--\nSpin\nCubic Team\nthird\n--EOComment--\n");
		var prod = new PouetObject(file);
		// Either record may be picked. Title and author come back in capitals, and "first line"
		// joined with " second line" gives "first line second line".
		Assert.Contains(prod.Title + "|" + prod.Author + "|" + prod.Comment, new[] { "RISE|UNIQUE|first line second line", "SPIN|CUBIC TEAM|third" });
	}

	[Fact]
	public void CommentKeepsLineBreaksAndDropsEntities()
	{
		string file = Path.GetTempFileName();
		File.WriteAllText(file, "<title>Rise by Unique :: pouet.net</title><div class='comment cite-1'><div class='content'>Great<br/>demo &amp; music<br />&lt;3</div></div>");
		// Each br tag becomes a newline, "&amp;" becomes " and ", and "&lt;" is dropped, leaving
		// "3".
		Assert.Equal("Great\ndemo  and  music\n3", new PouetScraper(new Uri(file).AbsoluteUri).ProdComment());
	}

	[Fact]
	public void FetchAppendsStandInProdsToTheQuestionFile()
	{
		var stub = Process.Start(new ProcessStartInfo("python3", "pouet.py 0") { RedirectStandardOutput = true });
		string cwd = Directory.GetCurrentDirectory();
		try
		{
			// The helper process prints a line whose last word is the port it listens on, and
			// http_proxy routes the program's requests through it.
			Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + stub.StandardOutput.ReadLine().Split(' ').Last());
			// A fresh temp directory makes sure pc2.txt holds only this run's records.
			Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
			// The argument "3" asks the entry point for three prods, which the assert counts by
			// their terminator lines.
			typeof(Game1).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "3" } });
			Assert.Equal(3, File.ReadAllLines("pc2.txt").Count(line => line == "--EOComment--"));
			var prod = new PouetObject("pc2.txt");
			Assert.Contains(prod.Title + "|" + prod.Author + "|" + prod.Comment, new[] {
				"RISE|UNIQUE|Smooth flow  and  great colours.Loved the end part!",
				"SPIN|CUBIC TEAM|Nice tunnel, its a keeper.Music  and  code by one guy?",
				"PAPER|PSYCHIC LINK|Stylish all the way 3" });
		}
		finally
		{
			// The working directory is restored and the helper process is stopped even when an
			// assert fails.
			Directory.SetCurrentDirectory(cwd);
			stub.Kill();
		}
	}
}
