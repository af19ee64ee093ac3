// Stand-in for the maker's Lib.Wcf.Client library (not available from any registry): a client
// channel that watches itself with a heartbeat and reconnects, and the listening side that
// serves a contract at an address and port. WCF under Mono cannot carry the Task-based
// contracts, so the calls travel over TCP as lines of JSON (Connection).
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;

namespace Lib.Wcf.Client
{
    public enum ClientBindingType
    {
        NetTcp,
        BasicHttp
    }

    /// <summary>
    /// The services this process offers, each listening over TCP at its address and port.
    /// </summary>
    public static class ServiceRegistry
    {
        private static readonly ConcurrentDictionary<string, (TcpListener listener, ConcurrentDictionary<Connection, bool> connections)> Hosts =
            new ConcurrentDictionary<string, (TcpListener, ConcurrentDictionary<Connection, bool>)>();

        /// <summary>
        /// Listens at ip:port; for each connection, openChannel gets the contract type the
        /// client names and a proxy of its callback contract (or null), and returns the channel
        /// that serves that contract, or null when none is served.
        /// </summary>
        public static void Register(string ip, int port, Func<Type, object, object> openChannel)
        {
            var listener = new TcpListener(IPAddress.Parse(ip), port);
            var connections = new ConcurrentDictionary<Connection, bool>();
            listener.Start();
            Hosts[$"{ip}:{port}"] = (listener, connections);
            Task.Run(async () =>
            {
                while (true)
                {
                    var tcp = await listener.AcceptTcpClientAsync();
                    _ = Task.Run(() =>
                    {
                        var connection = Connection.Accept(tcp, openChannel);
                        if (connection == null)
                            return;
                        connections[connection] = true;
                        connection.Closed += (s, e) => connections.TryRemove(connection, out _);
                    });
                }
            });
        }

        /// <summary>
        /// Stops listening and closes every connection, as a server going down does.
        /// </summary>
        public static void Unregister(string ip, int port)
        {
            if (!Hosts.TryRemove($"{ip}:{port}", out var host))
                return;
            host.listener.Stop();
            foreach (var connection in host.connections.Keys)
                connection.Dispose();
        }
    }

    public class ClientResetProxy<T> : IDisposable where T : class
    {
        private const int HeartbeatMilliseconds = 10000;
        private readonly string _ip;
        private readonly int _port;
        private readonly ClientBindingType _bindingType;
        private readonly object _callbackInstance;
        private Connection _connection;
        private Timer _timer;
        private int _beating;
        private bool _disposed;

        public ClientResetProxy(string ip, ClientBindingType bindingType, object callbackInstance, int port)
        {
            _ip = ip;
            _bindingType = bindingType;
            _callbackInstance = callbackInstance;
            _port = port;
        }

        public T Proxy { get; private set; }

        public bool IsConnected { get; private set; }

        public event EventHandler Connected;

        public event EventHandler DisConnected;

        public event Func<ClientResetProxy<T>, Task> Heartbeat;

        /// <summary>
        /// Opens the channel and raises Connected; then a heartbeat watches it.
        /// </summary>
        public void Connect()
        {
            Open();
            _timer = new Timer(_ => Check(), null, HeartbeatMilliseconds, HeartbeatMilliseconds);
        }

        /// <summary>
        /// Sends a heartbeat, or reopens a channel that is down. A failed heartbeat raises
        /// DisConnected; nothing is thrown.
        /// </summary>
        public async Task Check()
        {
            if (_disposed || Interlocked.Exchange(ref _beating, 1) == 1)
                return;
            try
            {
                if (!IsConnected)
                    Open();
                else if (!_connection.IsOpen)
                    throw new CommunicationException("The connection was lost.");
                else if (Heartbeat != null)
                    await Heartbeat(this).ConfigureAwait(false);
            }
            catch (Exception)
            {
                if (IsConnected)
                {
                    IsConnected = false;
                    DisConnected?.Invoke(this, EventArgs.Empty);
                }
            }
            finally
            {
                _beating = 0;
            }
        }

        private void Open()
        {
            _connection?.Dispose();
            _connection = Connection.Open(_ip, _port, typeof(T), _callbackInstance);
            Proxy = (T)_connection.Proxy(typeof(T));
            IsConnected = true;
            Connected?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            _disposed = true;
            _timer?.Dispose();
            IsConnected = false;
            _connection?.Dispose();
        }

        public override string ToString()
        {
            return $"{typeof(T).Name} {_bindingType} {_ip}:{_port}";
        }
    }
}
