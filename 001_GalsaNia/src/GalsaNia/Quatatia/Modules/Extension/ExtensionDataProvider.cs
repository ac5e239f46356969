/*
 * Drives a building in the park that stands for one park extension and turns the data about that
 * extension into visuals, popups and energy behaviour. The constructor looks the extension up by
 * id and subscribes to CompleteParkHandledMessage; once the park is handled, an unlocked extension
 * gets its "free" visual state and particle effect, while a charged but still locked one gets its
 * info panel. As an energy user it allows charging while the player's evo level is high enough and
 * the building is uncharged; charging runs ChargeBuildingWithEnergyCommand and publishes
 * BuildingChargedMessage. Owner is not set by the constructor, so it has to be assigned before any
 * of these paths run. ExtensionDef parses one extension rectangle from a graph node.
 */
using System;
using System.Linq;
using GalsaNia.Core.Game.Entities;
using GalsaNia.Core.Messages;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Modules.Energy;
using GalsaNia.Quatatia.Modules.Extension.Commands;
using GalsaNia.Quatatia.Modules.Extension.Scripts;
using GalsaNia.Quatatia.Modules.Extensions.Messages;
using GalsaNia.Quatatia.Modules.Info;
using GalsaNia.Quatatia.Modules.Notifications;
using GalsaNia.Quatatia.Modules.Notifications.Messages;
using GalsaNia.Quatatia.Modules.EvoLevel;
using GalsaNia.Quatatia.Modules.Mongo;
using GalsaNia.Quatatia.Park;
using GalsaNia.Quatatia.Park.EntityModules;
using GalsaNia.Quatatia.Park.Messages;
using GalsaNia.Quatatia.Services;
using GalsaNia.Quatatia.ValueObjects;
using GalsaNia.Quatatia.WebServices.Batches;
using UnityEngine;
using Object = UnityEngine.Object;
using GalsaNia.Quatatia.Modules.Extension;
using GalsaNia.Core.Resources;
using Rectangle = GalsaNia.Core.Game.Rectangle2D;

namespace GalsaNia.Quatatia.Modules.Extension
{
	public class ExtensionBuildingDataProvider : IGameEntityModule, IDisposable, IEnergyUser, IEntityClickedModule
	{
		/// <summary>
		/// Incremented in the constructor and decremented at most once in Dispose, both through
		/// Interlocked, so it counts providers that were created and not yet disposed.
		/// </summary>
		public static int InstanceCount = 0;
		private IExtensionManager _extensionManager;
		private IMessageBus _messageBus;
		private IInstanceManager _instanceManager;
		private IEvoLevelProvider _evoLevel;
		private VOBuilding _data;

		/// <summary>
		/// Holds the CompleteParkHandledMessage subscription; disposing it in Dispose stops further
		/// OnParkInitialized calls.
		/// </summary>
		private MessageSubscriptionToken _token;
		private IParkExtension _extension;
		private GameEntity _owner;

		/// <summary>
		/// Makes a second Dispose a no-op, so InstanceCount cannot be decremented twice for one
		/// provider.
		/// </summary>
		[NonSerialized]
		private bool _disposed;

		public ExtensionBuildingDataProvider(
			GameEntity owner,
			MongoId extensionId,
			VOBuilding building,
			IBatchManager executionBatchManager,
			IInstanceManager instanceManager)
		{
			_extensionManager = ServiceLocator.Instance.GetService<IExtensionManager>();
			_messageBus = ServiceLocator.Instance.GetService<IMessageBus>();
			_evoLevel = ServiceLocator.Instance.GetService<IEvoLevelProvider>();
			_instanceManager = instanceManager;
			_data = building;

			// FirstOrDefault in the manager yields null when no extension with this id has been
			// received from the server; every later use of _extension dereferences it.
			_extension = _extensionManager.GetExtension(extensionId);

			//subscribe to park initialized
			_token = _messageBus.Subscribe<CompleteParkHandledMessage>(OnParkInitialized);

			System.Threading.Interlocked.Increment(ref InstanceCount);
		}

