// Stand-in for the Extensibility type library: the interface through which an Office host
// loads an add-in. The real one can't be had here.
namespace Extensibility
{
	using System;

	public enum ext_ConnectMode
	{
		ext_cm_Startup
	}

	public enum ext_DisconnectMode
	{
		ext_dm_HostShutdown,
		ext_dm_UserClosed
	}

	public interface IDTExtensibility2
	{
		void OnConnection(object application, ext_ConnectMode connectMode, object addInInst, ref Array custom);
		void OnDisconnection(ext_DisconnectMode disconnectMode, ref Array custom);
		void OnAddInsUpdate(ref Array custom);
		void OnStartupComplete(ref Array custom);
		void OnBeginShutdown(ref Array custom);
	}
}
