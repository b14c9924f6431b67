/*
 * Drives the audio player panel. onDesignData parses the layout of each control from XML into the
 * data fields. show turns those into controls on the display and subscribes to the player's change
 * callbacks, and clear unsubscribes and releases them. Button clicks go straight to the player,
 * while the player's callbacks switch between paired icons, move the sliders and update the song
 * and time texts. run stores the display that show draws on, so the expected order is
 * onDesignData, run, show, then clear.
 */
using System;
using System.IO;
using System.Xml;
using System.Windows;
using System.Windows.Controls;
using hs_client_framework;

namespace hs_client_quad_audio
{
	// ------------------------------
	// ------------------------------
	public class CQuadAudioPlayer : IQuadContent
	{
		/// <summary>
		/// Layout data parsed by onDesignData, one field per XML element; any element missing from
		/// the design leaves its field null.
		/// </summary>
		public CIconVectorData dataIcoBg = null;

		public CButtonData dataIcoPause = null;

		public CButtonData dataIcoPlay = null;

		public CButtonData dataIcoSkipBack = null;

		public CButtonData dataIcoSkipForward = null;

		public CTextData dataTextSong = null;

		public CTextData dataTextPath = null;

		public CTextData dataTextBase = null;

		public CTextData dataTextPosition1 = null;

		public CTextData dataTextPosition2 = null;

		public CButtonData dataIcoShuffleOn = null;

		public CButtonData dataIcoShuffleOff = null;

		public CButtonData dataIcoRepeatAll = null;

		public CButtonData dataIcoRepeatOff = null;

		public CButtonData dataIcoRepeatOne = null;

		public CButtonData dataIcoVolumeDown = null;

		public CButtonData dataIcoVolumeUp = null;

		public CIconVectorData dataIcoPositionSliderBg = null;

		public CIconVectorData dataIcoPositionSliderPos = null;

		public CClickAreaData dataPositionSliderArea = null;

		public CIconVectorData dataIcoVolumeSliderBg = null;

		public CIconVectorData dataIcoVolumeSliderPos = null;

		/// <summary>
		/// Amounts passed to stepVolume by the two volume buttons. Each is 0 when its element has
		/// no "step" attribute.
		/// </summary>
		public int dataVolumeDownStep = 0;

		public int dataVolumeUpStep = 0;

		/// <summary>
		/// Horizontal bounds of the position slider inside its click area, read from "from_pos" and
		/// "to_pos". Both default to 0.
		/// </summary>
		public int dataPositionSliderAreaFrom = 0;

		public int dataPositionSliderAreaTo = 0;

		/// <summary>
		/// Controls built from the data fields by show and released by clear.
		/// </summary>
		private CIconVector myIcoBg = null;

		private CButton myIcoPause = null;

		private CButton myIcoPlay = null;

		private CButton myIcoSkipBack = null;

		private CButton myIcoSkipForward = null;

		private CText myTextSong = null;

		private CText myTextPath = null;

		private CText myTextBase = null;

		private CText myTextPosition1 = null;

		private CText myTextPosition2 = null;

		private CButton myIcoShuffleOn = null;

		private CButton myIcoShuffleOff = null;

		private CButton myIcoRepeatAll = null;

		private CButton myIcoRepeatOff = null;

		private CButton myIcoRepeatOne = null;

		private CButton myIcoVolumeDown = null;

		private CButton myIcoVolumeUp = null;

		private CIconVector myIcoPositionSliderBg = null;

		private CIconVector myIcoPositionSliderPos = null;

		private CClickArea myPositionSliderArea = null;

		private CIconVector myIcoVolumeSliderBg = null;

		private CIconVector myIcoVolumeSliderPos = null;

		private string myTitel = null;

		private int myId = 0;

		private CAudioPlayer audioPlayer = null;

		private Canvas myDisplay = null;

		public CQuadAudioPlayer()
		{
			// The player comes from CAudioPlayer.create at construction, before any design or
			// project data is read.
			audioPlayer = CAudioPlayer.create();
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
			if (audioPlayer != null)
			{
				// Stops the player when the plugin is halted.
				audioPlayer.halt();
			}
		}

