// Part of the Lib.Wcf.Client stand-in: one TCP connection between a client and a server. It
// carries the calls of the contract the client names one way and the calls of that contract's
// CallbackContract the other way, one line of JSON a message, and answers each call with its
// result or its fault.
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Lib.Wcf.Client
{
    internal class Connection : IDisposable
    {
        private static readonly JsonSerializer Serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            DateParseHandling = DateParseHandling.None,
            ContractResolver = new FaultDetailResolver(),
            Converters = { new StreamConverter(), new VersionConverter() }
        });

        private readonly TcpClient _tcp;
        private readonly StreamReader _reader;
        private readonly StreamWriter _writer;
        private readonly ConcurrentDictionary<long, TaskCompletionSource<JToken>> _pending = new ConcurrentDictionary<long, TaskCompletionSource<JToken>>();
        private Dictionary<string, MethodInfo> _served;
        private object _target;
        private long _lastId;

        private Connection(TcpClient tcp)
        {
            _tcp = tcp;
            var stream = tcp.GetStream();
            _reader = new StreamReader(stream, new UTF8Encoding(false));
            _writer = new StreamWriter(stream, new UTF8Encoding(false));
        }

        public bool IsOpen { get; private set; } = true;

        /// <summary>
        /// Raised once, when the connection is closed by either side or lost.
        /// </summary>
        public event EventHandler Closed;

        /// <summary>
        /// Connects to ip:port and names the contract; the callback object serves the calls of
        /// the contract's CallbackContract.
        /// </summary>
        public static Connection Open(string ip, int port, Type contract, object callback)
        {
            var tcp = new TcpClient();
            try
            {
                tcp.Connect(ip, port);
            }
            catch (SocketException e)
            {
                tcp.Close();
                throw new EndpointNotFoundException($"No {contract.Name} listens at {ip}:{port}.", e);
            }
            var connection = new Connection(tcp);
            connection.Send(new Message { Contract = contract.AssemblyQualifiedName });
            var answer = Read(connection._reader.ReadLine());
            if (answer?.Fault != null)
            {
                connection.Dispose();
                throw new EndpointNotFoundException($"No {contract.Name} listens at {ip}:{port}: {answer.Fault}");
            }
            connection.Start(CallbackContract(contract), callback);
            return connection;
        }

        /// <summary>
        /// Reads the contract a client names and hands the connection to the channel that
        /// openChannel gives for it, with a proxy of the callback contract to call the client back.
        /// </summary>
        public static Connection Accept(TcpClient tcp, Func<Type, object, object> openChannel)
        {
            var connection = new Connection(tcp);
            var contract = Type.GetType(Read(connection._reader.ReadLine())?.Contract ?? "", false);
            var callbackContract = CallbackContract(contract);
            var channel = contract == null ? null : openChannel(contract, callbackContract == null ? null : connection.Proxy(callbackContract));
            if (channel == null)
            {
                connection.Send(new Message { Fault = "The contract is not served here." });
                connection.Dispose();
                return null;
            }
            connection.Send(new Message());
            connection.Closed += (s, e) => (channel as IDisposable)?.Dispose();
            connection.Start(contract, channel);
            return connection;
        }

        private static Type CallbackContract(Type contract) => contract?.GetCustomAttribute<ServiceContractAttribute>()?.CallbackContract;

        private void Start(Type served, object target)
        {
            _target = target;
            _served = served?.GetMethods().ToDictionary(m => m.ToString()) ?? new Dictionary<string, MethodInfo>();
            new Thread(ReadAll) { IsBackground = true }.Start();
        }

        /// <summary>
        /// A transparent proxy of the contract whose calls go over this connection.
        /// </summary>
        public object Proxy(Type contract) => new CallProxy(this, contract).GetTransparentProxy();

        private static Message Read(string line) => line == null ? null : JToken.Parse(line).ToObject<Message>(Serializer);

        private void ReadAll()
        {
            try
            {
                Message message;
                while ((message = Read(_reader.ReadLine())) != null)
                {
                    if (message.Method == null)
                        Complete(message);
                    else if (_served.TryGetValue(message.Method, out var method) && IsOneWay(method))
                        _ = Serve(method, message);
                    else
                        Task.Run(() => Serve(_served.TryGetValue(message.Method, out var m) ? m : null, message));
                }
            }
            catch (Exception)
            {
                // A connection closed or broken while reading ends here.
            }
            Dispose();
        }

        private static bool IsOneWay(MethodInfo method) => method.GetCustomAttribute<OperationContractAttribute>()?.IsOneWay == true;

        /// <summary>
        /// Sends a call and returns a task of the method's return type that completes with the
        /// answer; a one-way call is done once it is sent. As on a real channel, the answer
        /// completes on a pool thread, never on the caller's context, so a caller may block on it.
        /// </summary>
        public Task Invoke(MethodInfo method, object[] args)
        {
            var answer = new TaskCompletionSource<JToken>(TaskCreationOptions.RunContinuationsAsynchronously);
            var message = new Message { Id = Interlocked.Increment(ref _lastId), Method = method.ToString(), Args = JArray.FromObject(args, Serializer) };
            if (IsOneWay(method))
                answer.SetResult(null);
            else
                _pending[message.Id] = answer;
            try
            {
                Send(message);
            }
            catch (Exception e)
            {
                _pending.TryRemove(message.Id, out _);
                answer.TrySetException(new CommunicationException("The connection is closed.", e));
            }
            if (!method.ReturnType.IsGenericType)
                return answer.Task;
            return (Task)typeof(Connection).GetMethod(nameof(Typed), BindingFlags.NonPublic | BindingFlags.Static)
                .MakeGenericMethod(method.ReturnType.GetGenericArguments()[0]).Invoke(null, new object[] { answer.Task });
        }

        private static async Task<T> Typed<T>(Task<JToken> answer) => (await answer.ConfigureAwait(false)).ToObject<T>(Serializer);

        private void Complete(Message answer)
        {
            if (!_pending.TryRemove(answer.Id, out var call))
                return;
            if (answer.Fault == null)
                call.SetResult(answer.Result);
            else if (answer.FaultDetailType == null)
                call.SetException(new FaultException(answer.Fault));
            else
            {
                var detailType = Type.GetType(answer.FaultDetailType);
                var detail = answer.FaultDetail.ToObject(detailType, Serializer);
                call.SetException((Exception)Activator.CreateInstance(typeof(FaultException<>).MakeGenericType(detailType), detail, new FaultReason(answer.Fault)));
            }
        }

        /// <summary>
        /// Runs a call that arrived on the target and answers it; a FaultException&lt;T&gt; goes
        /// back with its detail, any other error as a fault with its message.
        /// </summary>
        private async Task Serve(MethodInfo method, Message call)
        {
            var answer = new Message { Id = call.Id };
            try
            {
                if (method == null)
                    throw new FaultException($"{call.Method} is not served here.");
                var parameters = method.GetParameters();
                var task = (Task)method.Invoke(_target, parameters.Select((p, i) => call.Args[i].ToObject(p.ParameterType, Serializer)).ToArray());
                await task.ConfigureAwait(false);
                if (method.ReturnType.IsGenericType)
                    answer.Result = JToken.FromObject(method.ReturnType.GetProperty("Result").GetValue(task) ?? JValue.CreateNull(), Serializer);
            }
            catch (Exception e)
            {
                var error = (e as TargetInvocationException)?.InnerException ?? e;
                answer.Fault = (error as FaultException)?.Reason.ToString() ?? error.Message;
                if (error.GetType().IsGenericType && error.GetType().GetGenericTypeDefinition() == typeof(FaultException<>))
                {
                    var detail = error.GetType().GetProperty("Detail").GetValue(error);
                    answer.FaultDetailType = detail.GetType().AssemblyQualifiedName;
                    answer.FaultDetail = JToken.FromObject(detail, Serializer);
                }
            }
            if (method == null || !IsOneWay(method))
            {
                try
                {
                    Send(answer);
                }
                catch (Exception)
                {
                    // The caller is gone; its connection has failed its calls already.
                }
            }
        }

        private void Send(Message message)
        {
            var line = JToken.FromObject(message, Serializer).ToString(Formatting.None);
            lock (_writer)
            {
                if (!IsOpen)
                    throw new CommunicationException("The connection is closed.");
                _writer.WriteLine(line);
                _writer.Flush();
            }
        }

        /// <summary>
        /// Closes the connection and fails the calls still waiting for an answer.
        /// </summary>
        public void Dispose()
        {
            lock (_writer)
            {
                if (!IsOpen)
                    return;
                IsOpen = false;
            }
            _tcp.Close();
            foreach (var id in _pending.Keys)
                if (_pending.TryRemove(id, out var call))
                    call.TrySetException(new CommunicationException("The connection was lost."));
            Closed?.Invoke(this, EventArgs.Empty);
        }

        private class Message
        {
            public long Id { get; set; }
            public string Contract { get; set; }
            public string Method { get; set; }
            public JArray Args { get; set; }
            public JToken Result { get; set; }
            public string Fault { get; set; }
            public string FaultDetailType { get; set; }
            public JToken FaultDetail { get; set; }
        }

        private class CallProxy : RealProxy
        {
            private readonly Connection _connection;

            public CallProxy(Connection connection, Type contract) : base(contract)
            {
                _connection = connection;
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                return new ReturnMessage(_connection.Invoke((MethodInfo)call.MethodBase, call.Args), null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>
        /// A stream travels as its bytes and arrives as a MemoryStream.
        /// </summary>
        private class StreamConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => typeof(Stream).IsAssignableFrom(objectType);

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var buffer = new MemoryStream();
                ((Stream)value).CopyTo(buffer);
                writer.WriteValue(buffer.ToArray());
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) =>
                reader.Value == null ? null : new MemoryStream(Convert.FromBase64String((string)reader.Value));
        }

        /// <summary>
        /// A fault's detail is an exception: it travels as the properties its own type declares,
        /// without those of System.Exception (stack, target site, …).
        /// </summary>
        private class FaultDetailResolver : DefaultContractResolver
        {
            public FaultDetailResolver()
            {
                IgnoreSerializableInterface = true;
            }

            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization) =>
                base.CreateProperties(type, memberSerialization).Where(p => p.DeclaringType != typeof(Exception)).ToList();
        }
    }
}
