// Example: does the Zentevel client's part for the two music contents.
// Start: hs_client_quad_audio_example.exe C:\Music
using System;
using System.IO;
using System.Security;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using hs_client_framework;
using hs_client_quad_audio;

namespace hs_client_quad_audio_example
{
	public class CExample
	{
		/// <summary>
		/// WPF needs the single-threaded apartment on the thread that builds and runs the window.
		/// </summary>
		[STAThread]
		public static void Main(string[] _args)
		{
			Canvas root = new Canvas();
			Window window = new Window();
			window.Title = "hs_client_quad_audio";
			window.Width = 840;
			window.Height = 500;
			window.Content = root;
			// The environment gets its main canvas before any content is added or started.
			CQuadEnvironment._item.mainCanvas = root;

			CQuadAudioPlayer player = new CQuadAudioPlayer();
			CQuadAudioArchiv archiv = new CQuadAudioArchiv();
			CQuadEnvironment._item.addContent(player);
			CQuadEnvironment._item.addContent(archiv);
			// A missing first argument throws here; trailing backslashes are cut, and the path is
			// escaped because it goes into an XML attribute.
			string musicPath = SecurityElement.Escape(_args[0].TrimEnd('\\'));
			start(archiv, root, 0, 1, "Archiv", "<content><music path=\"" + musicPath + "\"/></content>", "CQuadAudioArchiv.xml");
			// The second display starts at 420, leaving 20 pixels after the 400-pixel first one.
			start(player, root, 420, 2, "Player", "<content titel=\"Player\" id=\"2\"/>", "CQuadAudioPlayer.xml");

			window.Closed += delegate
			{
				// On close, each content is cleared before its plugin is halted.
				foreach (IQuadContent content in new IQuadContent[] { archiv, player })
				{
					content.clear();
					content.onHaltPlugin();
				}
			};
			new Application().Run(window);
		}

		/// <summary>
		/// Sets the content up in a fixed order: init, project data, design data, run on its own
		/// 400x450 canvas, then show.
		/// </summary>
		private static void start(IQuadContent _content, Canvas _root, int _left, int _id, string _titel, string _projectData, string _designFile)
		{
			Canvas display = new Canvas();
			display.Width = 400;
			display.Height = 450;
			Canvas.SetLeft(display, _left);
			_root.Children.Add(display);
			_content.init(_id, _titel);
			_content.onProjectData(Encoding.UTF8.GetBytes(_projectData));
			_content.onDesignData(File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "packages", "hs_client_quad_audio", _designFile)));
			_content.run(display);
			_content.show(0);
		}
	}
}
