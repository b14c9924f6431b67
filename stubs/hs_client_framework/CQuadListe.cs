// Stand-in of the Zentevel client framework (hs_client_framework): own code, written from what hs_client_quad_audio calls.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace hs_client_framework
{
	public class CListeDataItem
	{
		public string myText1 = null;
	}

	// a list of lines and an action button below it
	public class CQuadListe
	{
		// _clickLine: the line of the items, -1 the 'back' line, -2 the 'top' line
		public delegate void DelegateOnClickCallback(int _topLine, int _clickLine);

		private ListBox myList = null;

		private ScrollViewer myScroll = null;

		private CButton myBtnAction = null;

		private int myBackLines = 0;

		private DelegateOnClickCallback myOnLineClick = null;

		private DelegateOnClickCallback myOnActionClick = null;

		public void show(Canvas _canvas, bool _withScroll, CButtonData _dataBtnAction, bool _withSelect, bool _withIcons)
		{
			myList = new ListBox();
			myList.Width = _canvas.Width;
			myList.Height = (_dataBtnAction != null) ? _dataBtnAction.myY : _canvas.Height;
			myList.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(onListClick);
			_canvas.Children.Add(myList);
			myList.ApplyTemplate();
			myScroll = ((Border)VisualTreeHelper.GetChild(myList, 0)).Child as ScrollViewer;
			myBtnAction = CButton.create(_dataBtnAction, _canvas, new CButton.DelegateOnClick(onActionClick));
		}

		public void setDataList(List<CListeDataItem> _items, int _topPos, DelegateOnClickCallback _onLineClick, DelegateOnClickCallback _onActionClick, bool _withBack)
		{
			myOnLineClick = _onLineClick;
			myOnActionClick = _onActionClick;
			myBackLines = _withBack ? 2 : 0;
			myList.Items.Clear();
			if (_withBack)
			{
				myList.Items.Add("back");
				myList.Items.Add("top");
			}
			foreach (CListeDataItem item in _items)
			{
				myList.Items.Add(item.myText1);
			}
			myScroll.ScrollToVerticalOffset(_topPos + myBackLines);
		}

		// first line of the items in view
		private int getTopLine()
		{
			return Math.Max(0, (int)myScroll.VerticalOffset - myBackLines);
		}

		private void onListClick(object _sender, MouseButtonEventArgs _e)
		{
			ListBoxItem item = ItemsControl.ContainerFromElement(myList, (DependencyObject)_e.OriginalSource) as ListBoxItem;
			if ((item != null) && (myOnLineClick != null))
			{
				int index = myList.ItemContainerGenerator.IndexFromContainer(item);
				myOnLineClick(getTopLine(), (index < myBackLines) ? -(index + 1) : index - myBackLines);
			}
		}

		private void onActionClick()
		{
			if (myOnActionClick != null)
			{
				int line = myList.SelectedIndex - myBackLines;
				myOnActionClick(getTopLine(), (line >= 0) ? line : -1);
			}
		}

		public void clear(Canvas _canvas)
		{
			_canvas.Children.Remove(myList);
			if (myBtnAction != null)
			{
				myBtnAction.clear();
			}
		}
	}
}
