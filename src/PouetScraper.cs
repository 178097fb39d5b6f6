/*
 * Downloads one pouet.net prod page and cuts its title, author and a random user comment out of
 * the raw HTML by splitting on fixed markers, converting each result to ASCII. Both constructors
 * load the page, so the three extract methods read the same stored content.
 */
using System;
using System.Text.RegularExpressions;
using System.Net;
using System.Text;

namespace SchaedelSchaedelSchaedel
{
	class PouetScraper
	{
		
		private string sitecontent;
		private string url = "";
		
		private Random rnd = new Random();

		
		/// <summary>
		/// Downloads once with a 500 ms request timeout; a failure reaches the caller.
		/// </summary>
		public PouetScraper (string url)
		{
			this.url = url;
			TimedWebClient wc = new TimedWebClient();
			wc.Timeout = 500;
			sitecontent = wc.DownloadString(url);
		}

		/// <summary>
		/// Keeps drawing random prod pages until one downloads within 500 ms.
		/// </summary>
		public PouetScraper ()
		{
			url = getRandomProdURL();
			bool success = false;		
			TimedWebClient wc = new TimedWebClient();
			wc.Timeout = 500;
			do {
				try {
					sitecontent = wc.DownloadString(url);
					success = true;
				} catch {
					url = getRandomProdURL();
					success = false;
				}
			
			} while(!success);
			
		}


		/// <summary>
		/// Text between the first title tags, cut before the first ' by '; characters outside ASCII
		/// become '?' in the conversion.
		/// </summary>
		public string ProdTitle(){
			String title = sitecontent.Split(new string[] { "<title>" }, StringSplitOptions.None)[1];
			title = title.Split(new string[] { "</title>" }, StringSplitOptions.None)[0];
			title = title.Split (new string[]{" by "}, StringSplitOptions.None)[0];
			byte[] utf8Bytes = System.Text.Encoding.UTF8.GetBytes(title);
			byte[] asciiBytes = System.Text.Encoding.Convert(System.Text.Encoding.UTF8, System.Text.Encoding.ASCII, utf8Bytes);
			return System.Text.Encoding.ASCII.GetString(asciiBytes);
		}


		/// <summary>
		/// The author lies between ' by ' and ' ::' in the page title; on any parse failure the
		/// loop exits and an empty string is returned.
		/// </summary>
		public string ProdAuthor(){
			string author = "";
			do {
				try {
					author = sitecontent.Split (new string[]{"<title>"}, StringSplitOptions.None) [1];
					author = author.Split (new string[]{"</title>"}, StringSplitOptions.None) [0];
					author = author.Split (new string[]{" by "}, StringSplitOptions.None) [1];
					author = author.Split (new string[]{" ::"}, StringSplitOptions.None) [0];
					
					byte[] utf8Bytes = System.Text.Encoding.UTF8.GetBytes (author);
					byte[] asciiBytes = System.Text.Encoding.Convert (System.Text.Encoding.UTF8, System.Text.Encoding.ASCII, utf8Bytes);
					return System.Text.Encoding.ASCII.GetString (asciiBytes);
				} catch {
					author = "?No Info?";
				}

			}while(author == "--false--");
			return "";
		}

		public string ProdComment(){
			System.Net.WebClient wc = new WebClient();
			
			string comment = "Norsazo";
			try {
				// Pieces after the first follow a comment marker; the pick lies in 1 to Length-2,
				// so with five pieces piece 1, 2 or 3 is used. With one piece Next throws and
				// --false-- is returned.
				string[] commentlist = sitecontent.Split (new string[]{"comment cite"}, StringSplitOptions.None);
				
				comment = commentlist [rnd.Next(1,commentlist.Length-1)];
				comment = comment.Split (new string[]{"<div class='content'>"}, StringSplitOptions.None) [1];
				comment = comment.Split (new string[]{"</div>"}, StringSplitOptions.None) [0];

				comment = comment.Replace ("<br/>", "\n");
				comment = comment.Replace ("<br>", "\n");
				comment = comment.Replace ("<br />", "\n");
				comment = comment.Replace ("&amp;", " and ");

				// Drops any other entity such as &quot;, matching from an ampersand to the last
				// semicolon before whitespace.
				Regex rgx = new Regex("&[^\\s]*;");
				comment = rgx.Replace (comment, "");

				byte[] utf8Bytes = System.Text.Encoding.UTF8.GetBytes (comment);
				byte[] asciiBytes = System.Text.Encoding.Convert (System.Text.Encoding.UTF8, System.Text.Encoding.ASCII, utf8Bytes);
				return System.Text.Encoding.ASCII.GetString (asciiBytes);
			} catch {
				return "--false--";
			}
		}

		public string getRandomProdURL(){
			// The upper bound is exclusive, so ids run from 1 to 51999.
			return "http://www.pouet.net/prod.php?which="+rnd.Next(1, 52000);
		}
	}
}
