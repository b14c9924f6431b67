// Stand-in of the Zentevel client framework (hs_client_framework): own code, written from what hs_client_quad_audio calls.
using System.Collections.Generic;
using System.Windows.Controls;

namespace hs_client_framework
{
	public class CQuadEnvironment
	{
		public static CQuadEnvironment _item = new CQuadEnvironment();

		// the client's main canvas
		public Canvas mainCanvas = null;

		private List<IQuadContent> myContents = new List<IQuadContent>();

		public void addContent(IQuadContent _content)
		{
			myContents.Add(_content);
		}

		// hands a message to every content the client has
		public void sendBroadcast(string _msg, string _value)
		{
			foreach (IQuadContent content in myContents)
			{
				content.onBroadcast(_msg, _value);
			}
		}
	}
}
