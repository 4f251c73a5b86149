using System;

namespace Evsarix
{
	public class EvsarixException : Exception
	{
		public EvsarixException(string str): base(str){

		}
	}
}
