// Stand-in for the host program's SDK: the named attributes kept on a project object.
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio
{
    public class AttributeCollection
    {
        private readonly Dictionary<string, object> _items = new Dictionary<string, object>();
        private readonly ProjectObject _owner;

        internal AttributeCollection(ProjectObject owner)
        {
            _owner = owner;
        }

        public object this[string key]
        {
            get { return _items[key]; }
            set
            {
                _items[key] = value;
                _owner.NotifyChanged();
            }
        }

        // Adding an existing key replaces its value.
        public void Add(string key, object value)
        {
            this[key] = value;
        }

        public bool Remove(string key)
        {
            bool removed = _items.Remove(key);
            if (removed)
            {
                _owner.NotifyChanged();
            }
            return removed;
        }

        public bool ContainsAttributeKey(string key)
        {
            return _items.ContainsKey(key);
        }

        // Gives null and false when the key is absent or its value is not a string.
        public bool TryGetValue(string key, out string value)
        {
            return TryGetValue<string>(key, out value);
        }

        public bool TryGetValue<T>(string key, out T value)
        {
            object raw;
            if (_items.TryGetValue(key, out raw) && raw is T)
            {
                value = (T)raw;
                return true;
            }
            value = default(T);
            return false;
        }
    }
}
