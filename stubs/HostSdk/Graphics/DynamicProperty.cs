// Stand-in for the host program's SDK: a named value of a smart component.
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class DynamicProperty : ProjectObject
    {
        private object _value;

        public DynamicProperty(string name, object value)
        {
            Name = name;
            _value = value;
        }

        public object Value
        {
            get { return _value; }
            set
            {
                _value = value;
                NotifyChanged();
            }
        }

        // The value as text.
        public string DisplayValue
        {
            get { return _value != null ? _value.ToString() : string.Empty; }
        }

        // The station's bindings that start or end at this property.
        public PropertyBinding[] GetBindings()
        {
            List<PropertyBinding> found = new List<PropertyBinding>();
            PropertyBindingCollection bindings = Owner.BindingsOf(Parent);
            if (bindings != null)
            {
                foreach (PropertyBinding b in bindings)
                {
                    if ((b.SourceObject == Parent && b.SourceProperty == Name) || (b.TargetObject == Parent && b.TargetProperty == Name))
                    {
                        found.Add(b);
                    }
                }
            }
            return found.ToArray();
        }
    }
}
