// Stand-in of the Zentevel client framework (hs_client_framework): own code, written from what hs_client_quad_audio calls.
using System.Windows.Controls;

namespace hs_client_framework
{
	// a content plug-in: the client creates it, hands it its data and a canvas, runs and shows it
	public interface IQuadContent
	{
		void init(int _id, string _titel);

		int _id { get; set; }

		string _title { get; set; }

		void onAbortAction();

		void onHaltPlugin();

		void onSetConfigState(bool _state);

		void onBroadcast(string _msg, string _value);

		void onDesignData(byte[] _data);

		void onProjectData(byte[] _data);

		void onUserDefData(byte[] _data);

		void run(Canvas _display);

		void show(int _pos);

		void clear();

		void onDataChanged(int _type, int _key);
	}
}