		public void onSetConfigState(bool _state)
		{
		}

		// -----------------------------------
		// --------- from XML ----------------
		// -----------------------------------

		public void onBroadcast(string _msg, string _value)
		{
			// Only an "audio.play" message with the value "off" pauses playback; any other message
			// or value is ignored.
			if (_msg == "audio.play")
			{
				if (_value == "off")
				{
					audioPlayer.callPause();
				}
			}
		}

		public void onDesignData(byte[] _data)
		{
			Stream str = new MemoryStream(_data);
			XmlReader xmlRead = XmlReader.Create(str);
			xmlRead.MoveToContent();
			// Scratch for optional numeric attributes. int.Parse throws on non-numeric text, and
			// this method has no catch, so such an exception leaves onDesignData.
			string tmp = null;
			if (!xmlRead.IsEmptyElement)
			{
				string compareName = xmlRead.Name;
				while (xmlRead.Read())
				{
					// Reading stops at the root element's end tag. Elements with names not listed
					// below are skipped.
					if (xmlRead.NodeType == XmlNodeType.EndElement && xmlRead.Name == compareName)
					{
						break;
					}
					if (xmlRead.NodeType == XmlNodeType.Element)
					{
						switch (xmlRead.Name)
						{
							// -------------------
							case "ico_bg":
								dataIcoBg = new CIconVectorData(xmlRead);
								break;
							// -------------------
							case "ico_pause":
								dataIcoPause = new CButtonData(xmlRead);
								break;
							// -------------------
							case "ico_play":
								dataIcoPlay = new CButtonData(xmlRead);
								break;
							// -------------------
							case "ico_skip_back":
								dataIcoSkipBack = new CButtonData(xmlRead);
								break;
							// -------------------
							case "ico_skip_forward":
								dataIcoSkipForward = new CButtonData(xmlRead);
								break;
							// -------------------
							case "txt_song":
								dataTextSong = new CTextData(xmlRead);
								break;
							// -------------------
							case "txt_path":
								dataTextPath = new CTextData(xmlRead);
								break;
							// -------------------
							case "txt_base":
								dataTextBase = new CTextData(xmlRead);
								break;
							// -------------------
							case "txt_pos_1":
								dataTextPosition1 = new CTextData(xmlRead);
								break;
							// -------------------
							case "txt_pos_2":
								dataTextPosition2 = new CTextData(xmlRead);
								break;
							// -------------------
							case "ico_shuffle_on":
								dataIcoShuffleOn = new CButtonData(xmlRead);
								break;
							// -------------------
							case "ico_shuffle_off":
								dataIcoShuffleOff = new CButtonData(xmlRead);
								break;
							// -------------------
							case "ico_repeat_all":
								dataIcoRepeatAll = new CButtonData(xmlRead);
								break;
							// -------------------
							case "ico_repeat_off":
								dataIcoRepeatOff = new CButtonData(xmlRead);
								break;
							// -------------------
							case "ico_repeat_one":
								dataIcoRepeatOne = new CButtonData(xmlRead);
								break;
							// -------------------
							case "ico_volume_down":
								dataIcoVolumeDown = new CButtonData(xmlRead);
								// The step is read from the same element as the button layout.
								tmp = xmlRead.GetAttribute("step");
								if (tmp != null)
								{
									dataVolumeDownStep = int.Parse(tmp);
								}
								break;
							// -------------------
							case "ico_volume_up":
								dataIcoVolumeUp = new CButtonData(xmlRead);
								tmp = xmlRead.GetAttribute("step");
								if (tmp != null)
								{
									dataVolumeUpStep = int.Parse(tmp);
								}
								break;
							// -------------------
							case "ico_pos_slider_bg":
								dataIcoPositionSliderBg = new CIconVectorData(xmlRead);
								break;
							// -------------------
							case "ico_pos_slider_pos":
								dataIcoPositionSliderPos = new CIconVectorData(xmlRead);
								break;
							// -------------------
							case "ico_pos_slider_area":
								dataPositionSliderArea = new CClickAreaData(xmlRead);
								tmp = xmlRead.GetAttribute("from_pos");
								if (tmp != null)
								{
									dataPositionSliderAreaFrom = int.Parse(tmp);
								}
								tmp = xmlRead.GetAttribute("to_pos");
								if (tmp != null)
								{
									dataPositionSliderAreaTo = int.Parse(tmp);
								}
								break;
							// -------------------
							case "ico_volume_slider_bg":
								dataIcoVolumeSliderBg = new CIconVectorData(xmlRead);
								break;
							// -------------------
							case "ico_volume_slider_pos":
								dataIcoVolumeSliderPos = new CIconVectorData(xmlRead);
								break;
							// -------------------
						}
					}
				}
			}
		}

