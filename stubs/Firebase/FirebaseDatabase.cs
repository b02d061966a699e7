// Stand-in for the Firebase SDK: Firebase.Database as a small JSON tree (references, get, raw set, transactions) (not the real SDK).
// It opens the URL last set with SetEditorDatabaseUrl: a file: URL is a JSON file on this machine, read before each
// call and written after each change; any other URL is never called, its tree is kept in memory for the run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Firebase.Database
{
    public sealed class FirebaseDatabase
    {
        internal JObject root = new JObject();
        readonly Uri url;

        FirebaseDatabase(Uri url)
        {
            this.url = url;
        }

        public static FirebaseDatabase DefaultInstance
        {
            get
            {
                FirebaseRunState state = FirebaseRunState.Current;
                Uri url = FirebaseApp.DefaultInstance.databaseUrl;
                if (state.database == null || state.database.url != url)
                {
                    state.database = new FirebaseDatabase(url);
                }
                return state.database;
            }
        }

        string FilePath
        {
            get { return url != null && url.IsFile ? url.LocalPath : null; }
        }

        void Load()
        {
            if (FilePath != null)
            {
                root = File.Exists(FilePath) ? JObject.Parse(File.ReadAllText(FilePath)) : new JObject();
            }
        }

        /// <summary>
        /// Path segments go unchecked in this stub, whereas Firebase rejects keys containing '.',
        /// '#', '$', '[' or ']'.
        /// </summary>
        public DatabaseReference GetReference(string path)
        {
            return new DatabaseReference(this, path.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries));
        }

        internal JToken Read(string[] path)
        {
            Load();
            JToken node = root;
            foreach (string key in path)
            {
                JObject obj = node as JObject;
                node = obj == null ? null : obj[key];
                if (node == null)
                {
                    return null;
                }
            }
            return node.DeepClone();
        }

        internal void Write(string[] path, JToken value)
        {
            Load();
            Change(path, value);
            if (FilePath != null)
            {
                File.WriteAllText(FilePath, root.ToString());
            }
        }

        void Change(string[] path, JToken value)
        {
            if (path.Length == 0)
            {
                // In this stub a value that is not an object, set at the root, leaves an empty
                // tree; Firebase can store a single value at the root.
                root = value as JObject ?? new JObject();
                return;
            }
            List<JObject> chain = new List<JObject>();
            JObject node = root;
            for (int i = 0; i < path.Length - 1; i++)
            {
                chain.Add(node);
                JObject next = node[path[i]] as JObject;
                if (next == null)
                {
                    next = new JObject();
                    node[path[i]] = next;
                }
                node = next;
            }
            // This stub keeps an empty array as it is, while Firebase stores no empty node.
            bool empty = value == null || value.Type == JTokenType.Null || (value is JObject && !value.HasValues);
            if (!empty)
            {
                node[path[path.Length - 1]] = value;
                return;
            }
            node.Remove(path[path.Length - 1]);
            for (int i = chain.Count - 1; i >= 0 && !node.HasValues; i--)
            {
                chain[i].Remove(path[i]);
                node = chain[i];
            }
        }

        internal static object ToPlain(JToken token)
        {
            if (token == null)
            {
                return null;
            }
            switch (token.Type)
            {
                case JTokenType.Object:
                    Dictionary<string, object> map = new Dictionary<string, object>();
                    foreach (JProperty property in ((JObject)token).Properties())
                    {
                        map[property.Name] = ToPlain(property.Value);
                    }
                    return map;
                case JTokenType.Array:
                    List<object> list = new List<object>();
                    foreach (JToken item in (JArray)token)
                    {
                        list.Add(ToPlain(item));
                    }
                    return list;
                case JTokenType.Integer:
                    return token.Value<long>();
                case JTokenType.Float:
                    return token.Value<double>();
                case JTokenType.Null:
                    return null;
                default:
                    return ((JValue)token).Value;
            }
        }

        internal static JToken FromPlain(object value)
        {
            if (value == null)
            {
                return null;
            }
            if (value is JToken)
            {
                return ((JToken)value).DeepClone();
            }
            if (value is string || value is bool || value.GetType().IsPrimitive || value is decimal)
            {
                return new JValue(value);
            }
            IDictionary dictionary = value as IDictionary;
            if (dictionary != null)
            {
                JObject obj = new JObject();
                foreach (DictionaryEntry entry in dictionary)
                {
                    JToken child = FromPlain(entry.Value);
                    if (child != null)
                    {
                        obj[entry.Key.ToString()] = child;
                    }
                }
                return obj;
            }
            IEnumerable items = value as IEnumerable;
            if (items != null)
            {
                JArray array = new JArray();
                foreach (object item in items)
                {
                    array.Add(FromPlain(item) ?? JValue.CreateNull());
                }
                return array;
            }
            return JToken.FromObject(value);
        }
    }

    public class DatabaseReference
    {
        readonly FirebaseDatabase database;
        readonly string[] path;

        internal DatabaseReference(FirebaseDatabase database, string[] path)
        {
            this.database = database;
            this.path = path;
        }

        public SyncTask SetRawJsonValueAsync(string jsonValue)
        {
            return SyncTask.Run(() => database.Write(path, JToken.Parse(jsonValue)));
        }

        public SyncTask<DataSnapshot> GetValueAsync()
        {
            return SyncTask<DataSnapshot>.Run(() => new DataSnapshot(database.Read(path)));
        }

        /// <summary>
        /// In this stub the handler runs once, on the stored value, and never reruns, unlike
        /// Firebase, which may first call it with a cached or null value and retry on conflict.
        /// </summary>
        public SyncTask<DataSnapshot> RunTransaction(Func<MutableData, TransactionResult> transaction)
        {
            return SyncTask<DataSnapshot>.Run(() =>
            {
                MutableData data = new MutableData(FirebaseDatabase.ToPlain(database.Read(path)));
                if (transaction(data).committed)
                {
                    database.Write(path, FirebaseDatabase.FromPlain(data.Value));
                }
                return new DataSnapshot(database.Read(path));
            });
        }
    }

    public class DataSnapshot
    {
        readonly JToken token;

        internal DataSnapshot(JToken token)
        {
            this.token = token;
        }

        public string GetRawJsonValue()
        {
            return token == null ? null : token.ToString(Formatting.None);
        }
    }

    public class MutableData
    {
        internal MutableData(object value)
        {
            Value = value;
        }

        public object Value { get; set; }
    }

    public class TransactionResult
    {
        internal bool committed;

        /// <summary>
        /// This stub ignores resultData: RunTransaction writes back the MutableData it gave the
        /// handler, unlike Firebase, which commits resultData.
        /// </summary>
        public static TransactionResult Success(MutableData resultData)
        {
            return new TransactionResult { committed = true };
        }
    }
}
