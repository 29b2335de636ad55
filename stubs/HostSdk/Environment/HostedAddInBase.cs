// Stand-in for the host program's SDK: base class of an add-in's entry class.
namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public abstract class HostedAddInBase
    {
        // Called once when the host loads the add-in.
        public virtual void OnLoad()
        {
        }

        public virtual bool CanActivate(out string reason)
        {
            reason = string.Empty;
            return true;
        }

        // Returns false when activation failed.
        public virtual bool OnActivate()
        {
            return true;
        }

        public virtual bool CanDeactivate(out string reason)
        {
            reason = string.Empty;
            return true;
        }

        // Returns false when the add-in stays active.
        public virtual bool OnDeactivate()
        {
            return true;
        }
    }
}
