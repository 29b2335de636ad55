// Stand-in for the host program's SDK: a RAPID data declaration of a task (tool data, work object, robtarget ...).
using System;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class RsDataDeclaration : ProjectObject
    {
        private string _moduleName = "user";
        private RapidStorageType _storageType = RapidStorageType.Persistent;

        // RAPID module the declaration lives in.
        public string ModuleName
        {
            get { return _moduleName; }
            set
            {
                _moduleName = value;
                NotifyChanged();
            }
        }

        public string DisplayName
        {
            get { return Name; }
        }

        public RapidStorageType StorageType
        {
            get { return _storageType; }
            set
            {
                _storageType = value;
                NotifyChanged();
            }
        }

        // A new declaration of the same kind with the same name and data, in no task.
        public RsDataDeclaration Copy()
        {
            RsDataDeclaration copy = (RsDataDeclaration)Activator.CreateInstance(GetType());
            copy.Name = Name;
            copy.ModuleName = ModuleName;
            copy.StorageType = StorageType;
            CopyDataTo(copy);
            return copy;
        }

        // Copies the data of this kind of declaration.
        internal virtual void CopyDataTo(RsDataDeclaration copy)
        {
        }

        public RsTask Task
        {
            get { return Parent as RsTask; }
        }

        // RAPID data type name (tooldata, wobjdata ...).
        internal virtual string RapidType
        {
            get { return null; }
        }
    }
}
