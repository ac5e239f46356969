/*
 * Builds every service in Start and then drives them from Update. Start wires the services by
 * hand, passing each one its dependencies, registers them by interface, loads definitions, and
 * queues the initialisable services. In Update, each frame first ticks the updatables. It then
 * asks each queued service to start, and moves those whose Initialize returns true to a waiting
 * list, which they leave once IsInitialized holds. OnDestroy deinitialises the listed services and
 * unhooks the logger.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Alvario.Stonies.Modules.TimeChallenge;
using GalsaNia.Core.Application;
using GalsaNia.Core.Game.Input;
using GalsaNia.Core.Messages;
using GalsaNia.Core.Resources;
using GalsaNia.Core.Service;
using GalsaNia.Core.Utils;
using GalsaNia.Core.WebServices;
using GalsaNia.Quatatia.Modules.Commands;
using GalsaNia.Quatatia.Modules.Construction;
using GalsaNia.Quatatia.Modules.Employees;
using GalsaNia.Quatatia.Modules.Employees.Effects;
using GalsaNia.Quatatia.Modules.EvoLevel;
using GalsaNia.Quatatia.Modules.Experience;
using GalsaNia.Quatatia.Modules.Extension;
using GalsaNia.Quatatia.Modules.Items.Equipment;
using GalsaNia.Quatatia.Modules.Items.Products;
using GalsaNia.Quatatia.Modules.StoryTasks;
using GalsaNia.Quatatia.Modules.Settings;
using GalsaNia.Quatatia.Modules.Tasks;
using GalsaNia.Quatatia.Park;
using GalsaNia.Quatatia.Park.Simulation;
using GalsaNia.Quatatia.Payment;
using GalsaNia.Quatatia.User;
using GalsaNia.Quatatia.WebServices.Batches;
using UnityEngine;
using Upgame.Modules.Container;
using Logger = GalsaNia.Core.Utils.Logger;

/// <summary>
/// Starts the game: reads config.xml, creates the bus, the remote services and the game's services,
/// registers them in the ServiceLocator, loads the definitions manifest and initialises the services
/// in priority order, each once its dependencies are initialised. Ticks RemoteServices every frame.
/// </summary>
public class Bootstrap : MonoBehaviour, IUpdater, ICoroutineStarter
{
    /// <summary>
    /// The screen resolution when the game started.
    /// </summary>
    public static int StartWidth { get; private set; }
    /// <summary>
    /// Both values are recorded once in Start; later resolution changes do not update them.
    /// </summary>
    public static int StartHeight { get; private set; }

    /// <summary>
    /// Folder of config.xml and definitions.xml; beside the game unless set before the first frame.
    /// </summary>
    public string DataFolder = AppDomain.CurrentDomain.BaseDirectory;

    /// <summary>
    /// An updatable is removed once its TimedUpdate returns false.
    /// </summary>
    private readonly List<IUpdatable> _updatables = new List<IUpdatable>();
    /// <summary>
    /// Holds services not yet started, highest Priority first. A service stays here and is retried
    /// every frame while its Initialize returns false.
    /// </summary>
    private readonly List<IInitializable> _starting = new List<IInitializable>();
    /// <summary>
    /// Holds started services until IsInitialized is true; it is used only to log their progress.
    /// </summary>
    private readonly List<IInitializable> _initialising = new List<IInitializable>();
    /// <summary>
    /// Starts empty, so an OnDestroy that runs before Start deinitialises nothing.
    /// </summary>
    private IInitializable[] _services = new IInitializable[0];
    /// <summary>
    /// Null until Start has run; OnDestroy checks for that.
    /// </summary>
    private MessageQueue _queue;

    void Start()
    {
        StartWidth = Screen.width;
        StartHeight = Screen.height;
        // Hooked first so that log output from the setup below reaches the Unity console.
        Logger.LoggingMessage += OnLoggingMessage;

        var bus = new MessageBus();
        _queue = new MessageQueue();
        var remote = new RemoteServices(new NewtonsoftJsonConverter(), _queue);
        remote.Configure(XmlConfig.Load(Path.Combine(DataFolder, "config.xml")));
        remote.SetUpdater(this);

        var services = ServiceLocator.Instance;
        services.RegisterService<IMessageBus>(bus);
        services.RegisterService<ICoroutineStarter>(this);
        services.RegisterService<IBatchManager>(new BatchManager(remote));
        var evoLevelManager = new EvoLevelManager(bus, new EvoLevelService(remote));
        services.RegisterService<IEvoLevelManager>(evoLevelManager);
        var userManager = new UserManager(bus, new UserService(remote), evoLevelManager);
        services.RegisterService<IUserManager>(userManager);
        // The same user manager is registered under both interfaces.
        services.RegisterService<IEvoLevelProvider>(userManager);
        var productManager = new ProductManager(bus, new ProductService(remote));
        services.RegisterService<IProductManager>(productManager);
        var paymentManager = new PaymentManager(productManager);
        services.RegisterService<IPaymentManager>(paymentManager);
        var taskFactory = new TaskFactory();
        services.RegisterService<ITaskFactory>(taskFactory);
        var parkManager = new ParkManager(bus, new ParkService(remote));
        // parkManager is not registered on its own; it goes into the ParkInstance here and
        // straight into ConstructionManager below.
        services.RegisterService<IInstanceManager>(new InstanceManager(new ParkInstance(true, parkManager)));
        var extensionManager = new ExtensionManager(bus, new ExtensionService(remote), productManager, taskFactory, paymentManager);
        services.RegisterService<IExtensionManager>(extensionManager);
        // IInstanceManager must be registered before this lookup and the ConstructionManager
        // lookup, or they would not find it.
        services.RegisterService<IContainerManager>(new ContainerManager(services.GetService<IInstanceManager>()));
        var storyTaskManager = new StoryTaskManager(bus, new StoryTaskService(remote));
        services.RegisterService<IStoryTaskManager>(storyTaskManager);
        var timeChallengeManager = new TimeChallengeManager(bus, new TimeChallengeService(remote));
        services.RegisterService<ITimeChallengeManager>(timeChallengeManager);
        services.RegisterService<IInputManager>(new InputManager());
        services.RegisterService<IConstructionManager>(new ConstructionManager(parkManager, services.GetService<IInstanceManager>()));
        var experienceLevelManager = new ExperienceLevelManager(bus, new ExperienceService(remote));
        services.RegisterService<IExperienceLevelProvider>(experienceLevelManager);
        var equipmentManager = new EquipmentManager(bus, new EquipmentService(remote));
        services.RegisterService<IEquipmentManager>(equipmentManager);
        var employeeEffectManager = new EmployeeEffectManager(bus, productManager, equipmentManager);
        services.RegisterService<IEmployeeEffectManager>(employeeEffectManager);
        services.RegisterService<IEmployeeManager>(new EmployeeManager());
        var settingsManager = new SettingsManager(bus, new SettingsService(remote));
        services.RegisterService<ISettingsManager>(settingsManager);
        // Ticked from Update until its TimedUpdate returns false.
        AddUpdatable(new ParkSimulation(services.GetService<IInstanceManager>()));

        var manifestLoader = new ManifestLoader(new XmlGraphSerializerFactory());
        // Added before LoadManifest so that the "extensions" section reaches extensionManager.
        manifestLoader.AddLoader("extensions", extensionManager);
        manifestLoader.LoadManifest(File.ReadAllText(Path.Combine(DataFolder, "definitions.xml")));

        // Only these services are started and deinitialised. BatchManager, PaymentManager,
        // InputManager, ConstructionManager and the other registered objects are not in this list.
        _services = new IInitializable[] { evoLevelManager, userManager, productManager, parkManager, extensionManager, storyTaskManager, timeChallengeManager,
            experienceLevelManager, equipmentManager, employeeEffectManager, settingsManager };
        // Ties on Priority are broken by PriorityNum. For example, two services of equal Priority
        // with PriorityNum 5 and 2 are asked to start in that order.
        _starting.AddRange(_services
            .OrderByDescending(each => each.Priority).ThenByDescending(each => each.PriorityNum));
    }

    void Update()
    {
        // ToArray lets the loop remove finished updatables from the list it walks.
        foreach (var updatable in _updatables.ToArray())
            if (!updatable.TimedUpdate(Time.deltaTime))
                _updatables.Remove(updatable);

        // Every waiting service is tried each frame, so a lower-priority service can start before
        // a higher one whose Initialize still returns false.
        foreach (var service in _starting.ToArray())
            if (service.Initialize())
            {
                Logger.Log("[Bootstrap]Initialising " + service.GetType().Name);
                _starting.Remove(service);
                _initialising.Add(service);
            }
        // A service that is already initialised when Initialize returns is logged as initialised
        // in the same frame.
        foreach (var service in _initialising.Where(each => each.IsInitialized).ToArray())
        {
            Logger.Log("[Bootstrap]" + service.GetType().Name + " initialised");
            _initialising.Remove(service);
        }
    }

    void OnDestroy()
    {
        // Every listed service is deinitialised, whether or not it finished starting.
        foreach (var service in _services)
            service.DeInitialize();
        Logger.LoggingMessage -= OnLoggingMessage;
        // Null when Start never ran.
        if (_queue != null)
            _queue.Reset();
    }

    public void AddUpdatable(IUpdatable updatable)
    {
        _updatables.Add(updatable);
    }

    /// <summary>
    /// Maps the logger's levels to the matching Unity console calls; any other level goes to
    /// Debug.Log.
    /// </summary>
    private static void OnLoggingMessage(object sender, LogEventArgs e)
    {
        if (e.level == LogLevel.Error)
            Debug.LogError(e.message);
        else if (e.level == LogLevel.Warning)
            Debug.LogWarning(e.message);
        else
            Debug.Log(e.message);
    }
}
