// Stand-in of the Zentevel client framework (hs_client_framework): own code, written from what hs_client_quad_audio calls.
using System;

namespace hs_client_framework
{
	public class CLog
	{
		public static void logError(string _msg)
		{
			Console.Error.WriteLine("ERROR: " + _msg);
		}
	}
}
