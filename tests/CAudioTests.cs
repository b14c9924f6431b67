/*
 * Tests the audio plug-in's folder navigation, song list and song items against real temporary
 * folders and fixed Windows paths. The first navigation test builds a throwaway folder tree and
 * deletes it in finally, so a failed assertion leaves nothing behind. The list tests hand
 * readContent three songs out of order, then walk them forwards, backwards and shuffled. The item
 * tests check which extensions become songs and how names and paths are cut relative to a folder.
 */
using System;
using System.IO;
using System.Linq;
using hs_client_quad_audio;
using Xunit;

namespace hs_client_quad_audio.Tests
{
	public class CAudioNavigationTests
	{
		[Fact]
		public void archiveListsFoldersThenSongsSortedAndOtherFilesLeftOut()
		{
			// A new Guid gives each run its own folder, so leftovers from earlier runs cannot
			// change the result.
			string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			Directory.CreateDirectory(Path.Combine(dir, "b_folder"));
			Directory.CreateDirectory(Path.Combine(dir, "a_folder"));
			// Songs, other files and folders are created out of order, so one assertion covers
			// sorting, leaving out the jpg and txt files, and dropping the mp3 and wma extensions.
			foreach (string file in new[] { "z.mp3", "cover.jpg", "c.wma", "notes.txt", "m.mp3" })
			{
				File.WriteAllText(Path.Combine(dir, file), "");
			}
			try
			{
				CAudioNavigation nav = CAudioNavigation.create();
				nav.run(dir);
				// Folders come first, then the three songs, each group sorted by name.
				Assert.Equal(new[] { "a_folder", "b_folder", "c", "m", "z" }, nav.getArchivList(false).Select(i => i.myText1));
				Assert.Equal(new[] { true, true, false, false, false }, Enumerable.Range(0, 5).Select(nav.getLineIsDir));
				Assert.Equal(0, nav.getArchivLevel());
			}
			finally
			{
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void missingFolderGivesAnEmptyList()
		{
			CAudioNavigation nav = new CAudioNavigation();
			nav.run(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
			// The folder is never created, so run must cope with a path that does not exist.
			Assert.Empty(nav.getArchivList(true));
		}
	}

	public class CAudioListTests
	{
		private static CAudioList readSongs()
		{
			CAudioList list = new CAudioList();
			// The songs are passed as b, c, a with no subfolders; the tests expect a, b, c, so the
			// list sorts them.
			list.readContent(@"C:\Music", new string[0], new[] { @"C:\Music\b.mp3", @"C:\Music\c.wma", @"C:\Music\a.mp3" });
			return list;
		}

		[Fact]
		public void nextGoesInOrderAndEndsWithNull()
		{
			CAudioList list = readSongs();
			Assert.Equal(new[] { "a", "b", "c" }, new[] { list.getNextSong(false), list.getNextSong(false), list.getNextSong(false) }.Select(s => s.getName()));
			// After the last song, a fourth call gives null rather than wrapping around to the
			// first.
			Assert.Null(list.getNextSong(false));
		}

		[Fact]
		public void prevStartsAtTheLastAndEndsWithNull()
		{
			CAudioList list = readSongs();
			// On a fresh list, going back starts at the last song.
			Assert.Equal(new[] { "c", "b", "a" }, new[] { list.getPrevSong(), list.getPrevSong(), list.getPrevSong() }.Select(s => s.getName()));
			Assert.Null(list.getPrevSong());
		}

		[Fact]
		public void shuffleGivesEachSongOnceThenNull()
		{
			CAudioList list = readSongs();
			// The shuffled order is random, so the names are sorted before comparing; the fourth
			// call's null shows that no song repeats.
			Assert.Equal(new[] { "a", "b", "c" }, new[] { list.getNextSong(true), list.getNextSong(true), list.getNextSong(true) }.Select(s => s.getName()).OrderBy(n => n));
			Assert.Null(list.getNextSong(true));
		}
	}

	public class CAudioItemTests
	{
		[Fact]
		public void songKeepsMp3AndWmaOnlyWithNameRelativeToItsFolder()
		{
			Assert.Null(CAudioItem.createSong(@"C:\Music", @"C:\Music\cover.jpg"));
			Assert.Null(CAudioItem.createSong(@"C:\Music", @"C:\Music\README"));
			Assert.Equal("b", CAudioItem.createSong(@"C:\Music", @"C:\Music\b.wma").getName());
			// The upper-case "Mp3" is still accepted, and the full path keeps the extension
			// exactly as written.
			Assert.Equal(@"C:\Music\d.Mp3", CAudioItem.createSong(@"C:\Music", @"C:\Music\d.Mp3").getCompleteUri());
			CAudioItem song = CAudioItem.createSong(@"C:\Music\Rock", @"C:\Music\Rock\a.mp3");
			Assert.Equal("a", song.getName());
			Assert.Equal(@"C:\Music\Rock\a.mp3", song.getCompleteUri());
			// Passing false drops the extension from the full path.
			Assert.Equal(@"C:\Music\Rock\a", song.getCompleteUri(false));
			Assert.Equal(@"C:\Music\Rock", CAudioItem.createDir(@"C:\Music", @"C:\Music\Rock").getCompleteUri());
		}

		[Fact]
		public void pathAndBaseJoinTheFoldersBelowTheBase()
		{
			CAudioItem audioBase = CAudioItem.createDir(@"C:\Music\Rock", @"C:\Music\Rock\Live");
			CAudioItem song = CAudioItem.createSong(@"C:\Music\Rock\Live\1999\Disc 2", @"C:\Music\Rock\Live\1999\Disc 2\a.mp3");
			// Only the folders below the base's own folder are listed, joined with " > ".
			Assert.Equal("1999 > Disc 2", song.getPath(audioBase));
			Assert.Equal("", audioBase.getPath(audioBase));
			// With C:\Music as the root, the base's folders below that root are listed.
			Assert.Equal("Rock > Live", song.getBase(audioBase, @"C:\Music"));
		}
	}
}
