/*
 * Holds a serializable node status and passes the new value to attached UpdateHandle callbacks
 * whenever Status changes; setting the value it already has fires nothing.
 */
using System;

namespace DRAVEVIO.Robotics.CAMConvert
{
    [Serializable]
    public class Investor
    {
        NodeStatus _status;

        /// <summary>
        /// Kept out of serialization, so a deserialized instance has no subscribers until Attach is
        /// called again.
        /// </summary>
        [NonSerialized]
        UpdateHandle Updata;

        public NodeStatus Status
        {
            get { return _status; }
            set
            {
                if (_status != value)
                {
                    _status = value;

                    if (Updata != null)       //Notice that all the shareholders
                    {
                        Updata(_status);
                    }
                }
            }
        }

        public void Attach(UpdateHandle handle)      //Add a shareholder 
        {
            Updata += handle;
        }
        public void Detach(UpdateHandle handle)      //Remove the shareholder
        {
            Updata -= handle;
        }
    }
}
