/*
 * Keeps the browsing state of a folder tree of audio files: a current listing plus a stack of
 * parent listings, rooted at a base folder. run sets the root and loads it. selectPos goes down a
 * level by pushing the current listing and loading a subfolder. goBack pops one level, and goTop
 * returns to the root entry at the bottom of the stack. Listings that leave the navigation are
 * released with clear, and create hands out one shared instance.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using hs_client_framework;

namespace hs_client_quad_audio
{
	// -----------------------------------------------
	// -----------------------------------------------
	public class CAudioNavigation
    {
		public delegate void DelegateOnArchivChanged();

		/// <summary>
		/// Shared instance returned by create; it is built on the first call and reused after that.
		/// </summary>
		private static CAudioNavigation audioNavInstance = null;
		public static CAudioNavigation create()
		{
			if (audioNavInstance == null)
			{
				audioNavInstance = new CAudioNavigation();
			}
			return audioNavInstance;
		}

		private	string					baseUri = null;

		/// <summary>
		/// Parent listings, oldest first. Index 0 is the root listing and the last entry is the
		/// direct parent of audioList, so the count equals the folder depth below the root.
		/// </summary>
		private	List<CAudioList>		stackList = null;
		
		private	CAudioList				audioList = null;

		/// <summary>
		/// Set only by selectPos and kept after that. Every later loadContent, including the reload
		/// in callTop, invokes it as well.
		/// </summary>
		private	DelegateOnArchivChanged	onArchivChanged = null;
		public CAudioNavigation()
		{
		}

		public void run(string _baseUri)
		{
			try
			{
				baseUri = _baseUri;
				if (baseUri != null)
				{
						stackList = new List<CAudioList>();
						callTop();
				}
			}
			catch (Exception e)
			{
				CLog.logError(e.ToString());
			}
		}

		private void clearStackList()
		{
			try
			{
				if (stackList != null)
				{
					// Removes entries from the front, clearing each listing before dropping it.
					while (stackList.Count > 0)
					{
						stackList[0].clear();
						stackList.RemoveAt(0);
					}
				}
			}
			catch (Exception e)
			{
				CLog.logError(e.ToString());
			}
		}

		public List<CListeDataItem> getArchivList(bool _canReload)
		{
			if (audioList != null)
			{
				return audioList.getCompleteList();
			}
			else
			{
				// Only a caller that allows a reload rebuilds from the root. Otherwise an empty
				// list is returned instead of null.
				if (_canReload)
				{
					callTop();
					if (audioList != null)
					{
						return audioList.getCompleteList();
					}
				}
				return new List<CListeDataItem>();
			}
		}

		public bool	getLineIsDir(int _line)
		{
			if (audioList != null)
			{
				return audioList.getLineIsDir(_line);
			}
			return false;
		}

		private void callTop()
		{
			try
			{
				if (baseUri != null)
				{
					if (audioList != null)
					{
						audioList.clear();
						audioList = null;
					}
					// The current listing and all parents are released before reloading, so
					// loadContent starts with an empty stack and the root becomes level 0.
					clearStackList();
					loadContent(baseUri);
				}
			}
			catch (Exception e)
			{
				CLog.logError(e.ToString());
			}
		}

		public void selectPos(int _pos, DelegateOnArchivChanged _onArchivChanged)
		{
			try
			{
				if (audioList != null)
				{
					string uri = audioList.getItemUri(_pos);
					// When the listing gives no uri for this position, nothing is loaded and the
					// callback is not stored.
					if (uri != null)
					{
						if (_onArchivChanged != null) onArchivChanged = _onArchivChanged;
						loadContent(uri);
					}
				}
			}
			catch (Exception e)
			{
				CLog.logError(e.ToString());
			}
		}

		public int getTopPos()
		{
			if (audioList != null)
			{
				return audioList.getTopPos();
			}
			else
			{
				return 0;
			}
		}

		public void	setTopPos(int _topPos)
		{
			if (audioList != null)
			{
				audioList.setTopPos(_topPos);
			}
		}

		public int getArchivLevel()
		{
			return stackList.Count;
		}

		public void goTop(DelegateOnArchivChanged _onArchivChanged)
		{
			try
			{
				if (stackList.Count > 0)
				{
					if (audioList != null)
					{
						audioList.clear();
						audioList = null;
					}
					// The bottom entry is the root listing; it becomes current and the rest of the
					// stack is released. With an empty stack, the current listing is already the
					// root and is kept.
					audioList = stackList[0];
					stackList.RemoveAt(0);
					clearStackList();
				}
				// The scroll position resets to the first line whenever the root is shown.
				audioList.setTopPos(0);
				if (_onArchivChanged != null)
				{
					_onArchivChanged();
				}
			}
			catch (Exception e)
			{
				CLog.logError(e.ToString());
			}
		}

		public void goBack(DelegateOnArchivChanged _onArchivChanged)
		{
			try
			{
				if (stackList.Count > 0)
				{
					if (audioList != null)
					{
						audioList.clear();
						audioList = null;
					}
					// Pops the direct parent. When already at the root, only the callback runs.
					// Here, as in goTop, the callback is called directly and is not stored.
					audioList = stackList[stackList.Count - 1];
					stackList.RemoveAt(stackList.Count - 1);
				}
				if (_onArchivChanged != null)
				{
					_onArchivChanged();
				}
			}
			catch (Exception e)
			{
				CLog.logError(e.ToString());
			}
		}

		public void playLocal(int _pos)
		{
			try
			{
				if (audioList != null)
				{
					CAudioItem item = audioList.getItemByPos(_pos, false);
					if (item != null)
					{
						// The player receives the chosen item together with the base folder.
						CAudioPlayer.setBase(item, baseUri);
					}
				}
			}
			catch (Exception e)
			{
				CLog.logError(e.ToString());
			}
		}

		private void loadContent(string _uri)
		{
			try
			{
				// Both listings are read before the current listing is pushed. A folder that
				// cannot be read therefore throws here and leaves the stack and current listing
				// unchanged.
				string[] dirs = Directory.GetDirectories(_uri);
				string[] files = Directory.GetFiles(_uri);
				if (audioList != null)
				{
					stackList.Add(audioList);
				}
				audioList = new CAudioList();
				audioList.readContent(_uri, dirs, files);
				if (onArchivChanged != null)
				{
					onArchivChanged();
				}
			}
			catch (Exception e)
			{
				CLog.logError(e.ToString());
			}
		}
	}
	// -----------------------------------------------
	// -----------------------------------------------
}
