/*
 * Holds one directory listing, with folders first and then files, each group sorted, plus a cursor
 * songPos that starts at -1 before the first entry. Forward steps go in order, or pick random
 * entries not yet marked hasPlayed. Backward steps go in order only. getFirstSong, getNextSong and
 * getPrevSong each mark the entry they return as played. The other members read or set positions
 * and entries by index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using hs_client_framework;

namespace hs_client_quad_audio
{
    public class CAudioList
    {
        private List<CAudioItem> songList = null;
        /// <summary>
        /// -1 means no entry has been taken yet, so the first forward step yields index 0 and the
        /// first backward step yields the last index.
        /// </summary>
        private int songPos = -1;
        /// <summary>
        /// Index used only by getTopPos and setTopPos, both of which check it against the list
        /// size.
        /// </summary>
        private int topPos = 0;
        private Random myRandom = null;

        public CAudioList()
        {
            songList = new List<CAudioItem>();
            myRandom = new Random();
        }

        public int getSize()
        {
            return songList.Count;
        }

        /// <summary>
        /// get/step next current music-CAudioItem
        /// </summary>
        /// <returns></returns>
        public CAudioItem getFirstSong(bool _shuffle)
        {
            // Positions at index 0, or at a random index when shuffling, and returns that entry.
            // An empty list gives null and leaves songPos unchanged.
            CAudioItem result = null;
            try
            {
                if (songList != null)
                {
                    if (songList.Count > 0)
                    {
                        if (_shuffle)
                        {
                            int nextPos = myRandom.Next(0, songList.Count);
                            songPos = nextPos;
                            result = songList[songPos];
                        }
                        else
                        {
                            songPos = 0;
                            result = songList[songPos];
                        }
                    }
                }
                if (result != null) result.hasPlayed = true;
            }
            catch (Exception e)
            {
                CLog.logError(e.ToString());
            }
            return result;
        }
        /// <summary>
        /// Shuffle counts unplayed entries, then draws random indices until one is unplayed, so
        /// each entry is returned at most once per list. E.g. with 3 entries, 2 of them played, it
        /// redraws until the free index comes up. In order mode it advances songPos, and past the
        /// end it returns null with songPos left on the last index.
        /// </summary>
        public CAudioItem getNextSong(bool _shuffle)
        {
            CAudioItem result = null;
            try
            {
                if (songList != null)
                {
                    if (_shuffle)
                    {
                        int freeCount = 0;
                        foreach (CAudioItem mui in songList)
                        {
                            if (!mui.hasPlayed) freeCount++;
                        }
                        while (freeCount > 0)
                        {
                            int nextPos = myRandom.Next(0, songList.Count);
                            if (!songList[nextPos].hasPlayed)
                            {
                                songPos = nextPos;
                                result = songList[songPos];
                                break;
                            }
                        }
                    }
                    else
                    {
                        if (songPos < songList.Count - 1)
                        {
                            songPos++;
                            result = songList[songPos];
                        }
                    }
                }
                if (result != null) result.hasPlayed = true;
            }
            catch (Exception e)
            {
                CLog.logError(e.ToString());
            }
            return result;
        }
        /// <summary>
        /// From -1 it jumps to the last entry. From 0 it returns null, which the player treats as
        /// the list being exhausted.
        /// </summary>
        public CAudioItem getPrevSong()
        {
            CAudioItem result = null;
            try
            {
                if (songList != null)
                {
                    if (songList.Count > 0)
                    {
                        if (songPos < 0)
                        {
                            songPos = songList.Count - 1;
                            result = songList[songPos];
                        }
                        else if (songPos > 0)
                        {
                            songPos--;
                            result = songList[songPos];
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CLog.logError(e.ToString());
            }
            if(result != null) result.hasPlayed = true;
            return result;
        }

        /// <summary>
        /// An unset or out-of-range cursor reads as 0.
        /// </summary>
        public int getAktPos()
        {
            if (songList != null)
            {
                if ((songPos >= 0) && (songPos < songList.Count))
                {
                    return songPos;
                }
            }
            return 0;
        }
        /// <summary>
        /// Out-of-range values are ignored and the cursor keeps its value.
        /// </summary>
        public void setAktPos(int _aktPos)
        {
            if (songList != null)
            {
                if ((_aktPos >= 0)&&(_aktPos < songList.Count))
                {
                    songPos = _aktPos;
                }
            }
        }

        public int getTopPos()
        {
            if (songList != null)
            {
                if ((topPos >= 0) && (topPos < songList.Count))
                {
                    return topPos;
                }
            }
            return 0;
        }
        public void setTopPos(int _topPos)
        {
            if (songList != null)
            {
                if ((_topPos >= 0)&&(_topPos < songList.Count))
                {
                    topPos = _topPos;
                }
            }
        }

        public CAudioItem getAktSong()
        {
            CAudioItem result = null;
            if (songList != null)
            {
                if ((songPos >= 0) && (songPos < songList.Count))
                {
                    result = songList[songPos];
                }
            }
            return result;
        }

        /// <summary>
        /// Also moves the cursor to _pos when the entry qualifies. With _dirOnly set, a file entry
        /// gives null.
        /// </summary>
        public CAudioItem getItemByPos(int _pos, bool _dirOnly)
        {
            if (songList != null)
            {
                if (_pos < songList.Count)
                {
                    if (!_dirOnly || songList[_pos].myIsDir)
                    {
                        songPos = _pos;
                        return songList[_pos];
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Full path of the entry, including the extension for files, or null past the end.
        /// </summary>
        public string getItemUri(int _pos)
        {
            if (songList != null)
            {
                if(_pos < songList.Count)
                {
                    return songList[_pos].getCompleteUri();
                }
            }
            return null;
        }
        public bool getLineIsDir(int _pos)
        {
            if (songList != null)
            {
                if (_pos < songList.Count)
                {
                    return songList[_pos].myIsDir;
                }
            }
            return false;
        }
        /// <summary>
        /// One row per entry, in list order, carrying only the entry's name.
        /// </summary>
        public List<CListeDataItem> getCompleteList()
        {
            List<CListeDataItem> result = new List<CListeDataItem>();
            try
            {
                if (songList != null)
                {
                    CListeDataItem item;
                    foreach (CAudioItem myItem in songList)
                    {
                        item = new CListeDataItem();
                        item.myText1 = myItem.getName();
                        result.Add(item);
                    }
                }
            }
            catch (Exception e)
            {
                CLog.logError(e.ToString());
            }
            return result;
        }
        /// <summary>
        /// Empties and drops the entry list, resets the cursor and drops the random generator.
        /// </summary>
        public void clear()
        {
            try
            {
                if (songList != null)
                {
                    while (songList.Count > 0)
                    {
                        songList.RemoveAt(0);
                    }
                    songList = null;
                    songPos = -1;
                }
                myRandom = null;
            }
            catch (Exception e)
            {
                CLog.logError(e.ToString());
            }
        }

        public void readContent(string _uri, string[] _dirList, string[] _fileList)
        {
            try
            {
                // Folders come before files, each group sorted by full path with the default
                // string order. Array.Sort reorders the caller's arrays in place.
                Array.Sort(_dirList);
                foreach (string entry in _dirList)
                {
                    CAudioItem newDir = CAudioItem.createDir(_uri, entry);
                    if (newDir != null)
                    {
                        songList.Add(newDir);
                    }
                }

                Array.Sort(_fileList);
                foreach (string entry in _fileList)
                {
                    // createSong drops files without an mp3 or wma extension, so the list can be
                    // shorter than the listing.
                    CAudioItem newFile = CAudioItem.createSong(_uri, entry);
                    if (newFile != null)
                    {
                        songList.Add(newFile);
                    }
                }
            }
            catch (Exception e)
            {
                CLog.logError(e.ToString());
            }
        }
    }
}
