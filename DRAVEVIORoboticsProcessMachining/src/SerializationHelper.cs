/*
 * Writes an object's fields to a SerializationInfo by reflection and reads them back, for types
 * that implement custom serialization. Each field is stored under a key built from a base name and
 * the field name, with Matrix4, Vector3 and Quaternion fields flattened into numbered doubles.
 * SetObjectData must be given the same base name that GetObjectData used so the keys line up. The
 * private AddValue and GetValue extend this recursively to arrays and to nested objects not marked
 * serializable.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class SerializationHelper
    {
        /// <summary>
        /// Walks the instance fields of the object's runtime type, skipping those marked
        /// NonSerialized. This GetFields call does not return private fields declared in base
        /// classes, so those are not written.
        /// </summary>
        public static void GetObjectData(SerializationInfo info, String name, Object obj)
        {
            Type type = obj.GetType();
            FieldInfo[] fields = type.GetFields(
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (FieldInfo fi in fields)
            {
                Object objField = fi.GetValue(obj);
                if (Attribute.IsDefined(fi, typeof(NonSerializedAttribute)))
                    continue;
                // With base name "pose", a field x is stored as "pose_x"; with an empty base name,
                // just as "x".
                string fullName = FullName(name, fi.Name);
                switch (fi.FieldType.FullName)
                {
                    case "DRAVEVIO.Robotics.Math.Matrix4":
                        AddMatrix4(info, fullName, (Matrix4)objField);
                        break;

                    case "DRAVEVIO.Robotics.Math.Vector3":
                        AddVector3(info, fullName, (Vector3)objField);
                        break;

                    case "DRAVEVIO.Robotics.Math.Quaternion":
                        AddQuaternion(info, fullName, (Quaternion)objField);
                        break;

                    default:
                        info.AddValue(fullName, objField);
                        break;
                }
            }
        }

        /// <summary>
        /// Rebuilds each field from the same keys and assigns it with FieldInfo.SetValue; a key
        /// absent from the SerializationInfo makes GetValue or GetDouble throw a
        /// SerializationException.
        /// </summary>
        public static void SetObjectData(SerializationInfo info, String name, Object obj)
        {
            Type type = obj.GetType();
            FieldInfo[] fields = type.GetFields(
                BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (FieldInfo fi in fields)
            {
                if (Attribute.IsDefined(fi, typeof(NonSerializedAttribute)))
                    continue;
                string fullName = FullName(name, fi.Name);
                Object objField = null;
                switch (fi.FieldType.FullName)
                {
                    case "DRAVEVIO.Robotics.Math.Matrix4":
                        objField = GetMatrix4(info, fullName);
                        break;

                    case "DRAVEVIO.Robotics.Math.Vector3":
                        objField = GetVector3(info, fullName);
                        break;

                    case "DRAVEVIO.Robotics.Math.Quaternion":
                        objField = GetQuaternion(info, fullName);
                        break;

                    default:
                        objField = info.GetValue(fullName, fi.FieldType);
                        break;
                }

                fi.SetValue(obj, objField);
            }
        }

        /// <summary>
        /// Serializable types are stored whole. Arrays are stored as a length under "name_l" plus
        /// one recursive entry per element, so a two-element array "pts" gives "pts_l" = 2, "pts_0"
        /// and "pts_1". Any other object is flattened field by field under its own name.
        /// </summary>
        private static void AddValue(SerializationInfo info, String name, Object obj)
        {
            SerializationHelper.Log("AddValue.store", "{0} - {1}", name, obj.GetType());
            Type type = obj.GetType();
            if (Attribute.IsDefined(type, typeof(SerializableAttribute)))
            {
                info.AddValue(name, obj);
                return;
            }
            if (type.IsArray)
            {
                Array array = obj as Array;
                int index = 0;
                int count = (array == null) ? 0 : array.Length;
                info.AddValue(NameArrayLen(name), count);
                foreach (Object objElement in array)
                {
                    AddValue(info, NameArrayElement(name, index), objElement);
                    ++index;
                }
                return;
            }
            SerializationHelper.GetObjectData(info, name, obj);
        }

        private static Object GetValue(SerializationInfo info, String name, Type type)
        {
            SerializationHelper.Log("GetValue.store", "{0} - {1}", name, type);
            Object result = null;

            if (Attribute.IsDefined(type, typeof(SerializableAttribute)))
            {
                result = info.GetValue(name, type);
            }
            else if (type.IsArray)
            {
                Type typeElement = type.GetElementType();
                // Reads the stored length first; a count of 0 leaves the result null, so an empty
                // array comes back as null.
                int count = (int)info.GetValue(NameArrayLen(name), typeof(int));
                if (count > 0)
                {
                    var array = Array.CreateInstance(typeElement, count);
                    for (int i = 0; i < count; ++i)
                    {
                        array.SetValue(GetValue(info, NameArrayElement(name, i), typeElement), i);
                    }
                    result = array;
                }
            }
            else
            {
                // create a new uninitialized object, if not serializable
                result = FormatterServices.GetUninitializedObject(type);
                // Fields are then filled from keys under this same name, because the object was
                // created without running any constructor.
                SerializationHelper.SetObjectData(info, name, result);
            }

            return result;
        }

        #region Support methods

        private static String FullName(String baseName, String name)
        {
            return (String.IsNullOrEmpty(baseName)) ? name : baseName + '_' + name;
        }

        private static String NameArrayLen(String baseName)
        {
            return baseName + "_l";
        }

        private static String NameArrayElement(String baseName, int i)
        {
            return baseName + '_' + i;
        }
        #endregion

        /// <summary>
        /// Stores the three components under name0, name1 and name2 with no separator, for example
        /// "p0" to "p2"; GetVector3 reads the same keys back.
        /// </summary>
        public static void AddVector3(SerializationInfo info, string name, Vector3 v)
        {
            for (int i = 0; i < 3; i++)
                info.AddValue(name + i, v[i]);
        }

        public static Vector3 GetVector3(SerializationInfo info, string name)
        {
            Vector3 v = new Vector3(0, 0, 0);
            for (int i = 0; i < 3; i++)
                v[i] = info.GetDouble(name + i);

            return v;
        }

        /// <summary>
        /// Same layout with four keys, name0 through name3.
        /// </summary>
        public static void AddQuaternion(SerializationInfo info, string name, Quaternion q)
        {
            for (int i = 0; i < 4; i++)
                info.AddValue(name + i, q[i]);
        }

        public static Quaternion GetQuaternion(SerializationInfo info, string name)
        {
            Quaternion q = new Quaternion(0, 0, 0, 0);
            for (int i = 0; i < 4; i++)
                q[i] = info.GetDouble(name + i);

            return q;
        }

        /// <summary>
        /// Keeps only the translation (keys 0 to 2) and the EulerZYX angles (keys 3 to 5).
        /// GetMatrix4 rebuilds the matrix from those six numbers, so anything they do not express
        /// is not restored.
        /// </summary>
        public static void AddMatrix4(SerializationInfo info, string name, Matrix4 m)
        {
            Vector3 v1 = m.Translation;
            Vector3 v2 = m.EulerZYX;
            for (int i = 0; i < 3; i++)
                info.AddValue(name + i, v1[i]);
            for (int i = 0; i < 3; i++)
                info.AddValue(name + (i + 3), v2[i]);
        }

        public static Matrix4 GetMatrix4(SerializationInfo info, string name)
        {
            Vector3 v1 = Vector3.ZeroVector; // Translation
            Vector3 v2 = Vector3.ZeroVector; // EulerZYX
            for (int i = 0; i < 3; i++)
                v1[i] = info.GetDouble(name + i);
            for (int i = 0; i < 3; i++)
                v2[i] = info.GetDouble(name + (i + 3));
            return new Matrix4(v1, v2);
        }

        /// <summary>
        /// Has an empty body, so the Log calls above do nothing.
        /// </summary>
        public static void Log(string filename, string format, params Object[] args)
        {
        }
    }
}