		public void onProjectData(byte[] _data)
		{
			Stream str = new MemoryStream(_data);
			XmlReader xmlRead = XmlReader.Create(str);
			xmlRead.MoveToContent();
			// Title and id come from the root element's attributes. The id keeps its previous
			// value when the attribute is absent.
			myTitel = xmlRead.GetAttribute("titel");
			string tmpId = xmlRead.GetAttribute("id");
			if (tmpId != null) myId = int.Parse(tmpId);
		}

		public void onUserDefData(byte[] _data)
		{
		}

		// -----------------------------------

		public void run(Canvas _display)
		{
			myDisplay = _display;
			// Only stores the display and starts the player; the controls are created later, in
			// show.
			audioPlayer.run();
		}

		public void show(int _pos)
		{
			try
			{
				myIcoBg = CIconVector.create(dataIcoBg, myDisplay);
				myIcoPause = CButton.create(dataIcoPause, myDisplay, new CButton.DelegateOnClick(onClickPlayPause));
				myIcoPlay = CButton.create(dataIcoPlay, myDisplay, new CButton.DelegateOnClick(onClickPlayPause));
				// Play and pause call the same toggle and only one is visible at a time. Pause
				// starts visible until onStateChange swaps them.
				if (myIcoPlay != null) myIcoPlay.Visibility = Visibility.Hidden;
				myIcoSkipBack = CButton.create(dataIcoSkipBack, myDisplay, new CButton.DelegateOnClick(onClickSkipBack));
				myIcoSkipForward = CButton.create(dataIcoSkipForward, myDisplay, new CButton.DelegateOnClick(onClickSkipForward));
				myTextSong = CText.create(dataTextSong, myDisplay);
				myTextPath = CText.create(dataTextPath, myDisplay);
				myTextBase = CText.create(dataTextBase, myDisplay);
				myTextPosition1 = CText.create(dataTextPosition1, myDisplay);
				myTextPosition2 = CText.create(dataTextPosition2, myDisplay);
				myIcoShuffleOn = CButton.create(dataIcoShuffleOn, myDisplay, new CButton.DelegateOnClick(onClickShuffle));
				// Same pairing for shuffle: the off icon is shown first and onShuffleChange swaps
				// them.
				if (myIcoShuffleOn != null) myIcoShuffleOn.Visibility = Visibility.Hidden;
				myIcoShuffleOff = CButton.create(dataIcoShuffleOff, myDisplay, new CButton.DelegateOnClick(onClickShuffle));
				myIcoRepeatAll = CButton.create(dataIcoRepeatAll, myDisplay, new CButton.DelegateOnClick(onClickRepeat));
				myIcoRepeatOne = CButton.create(dataIcoRepeatOne, myDisplay, new CButton.DelegateOnClick(onClickRepeat));
				// Of the three repeat icons, only repeat-all starts visible; onRepeatChange
				// chooses among them afterwards.
				if (myIcoRepeatOne != null) myIcoRepeatOne.Visibility = Visibility.Hidden;
				myIcoRepeatOff = CButton.create(dataIcoRepeatOff, myDisplay, new CButton.DelegateOnClick(onClickRepeat));
				if (myIcoRepeatOff != null) myIcoRepeatOff.Visibility = Visibility.Hidden;
				myIcoVolumeDown = CButton.create(dataIcoVolumeDown, myDisplay, new CButton.DelegateOnClick(onClickVolumeDown));
				myIcoVolumeUp = CButton.create(dataIcoVolumeUp, myDisplay, new CButton.DelegateOnClick(onClickVolumeUp));
				myIcoPositionSliderBg = CIconVector.create(dataIcoPositionSliderBg, myDisplay);
				myIcoPositionSliderPos = CIconVector.create(dataIcoPositionSliderPos, myDisplay);
				if (dataPositionSliderArea != null)
				{
					// The click area is not built through a create helper, so show adds it to the
					// display itself and clear removes it again.
					myPositionSliderArea = new CClickArea(dataPositionSliderArea);
					myDisplay.Children.Add(myPositionSliderArea);
					myPositionSliderArea.run(new CClickArea.DelegateOnClick(onClickPositionSlider));
				}
				myIcoVolumeSliderBg = CIconVector.create(dataIcoVolumeSliderBg, myDisplay);
				myIcoVolumeSliderPos = CIconVector.create(dataIcoVolumeSliderPos, myDisplay);
				// Callbacks are registered last, after every control they update has been created.
				audioPlayer.registerOnStateChange(new CAudioPlayer.DelegateOnStateChange(onStateChange));
				audioPlayer.registerOnShuffleChange(new CAudioPlayer.DelegateOnShuffleChange(onShuffleChange));
				audioPlayer.registerOnSongChange(new CAudioPlayer.DelegateOnSongChange(onSongChange));
				audioPlayer.registerOnRepeatChange(new CAudioPlayer.DelegateOnRepeatChange(onRepeatChange));
				audioPlayer.registerOnVolumeChange(new CAudioPlayer.DelegateOnVolumeChange(onVolumeChange));
				audioPlayer.registerOnPositionChange(new CAudioPlayer.DelegateOnPositionChange(onPositionChange));
			}
			catch (Exception e)
			{
				CLog.logError(e.ToString());
			}
		}

