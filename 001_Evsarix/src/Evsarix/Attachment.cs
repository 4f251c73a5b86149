/*
 * Immutable holder for an attachment's URL, checksum, file name and extra cargo table, built from
 * decoded bridge data and convertible back into a Hashtable.
 */
using System.Collections;
namespace Evsarix
{
	public class Attachment 
	{
		public Attachment (string url, string checksum, string fileName, Hashtable cargo)
		{
			this.Url = url;
			this.Checksum = checksum;
			this.FileName = fileName;
			this.Cargo = cargo;
		}

		public string Url { get; private set ;}
		public string Checksum { get; private set; }
		public string FileName { get; private set; }
		public Hashtable Cargo { get; private set; }

		/// <summary>
		/// Builds a new table keyed "fileName", "url", "cargo" and "checksum"; null properties are
		/// stored as null values, and the cargo table is placed by reference.
		/// </summary>
		public Hashtable ToTable ()
		{
			var result = new Hashtable ();
			result.Add ("fileName", this.FileName);
			result.Add ("url", this.Url);
			result.Add ("cargo", this.Cargo);
			result.Add ("checksum", this.Checksum);
			return result;
		}

		public override string ToString ()
		{
			return string.Format ("[Attachment: Url={0}, Checksum={1}, FileName={2}, Cargo={3}]", Url, Checksum, FileName, Cargo);
		}
	}
}
