/*
 * Web service wrapper named "evolevels": GetEvoLevels creates a message, lets the getEvoLevels
 * call prepare it and queues it, with results delivered through that call's OnComplete and OnError
 * events.
 */
using GalsaNia.Core.WebServices;
using GalsaNia.Quatatia.WebServices;
using System.Collections.Generic;

namespace GalsaNia.Quatatia.Modules.EvoLevel
{
  public class EvoLevelService : BaseService
  {
    public UpJsonCall<List<VOEvoLevel>> getEvoLevels;

    public EvoLevelService(IRemoteServices remoting) : base(remoting, "evolevels")
    {
      this.getEvoLevels = new UpJsonCall<List<VOEvoLevel>>(this, "getEvoLevels");
    }

    public void GetEvoLevels()
    {
      WebMessage webMessage = RemoteServices.CreateMessage();
      getEvoLevels.PrepareMessage(webMessage);
      RemoteServices.QueueMessage(getEvoLevels, webMessage);
    }

  }
}
