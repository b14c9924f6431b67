// Stand-in of the Zentevel client framework (hs_client_framework): own code, written from what hs_client_quad_audio calls.
using System.Windows;
using System.Windows.Controls;
using System.Xml;

namespace hs_client_framework
{
	// position and size of a design element, from its attributes x, y, width and height;
	// the reader stays on the element
	public class CDesignData
	{
		public int myX = 0;

		public int myY = 0;

		public int myWidth = 0;

		public int myHeight = 0;

		public CDesignData(XmlReader _xmlRead)
		{
			myX = readInt(_xmlRead, "x");
			myY = readInt(_xmlRead, "y");
			myWidth = readInt(_xmlRead, "width");
			myHeight = readInt(_xmlRead, "height");
		}

		private static int readInt(XmlReader _xmlRead, string _name)
		{
			string tmp = _xmlRead.GetAttribute(_name);
			return (tmp != null) ? int.Parse(tmp) : 0;
		}

		public void place(FrameworkElement _element)
		{
			Canvas.SetLeft(_element, myX);
			Canvas.SetTop(_element, myY);
			_element.Width = myWidth;
			_element.Height = myHeight;
		}
	}

	public class CButtonData : CDesignData
	{
		// the button's caption
		public string myText = null;

		public CButtonData(XmlReader _xmlRead) : base(_xmlRead)
		{
			myText = _xmlRead.GetAttribute("text");
		}
	}

	public class CTextData : CDesignData
	{
		public CTextData(XmlReader _xmlRead) : base(_xmlRead)
		{
		}
	}

	public class CIconVectorData : CDesignData
	{
		public CIconVectorData(XmlReader _xmlRead) : base(_xmlRead)
		{
		}
	}

	public class CClickAreaData : CDesignData
	{
		public CClickAreaData(XmlReader _xmlRead) : base(_xmlRead)
		{
		}
	}
}
