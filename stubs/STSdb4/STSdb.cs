// Stand-in for the STSdb4 embedded database (not available from any registry): a file of named
// tables of typed records, read whole when an engine opens it and written back by Commit.
// Records are kept as JSON; rows are in key order. One engine at a time works on a file in
// this process, and a table takes the parallel writes of one engine.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using STSdb4.WaterfallTree;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace STSdb4.Database
{
    /// <summary>
    /// Keeps each store file as one JSON object of named tables, read whole by the StorageEngine
    /// constructor and rewritten by Commit. FromFile holds a lock per full path until the engine is
    /// disposed, so another thread opening the same file waits; the same thread can still get in,
    /// because Monitor is reentrant. OpenXTable turns the stored [key, record] pairs into a
    /// SortedDictionary and keeps that table for later opens of the same name. Opening a name with
    /// other type arguments starts a new table from the stored rows, which then replaces the cached
    /// one. Commit writes every open table into a .tmp file, then moves it over the store.
    /// </summary>
    public static class STSdb
    {
        private static readonly ConcurrentDictionary<string, object> FileLocks = new ConcurrentDictionary<string, object>();

        public static IStorageEngine FromFile(string fileName, bool useCompression = false)
        {
            var fileLock = FileLocks.GetOrAdd(Path.GetFullPath(fileName), _ => new object());
            Monitor.Enter(fileLock);
            try
            {
                return new StorageEngine(fileName, fileLock);
            }
            catch
            {
                Monitor.Exit(fileLock);
                throw;
            }
        }
    }

    public interface IStorageEngine : IDisposable
    {
        ITable<TKey, TRecord> OpenXTable<TKey, TRecord>(string name);

        bool Exists(string name);

        void Delete(string name);

        void Commit();
    }

    public interface ITable<TKey, TRecord> : IEnumerable<KeyValuePair<TKey, TRecord>>
    {
        TRecord this[TKey key] { get; set; }

        void Replace(TKey key, TRecord record);

        void InsertOrIgnore(TKey key, TRecord record);

        void Delete(TKey key);

        /// <summary>
        /// Deletes the rows from one key to the other, both included.
        /// </summary>
        void Delete(TKey fromKey, TKey toKey);

        void Clear();

        /// <summary>
        /// The rows in key order from fromKey (when hasFrom) to toKey (when hasTo), both included.
        /// </summary>
        IEnumerable<KeyValuePair<TKey, TRecord>> Forward(TKey fromKey, bool hasFrom, TKey toKey, bool hasTo);
    }

    internal class StorageEngine : IStorageEngine
    {
        private static readonly JsonSerializer Serializer = JsonSerializer.Create(new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto });
        private readonly string _fileName;
        private readonly object _fileLock;
        private readonly Dictionary<string, JArray> _stored;
        private readonly Dictionary<string, ITableRows> _open = new Dictionary<string, ITableRows>();
        private bool _disposed;

        public StorageEngine(string fileName, object fileLock)
        {
            _fileName = fileName;
            _fileLock = fileLock;
            try
            {
                _stored = File.Exists(fileName) && new FileInfo(fileName).Length > 0
                    ? JObject.Parse(File.ReadAllText(fileName)).Properties().ToDictionary(p => p.Name, p => (JArray)p.Value)
                    : new Dictionary<string, JArray>();
            }
            catch (IOException e)
            {
                throw new STSDBMessageException(e.Message);
            }
            catch (Exception e) when (e is JsonException || e is InvalidCastException)
            {
                throw new STSDBException($"{fileName} is not a readable store: {e.Message}");
            }
        }

        public ITable<TKey, TRecord> OpenXTable<TKey, TRecord>(string name)
        {
            if (_open.TryGetValue(name, out var open) && open is Table<TKey, TRecord> table)
                return table;
            table = new Table<TKey, TRecord>();
            if (_stored.TryGetValue(name, out var rows))
                foreach (JArray row in rows)
                    table[row[0].ToObject<TKey>(Serializer)] = row[1].ToObject<TRecord>(Serializer);
            _open[name] = table;
            return table;
        }

        public bool Exists(string name) => _stored.ContainsKey(name) || _open.ContainsKey(name);

        public void Delete(string name)
        {
            _stored.Remove(name);
            _open.Remove(name);
        }

        public void Commit()
        {
            foreach (var table in _open)
                _stored[table.Key] = table.Value.ToJson(Serializer);
            try
            {
                string dir = Path.GetDirectoryName(Path.GetFullPath(_fileName));
                Directory.CreateDirectory(dir);
                string temp = _fileName + ".tmp";
                File.WriteAllText(temp, new JObject(_stored.Select(t => new JProperty(t.Key, t.Value))).ToString(Formatting.None));
                if (File.Exists(_fileName))
                    File.Delete(_fileName);
                File.Move(temp, _fileName);
            }
            catch (IOException e)
            {
                throw new STSDBMessageException(e.Message);
            }
        }

        public void Dispose()
        {
            if (_disposed)
                return;
            _disposed = true;
            Monitor.Exit(_fileLock);
        }
    }

    internal interface ITableRows
    {
        JArray ToJson(JsonSerializer serializer);
    }

    internal class Table<TKey, TRecord> : ITable<TKey, TRecord>, ITableRows
    {
        private readonly SortedDictionary<TKey, TRecord> _rows = new SortedDictionary<TKey, TRecord>();

        public TRecord this[TKey key]
        {
            get { lock (_rows) return _rows[key]; }
            set { lock (_rows) _rows[key] = value; }
        }

        public void Replace(TKey key, TRecord record) => this[key] = record;

        public void InsertOrIgnore(TKey key, TRecord record)
        {
            lock (_rows)
                if (!_rows.ContainsKey(key))
                    _rows[key] = record;
        }

        public void Delete(TKey key)
        {
            lock (_rows)
                _rows.Remove(key);
        }

        public void Delete(TKey fromKey, TKey toKey)
        {
            lock (_rows)
                foreach (var key in Forward(fromKey, true, toKey, true).Select(r => r.Key).ToList())
                    _rows.Remove(key);
        }

        public void Clear()
        {
            lock (_rows)
                _rows.Clear();
        }

        public IEnumerable<KeyValuePair<TKey, TRecord>> Forward(TKey fromKey, bool hasFrom, TKey toKey, bool hasTo)
        {
            var comparer = _rows.Comparer;
            lock (_rows)
                return _rows.Where(r => (!hasFrom || comparer.Compare(r.Key, fromKey) >= 0) && (!hasTo || comparer.Compare(r.Key, toKey) <= 0)).ToList();
        }

        public IEnumerator<KeyValuePair<TKey, TRecord>> GetEnumerator()
        {
            lock (_rows)
                return _rows.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public JArray ToJson(JsonSerializer serializer)
        {
            lock (_rows)
                return new JArray(_rows.Select(r => new JArray(JToken.FromObject(r.Key, serializer), r.Value == null ? JValue.CreateNull() : JToken.FromObject(r.Value, serializer))));
        }
    }
}

namespace STSdb4.WaterfallTree
{
    /// <summary>
    /// The store file cannot be read as a store.
    /// </summary>
    [Serializable]
    public class STSDBException : Exception
    {
        public STSDBException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// The store file cannot be reached; the message says why.
    /// </summary>
    [Serializable]
    public class STSDBMessageException : Exception
    {
        public STSDBMessageException(string message) : base(message)
        {
        }
    }
}
