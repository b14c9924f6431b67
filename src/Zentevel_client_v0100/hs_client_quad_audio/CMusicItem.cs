/*
 * Represents one entry of the music tree, either a folder or an mp3/wma file, as a parent path
 * plus a name relative to that path. It rebuilds full paths from those parts and builds display
 * breadcrumbs. The factory methods filter files by extension, and getBase and getPath turn
 * backslash paths into " > "-joined text.
 */
using System;
using System.Linq;
using hs_client_framework;

namespace hs_client_quad_audio
{
    public class CAudioItem
    {
        public string myName = null;
        public bool myIsDir = false;
        public string myType = null;
        public string myBaseUri = null;
        public int aktPos = 0;
        public bool hasPlayed = false;

        /// <summary>
        /// Returns null only when the folder name is null; the constructor stores the name relative
        /// to _baseUri.
        /// </summary>
        public static CAudioItem createDir(string _baseUri, string _dir)
        {
            try
            {
                if (_dir != null)
                {
                    CAudioItem result = new CAudioItem(_baseUri, _dir, "", true);
                    return result;
                }
            }
            catch (Exception e)
            {
                CLog.logError(e.ToString());
            }
            return null;
        }

        public static CAudioItem createSong(string _baseUri, string _file)
        {
            try
            {
                // Splits at the last dot: "dir\a.b.MP3" gives path "dir\a.b" and type "MP3", which
                // is accepted because the check is case-insensitive. No dot, a dot at index 0, or
                // any other type gives null.
                int pos = _file.LastIndexOf('.');
                if (pos > 0)
                {
                    string path = _file.Substring(0, pos);
                    string type = _file.Substring(pos + 1);

                    if ((type.ToLower() == "mp3")
                        || (type.ToLower() == "wma"))
                    {
                        CAudioItem newFile = new CAudioItem(_baseUri, path, type, false);
                        return newFile;
                    }
                }
            }
            catch (Exception e)
            {
                CLog.logError(e.ToString());
            }
            return null;
        }

        public CAudioItem(string _baseUri, string _url, string _type, bool _isDir)
        {
            try
            {
                myBaseUri = _baseUri;
                // When _url starts with the base, the base and the separator after it are cut off:
                // base "dir" with url "dir\song" gives "song". Otherwise the whole url is kept as
                // the name.
                if (_url.StartsWith(_baseUri))
                {
                    myName = _url.Substring(_baseUri.Length + 1);
                }
                else
                {
                    myName = _url;
                }
                myType = _type;
                myIsDir = _isDir;
            }
            catch (Exception e)
            {
                CLog.logError(e.ToString());
            }
        }

        public string getName()
        {
            return myName;
        }

        /// <summary>
        /// Uses only its arguments. It takes the root's path without extension, removes the
        /// _urlBase prefix and joins the remaining parts with " &gt; ": root "lib\rock\live" with
        /// urlBase "lib" gives "rock &gt; live".
        /// </summary>
        public string getBase(CAudioItem _audioBase, string _urlBase)
        {
            try
            {
                if (_audioBase != null)
                {
                    string myCurrUri = _audioBase.getCompleteUri(false);
                    if (_urlBase != null)
                    {
                        if (myCurrUri.StartsWith(_urlBase))
                        {
                            myCurrUri = myCurrUri.Substring(_urlBase.Length);
                        }
                    }
                    myCurrUri = myCurrUri.Trim('\\');
                    string[] entries = myCurrUri.Split('\\');
                    if (entries.Length > 0)
                    {
                        return String.Join(" > ", entries);
                    }
                }
            }
            catch (Exception e)
            {
                CLog.logError(e.ToString());
            }
            return "";
        }
        /// <summary>
        /// Describes this item's folder below the root: root "lib\rock" and myBaseUri
        /// "lib\rock\live\disc1" give "live &gt; disc1". An item directly inside the root gives "",
        /// and so does the root itself.
        /// </summary>
        public string getPath(CAudioItem _audioBase)
        {
            try
            {
                if ((_audioBase != null)
                    && (_audioBase != this))
                {
                    string myCurrUri = myBaseUri;
                    string baseUri = _audioBase.getCompleteUri();
                    if (myBaseUri.StartsWith(baseUri))
                    {
                        myCurrUri = myCurrUri.Substring(baseUri.Length);
                    }
                    myCurrUri = myCurrUri.Trim('\\');
                    string[] entries = myCurrUri.Split('\\');
                    if (entries.Length > 0)
                    {
                        return String.Join(" > ", entries);
                    }
                }
            }
            catch (Exception e)
            {
                CLog.logError(e.ToString());
            }
            return "";
        }

        public string getCompleteUri()
        {
            return getCompleteUri(true);
        }
        /// <summary>
        /// Joins parent and name with a backslash. ".type" is added only for files, and only when
        /// _withType is true.
        /// </summary>
        public string getCompleteUri(bool _withType)
        {
            string result = null;
            try
            {
                if (myIsDir || !_withType)
                {
                    result = myBaseUri + @"\" + myName;
                }
                else
                {
                    result = myBaseUri + @"\" + myName + @"." + myType;
                }
            }
            catch (Exception e)
            {
                CLog.logError(e.ToString());
            }
            return result;
        }
    }
}
