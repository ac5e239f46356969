using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Linq;
using GalsaNia.Core.Game.Entities;
using GalsaNia.Core.Messages;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Park;
using GameServer;
using UnityEngine;

namespace GalsaNia.Tests.Game
{
    /// <summary>
    /// Starts the game as the player does: the game server stand-in on a free loopback port with a
    /// copy of its sample data, and a GameObject with Bootstrap whose config points there. Tests
    /// change the data before Start and run frames until a condition holds. The engine is global,
    /// so tests using the rig join the "UnityEngine" collection.
    /// </summary>
    public class GameRig : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "galsania-game-" + Guid.NewGuid().ToString("N"));
        public readonly ConcurrentQueue<string> Log = new ConcurrentQueue<string>();
        private readonly StringWriter _serverLog = new StringWriter();
        private readonly TextWriter _serverWriter;
        private readonly StandInServer _server;
        private GameObject _game;

        public GameRig()
        {
            var baseDir = AppDomain.CurrentDomain.BaseDirectory;
            Directory.CreateDirectory(Path.Combine(Folder, "data"));
            foreach (var file in Directory.GetFiles(Path.Combine(baseDir, "data")))
                File.Copy(file, Path.Combine(Folder, "data", Path.GetFileName(file)));
            File.Copy(Path.Combine(baseDir, "definitions.xml"), Path.Combine(Folder, "definitions.xml"));

            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            File.WriteAllText(Path.Combine(Folder, "config.xml"), File.ReadAllText(Path.Combine(baseDir, "config.xml"))
                .Replace("127.0.0.1:8080", "127.0.0.1:" + port).Replace("maxRetries=\"3\"", "maxRetries=\"0\""));

            _serverWriter = TextWriter.Synchronized(_serverLog);
            _server = new StandInServer(port, Path.Combine(Folder, "data"), _serverWriter);
            _server.Start();
            Application.logMessageReceived += OnLog;
        }

        /// <summary>
        /// What the server has logged so far: each call with its body and reply.
        /// </summary>
        public string ServerLog
        {
            get { lock (_serverWriter) return _serverLog.ToString(); }
        }

        public void Data(string method, string json)
        {
            var file = Path.Combine(Folder, "data", method + ".json");
            if (json == null) File.Delete(file);
            else File.WriteAllText(file, json);
        }

        public T Service<T>()
        {
            return ServiceLocator.Instance.GetService<T>();
        }

        public void Start()
        {
            _game = new GameObject("Bootstrap");
            _game.AddComponent<Bootstrap>().DataFolder = Folder;
        }

        /// <summary>
        /// Collects the messages of type T published from now on.
        /// </summary>
        public List<T> Capture<T>() where T : class, IMessage
        {
            var messages = new List<T>();
            Service<IMessageBus>().Subscribe<T>(messages.Add);
            return messages;
        }

        /// <summary>
        /// True once the server has received a call of the method.
        /// </summary>
        public bool Called(string method)
        {
            return RunUntil(() => ServerLog.Contains(method));
        }

        /// <summary>
        /// Starts the game and runs it until the own park is loaded.
        /// </summary>
        public void StartPark()
        {
            Start();
            if (!RunUntil(() => Service<IInstanceManager>().Own.ParkManager.ParkData != null))
                throw new TimeoutException("The park did not load: " + string.Join("\n", Log));
        }

        /// <summary>
        /// The entity of the own park whose park object has the id.
        /// </summary>
        public GameEntity Entity(string id)
        {
            return Service<IInstanceManager>().Own.EntityManager.GetEntities()
                .First(each => each.GetModule<ParkObjectDataProvider>().Data.id == id);
        }

        /// <summary>
        /// Runs frames until the condition holds; false when it still does not after ten seconds.
        /// </summary>
        public bool RunUntil(Func<bool> condition)
        {
            for (var i = 0; i < 500; i++)
            {
                Engine.RunFrame(0.02f);
                if (condition()) return true;
                Thread.Sleep(20);
            }
            return false;
        }

        private void OnLog(string text, string stackTrace, LogType type)
        {
            Log.Enqueue(type + ": " + text);
        }

        public void Dispose()
        {
            if (_game != null) UnityEngine.Object.Destroy(_game);
            Engine.RunFrame(0.02f);
            Application.logMessageReceived -= OnLog;
            _server.Stop();
            Directory.Delete(Folder, true);
        }
    }
}
