using System.IO;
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
		Assert.Contains(prod.Title + "|" + prod.Author + "|" + prod.Comment, new[] { "RISE|UNIQUE|first line second line", "SPIN|CUBIC TEAM|third" });
	}
}
