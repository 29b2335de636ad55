// Stand-in for the host program's SDK: an ordered container of project objects that sets their parent and raises change events.
using System.Collections;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class ProjectObjectCollection<T> : IEnumerable<T> where T : ProjectObject
    {
        private readonly List<T> _items = new List<T>();
        private readonly ProjectObject _owner;

        internal ProjectObjectCollection(ProjectObject owner)
        {
            _owner = owner;
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public T this[int index]
        {
            get { return _items[index]; }
        }

        // The first item of that name, or null.
        public T this[string name]
        {
            get { return _items.Find(i => i.Name == name); }
        }

        public virtual void Add(T item)
        {
            if (item == null || _items.Contains(item))
            {
                return;
            }
            _items.Add(item);
            item.Parent = _owner;
            ProjectObject.RaiseChanged(item, ProjectObjectChangeType.Added);
        }

        public virtual bool Remove(T item)
        {
            if (item == null || !_items.Remove(item))
            {
                return false;
            }
            item.Parent = null;
            ProjectObject.RaiseChanged(item, ProjectObjectChangeType.Deleting);
            return true;
        }

        public bool Contains(T item)
        {
            return _items.Contains(item);
        }

        public bool Contains(string name)
        {
            return this[name] != null;
        }

        public int IndexOf(T item)
        {
            return _items.IndexOf(item);
        }

        public void Clear()
        {
            foreach (T item in _items.ToArray())
            {
                Remove(item);
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
