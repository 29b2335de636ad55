/*
 * Holds a flat, serializable copy of five-axis machine kinematics: machine type, pivot distance,
 * and for the fourth and fifth rotary axes their name, plane, rotation, axis vector and center
 * offset. The data constructor copies these from a Kin5AxisData, and serialization in both
 * directions goes through SerializationHelper on this instance.
 */
using System;
using System.Runtime.Serialization;

using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using static DRAVEVIO.Robotics.Process.Machining.Kin5AxisCNCM;

namespace DRAVEVIO.Robotics.CAMConvert
{
    [Serializable]
    public class Kin5AxisParam : ISerializable
    {
        public MachineType type;
        public double pivot_distance;

        public RotoaryAxisName axis4_name;
        public RotoaryAxisPlane axis4_plane;
        public AxisRotation axis4_rotation;
        public Vector3 axis4_vector;
        public Vector3 axis4_center_offset;

        public RotoaryAxisName axis5_name;
        public RotoaryAxisPlane axis5_plane;
        public AxisRotation axis5_rotation;
        public Vector3 axis5_vector;
        public Vector3 axis5_center_offset;

        /// <summary>
        /// A parameterless instance starts with MachineType.Unknown and every other field at its
        /// default value.
        /// </summary>
        public Kin5AxisParam()
        {
            this.type = MachineType.Unknown;
        }

        public Kin5AxisParam(Kin5AxisData data)
        {
            type = data.Type;
            pivot_distance = data.pivot_distance;

            axis4_name = data.Axis4.axis_name;
            axis4_plane = data.Axis4.axis_plane;
            axis4_rotation = data.Axis4.axis_rotation;
            axis4_vector = data.Axis4.axis_vector;
            axis4_center_offset = data.Axis4.axis_center_offset;

            axis5_name = data.Axis5.axis_name;
            axis5_plane = data.Axis5.axis_plane;
            axis5_rotation = data.Axis5.axis_rotation;
            axis5_vector = data.Axis5.axis_vector;
            axis5_center_offset = data.Axis5.axis_center_offset;
        }

        /// <summary>
        /// Writes this object's fields into info through SerializationHelper; being virtual, it can
        /// be overridden by a subclass.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetObjectData(info, null, this);
        }

        /// <summary>
        /// Deserialization constructor used by the ISerializable pattern; it fills the fields back
        /// from info through SerializationHelper.
        /// </summary>
        protected Kin5AxisParam(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.SetObjectData(info, null, this);
        }
    }
}
