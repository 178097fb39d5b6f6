/*
 * Holds one prod's uppercase-free title, author and comment, read either from a local record file
 * or from a live pouet.net page through PouetScraper.
 */
using System;
using System.IO;
using System.Threading;

namespace SchaedelSchaedelSchaedel{
	public class PouetObject{

		private string comment = "";
		private string author = "";
		private string title = "";
		Random rnd = new Random();
		
		/// <summary>
		/// Records are a title line, an author line and comment lines up to a line exactly
		/// --EOComment--, joined with no separator. Three records split into four pieces, so n is 1
		/// to 3 and the loop keeps record n, title and author uppercased.
		/// </summary>
		public PouetObject(string file){
			StreamReader reader = new StreamReader(file);
			
			int n = rnd.Next (1, File.ReadAllText (file).Split (new string[]{"--EOComment--"}, StringSplitOptions.None).Length);
			Thread.Sleep (5);
			for(int i=0;i<n;i++){
				comment = "";
				title = reader.ReadLine().ToUpper();
				author = reader.ReadLine().ToUpper();
				String line;
				while((line = reader.ReadLine())!="--EOComment--"){
					comment+=line;
				}
			}
			reader.Close();
		}

		/// <summary>
		/// Any exception counts as --false-- and a fresh scraper is tried.
		/// </summary>
		public PouetObject(){
			do {
				try {
					var scraper = new PouetScraper ();
					comment = scraper.ProdComment ();
					title = scraper.ProdTitle ();
					author = scraper.ProdAuthor ();
				} catch {
					comment = "--false--";
				}

			} while(comment == "--false--");
		}

		public string Comment
		{
		    get { return comment; }
		    set { comment = value; }
		}

		public string Author
		{
		    get { return author; }
		    set { author = value; }
		}

		public string Title
		{
		    get { return title; }
		    set { title = value; }
		}
	}
}
