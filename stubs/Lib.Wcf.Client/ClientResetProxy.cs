// Stand-in for the maker's Lib.Wcf.Client library (not available from any registry): a client
// channel that watches itself with a heartbeat and reconnects. WCF under Mono cannot carry the
// Task-based contracts, so the channel reaches a service registered in this process at the
// same address and port (ServiceRegistry), and fails as an unreachable endpoint when none is.
using System;
using System.Collections.Concurrent;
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
    /// The services offered in this process, by address and port.
    /// </summary>
    public static class ServiceRegistry
    {
        private static readonly ConcurrentDictionary<string, Func<Type, object, object>> Hosts = new ConcurrentDictionary<string, Func<Type, object, object>>();

        /// <summary>
        /// openChannel gets the contract type and the client's callback object and returns the
        /// channel that serves that contract.
        /// </summary>
        public static void Register(string ip, int port, Func<Type, object, object> openChannel)
        {
            Hosts[$"{ip}:{port}"] = openChannel;
        }

        public static void Unregister(string ip, int port)
        {
            Hosts.TryRemove($"{ip}:{port}", out _);
        }

        internal static object Open(string ip, int port, Type contract, object callback)
        {
            if (Hosts.TryGetValue($"{ip}:{port}", out var open) && open(contract, callback) is object channel)
                return channel;
            throw new EndpointNotFoundException($"No {contract.Name} listens at {ip}:{port}.");
        }
    }

    public class ClientResetProxy<T> : IDisposable where T : class
    {
        private const int HeartbeatMilliseconds = 10000;
        private readonly string _ip;
        private readonly int _port;
        private readonly ClientBindingType _bindingType;
        private readonly object _callbackInstance;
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
                else if (Heartbeat != null)
                    await Heartbeat(this);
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
            (Proxy as IDisposable)?.Dispose();
            Proxy = (T)ServiceRegistry.Open(_ip, _port, typeof(T), _callbackInstance);
            IsConnected = true;
            Connected?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            _disposed = true;
            _timer?.Dispose();
            IsConnected = false;
            (Proxy as IDisposable)?.Dispose();
        }

        public override string ToString()
        {
            return $"{typeof(T).Name} {_bindingType} {_ip}:{_port}";
        }
    }
}
