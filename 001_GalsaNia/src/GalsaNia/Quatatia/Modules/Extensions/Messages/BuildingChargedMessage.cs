/*
 * A message with only a sender, published after an extension building is charged.
 */
using GalsaNia.Core.Messages;
using GalsaNia.Quatatia.Modules.Extension;

namespace GalsaNia.Quatatia.Modules.Extensions.Messages
{
	public class BuildingChargedMessage : MessageBase
	{
		public BuildingChargedMessage(object sender) : base(sender)
		{

		}
	}
}
