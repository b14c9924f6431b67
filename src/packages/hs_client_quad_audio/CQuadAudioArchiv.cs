/*
 * Shows the audio folder browser as a list panel. onProjectData takes the root folder from the
 * "path" attribute of a "music" element, and onDesignData takes the action button layout. run
 * hands the root to the shared CAudioNavigation, so project data must arrive before run. show
 * builds the list from the navigator. The two click callbacks turn list clicks into navigation or
 * playback, after which onArchivChanged redraws the list from the navigator's new state.
 */
using System;
using System.IO;
using System.Xml;
using System.Windows;
using System.Windows.Controls;
using hs_client_framework;

namespace hs_client_quad_audio
{
	// --------------------------
	// --------------------------
	// --------------------------

	public class CQuadAudioArchiv : IQuadContent
	{
		private CButtonData dataBtnAction = null;

		/// <summary>
		/// List control created by show and released by clear. onArchivChanged draws into it, so it
		/// is only valid between those two calls.
		/// </summary>
		private CQuadListe listeFull = null;

		private string myTitel = null;

		private int myId = 0;

		private string baseUri = null;

		private	CAudioNavigation	audioNav = null;

		private Canvas myDisplay = null;

		public CQuadAudioArchiv()
		{
			audioNav = CAudioNavigation.create();
		}

		// -----------------------------------

		public void init(int _id, string _titel)
		{
			myId = _id;
			myTitel = _titel;
		}

		public int _id
		{
			get { return myId; }
			set { myId = value; }
		}

		public string _title
		{
			get { return myTitel; }
			set { myTitel = value; }
		}

		public void onAbortAction()
		{
		}

		public void onHaltPlugin()
		{
		}

		public void onSetConfigState(bool _state)
		{
		}

		// -----------------------------------
		// --------- from XML ----------------
		// -----------------------------------

		public void onProjectData(byte[] _data)
		{
			Stream str = new MemoryStream(_data);
			XmlReader xmlRead = XmlReader.Create(str);
			// Positions on the root element. The loop then reads until that root's end tag; the
			// root's own attributes are not used here.
			xmlRead.MoveToContent();
			if (!xmlRead.IsEmptyElement)
			{
				string compareName = xmlRead.Name;
				while (xmlRead.Read())
				{
					// Stops at the end tag carrying the root's name, so nothing after the root is
					// read.
					if (xmlRead.NodeType == XmlNodeType.EndElement && xmlRead.Name == compareName)
					{
						break;
					}
					if (xmlRead.NodeType == XmlNodeType.Element)
					{
						switch (xmlRead.Name)
						{
							// -------------------
							case "music":
								baseUri = xmlRead.GetAttribute("path");
								break;
							// -------------------
						}
					}
				}
			}
		}

		public void onUserDefData(byte[] _data)
		{
		}

		// -----------------------------------

		public void onBroadcast(string _msg, string _value)
		{
		}

		public void onDesignData(byte[] _data)
		{
			Stream str = new MemoryStream(_data);
			XmlReader xmlRead = XmlReader.Create(str);
			xmlRead.MoveToContent();
			if (!xmlRead.IsEmptyElement)
			{
				string compareName = xmlRead.Name;
				while (xmlRead.Read())
				{
					if (xmlRead.NodeType == XmlNodeType.EndElement && xmlRead.Name == compareName)
					{
						break;
					}
					if (xmlRead.NodeType == XmlNodeType.Element)
					{
						switch (xmlRead.Name)
						{
							// -------------------
							case "action_btn":
								dataBtnAction = new CButtonData(xmlRead);
								break;
							// -------------------
						}
					}
				}
			}
		}

		public void run(Canvas _display)
		{
			myDisplay = _display;
			// Passes the root read from project data; with no root, the navigator loads nothing.
			audioNav.run(baseUri);
		}

		public void show(int _pos)
		{
			try
			{
				listeFull = new CQuadListe();
				listeFull.show(myDisplay, true, dataBtnAction, true, false);
				// The last argument is true when below the root, meaning the stack holds at least
				// one parent listing. getArchivList(true) reloads from the root if no listing
				// exists yet.
				listeFull.setDataList(audioNav.getArchivList(true), audioNav.getTopPos(), new CQuadListe.DelegateOnClickCallback(onLineClickCallback), new CQuadListe.DelegateOnClickCallback(onActionClickCallback), audioNav.getArchivLevel() > 0);
			}
			catch (Exception e)
			{
				CLog.logError(e.ToString());
			}
		}

		public void clear()
		{
			if (listeFull != null)
			{
				listeFull.clear(myDisplay);
				listeFull = null;
			}
		}

		public void onDataChanged(int _type, int _key)
		{
		}

		public void onActionClickCallback(int _topLine, int _clickLine)
		{
			// A file line's action button plays it; negative control codes are ignored here.
			if (_clickLine >= 0)
			{
				audioNav.playLocal(_clickLine);
			}
		}

		public void onLineClickCallback(int _topLine, int _clickLine)
		{
			// Negative line numbers are control codes from the list: -1 goes up one level and -2
			// returns to the root. Both then redraw through onArchivChanged.
			if (_clickLine == -1)
			{
				audioNav.goBack(new CAudioNavigation.DelegateOnArchivChanged(onArchivChanged));
			}
			else if (_clickLine == -2)
			{
				audioNav.goTop(new CAudioNavigation.DelegateOnArchivChanged(onArchivChanged));
			}
			else
			{
				bool isDir = audioNav.getLineIsDir(_clickLine);
				if (isDir)
				{
					// Saves the scroll position on the listing being left. That listing is pushed
					// by loadContent, so going back later restores the same position.
					audioNav.setTopPos(_topLine);
					audioNav.selectPos(_clickLine, new CAudioNavigation.DelegateOnArchivChanged(onArchivChanged));
				}
				else
				{
					audioNav.playLocal(_clickLine);
				}
			}
		}

		public void onArchivChanged()
		{
			// Passes false, so a missing listing yields an empty list instead of a reload from the
			// root.
			listeFull.setDataList(audioNav.getArchivList(false), audioNav.getTopPos(), new CQuadListe.DelegateOnClickCallback(onLineClickCallback), new CQuadListe.DelegateOnClickCallback(onActionClickCallback), audioNav.getArchivLevel() > 0);
		}
	}
}
