/*
 * Talks to the remote "extension" service: GetExtensions creates a message, prepares it for the
 * getExtensions call and queues it, and listeners receive the result through that call's
 * OnComplete and OnError events.
 */
using System.Collections.Generic;
using GalsaNia.Core.WebServices;
using GalsaNia.Quatatia.WebServices;
using GalsaNia.Quatatia.ValueObjects;

namespace GalsaNia.Quatatia.Modules.Extension
{
	public class ExtensionService : BaseService
	{
		#region Methods

		public UpJsonCall<List<VOParkExtension>> getExtensions;

		// Konstruktor
		public ExtensionService(IRemoteServices remoting) : base(remoting, "extension")
		{
			getExtensions = new UpJsonCall<List<VOParkExtension>>(this, "getExtensions");
		}

		public void GetExtensions()
		{
			WebMessage request = RemoteServices.CreateMessage();
			getExtensions.PrepareMessage(request);

			RemoteServices.QueueMessage(getExtensions, request);
		}

		#endregion
	}
}
