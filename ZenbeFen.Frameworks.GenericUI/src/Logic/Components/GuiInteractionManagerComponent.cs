/*
 * Broadcasts GUI messages to each registered interaction client through a single multicast
 * delegate. The clients' ReceiveMessage handlers are invoked in the order the clients were
 * registered.
 */
using CoDIA.Infrastructure.DesignByContract;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Messages;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Components
{
  public class GuiInteractionManagerComponent : GuiComponent, IGuiInteractionManager
  {
    private delegate void GuiMessageCallback(IGuiMessage message);
    private GuiMessageCallback _RegisteredClients;

    public GuiInteractionManagerComponent() : base()
    {
      _RegisteredClients = null;
    }

    public void RegisterClient(IGuiInteractionClient client)
    {
      DbC.RequireParameterNotNull(this, client);
      // Registering the same client twice makes it receive each message twice, and each unregister
      // call removes only one entry.
      _RegisteredClients += client.ReceiveMessage;
    }

    public void UnregisterClient(IGuiInteractionClient client)
    {
      DbC.RequireParameterNotNull(this, client);
      _RegisteredClients -= client.ReceiveMessage;
    }

    public void SendMessage(IGuiMessage message)
    {
      DbC.RequireParameterNotNull(this, message);
      // Copying to a local keeps the null check and the invocation on the same delegate instance,
      // even if clients register or unregister in between.
      GuiMessageCallback handler = _RegisteredClients;
      if(handler != null)
      {
        handler(message);
      }
    }
  }
}