		public void clear()
		{
			try
			{
				// ---------
				audioPlayer.registerOnStateChange(null);
				audioPlayer.registerOnShuffleChange(null);
				audioPlayer.registerOnSongChange(null);
				audioPlayer.registerOnMuteChange(null);
				audioPlayer.registerOnRepeatChange(null);
				audioPlayer.registerOnVolumeChange(null);
				audioPlayer.registerOnPositionChange(null);
				// ---------
				if (myIcoBg != null)
				{
					myIcoBg.clear();
					myIcoBg = null;
				}
				if (myIcoPause != null)
				{
					myIcoPause.clear();
					myIcoPause = null;
				}
				if (myIcoPlay != null)
				{
					myIcoPlay.clear();
					myIcoPlay = null;
				}
				if (myIcoSkipBack != null)
				{
					myIcoSkipBack.clear();
					myIcoSkipBack = null;
				}
				if (myIcoSkipForward != null)
				{
					myIcoSkipForward.clear();
					myIcoSkipForward = null;
				}
				if (myTextSong != null)
				{
					myTextSong.clear();
					myTextSong = null;
				}
				if (myTextPath != null)
				{
					myTextPath.clear();
					myTextPath = null;
				}
				if (myTextBase != null)
				{
					myTextBase.clear();
					myTextBase = null;
				}
				if (myTextPosition1 != null)
				{
					myTextPosition1.clear();
					myTextPosition1 = null;
				}
				if (myTextPosition2 != null)
				{
					myTextPosition2.clear();
					myTextPosition2 = null;
				}
				if (myIcoShuffleOn != null)
				{
					myIcoShuffleOn.clear();
					myIcoShuffleOn = null;
				}
				if (myIcoShuffleOff != null)
				{
					myIcoShuffleOff.clear();
					myIcoShuffleOff = null;
				}
				if (myIcoRepeatAll != null)
				{
					myIcoRepeatAll.clear();
					myIcoRepeatAll = null;
				}
				if (myIcoRepeatOne != null)
				{
					myIcoRepeatOne.clear();
					myIcoRepeatOne = null;
				}
				if (myIcoRepeatOff != null)
				{
					myIcoRepeatOff.clear();
					myIcoRepeatOff = null;
				}
				if (myIcoVolumeDown != null)
				{
					myIcoVolumeDown.clear();
					myIcoVolumeDown = null;
				}
				if (myIcoVolumeUp != null)
				{
					myIcoVolumeUp.clear();
					myIcoVolumeUp = null;
				}
				if (myIcoPositionSliderBg != null)
				{
					myIcoPositionSliderBg.clear();
					myIcoPositionSliderBg = null;
				}
				if (myIcoPositionSliderPos != null)
				{
					myIcoPositionSliderPos.clear();
					myIcoPositionSliderPos = null;
				}
				if (myPositionSliderArea != null)
				{
					myPositionSliderArea.clear();
					// Taken off the display by hand because show added it to Children directly.
					myDisplay.Children.Remove(myPositionSliderArea);
					myPositionSliderArea = null;
				}
				if (myIcoVolumeSliderBg != null)
				{
					myIcoVolumeSliderBg.clear();
					myIcoVolumeSliderBg = null;
				}
				if (myIcoVolumeSliderPos != null)
				{
					myIcoVolumeSliderPos.clear();
					myIcoVolumeSliderPos = null;
				}
			}
			catch (Exception e)
			{
				CLog.logError(e.ToString());
			}
		}

