// Stand-in of the Zentevel client framework (hs_client_framework): own code, written from what hs_client_quad_audio calls.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace hs_client_framework
{
	public class CButton : Button
	{
		public delegate void DelegateOnClick();

		private DelegateOnClick myOnClick = null;

		// null when there is no data
		public static CButton create(CButtonData _data, Canvas _canvas, DelegateOnClick _onClick)
		{
			if (_data == null)
			{
				return null;
			}
			CButton result = new CButton();
			result.Content = _data.myText;
			result.myOnClick = _onClick;
			_data.place(result);
			_canvas.Children.Add(result);
			return result;
		}

		protected override void OnClick()
		{
			base.OnClick();
			if (myOnClick != null)
			{
				myOnClick();
			}
		}

		public void clear()
		{
			((Panel)Parent).Children.Remove(this);
		}
	}

	public class CText : TextBlock
	{
		public static CText create(CTextData _data, Canvas _canvas)
		{
			if (_data == null)
			{
				return null;
			}
			CText result = new CText();
			_data.place(result);
			_canvas.Children.Add(result);
			return result;
		}

		public string _text
		{
			get { return Text; }
			set { Text = value; }
		}

		public void clear()
		{
			((Panel)Parent).Children.Remove(this);
		}
	}

	// a plain filled rectangle; overlapping icons darken each other
	public class CIconVector : Border
	{
		private int myFullWidth = 0;

		private int myPercentFromLeft = 100;

		public static CIconVector create(CIconVectorData _data, Canvas _canvas)
		{
			if (_data == null)
			{
				return null;
			}
			CIconVector result = new CIconVector();
			result.Background = new SolidColorBrush(Color.FromArgb(0x40, 0, 0, 0));
			result.myFullWidth = _data.myWidth;
			_data.place(result);
			_canvas.Children.Add(result);
			return result;
		}

		// 0..100: how far from the left the icon reaches
		public int _percentFromLeft
		{
			get { return myPercentFromLeft; }
			set
			{
				myPercentFromLeft = value;
				Width = myFullWidth * value / 100.0;
			}
		}

		public void clear()
		{
			((Panel)Parent).Children.Remove(this);
		}
	}

	// the content adds it to its canvas itself
	public class CClickArea : Border
	{
		public delegate void DelegateOnClick(Point _pos);

		private DelegateOnClick myOnClick = null;

		public CClickArea(CClickAreaData _data)
		{
			Background = Brushes.Transparent;
			_data.place(this);
		}

		public void run(DelegateOnClick _onClick)
		{
			myOnClick = _onClick;
		}

		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);
			if (myOnClick != null)
			{
				myOnClick(e.GetPosition(this));
			}
		}

		public void clear()
		{
			myOnClick = null;
		}
	}
}
