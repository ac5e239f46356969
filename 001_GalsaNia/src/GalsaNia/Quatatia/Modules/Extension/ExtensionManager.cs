/*
 * Keeps two data sets about park extensions and answers unlock questions from them: rectangle
 * definitions loaded from a graph through Load, and extension offers with costs and evo levels
 * fetched from the server. The service marks itself initialized only once both are present,
 * whichever arrives second. SetPark builds a 512 by 512 map of unlocked cells from the park's
 * unlocked extensions, and each ParkExtendedMessage adds its rectangle and restores missing
 * material supplier respawn entries. ExtendPark checks premium currency, then missing products,
 * and either shows an error, offers to buy the missing products or runs ExtendParkCommand. The
 * constructor also registers the "charge" and "extend" task types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalsaNia.Core.Application;
using GalsaNia.Core.Game;
using GalsaNia.Core.Messages;
using GalsaNia.Core.Resources;
using GalsaNia.Core.Service;
using GalsaNia.Core.Utils;
using GalsaNia.Core.WebServices;
using GalsaNia.Quatatia.Modules.Commands;
using GalsaNia.Quatatia.Modules.Items.Products;
using GalsaNia.Quatatia.Modules.Extension.Commands;
using GalsaNia.Quatatia.Modules.Items.Products.Commands;
using GalsaNia.Quatatia.Modules.Mongo;
using GalsaNia.Quatatia.Modules.Notifications;
using GalsaNia.Quatatia.Modules.Notifications.Messages;
using GalsaNia.Quatatia.Modules.Tasks;
using GalsaNia.Quatatia.Modules.Extension.Tasks;
using GalsaNia.Quatatia.Modules.Extensions.Tasks;
using GalsaNia.Quatatia.Park;
using GalsaNia.Quatatia.Park.Commands;
using GalsaNia.Quatatia.Park.Messages;
using GalsaNia.Quatatia.Services;
using GalsaNia.Quatatia.ValueObjects;
using GalsaNia.Quatatia.Payment;
using GalsaNia.Quatatia.WebServices;

namespace GalsaNia.Quatatia.Modules.Extension
{
	public class ExtensionManager : 
		InitializableService, 
		IExtensionManager, 
		IGraphLoader
	{
		#region Fields

		/// <summary>
		/// Filled by Load; each Load call appends further definitions to the same list.
		/// </summary>
		private List<ExtensionDef> _definitions;
		/// <summary>
		/// Sorted by ascending EvoLevel once the response arrives, so LastOrDefault in the respawn
		/// lookups picks the unlocked extension with the highest evo level.
		/// </summary>
		private List<VOParkExtension> _extensions;
		// The empty list set up in InitializeSelf is no server answer; only getExtensions sets this.
		private bool _extensionsReceived;

		private ExtensionService _extensionService;
		private IProductManager _productManager;
		private IParkManager _parkManager;
		private IPaymentManager _paymentManager;
		/// <summary>
		/// Indexed [x, y] over 512 cells per side, 1 meaning unlocked; it stays null until SetPark,
		/// and GetAccessibleBounds returns null in that case.
		/// </summary>
		private byte[,] _map;
		/// <summary>
		/// A single reused instance: every GetAccessibleBounds call overwrites it and returns the
		/// same object.
		/// </summary>
		private Rectangle2D _bounds;

		#endregion

		#region Constructor

		public ExtensionManager(
			IMessageBus bus,
			ExtensionService service, 
			IProductManager productManager,
			ITaskFactory taskFactory,
			IPaymentManager paymentManager) : base(bus)
		{
			_extensionService = service;
			_productManager = productManager;
			//this affects all tasks that are currently running, but doesn't matter at this point
			_parkManager = ServiceLocator.Instance.GetService<IInstanceManager>().Current.ParkManager;
			_paymentManager = paymentManager;
			
			taskFactory.AddTaskCreationHandler("charge", 
				delegate(Dictionary<string, string> taskParams, float startCount, bool active)
				{
					// The counter target comes from "amount", and progress is measured by
					// ChargedProgress for the "object_id" building; completing the task runs
					// CreateChargeTaskAction.
					var task = new CountingTask(float.Parse(taskParams["amount"]), 0, active,
						new ChargedProgress(_parkManager, taskParams["object_id"]));
					task.AddTrigger(new ChargedTrigger(bus));
					task.IconProvider = new TaskIconProvider.TaskIconImageProvider("blitz_i");
					task.Action = CreateChargeTaskAction;
					return task;
				});

			taskFactory.AddTaskCreationHandler("extend", 
				delegate(Dictionary<string, string> taskParams, float startCount, bool active)
				{
					// Same pattern as "charge", but progress is measured by ExtensionProgress
					// against this manager for "extension_id".
					var task = new CountingTask(float.Parse(taskParams["amount"]), 0, active, 
						new ExtensionProgress(this, taskParams["extension_id"]));
					task.AddTrigger(new ExtensionTrigger(bus));
					task.IconProvider = new TaskIconProvider.TaskIconImageProvider("opfern");
					task.Action = CreateExtendTaskAction;
					return task;
				});
			_bounds = new Rectangle2D (0, 0, 0, 0, 0, 0);
		}

		private void CreateExtendTaskAction(ITask iTask)
		{
			// The false flag distinguishes the extend action from the charge action below, which
			// passes true and an object id.
			var action = new ExtensionsTaskAction(iTask.TaskParams["extension_id"],false);
			action.Do ();
		}

		private void CreateChargeTaskAction(ITask iTask)
		{
			var action = new ExtensionsTaskAction(iTask.TaskParams["object_id"],true);
			action.Do ();
		}

		#endregion

		#region InitializableService

		protected override void InitializeSelf()
		{
			if (_extensions == null)
			{
				_extensions = new List<VOParkExtension>();
			}
			// The handlers are attached before GetExtensions queues the request, so the response
			// cannot arrive unhandled.
			_extensionService
				.getExtensions.OnComplete += getExtensions_OnComplete;
			_extensionService
				.getExtensions.OnError += getExtensions_OnError;
			AddSubscribtionForCleanup(
				_bus.Subscribe<ParkExtendedMessage>(OnParkExtended));

			_extensionService.GetExtensions();
		}

		public override int PriorityNum
		{
			get { return 3; }
		}

		public override InitPriority Priority
		{
			get { return InitPriority.VeryHigh; } //this needs to happen before park data is loaded...
		}

		protected override IEnumerable<IInitializable> Dependencies
		{
			get {
				// getExtensions_OnComplete resolves cost products through
				// _productManager.GetTemplate, so the product manager has to be initialized first.
				return new IProductManager[] {
					_productManager
				};
			}
		}
		protected override void DeInitializeSelf()
		{
		}

		public void SetPark(IPark park)
		{
			//parkdata get only got set once
			_parkManager = ServiceLocator.Instance.GetService<IInstanceManager>().Current.ParkManager;
			// A fresh array on each call drops unlocks from any park set earlier.
			_map = new byte[512,512];

			//mark all areas as locked
			for (var x = 0; x < 512; x++)
				for (var y = 0; y < 512; y++)
					_map[x,y] = 0;

			//mark all unlocked areas
			foreach (var extensionId in park.UnlockedExtensions)
			{
				UnlockArea((MongoId)extensionId);
			}
		}

		/// <summary>
		/// Marks a half-open rectangle: X=10, Y=20, Width=5, Height=3 sets x 10 to 14 and y 20 to
		/// 22. A rectangle reaching past 512 throws IndexOutOfRangeException, and an unknown id
		/// throws from First in GetExtensionDef.
		/// </summary>
		private void UnlockArea(MongoId extensionId)
		{
			var definition = GetExtensionDef(extensionId);
			var x = definition.Position.X;
			var y = definition.Position.Y;
			var width = definition.Width;
			var height = definition.Height;
			for (var xo = x; xo < x + width; xo++)
				for (var yo = y; yo < y + height; yo++)
					_map[xo, yo] = 1;
		}

		private void OnParkExtended(ParkExtendedMessage message)
		{
			// The map is updated before the respawn entries are rebuilt from the unlocked
			// extensions.
			UnlockArea(message.ExtensionId);

			//Opening new extension removes old r9e with same obj id -> because we dont know which was destroyed
			//Put it back in, by updating material supplier respawn infos
			UpdateMaterialSupplierRespawnRemainings();
		}

		private void UpdateMaterialSupplierRespawnRemainings()
		{
			foreach (var materialSupplierRespawnInfo in GetMaterialSupplierRespawnInfos())
			{
				// Only suppliers without an entry are added, starting at their ChargeTime;
				// existing entries keep their remaining time.
				if (!_parkManager.ParkData.MaterialSupplierRespawnRemainings
					.ContainsKey(materialSupplierRespawnInfo.MaterialSupplierId))
				{
					_parkManager.ParkData.MaterialSupplierRespawnRemainings.Add(
						materialSupplierRespawnInfo.MaterialSupplierId,
						new VOMaterialSupplierRespawnRemaining()
						{
							Remaining = materialSupplierRespawnInfo.ChargeTime
						});
				}
			}
		}

		private void getExtensions_OnComplete(List<VOParkExtension> response)
		{
			_extensions = response
				.OrderBy(e => e.EvoLevel)
				.ToList();
			_extensionsReceived = true;

			_extensions.ForEach(c =>
			{
				if (c.Cost != null)
				{
					// Attaches product templates to cost entries; ExtendPark later reads
					// entry.Product.Id and Price, which depend on this.
					c.Cost.ForEach(entry => entry.Product = _productManager.GetTemplate(entry.ProductId));
				}
			});

			// The server half is done; initialization completes here only if Load has already
			// supplied definitions.
			if (!IsInitialized && _definitions != null)
				IsInitializedSelf = true;
		}

		private void getExtensions_OnError(WebError error)
		{
			Logger.Log("[ParkExtensions]Error during getExtensions: " + error.message, LogLevel.Error);
		}

		#endregion

		#region IGraphLoader Members

		public void Load(IGraphSerializer element)
		{
			if (_definitions == null)
			{
				_definitions = new List<ExtensionDef>();
			}

			var extensions = element.GetChildNodes("extension");
			foreach (var item in extensions)
			{
				var def = new ExtensionDef(item);
				_definitions.Add(def);
			}

			// The mirror check of getExtensions_OnComplete, for when definitions arrive after the
			// server response.
			if (!IsInitialized && _extensionsReceived)
				IsInitializedSelf = true;
		}

		#endregion

		public ExtensionDef GetExtensionDef(MongoId id)
		{
			// First throws InvalidOperationException if no definition has this id.
			return _definitions.First(e => e.Id == (string)id);
		}
		public bool IsPositionUnlocked(int x, int y)
		{
			return _map[x, y] == 1;
		}

		/// <summary>
		/// Returns the first unlocked definition, in load order, whose rectangle holds the cell,
		/// and otherwise falls back to the "Level01" definition.
		/// </summary>
		public ExtensionDef GetDefContainingPosition(int x, int y)
		{
			foreach (var def in _definitions)
				if (HasUserExtension(def.Id))
					if (def.Contains(x, y))
						return def;
			return _definitions.First(e => e.Id == "Level01");
		}

		public IEnumerable<IParkExtension> GetUserExtensions()
		{
			return _extensions
				.Where(e => HasUserExtension((string)e.id))
				.Cast<IParkExtension>();
		}

		public IParkExtension GetExtension(MongoId extensionId)
		{
			return _extensions.FirstOrDefault(c => c._id == (string)extensionId);
		}

		/// <summary>
		/// Checks the park of the current instance; with no park data loaded yet every extension
		/// counts as locked.
		/// </summary>
		public bool HasUserExtension(string extensionId)
		{
			if (_parkManager.ParkData == null)
			{
				return false;
			}

			foreach (var extension in _parkManager.ParkData.UnlockedExtensions)
			{
				if (extension == extensionId)
					return true;
			}
			return false;
		}

		public void ExtendPark(ExtensionBuildingDataProvider extensionProvider)
		{

			// Uses the quantity of the first premium currency cost entry, or 0 when there is none;
			// _ExtendPark runs as the callback of ValidatePremiumResource.
			var premiumCurrency = extensionProvider.Extension.Cost.Where(
				entry => entry.Product.Id == ProductManager.PRODUCT_CURRENCY_PREMIUM);
			var costsPremiumCurrency = premiumCurrency.Any();

			var amount = costsPremiumCurrency ? premiumCurrency.First().Quantity : 0;

			_productManager.ValidatePremiumResource("parkextension", 
				costsPremiumCurrency, (uint)amount, 
				() => _ExtendPark(extensionProvider));
		}

		private void _ExtendPark(ExtensionBuildingDataProvider extensionProvider)
		{
			// A no-op for an already unlocked extension, so a repeated callback cannot charge
			// costs twice.
			if (HasUserExtension((string)extensionProvider.Extension.id))
				return;
			
			var productCosts = new List<ProductCount>();
			var productsChanged = new List<ProductChanged>();
			foreach (var costEntry in extensionProvider.Extension.Cost)
			{
				productCosts.Add(
					new ProductCount { Product = costEntry.Product, Count = costEntry.Quantity });

				productsChanged.Add(
					new ProductChanged { ProductId = (string)costEntry.Product.Id, Amount = costEntry.Quantity });
			}

			var missingProducts = _productManager.GetMissingProducts(productCosts);

			var command = new ExtendParkCommand(extensionProvider, productsChanged);
			// A missing product with price 0 cannot be bought, so an error popup is shown and
			// nothing runs. Other missing products lead to a confirmation popup whose purchase
			// request wraps the command, and with nothing missing the command runs directly.
			if (missingProducts.Any(e => e.Product.Price == 0))
			{
				_bus.Publish<ShowPopupMessage>(new ShowTextMessage(
					this,
					Loca.Get("may_not_buy_product_popup_content"),
					Loca.Get("may_not_buy_product_popup_title"),
					"error"));
			}
			else if (missingProducts.Any())
			{
				var debugDict = new Dictionary<string, object>();
				debugDict.Add("object_type", "extension_shrine");
				debugDict.Add("object_id", extensionProvider.Extension.id.Value);
				var buyMissing = new BuyMissingProductsCommand(missingProducts, command, debugDict);
				buyMissing.ShowConfirmationPopup(
					Loca.Get("popup_buy_missing_resources_title"),
					Loca.Get("popup_buy_missing_resources_extension"),
					(n) => _paymentManager.ExecuteRequest(buyMissing),
					"berateradon");
			}
			else
				command.Execute();
		}

		/// <summary>
		/// Scans row y for the first and last unlocked x, and column x for the first and last
		/// unlocked y. If row y is unlocked from 100 to 149, left is 100, right is 149 and Width is
		/// 149 - 100 = 49.
		/// </summary>
		public Rectangle2D GetAccessibleBounds(int x, int y)
		{
			if (_map != null)
			{
				var left = Int32.MaxValue;
				var right = Int32.MinValue;
				var top = Int32.MaxValue;
				var bottom = Int32.MinValue;

				for (var xi = 0; xi < 512 && left == Int32.MaxValue; xi++)
					if (_map[xi, y] == 1)
						left = xi;

				for (var xi = 511; xi >= 0 && right == Int32.MinValue; xi--)
					if (_map[xi, y] == 1)
						right = xi;

				for (var yi = 0; yi < 512 && top == Int32.MaxValue; yi++)
					if (_map[x, yi] == 1)
						top = yi;

				for (var yi = 511; yi >= 0 && bottom == Int32.MinValue; yi--)
					if (_map[x, yi] == 1)
						bottom = yi;

				_bounds.X = left;
				_bounds.Y = top;
				_bounds.Width = right - left;
				_bounds.Height = bottom - top;

				return _bounds;
			}

			return null;
		}

		public IEnumerable<VOMaterialSupplierRespawnInfo> GetMaterialSupplierRespawnInfos()
		{
			// Reads the respawn infos of the highest-evo extension unlocked in the current park.
			return _extensions.LastOrDefault(e => HasUserExtension(e.id.Value)).RespawnInfos;
		}

		public IEnumerable<VOMaterialSupplierRespawnInfo> GetMaterialSupplierRespawnInfosForUser()
		{
			// Same lookup as above, but against the player's own park through
			// HasPlayingUserExtension.
			return _extensions
				.LastOrDefault(e => HasPlayingUserExtension(e.id.Value)).RespawnInfos;
		}

		public bool HasPlayingUserExtension(string extensionId) 
		{
			// Uses the Own instance rather than Current, so the answer stays about the player's
			// park while another park is shown.
			var parkDataOwn = ServiceLocator.Instance.GetService<IInstanceManager>().Own.ParkManager;
			if (parkDataOwn.ParkData == null)
			{
				return false;
			}

			foreach (var extension in parkDataOwn.ParkData.UnlockedExtensions)
			{
				if (extension == extensionId)
					return true;
			}
			return false;
		}
	}
}