		public void onDataChanged(int _type, int _key)
		{
		}

		// ---------------------------------
		// ---------------------------------

		public void onClickPlayPause()
		{
			// Both the play and pause icons call this. The player decides the new state, and the
			// icons change only through onStateChange.
			audioPlayer.togglePause();
		}

		public void onClickShuffle()
		{
			audioPlayer.toggleShuffle();
		}

		public void onClickMute()
		{
			audioPlayer.toggleMute();
		}

		public void onClickRepeat()
		{
			// Cycles the repeat mode in the player; the three repeat icons change only through
			// onRepeatChange.
			audioPlayer.toggleRepeat();
		}

		public void onClickSkipBack()
		{
			audioPlayer.playPrev();
		}

		public void onClickSkipForward()
		{
			audioPlayer.playNext();
		}

		public void onClickVolumeDown()
		{
			// Both volume buttons call stepVolume, so the direction comes from the configured step
			// value itself.
			audioPlayer.stepVolume(dataVolumeDownStep);
		}

		public void onClickVolumeUp()
		{
			audioPlayer.stepVolume(dataVolumeUpStep);
		}

		public void onClickPositionSlider(Point _pos)
		{
			try
			{
				double pos = 0;
				// Maps the click's x coordinate to a 0–100 percentage of the slider range, clamped
				// at both ends. For example, from 100, to 300 and x 150 give now 50 of all 200, so
				// 25. The division only runs for from < x < to, so all is always positive.
				int xPos = (int)_pos.X;
				if (xPos <= dataPositionSliderAreaFrom)
				{
					pos = 0;
				}
				else if (xPos >= dataPositionSliderAreaTo)
				{
					pos = 100;
				}
				else
				{
					int all = dataPositionSliderAreaTo - dataPositionSliderAreaFrom;
					int now = xPos - dataPositionSliderAreaFrom;
					pos = ((double)now / (double)all) * 100;
				}
				// The player receives a percentage of the song, not a time.
				audioPlayer.setPosition(pos);
			}
			catch (Exception e)
			{
				CLog.logError(e.ToString());
			}
		}

		// ---------------------------------
		// -------- from Player ------------
		// ---------------------------------

		public void onStateChange(bool _isPlaying)
		{
			// While playing, the pause icon is shown; otherwise the play icon.
			if (_isPlaying)
			{
				myIcoPlay.Visibility = Visibility.Hidden;
				myIcoPause.Visibility = Visibility.Visible;
			}
			else
			{
				myIcoPlay.Visibility = Visibility.Visible;
				myIcoPause.Visibility = Visibility.Hidden;
			}
		}

