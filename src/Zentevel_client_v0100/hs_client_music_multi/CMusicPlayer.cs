/*
 * Plays music from one shared MediaElement, either a single file or a whole directory tree walked
 * song by song. callBase sets the root item. A file is played directly, while a directory is
 * listed by loadContent into a CAudioList. playNextSong and playPrevSong enter subfolders by
 * pushing the current list onto stackList and pop back to the parent when a list runs out.
 * MediaEnded, MediaFailed and MediaOpened drive the flow, and every listener and element call is
 * marshalled through the element's Dispatcher. run must be called after create and before any
 * other member, because it builds the MediaElement and the timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.IO;
using System.Timers;
using hs_client_framework;

namespace hs_client_quad_audio
{
    public class CAudioPlayer
    {
        /// <summary>
        /// Listener signatures. Each register method calls its listener once with the current value
        /// right away, and the player calls it again when it updates that value.
        /// </summary>
        public delegate void DelegateOnStateChange(bool _isPlaying);
        public delegate void DelegateOnShuffleChange(bool _isShuffle);
        public delegate void DelegateOnMuteChange(bool _isMute);
        public delegate void DelegateOnRepeatChange(int _repeat);
        public delegate void DelegateOnVolumeChange(int _volume);
        public delegate void DelegateOnSongChange(string _base, string _path, string _song);
        public delegate void DelegateOnPositionChange(TimeSpan _position, TimeSpan _length);

        /// <summary>
        /// Delegate types used to marshal calls onto the MediaElement's Dispatcher thread with
        /// Dispatcher.Invoke.
        /// </summary>
        public delegate void dlgStatusAudio(bool _isPlaying);
        public delegate void dlgSendSongChange(CAudioItem _song);
        public delegate void dlgClearPlayer();
        public delegate void dlgPositionChange();
        public delegate void dlgLoadAudio(string _uri);

        /// <summary>
        /// Returns the one shared instance and creates it on the first call. The new instance still
        /// needs run() before anything touches the media element.
        /// </summary>
        public static CAudioPlayer create()
        {
            if (audioPlayerInstance == null)
            {
                audioPlayerInstance = new CAudioPlayer();
            }
            return audioPlayerInstance;
        }
        /// <summary>
        /// Static entry point for starting from a new root. It does nothing if create has not been
        /// called yet.
        /// </summary>
        public static void setBase(CAudioItem _audioItem, string _urlBase)
        {
            if (audioPlayerInstance != null)
            {
                audioPlayerInstance.callBase(_audioItem, _urlBase);
            }
        }

        /// <summary>
        /// Number of consecutive failed opens or empty directory listings allowed before
        /// playNextSong and playPrevSong stop stepping. callBase and every successful MediaOpened
        /// reset the counter to this value.
        /// </summary>
        private const int maxRetry = 10;

        private static CAudioPlayer audioPlayerInstance = null;
        private MediaElement myMediaElement = null;

        /// <summary>
        /// Root chosen by callBase: either a single file or the top folder whose tree is walked.
        /// </summary>
        private CAudioItem audioBase = null;
        /// <summary>
        /// Parent folder lists, most recent last. loadContent pushes the current list before
        /// replacing it with a subfolder's list. An exhausted list is replaced by the popped
        /// parent, whose songPos still points at the folder just finished, so the walk resumes
        /// after it.
        /// </summary>
        private List<CAudioList> stackList = null;
        private CAudioList audioList = null;
        /// <summary>
        /// Remaining retry budget. MediaFailed and empty listings decrement it; when it reaches
        /// zero, both play methods return without doing anything.
        /// </summary>
        private int tryNext = maxRetry;
        /// <summary>
        /// Direction of the last step, so onMediaFailed and loadContent keep moving forward or
        /// backward consistently.
        /// </summary>
        private bool playDirNext = true;

        private bool isPlaying = false;
        private bool isShuffle = false;
        /// <summary>
        /// Repeat mode, cycled 1, 2, 0 by toggleRepeat. 2 replays the current song when it ends. 1
        /// wraps around to the start of the tree, or replays a single file. 0 stops when natural
        /// playback reaches the end.
        /// </summary>
        private int repeatState = 1;
        private CAudioItem myPlayingSong = null;
        private string urlBase = null;
        /// <summary>
        /// Set to 0 for steps requested through callBase or playNext, and to 1 when MediaEnded
        /// triggers the step. It becomes 2 once an automatic step reaches the end of the tree; with
        /// repeatState 0 that stops playback instead of relisting the root.
        /// </summary>
        private int nextByPlayer = 0;

        private DelegateOnStateChange myOnStateChange = null;
        private DelegateOnShuffleChange myOnShuffleChange = null;
        private DelegateOnSongChange myOnSongChange = null;
        private DelegateOnMuteChange myOnMuteChange = null;
        private DelegateOnRepeatChange myOnRepeatChange = null;
        private DelegateOnVolumeChange myOnVolumeChange = null;
        private DelegateOnPositionChange myOnPositionChange = null;

        /// <summary>
        /// One-shot timer (AutoReset false). onTimer re-arms it while a position listener is
        /// registered, which gives roughly one position report per second.
        /// </summary>
        public Timer audioTimer = null;

        public CAudioPlayer()
        {
        }
        /// <summary>
        /// Stores the listener (null unregisters it), reports the current state at once and
        /// rebroadcasts it as "audio.play" on/off.
        /// </summary>
        public void registerOnStateChange(DelegateOnStateChange _onStateChange)
        {
            try
            {
                myOnStateChange = _onStateChange;
                if (myOnStateChange != null)
                {
                    myOnStateChange(isPlaying);
                }
                CQuadEnvironment._item.sendBroadcast("audio.play", isPlaying ? "on" : "off");
            }
            catch (Exception e)
            {
                CLog.logError(e.ToString());
            }
        }
        public void registerOnShuffleChange(DelegateOnShuffleChange _onShuffleChange)
        {
            try
            {
                myOnShuffleChange = _onShuffleChange;
                if (myOnShuffleChange != null)
                {
                    myOnShuffleChange(isShuffle);
                }
            }
            catch (Exception e)
            {
                CLog.logError(e.ToString());
            }
        }
        /// <summary>
        /// Reads IsMuted straight from the element, so run must already have created it.
        /// </summary>
        public void registerOnMuteChange(DelegateOnMuteChange _onMuteChange)
        {
            try
            {
                myOnMuteChange = _onMuteChange;
                if (myOnMuteChange != null)
                {
                    myOnMuteChange(myMediaElement.IsMuted);
                }
            }
            catch (Exception e)
            {
                CLog.logError(e.ToString());
            }
        }
        public void registerOnRepeatChange(DelegateOnRepeatChange _onRepeatChange)
        {
            try
            {
                myOnRepeatChange = _onRepeatChange;
                if (myOnRepeatChange != null)
                {
                    myOnRepeatChange(repeatState);
                }
            }
            catch (Exception e)
            {
                CLog.logError(e.ToString());
            }
        }
        /// <summary>
        /// Reports volume as whole percent, e.g. an element volume of 0.5 is rounded to 50.
        /// </summary>
        public void registerOnVolumeChange(DelegateOnVolumeChange _onVolumeChange)
        {
            try
            {
                myOnVolumeChange = _onVolumeChange;
                if (myOnVolumeChange != null)
                {
                    myOnVolumeChange((int)Math.Round(myMediaElement.Volume * 100));
                }
            }
            catch (Exception e)
            {
                CLog.logError(e.ToString());
            }
        }
        /// <summary>
        /// Sends breadcrumb, sub-path and name of the playing song, or three empty strings when
        /// nothing is loaded.
        /// </summary>
        public void registerOnSongChange(DelegateOnSongChange _onSongChange)
        {
            try
            {
                myOnSongChange = _onSongChange;
                if (myOnSongChange != null)
                {
                    if (myPlayingSong != null)
                    {
                        myOnSongChange(myPlayingSong.getBase(audioBase, urlBase),
                            myPlayingSong.getPath(audioBase),
                            myPlayingSong.getName());
                    }
                    else
                    {
                        myOnSongChange("", "", "");
                    }
                }
            }
            catch (Exception e)
            {
                CLog.logError(e.ToString());
            }
        }
        /// <summary>
        /// Reports at once, using a zero length while the duration is still unknown, then starts
        /// the timer. Position reports only begin after a listener is registered here.
        /// </summary>
        public void registerOnPositionChange(DelegateOnPositionChange _onPositionChange)
        {
            try
            {
                myOnPositionChange = _onPositionChange;
                if (myOnPositionChange != null)
                {
                    if (myMediaElement.NaturalDuration.HasTimeSpan)
                    {
                        myOnPositionChange(myMediaElement.Position, myMediaElement.NaturalDuration.TimeSpan);
                    }
                    else
                    {
                        myOnPositionChange(myMediaElement.Position, new TimeSpan());
                    }
                    audioTimer.Start();
                }
            }
            catch (Exception e)
            {
                CLog.logError(e.ToString());
            }
        }

        /// <summary>
        /// call into constructor, load elements and prepare execution
        /// all one-time stuff
        /// direct call after creation
        /// </summary>
        public void run()
        {
            try
            {
                myMediaElement = new MediaElement();
                // The element is placed on the environment's main canvas before its events are
                // wired.
                CQuadEnvironment._item.mainCanvas.Children.Add(myMediaElement);
                stackList = new List<CAudioList>();

                myMediaElement.MediaEnded += new RoutedEventHandler(onMediaEnded);
                myMediaElement.MediaFailed += new System.EventHandler<ExceptionRoutedEventArgs>(onMediaFailed);
                myMediaElement.MediaOpened += new RoutedEventHandler(onMediaOpened);
                // Manual LoadedBehavior makes the Play, Pause and Stop calls below control
                // playback, instead of the element acting on its own when Source changes.
                myMediaElement.LoadedBehavior = MediaState.Manual;

                // System.Timers.Timer raises Elapsed on a thread-pool thread, which is why onTimer
                // goes through the element's Dispatcher.
                audioTimer = new Timer();
                audioTimer.Elapsed += new ElapsedEventHandler(onTimer);
                audioTimer.Interval = 1000;
                audioTimer.AutoReset = false;
            }
            catch (Exception e)
            {
                CLog.logError(e.ToString());
            }
        }
        /// <summary>
        /// Closes the media and releases the element reference; run builds a new element.
        /// </summary>
        public void halt()
        {
            if (myMediaElement != null)
            {
                myMediaElement.Close();
                myMediaElement = null;
            }
        }

        /// <summary>
        /// Reads Position and NaturalDuration, so it has to run on the element's thread; onTimer
        /// reaches it through Dispatcher.Invoke.
        /// </summary>
        public void callPositionChange()
        {
            try
            {
                if (myOnPositionChange != null)
                {
                    if (myMediaElement.NaturalDuration.HasTimeSpan)
                    {
                        myOnPositionChange(myMediaElement.Position, myMediaElement.NaturalDuration.TimeSpan);
                    }
                    else
                    {
                        myOnPositionChange(myMediaElement.Position, new TimeSpan());
                    }
                }
            }
            catch (Exception e)
            {
                CLog.logError(e.ToString());
            }
        }
        /// <summary>
        /// Stops the timer first and re-arms it only after the callback has returned, so ticks
        /// never overlap and the cycle ends once the listener is null.
        /// </summary>
        public void onTimer(Object sender, EventArgs e)
        {
            try
            {
                audioTimer.Stop();
                if (myOnPositionChange != null)
                {
                    myMediaElement.Dispatcher.Invoke(DispatcherPriority.Normal,
                        new dlgPositionChange(callPositionChange));
                    audioTimer.Start();
                }
            }
            catch (Exception e1)
            {
                CLog.logError(e1.ToString());
            }
        }

        private void onMediaEnded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Repeat-one: rewind to zero and play the same source again, without any list
                // stepping.
                if (repeatState == 2)
                {
                    myMediaElement.Position = new TimeSpan(0);
                    setPlayState(true);
                    myMediaElement.Play();
                }
                else
                {
                    // Marks the step as automatic, so playNextSong can stop at the end of the tree
                    // when repeatState is 0.
                    nextByPlayer = 1;
                    playNextSong();
                }
            }
            catch (Exception e1)
            {
                CLog.logError(e1.ToString());
            }
        }
        /// <summary>
        /// A successful open refills the retry budget and restores forward stepping.
        /// </summary>
        private void onMediaOpened(object sender, RoutedEventArgs e)
        {
            tryNext = maxRetry;
            playDirNext = true;
        }
        /// <summary>
        /// Each failure uses one retry and skips one item in the current direction. If maxRetry
        /// items fail in a row with no successful open in between, the play methods stop stepping.
        /// </summary>
        private void onMediaFailed(object sender, ExceptionRoutedEventArgs e)
        {
            try
            {
                tryNext--;
                if (playDirNext) playNextSong();
                else playPrevSong();
            }
            catch (Exception e1)
            {
                CLog.logError(e1.ToString());
            }
        }

        /// <summary>
        /// Clears each stacked parent list before dropping it.
        /// </summary>
        private void clearStackList()
        {
            try
            {
                if (stackList != null)
                {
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
        /// <summary>
        /// Invoked on the element's thread from callBase: it stops playback, unloads the source and
        /// reports an empty song to the listener.
        /// </summary>
        private void clearPlayer()
        {
            myMediaElement.Stop();
            myMediaElement.Source = null;
            myPlayingSong = null;
            sendSongChange(myPlayingSong);
        }

        /// <summary>
        /// Restarts from a new root. The player is cleared on the UI thread first, then the current
        /// list and all stacked parents are discarded, so a directory root goes into playNextSong
        /// with no list and is listed fresh. nextByPlayer is 0, so the first listing happens even
        /// with repeatState 0.
        /// </summary>
        public void callBase(CAudioItem _audioItem, string _urlBase)
        {
            try
            {
                tryNext = maxRetry;
                myMediaElement.Dispatcher.Invoke(DispatcherPriority.Normal, 
                    new dlgClearPlayer(clearPlayer));
                audioBase = _audioItem;
                urlBase = _urlBase;
                if (audioList != null)
                {
                    audioList.clear();
                    audioList = null;
                }
                clearStackList();

                if (!audioBase.myIsDir)
                {   // single file, play it
                    playSong(audioBase);
                }
                else
                {   // new base-dir, 1st time and play - get entries
                    nextByPlayer = 0;
                    playNextSong();
                }
            }
            catch (Exception e)
            {
                CLog.logError(e.ToString());
            }
        }

        /// <summary>
        /// Forward walk. With no current list it lists the root. Otherwise it takes the next entry
        /// and either enters a folder through loadContent (which calls back here) or plays a file.
        /// When a list runs out it resumes the popped parent; when the root runs out it stops or
        /// relists. Example: root A holds folder B and song x, and B holds y. The first call plays
        /// y, the next plays x, and after x the stack is empty, so with repeatState 1 the root is
        /// relisted and y plays again.
        /// </summary>
        private void playNextSong()
        {
            try
            {
                CAudioItem newSong = null;
                if ((audioBase != null)
                    && (tryNext > 0))
                {
                    if (!audioBase.myIsDir)
                    {   // single div-file, play it
                        // A single file ending on its own with repeatState 0 stops; any other case
                        // replays it.
                        if ((nextByPlayer == 1) && (repeatState == 0)) setPlayState(false);
                        else playSong(audioBase);
                    }
                    else
                    {   // base-dir, play it from currentsong
                        playDirNext = true;
                        if (audioList == null)
                        {   // newbase, 1st time and play - get all entries in dir
                            if(nextByPlayer == 1) nextByPlayer = 2;
                            if ((nextByPlayer == 2) && (repeatState == 0)) setPlayState(false);
                            else loadContent(audioBase.getCompleteUri());
                        }
                        else
                        {
                            // With shuffle on, any entry of this list not yet marked hasPlayed may
                            // come up, including folders.
                            newSong = audioList.getNextSong(isShuffle);
                            if (newSong != null)
                            {
                                if (newSong.myIsDir)
                                {
                                    loadContent(newSong.getCompleteUri());
                                }
                                else
                                {
                                    playSong(newSong);
                                }
                            }
                            else
                            {
                                // This list is exhausted: discard it and continue in the parent
                                // list, if there is one.
                                audioList.clear();
                                audioList = null;
                                if (stackList.Count > 0)
                                {
                                    audioList = stackList[stackList.Count - 1];
                                    stackList.RemoveAt(stackList.Count - 1);
                                    playNextSong();
                                }
                                else
                                {
                                    // An automatic advance that reaches the end of the root is
                                    // marked 2, so repeatState 0 stops here; user steps relist the
                                    // root instead.
                                    if(nextByPlayer == 1) nextByPlayer = 2;
                                    if ((nextByPlayer == 2) && (repeatState == 0)) setPlayState(false);
                                    else loadContent(audioBase.getCompleteUri());
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CLog.logError(e.ToString());
            }
        }
        /// <summary>
        /// Backward walk, mirroring playNextSong without shuffle and without the repeatState 0
        /// stop. A newly listed folder starts at its last entry, and an exhausted root is relisted
        /// and walked again from its end. A single file root is simply replayed.
        /// </summary>
        private void playPrevSong()
        {
            try
            {
                CAudioItem newSong = null;
                if ((audioBase != null)
                    && (tryNext > 0))
                {
                    if (!audioBase.myIsDir)
                    {   // single div-file, play it
                        playSong(audioBase);
                    }
                    else
                    {   // base-dir, play it from currentsong
                        playDirNext = false;
                        if (audioList == null)
                        {   // newbase, 1st time and play - get all entries in dir
                            loadContent(audioBase.getCompleteUri());
                        }
                        else
                        {
                            newSong = audioList.getPrevSong();
                            if (newSong != null)
                            {
                                if (newSong.myIsDir)
                                {
                                    loadContent(newSong.getCompleteUri());
                                }
                                else
                                {
                                    playSong(newSong);
                                }
                            }
                            else
                            {
                                audioList.clear();
                                audioList = null;
                                if (stackList.Count > 0)
                                {
                                    audioList = stackList[stackList.Count - 1];
                                    stackList.RemoveAt(stackList.Count - 1);
                                    playPrevSong();
                                }
                                else
                                {
                                    loadContent(audioBase.getCompleteUri());
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CLog.logError(e.ToString());
            }
        }


        /// <summary>
        /// Acts only on a real change, so listeners and the "audio.play" broadcast see each
        /// transition once. The listener runs through the Dispatcher, whatever thread calls this
        /// method.
        /// </summary>
        private void setPlayState(bool _isPlaying)
        {
            try
            {
                if (isPlaying != _isPlaying)
                {
                    isPlaying = _isPlaying;
                    if (myOnStateChange != null)
                    {
                        myMediaElement.Dispatcher.Invoke(DispatcherPriority.Normal, myOnStateChange, isPlaying);
                    }
                    CQuadEnvironment._item.sendBroadcast("audio.play", isPlaying ? "on" : "off");
                }
            }
            catch (Exception e)
            {
                CLog.logError(e.ToString());
            }
        }
        /// <summary>
        /// Given null, sends three empty strings. Otherwise it sends the root's breadcrumb relative
        /// to urlBase, the song's folder path below the root, and its name.
        /// </summary>
        public void sendSongChange(CAudioItem _song)
        {
            try
            {
                if (myOnSongChange != null)
                {
                    if (_song != null)
                    {
                        myOnSongChange(myPlayingSong.getBase(audioBase, urlBase),
                            _song.getPath(audioBase),
                            _song.getName());
                    }
                    else
                    {
                        myOnSongChange("", "", "");
                    }
                }
            }
            catch (Exception e)
            {
                CLog.logError(e.ToString());
            }
        }
        /// <summary>
        /// Loads and starts the file on the UI thread, then records it as the playing song and
        /// notifies the listener. A null URI leaves everything unchanged.
        /// </summary>
        public void playSong(CAudioItem _audioItem)
        {
            try
            {
                string songUri = _audioItem.getCompleteUri();
                if (songUri != null)
                {
                    loadAudio(songUri);

                    myPlayingSong = _audioItem;
                    if (myOnSongChange != null)
                    {
                        myMediaElement.Dispatcher.Invoke(DispatcherPriority.Normal,
                            new dlgSendSongChange(sendSongChange), myPlayingSong);
                    }
                }
            }
            catch (Exception e)
            {
                CLog.logError(e.ToString());
            }
        }
        private void loadAudio(string _uri)
        {
            myMediaElement.Dispatcher.Invoke(DispatcherPriority.Normal,
                        new dlgLoadAudio(doLoadAudio), _uri);
        }
        /// <summary>
        /// Stops the old media before switching Source and marks the player as playing before the
        /// new media opens. It also resets the direction to forward, so if this file later fails in
        /// MediaFailed the walk steps forward even when it arrived here backward.
        /// </summary>
        private void doLoadAudio(string _uri)
        {
            try
            {
                myMediaElement.Stop();
                playDirNext = true;
                setPlayState(true);
                myMediaElement.Source = new Uri(_uri);
                myMediaElement.Play();
            }
            catch (Exception e)
            {
                CLog.logError(e.Message);
            }
        }

        /// <summary>
        /// call with additional/retracing value
        /// e.g. +2
        /// </summary>
        /// <param name="_step"></param>
        public void stepVolume(int _step)
        {
            // Works in whole percent: e.g. volume 0.47 with step +2 gives 47 + 2 = 49, and
            // setVolume clamps the sum to 0-100.
            int myVol = (int)Math.Round(myMediaElement.Volume * 100);
            myVol += _step;
            setVolume(myVol);
        }
        public void setVolume(int _volume)
        {
            try
            {
                // Clamps to 0-100 before mapping to the element's 0.0-1.0 range, e.g. 130 becomes
                // 100, which maps to 1.0.
                if (_volume < 0)
                {
                    _volume = 0;
                }
                else if (_volume > 100)
                {
                    _volume = 100;
                }
                myMediaElement.Volume = _volume / 100.0;
                if (myOnVolumeChange != null)
                {
                    // The listener gets the value read back from the element rather than the
                    // requested one.
                    int val = (int)Math.Round(myMediaElement.Volume * 100);
                    myMediaElement.Dispatcher.Invoke(DispatcherPriority.Normal,
                        myOnVolumeChange, val);
                }
            }
            catch (Exception e)
            {
                CLog.logError(e.ToString());
            }
        }
        public void setPosition(double _position)
        {
            try
            {
                // _position is a percentage of the track length. E.g. 25 on a 200-second track
                // seeks to round(200 × 25 / 100) = 50 seconds, in whole seconds.
                if (_position < 0)
                {
                    _position = 0;
                }
                else if(_position > 100)
                {
                    _position = 100;
                }
                if (myMediaElement.NaturalDuration.HasTimeSpan)
                {
                    // Nothing happens while the duration is unknown or the position is still zero,
                    // so seeking only takes effect once playback has advanced.
                    if (myMediaElement.Position.TotalSeconds > 0)
                    {
                        myMediaElement.Position = new TimeSpan(0, 0, 
                            (int)Math.Round(myMediaElement.NaturalDuration.TimeSpan.TotalSeconds * _position / 100.0));
                        callPositionChange();
                    }
                }
            }
            catch (Exception e)
            {
                CLog.logError(e.ToString());
            }
        }
        public void toggleShuffle()
        {
            try
            {
                // Affects only later forward steps; playPrevSong always walks in list order.
                isShuffle = !isShuffle;
                if (myOnShuffleChange != null)
                {
                    myMediaElement.Dispatcher.Invoke(DispatcherPriority.Normal, myOnShuffleChange, isShuffle);
                }
            }
            catch (Exception e)
            {
                CLog.logError(e.ToString());
            }
        }
        public void togglePause()
        {
            try
            {
                // Keeps isPlaying and the broadcast in step with the element: pause when playing,
                // play otherwise.
                if (isPlaying)
                {
                    myMediaElement.Pause();
                    setPlayState(false);
                }
                else
                {
                    myMediaElement.Play();
                    setPlayState(true);
                }
            }
            catch (Exception e)
            {
                CLog.logError(e.ToString());
            }
        }
        public void callPause()
        {
            // Pauses only when playing, so repeated calls never resume playback.
            if(isPlaying)
            {
                myMediaElement.Pause();
                setPlayState(false);
            }
        }
        
        public void toggleMute()
        {
            try
            {
                myMediaElement.IsMuted = !myMediaElement.IsMuted;
                if (myOnMuteChange != null)
                {
                    myMediaElement.Dispatcher.Invoke(DispatcherPriority.Normal, myOnMuteChange, myMediaElement.IsMuted);
                }
            }
            catch (Exception e)
            {
                CLog.logError(e.ToString());
            }
        }
        public void toggleRepeat()
        {
            try
            {
                // Cycles 1 → 2 → 0 → 1; repeatState describes what each value does.
                repeatState++;
                if (repeatState > 2) repeatState = 0;
                if (myOnRepeatChange != null)
                {
                    myMediaElement.Dispatcher.Invoke(DispatcherPriority.Normal, myOnRepeatChange, repeatState);
                }
            }
            catch (Exception e)
            {
                CLog.logError(e.ToString());
            }
        }

        public void playNext()
        {
            // A user-requested step: nextByPlayer 0 makes the end of the tree relist the root even
            // with repeatState 0.
            nextByPlayer = 0;
            playNextSong();
        }
        public void playPrev()
        {
            playPrevSong();
        }

        private void loadContent(string _uri)
        {
            try
            {
                // Lists the folder on the local file system, so the URIs passed here are file
                // paths. If listing throws, the exception is logged before anything is pushed, and
                // the walk stays where it was.
                string[] dirList = Directory.GetDirectories(_uri);
                string[] fileList = Directory.GetFiles(_uri);
                if (audioList != null)
                {
                    // The current list becomes the parent of the new one, and playNextSong or
                    // playPrevSong returns to it when the new list runs out.
                    stackList.Add(audioList);
                }
                audioList = new CAudioList();
                audioList.readContent(_uri, dirList, fileList);
                // An empty folder costs one retry, so an empty root is relisted at most maxRetry
                // times before stepping stops.
                if (audioList.getSize() == 0) tryNext--;
                if(playDirNext) playNextSong();
                else playPrevSong();
            }
            catch (Exception e)
            {
                CLog.logError(e.ToString());
            }
        }
    }
}
