using System.Collections.Generic;

namespace Belsavel.Core
{
    /// <summary>
    /// Objects of one type registered under a name, so distant code can find them (the HUD's
    /// coin and experience icons).
    /// </summary>
    public class Registry<T> where T : class
    {
        private static readonly Registry<T> s_instance = new Registry<T>();
        private readonly Dictionary<string, T> _objects = new Dictionary<string, T>();

        public static Registry<T> Instance
        {
            get { return s_instance; }
        }

        public void Register(string name, T obj)
        {
            _objects[name] = obj;
        }

        /// <summary>Removes the name only while it still names this object.</summary>
        public void Unregister(string name, T obj)
        {
            T current;
            if (_objects.TryGetValue(name, out current) && ReferenceEquals(current, obj))
            {
                _objects.Remove(name);
            }
        }

        public T NamedObject(string name)
        {
            T obj;
            return _objects.TryGetValue(name, out obj) ? obj : null;
        }
    }
}
