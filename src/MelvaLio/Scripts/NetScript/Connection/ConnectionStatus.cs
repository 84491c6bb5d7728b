/*
 * Provides a lazily created singleton that holds a request status. Setting Status to a different
 * value raises OnStatusChangeHandler with the old and new values.
 */
using UnityEngine;

namespace MelvaLio.Scripts.NetScript.Connection
{
	internal class ConnectionStatus
	{
		public enum StatusConst
		{
			IDLE,SEND_REQUEST,WAITTING_RESPONSE,HANLE_RESPONSE,TIME_OUT
		}
		public delegate void StatusHandler(StatusConst currentStatus, StatusConst newStatus);
		private static ConnectionStatus instance;

		public static ConnectionStatus Instance {
			get {
				if (instance == null) {
					instance = new ConnectionStatus ();
					instance.Init ();
				}
				return instance;
			}
		}

	

		private StatusConst status;

		public StatusConst Status {
			get{ return status; }
			// The event fires before the field is written, so handlers still see the previous
			// value. Assigning the same value raises nothing.
			set {
				if(status != value){
					OnStatusChange(value);
				}
				status = value;
			}
		}
		public event StatusHandler OnStatusChangeHandler;

		public void Init ()
		{
		
		}
		public void OnStatusChange(StatusConst newStatus){
			if (OnStatusChangeHandler != null) {
				OnStatusChangeHandler (status, newStatus);
			}
		}
		public void OnSendRequest(){
		}
		public void OnHandlerResponse(){
		}
	}
}