		public IParkExtension Extension
		{
			get { return _extension; }
			set { _extension = value; }
		}

		private void OnParkInitialized(CompleteParkHandledMessage msg)
		{
			// Only the player's own park gets this handling; in another park the building keeps
			// its default look.
			if (_instanceManager.Current.IsOwn)
			{
				if (_extensionManager.HasUserExtension((string)_extension.id))
				{
					if (Owner.HasModule<AnimationModule>())
					{
						// The third argument is false here and true in PlayExtensionAnimation, so
						// the state is set without the effect played after charging.
						Owner.GetModule<AnimationModule>().SetVisualState(
							"free",
							null,
							false);

						this.SetBuildingEffectState (true);
					}
					else 
					{
						UnityEngine.Debug.LogWarning ("WHY");
					}
				}
				else if (_data.charged)
				{
					// Charged but not yet unlocked: the info panel is shown with false as the last
					// argument, whereas EnergyUsed and clicks pass true.
					_messageBus.Publish(new ShowIngameInfoMessage(
						this,
						typeof (ExtensionIngameInfo),
						Owner,
						false));
				}
			}
		}

		public GameEntity Owner
		{
			get { return _owner; }
			set { _owner = value; }
		}

		#region Implementation of IDisposable

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool explicitCall)
		{
			if (_disposed)
				return;

			System.Threading.Interlocked.Decrement(ref InstanceCount);

			if (_token != null)
			{
				_token.Dispose();
				_token = null;
			}

			_disposed = true;
		}

		#endregion

		#region IEnergyUser implementation

		public UseEnergyAllowance MayUseEnergy
		{
			get
			{
				// The evo check runs first, so a too-low level reports HigherEvoRequired even when
				// the building is already charged. With level 3 and an extension EvoLevel of 5
				// that is HigherEvoRequired; at level 5 an uncharged building gives Allowed and a
				// charged one DefaultNotAllowed.
				if (_evoLevel.EvoLevel.Level < this.Extension.EvoLevel)
					return UseEnergyAllowance.HigherEvoRequired;

				return !Owner.GetModule<BuildingDataProvider>().Data.charged
					? UseEnergyAllowance.Allowed
					: UseEnergyAllowance.DefaultNotAllowed;
			}
		}

		public float EnergyNeeded
		{
			get { return _extension.EnergyCost; }
		}

		public int RequiredEvoLevel
		{
			get { return _extension.EvoLevel; }
		}

		public void EnergyUsed(float energyBefore, float energyNeeded)
		{
			// The charged flag is read from the owner's BuildingDataProvider, so charging happens
			// only once; later energy use only reopens the info panel.
			if (!Owner.GetModule<BuildingDataProvider>().Data.charged)
			{
				//call charge command
				var chargeCommand = new ChargeBuildingWithEnergyCommand(this);
				chargeCommand.Execute();
				var bus = ServiceLocator.Instance.GetService<IMessageBus>();
				bus.Publish(new BuildingChargedMessage(this));

				// The shrine switches to its "charged" renderer state right away; the watch tower
				// does so only in PlayExtensionAnimation.
				if (_data.building_id.Equals("building_shrine"))
				{
					SetToCharged();
				}
			}

			_messageBus.Publish(new ShowIngameInfoMessage(
				this,
				typeof (ExtensionIngameInfo),
				Owner,
				true));
		}

		public void SetToCharged()
		{
				Owner.Renderer.State = "charged";

		}

		/// <summary>
		/// Hides the info panel, plays the "free" visual state with its effect flag set and turns
		/// the particle effect on.
		/// </summary>
		public void PlayExtensionAnimation()
		{
			_messageBus.Publish(new HideIngameInfoMessage(
				this,
				typeof (ExtensionIngameInfo),
				Owner,
				true));

			if (Owner.HasModule<AnimationModule>())
			{
				Owner.GetModule<AnimationModule>().SetVisualState(
					"free",
					null,
					true);

				this.SetBuildingEffectState (true);
			}
			if (_data.building_id.Equals("building_watch_tower"))
			{
				SetToCharged();
			}
		}

