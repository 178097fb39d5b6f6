using System;
using System.IO;

namespace SchaedelSchaedelSchaedel
{
#if WINDOWS || XBOX
	public static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			if (args.Length > 0)
			{
				for (int i = 0; i < int.Parse(args[0]); i++)
				{
					PouetObject prod = new PouetObject();
					File.AppendAllText("pc2.txt", prod.Title + "\n" + prod.Author + "\n" + prod.Comment + "\n--EOComment--\n");
				}
				return;
			}
			using (Game1 game = new Game1())
			{
				game.Run();
			}
		}
	}
#endif
}