		public void onShuffleChange(bool _isShuffle)
		{
			if (_isShuffle)
			{
				myIcoShuffleOn.Visibility = Visibility.Visible;
				myIcoShuffleOff.Visibility = Visibility.Hidden;
			}
			else
			{
				myIcoShuffleOn.Visibility = Visibility.Hidden;
				myIcoShuffleOff.Visibility = Visibility.Visible;
			}
		}

		public void onRepeatChange(int _repeat)
		{
			// Repeat codes: 0 off, 1 all, 2 one. Any other value leaves the icons as they are.
			switch (_repeat)
			{
				case 0:
					myIcoRepeatOff.Visibility = Visibility.Visible;
					myIcoRepeatAll.Visibility = Visibility.Hidden;
					myIcoRepeatOne.Visibility = Visibility.Hidden;
					break;
				case 1:
					myIcoRepeatOff.Visibility = Visibility.Hidden;
					myIcoRepeatAll.Visibility = Visibility.Visible;
					myIcoRepeatOne.Visibility = Visibility.Hidden;
					break;
				case 2:
					myIcoRepeatOff.Visibility = Visibility.Hidden;
					myIcoRepeatAll.Visibility = Visibility.Hidden;
					myIcoRepeatOne.Visibility = Visibility.Visible;
					break;
			}
		}

		public void onVolumeChange(int _volume)
		{
			// The volume is applied unchanged as the slider's percentage from the left.
			myIcoVolumeSliderPos._percentFromLeft = _volume;
		}

		public void onPositionChange(TimeSpan _position, TimeSpan _length)
		{
			try
			{
				double seconds = 0;
				seconds = _position.TotalSeconds;
				// Zero or negative elapsed time resets both texts to zero and the slider to the
				// start.
				if (seconds > 0)
				{
					int min = 0, sec = 0;
					min = (int)(seconds / 60);
					// Elapsed time shown as m:ss with minutes unpadded; 125.7 s gives min 2 and
					// sec 5, shown as "2:05".
					sec = (int)(seconds % 60);
					string posStr = min.ToString() + ":" + sec.ToString().PadLeft(2, '0');
					myTextPosition1._text = posStr;
					// ---------------
					if (_length.TotalSeconds > 0)
					{
						// Remaining time is cut to whole seconds before splitting. With length 200
						// s and position 125.7 s it is 74, shown as "- 1:14".
						double remainingSeconds = (int)(_length.TotalSeconds - _position.TotalSeconds);
						min = 0; sec = 0;
						min = (int)(remainingSeconds / 60);
						sec = (int)(remainingSeconds % 60);
						posStr = "- " + min.ToString() + ":" + sec.ToString().PadLeft(2, '0');
						myTextPosition2._text = posStr;
						// Slider percentage is elapsed time over length, rounded: 125.7 of 200
						// gives 62.85, rounded to 63.
						myIcoPositionSliderPos._percentFromLeft = (int)Math.Round((_position.TotalSeconds * 100) / _length.TotalSeconds, 0);
					}
					else
					{
						// A zero or unknown length keeps the elapsed text but puts the slider at
						// the start and shows no remaining time.
						myIcoPositionSliderPos._percentFromLeft = 0;
						myTextPosition2._text = "- 0:00";
					}
				}
				else
				{
					myIcoPositionSliderPos._percentFromLeft = 0;
					myTextPosition1._text = "0:00";
					myTextPosition2._text = "- 0:00";
				}
			}
			catch (Exception e)
			{
				CLog.logError(e.ToString());
			}
		}

		public void onSongChange(string _base, string _path, string _song)
		{
			// Each text is replaced with what the player reports for the current song.
			myTextSong._text = _song;
			myTextPath._text = _path;
			myTextBase._text = _base;
		}
	}
	// ------------------------------
	// ------------------------------
	// ------------------------------
}
