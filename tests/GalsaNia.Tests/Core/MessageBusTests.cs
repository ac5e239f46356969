/*
 * Tests the message bus. It delivers a message to subscribers of its runtime type and of base
 * types, stops delivery once a token is disposed, and calls a cancellable message's callback on
 * Cancel. It also checks that null actions, senders and cancel callbacks are refused.
 */
using System.Collections.Generic;
using GalsaNia.Core.Messages;
using Xunit;

namespace GalsaNia.Tests.Core
{
	public class MessageBusTests
	{
		class TextMessage : GenericMessage<string>
		{
			public TextMessage(object sender, string text) : base(sender, text) { }
		}

		[Fact]
		public void Bus_DeliversToMatchingSubscribersUntilTheTokenIsDisposed()
		{
			var bus = new MessageBus();
			var texts = new List<string>();
			var generic = new List<GenericMessage<string>>();
			// The returned token is kept, so this subscription alone can be ended later.
			var token = bus.Subscribe<TextMessage>(m => texts.Add(m.Content));
			bus.Subscribe<GenericMessage<string>>(generic.Add);
			bus.Subscribe<GenericMessage<int>>(m => texts.Add("wrong"));

			// Published as the base type, the TextMessage still reaches the TextMessage
			// subscriber, so delivery follows the runtime type. The plain GenericMessage "b"
			// reaches only the base-type subscriber.
			bus.Publish<GenericMessage<string>>(new TextMessage(this, "a"));
			bus.Publish(new GenericMessage<string>(this, "b"));
			token.Dispose();
			// After the token is disposed, "c" reaches only the base-type subscriber.
			bus.Publish(new TextMessage(this, "c"));

			Assert.Equal(new[] { "a" }, texts);
			Assert.Equal(new[] { "a", "b", "c" }, generic.ConvertAll(m => m.Content));
			Assert.Same(this, generic[0].Sender);

			var cancelled = false;
			bus.Subscribe<CancellableGenericMessage<int>>(m => { if (m.Content == 7) m.Cancel(); });
			// Cancel runs the callback given to the constructor.
			bus.Publish(new CancellableGenericMessage<int>(this, 7, () => cancelled = true));
			Assert.True(cancelled);
		}

		[Fact]
		public void SubscriptionsNeedAnActionAndMessagesASender()
		{
			var bus = new MessageBus();
			// A null action fails at Subscribe, while a null sender or cancel callback fails in
			// the message's constructor.
			Assert.Throws<MessengerSubscriptionException>(() => bus.Subscribe<TextMessage>(null));
			Assert.Throws<System.ArgumentNullException>(() => new TextMessage(null, "x"));
			Assert.Throws<System.ArgumentNullException>(() => new CancellableGenericMessage<int>(this, 1, null));
		}
	}
}