		public void SetBuildingEffectState(bool effectState){
			// Assumes the owner's renderer is a MeshRenderModule; the cast yields null for any
			// other renderer.
			GameObject childHolder = (this.Owner.Renderer as MeshRenderModule).PrefabInstance.gameObject;
			GameObject effectHolder = childHolder.transform.parent.gameObject;
			// Searches inactive children too (true), takes the first ParticleSystem found and
			// toggles its GameObject; a prefab without particles is left unchanged.
			ParticleSystem particles = childHolder.GetComponentsInChildren<ParticleSystem> (true).FirstOrDefault ();
			if(particles != null){
				particles.gameObject.SetActive (effectState);
			}
		}

		public void PlaySoundEffect()
		{

		}

		public EnergyEffects UsageEffect
		{
			get { return EnergyEffects.Hammer; }
		}

		#endregion

		#region Implementation of IEntityClickedModule

		public void OnEnergyClick()
		{
		}

		public bool EntityClicked(bool ownPark)
		{
			// Returns true only when the info panel opens for a charged, still locked building;
			// outside the own park, and in the other branches, it returns false even when it
			// publishes messages.
			if (ownPark)
				if (Owner.GetModule<BuildingDataProvider>().Data.charged && 
					!_extensionManager.HasUserExtension((string)_extension.id))
				{
					_messageBus.Publish(new ShowIngameInfoMessage
					(
						this,
						typeof(ExtensionIngameInfo),
						Owner,
						true
					));
					return true;
				}
				else if (_evoLevel.EvoLevel.Level < this.Extension.EvoLevel)
					_messageBus.Publish<ShowPopupMessage>(new ShowTextMessage(
						this,
						Loca.Get("popup_higher_evo_level_required_content", "level", this.Extension.EvoLevel.ToString()),
						Loca.Get("popup_higher_evo_level_required_title"),
						"error"));
				else if (_evoLevel.EvoLevel.Level >= this.Extension.EvoLevel && 
					!_extensionManager.HasUserExtension((string)this.Extension.id))
				{
					UnityEngine.Debug.Log("Aktive den Göttlichen Blitz um dein Gebiet zu erweitern");
					_messageBus.Publish<ShowScrollingMessageMessage>(new ShowScrollingMessageMessage(
						this,
						Loca.Get("extension_use_mana_scrolling_message"),
						UnityEngine.Color.red,
						Owner.Spatial.CenterCell));
					_messageBus.Publish(new EnergyModeInvalidTargetMessage(this, Owner));
				}

			return false;
		}

		public bool AvoidContextMenuWhenHandled
		{
			get { return true; }
		}
		public Type ContextMenu { get { return null; } }

		#endregion
	}

	/// <summary>
	/// Reads the "id" attribute and the child "rect" node's x, y, width and height; int.Parse
	/// throws on values that are not integers.
	/// </summary>
	public class ExtensionDef
	{
		public ExtensionDef(IGraphSerializer xml)
		{
			Id = xml.GetAttribute("id");

			var rect = xml.GetChildNode("rect");
			Position = new Core.Game.Point2D(
				int.Parse(rect.GetAttribute("x")),
				int.Parse(rect.GetAttribute("y")));

			Width = int.Parse(rect.GetAttribute("width"));
			Height = int.Parse(rect.GetAttribute("height"));
		}

		public string Id { get; set; }
		public Core.Game.Point2D Position { get; private set; }
		public int Width { get; private set; }
		public int Height { get; private set; }
		/// <summary>
		/// The cells UnlockArea marks: with X=10 and Width=5 it matches x from 10 to 14.
		/// </summary>
		public bool Contains(int x, int y)
		{
			return Position.X <= x && Position.X + Width > x &&
				Position.Y <= y && Position.Y + Height > y;
		}
	}
}
