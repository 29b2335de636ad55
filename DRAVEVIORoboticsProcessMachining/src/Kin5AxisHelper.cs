/*
 * Reads rotary-axis kinematics from a text file of quoted key/value lines, and converts between a
 * rotary axis plane and its unit normal. Get5AxisDataFromPui builds one regex from the KEY_
 * constants and scans the file until an end-marker comment. It writes the machine type and pivot
 * distance straight into the result. It gathers each rotary axis in a local struct and only stores
 * the axes once the file has been read completely. Each axis plane is then derived from its
 * finished vector by GetPlaneFromVector, and GetVectorFromPlane is the reverse mapping for the
 * three named planes.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace DRAVEVIO.Robotics.Process.Machining
{
	public class Kin5AxisHelper
	{
		/// <summary>
		/// Returns the unit normal of a plane: XY gives (0,0,1), YZ gives (1,0,0) and ZX gives
		/// (0,1,0). Any other value, including OTHER, throws, so a plane that GetPlaneFromVector
		/// reported as OTHER must not be passed back in.
		/// </summary>
		public static DRAVEVIO.Robotics.Math.Vector3 GetVectorFromPlane(Kin5AxisCNCM.RotoaryAxisPlane plane)
		{
			DRAVEVIO.Robotics.Math.Vector3 zeroVector = DRAVEVIO.Robotics.Math.Vector3.ZeroVector;
			switch (plane)
			{
			case Kin5AxisCNCM.RotoaryAxisPlane.XY:
				zeroVector.z = 1.0;
				zeroVector.x = 0.0;
				zeroVector.y = 0.0;
				break;
			case Kin5AxisCNCM.RotoaryAxisPlane.YZ:
				zeroVector.x = 1.0;
				zeroVector.y = 0.0;
				zeroVector.z = 0.0;
				break;
			case Kin5AxisCNCM.RotoaryAxisPlane.ZX:
				zeroVector.y = 1.0;
				zeroVector.z = 0.0;
				zeroVector.x = 0.0;
				break;
			default:
				throw new Exception("Invalid RotoaryAxisPlane");
			}
			return zeroVector;
		}

		/// <summary>
		/// Classifies a vector by exact floating-point equality against the three unit axes.
		/// Anything else, such as (0,0,0.9999), (0,0,-1) or (0,0,2), yields OTHER.
		/// </summary>
		public static Kin5AxisCNCM.RotoaryAxisPlane GetPlaneFromVector(DRAVEVIO.Robotics.Math.Vector3 v)
		{
			Kin5AxisCNCM.RotoaryAxisPlane result = Kin5AxisCNCM.RotoaryAxisPlane.OTHER;
			if (v.x == 0.0 && v.y == 0.0 && v.z == 1.0)
			{
				result = Kin5AxisCNCM.RotoaryAxisPlane.XY;
			}
			else if (v.x == 1.0 && v.y == 0.0 && v.z == 0.0)
			{
				result = Kin5AxisCNCM.RotoaryAxisPlane.YZ;
			}
			else if (v.x == 0.0 && v.y == 1.0 && v.z == 0.0)
			{
				result = Kin5AxisCNCM.RotoaryAxisPlane.ZX;
			}
			return result;
		}

		/// <summary>
		/// Returns true only when the whole file has been read and every matched number has parsed.
		/// Any exception, such as a missing file or a value that double.Parse rejects, is caught
		/// and gives false. On failure, data may already hold a Type or pivot_distance set before
		/// the exception, but Axis4 and Axis5 keep their defaults because they are assigned only
		/// after the loop.
		/// </summary>
		public static bool Get5AxisDataFromPui(string puiFile, out Kin5AxisCNCM.Kin5AxisData data)
		{
			bool result = false;
			// Axis fields are collected here first so that each plane can be derived once all
			// three vector components have been read.
			Kin5AxisCNCM.RotaryAxis axis4 = default(Kin5AxisCNCM.RotaryAxis);
			Kin5AxisCNCM.RotaryAxis axis5 = default(Kin5AxisCNCM.RotaryAxis);
			data = default(Kin5AxisCNCM.Kin5AxisData);
			// The keys recognised in the file; a line whose key is not in this list is ignored.
			string[] array = new string[]
			{
				Kin5AxisHelper.KEY_mom_kin_machine_type,
				Kin5AxisHelper.KEY_mom_kin_pivot_gauge_offset,
				Kin5AxisHelper.KEY_mom_kin_4th_axis_center_offset_x,
				Kin5AxisHelper.KEY_mom_kin_4th_axis_center_offset_y,
				Kin5AxisHelper.KEY_mom_kin_4th_axis_center_offset_z,
				Kin5AxisHelper.KEY_mom_kin_4th_axis_leader,
				Kin5AxisHelper.KEY_mom_kin_4th_axis_rotation,
				Kin5AxisHelper.KEY_mom_kin_4th_axis_type,
				Kin5AxisHelper.KEY_mom_kin_4th_axis_vector_x,
				Kin5AxisHelper.KEY_mom_kin_4th_axis_vector_y,
				Kin5AxisHelper.KEY_mom_kin_4th_axis_vector_z,
				Kin5AxisHelper.KEY_mom_kin_5th_axis_center_offset_x,
				Kin5AxisHelper.KEY_mom_kin_5th_axis_center_offset_y,
				Kin5AxisHelper.KEY_mom_kin_5th_axis_center_offset_z,
				Kin5AxisHelper.KEY_mom_kin_5th_axis_leader,
				Kin5AxisHelper.KEY_mom_kin_5th_axis_rotation,
				Kin5AxisHelper.KEY_mom_kin_5th_axis_type,
				Kin5AxisHelper.KEY_mom_kin_5th_axis_vector_x,
				Kin5AxisHelper.KEY_mom_kin_5th_axis_vector_y,
				Kin5AxisHelper.KEY_mom_kin_5th_axis_vector_z
			};
			// A comment line such as "## KINEMATIC VARIABLES END" stops the scan, so keys after it
			// are never read.
			Regex regex = new Regex("^\\s*#+\\s*KINEMATIC VARIABLES END", RegexOptions.Compiled);
			// Any other line whose first non-blank character is '#' is a comment and is skipped.
			Regex regex2 = new Regex("^\\s*#", RegexOptions.Compiled);
			for (int i = 0; i < array.Length; i++)
			{
				// Several keys contain literal parentheses, e.g. mom_kin_4th_axis_vector(0), which
				// a regex would otherwise treat as groups. The escaping only alters this local
				// array, so the switch below still compares against the unescaped constants.
				array[i] = array[i].Replace("(", "\\(").Replace(")", "\\)");
			}
			string text = string.Join("|", array);
			// Matches a whole line such as "$mom_kin_pivot_gauge_offset" "0.0". Group 1 is the key
			// without the dollar sign, and group 2 is the non-empty text between the second pair
			// of quotes.
			Regex regex3 = new Regex(string.Format("^\\s*\"\\$({0})\"\\s+\"(.+)\"\\s*$", text), RegexOptions.Compiled);
			try
			{
				System.IO.StreamReader streamReader = new System.IO.StreamReader(puiFile);
				while (!streamReader.EndOfStream)
				{
					string input = streamReader.ReadLine();
					if (regex.IsMatch(input))
					{
						break;
					}
					if (!regex2.IsMatch(input))
					{
						Match match = regex3.Match(input);
						if (match.Success)
						{
							string value = match.Groups[1].Captures[0].Value;
							string value2 = match.Groups[2].Captures[0].Value;
							// Keys and values are compared case-sensitively and exactly; when a
							// key appears more than once, the last occurrence wins.
							switch (value)
							{
							case Kin5AxisHelper.KEY_mom_kin_machine_type:
								// An unrecognised machine type leaves data.Type at its default.
								if (value2.Equals("5_axis_dual_head"))
								{
									data.Type = Kin5AxisCNCM.MachineType._5_Axis_Dual_Head;
								}
								else if (value2.Equals("5_axis_dual_table"))
								{
									data.Type = Kin5AxisCNCM.MachineType._5_Axis_Dual_Table;
								}
								else if (value2.Equals("5_axis_head_table"))
								{
									data.Type = Kin5AxisCNCM.MachineType._5_Axis_Head_Table;
								}
								else if (value2.Equals("4_axis_head"))
								{
									data.Type = Kin5AxisCNCM.MachineType._4_Axis_Head;
								}
								else if (value2.Equals("4_axis_table"))
								{
									data.Type = Kin5AxisCNCM.MachineType._4_Axis_Table;
								}
								break;
							case Kin5AxisHelper.KEY_mom_kin_pivot_gauge_offset:
								// double.Parse uses the invariant culture, so a file with '.'
								// decimals parses the same under any current culture.
								data.pivot_distance = double.Parse(value2, CultureInfo.InvariantCulture);
								break;
							case Kin5AxisHelper.KEY_mom_kin_4th_axis_center_offset_x:
								axis4.axis_center_offset.x = double.Parse(value2, CultureInfo.InvariantCulture);
								break;
							case Kin5AxisHelper.KEY_mom_kin_4th_axis_center_offset_y:
								axis4.axis_center_offset.y = double.Parse(value2, CultureInfo.InvariantCulture);
								break;
							case Kin5AxisHelper.KEY_mom_kin_4th_axis_center_offset_z:
								axis4.axis_center_offset.z = double.Parse(value2, CultureInfo.InvariantCulture);
								break;
							case Kin5AxisHelper.KEY_mom_kin_4th_axis_leader:
								// Maps the value's first letter to the axis name enum, offset by
								// one: "A" gives 1, "B" gives 2 and "C" gives 3.
								axis4.axis_name = (Kin5AxisCNCM.RotoaryAxisName)(1 + (value2[0] - 'A'));
								break;
							case Kin5AxisHelper.KEY_mom_kin_4th_axis_rotation:
								// Only the exact text "standard" selects Standard; every other
								// value, including "Standard", gives Reverse.
								axis4.axis_rotation = (value2.Equals("standard") ? Kin5AxisCNCM.AxisRotation.Standard : Kin5AxisCNCM.AxisRotation.Reverse);
								break;
							case Kin5AxisHelper.KEY_mom_kin_4th_axis_type:
								// Any value other than exactly "Head" or "Table" sets the type to
								// None.
								if (value2.Equals("Head"))
								{
									axis4.axis_type = Kin5AxisCNCM.RotoaryAxisType.Head;
								}
								else if (value2.Equals("Table"))
								{
									axis4.axis_type = Kin5AxisCNCM.RotoaryAxisType.Table;
								}
								else
								{
									axis4.axis_type = Kin5AxisCNCM.RotoaryAxisType.None;
								}
								break;
							case Kin5AxisHelper.KEY_mom_kin_4th_axis_vector_x:
								axis4.axis_vector.x = double.Parse(value2, CultureInfo.InvariantCulture);
								break;
							case Kin5AxisHelper.KEY_mom_kin_4th_axis_vector_y:
								axis4.axis_vector.y = double.Parse(value2, CultureInfo.InvariantCulture);
								break;
							case Kin5AxisHelper.KEY_mom_kin_4th_axis_vector_z:
								axis4.axis_vector.z = double.Parse(value2, CultureInfo.InvariantCulture);
								break;
							case Kin5AxisHelper.KEY_mom_kin_5th_axis_center_offset_x:
								axis5.axis_center_offset.x = double.Parse(value2, CultureInfo.InvariantCulture);
								break;
							case Kin5AxisHelper.KEY_mom_kin_5th_axis_center_offset_y:
								axis5.axis_center_offset.y = double.Parse(value2, CultureInfo.InvariantCulture);
								break;
							case Kin5AxisHelper.KEY_mom_kin_5th_axis_center_offset_z:
								axis5.axis_center_offset.z = double.Parse(value2, CultureInfo.InvariantCulture);
								break;
							case Kin5AxisHelper.KEY_mom_kin_5th_axis_leader:
								axis5.axis_name = (Kin5AxisCNCM.RotoaryAxisName)(1 + (value2[0] - 'A'));
								break;
							case Kin5AxisHelper.KEY_mom_kin_5th_axis_rotation:
								axis5.axis_rotation = (value2.Equals("standard") ? Kin5AxisCNCM.AxisRotation.Standard : Kin5AxisCNCM.AxisRotation.Reverse);
								break;
							case Kin5AxisHelper.KEY_mom_kin_5th_axis_type:
								if (value2.Equals("Head"))
								{
									axis5.axis_type = Kin5AxisCNCM.RotoaryAxisType.Head;
								}
								else if (value2.Equals("Table"))
								{
									axis5.axis_type = Kin5AxisCNCM.RotoaryAxisType.Table;
								}
								else
								{
									axis5.axis_type = Kin5AxisCNCM.RotoaryAxisType.None;
								}
								break;
							case Kin5AxisHelper.KEY_mom_kin_5th_axis_vector_x:
								axis5.axis_vector.x = double.Parse(value2, CultureInfo.InvariantCulture);
								break;
							case Kin5AxisHelper.KEY_mom_kin_5th_axis_vector_y:
								axis5.axis_vector.y = double.Parse(value2, CultureInfo.InvariantCulture);
								break;
							case Kin5AxisHelper.KEY_mom_kin_5th_axis_vector_z:
								axis5.axis_vector.z = double.Parse(value2, CultureInfo.InvariantCulture);
								break;
							}
						}
					}
				}
				streamReader.Close();
				// Planes are derived only after the scan, so the three vector components may
				// appear in the file in any order.
				axis4.axis_plane = Kin5AxisHelper.GetPlaneFromVector(axis4.axis_vector);
				axis5.axis_plane = Kin5AxisHelper.GetPlaneFromVector(axis5.axis_vector);
				data.Axis4 = axis4;
				data.Axis5 = axis5;
				result = true;
			}
			catch (Exception)
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// The (0), (1) and (2) suffixes select the x, y and z components. Keys are matched
		/// verbatim, parentheses included, against the text between the "$ and the closing quote.
		/// </summary>
		public const string KEY_mom_kin_machine_type = "mom_kin_machine_type";

		public const string KEY_mom_kin_pivot_gauge_offset = "mom_kin_pivot_gauge_offset";

		public const string KEY_mom_kin_4th_axis_center_offset_x = "mom_kin_4th_axis_center_offset(0)";

		public const string KEY_mom_kin_4th_axis_center_offset_y = "mom_kin_4th_axis_center_offset(1)";

		public const string KEY_mom_kin_4th_axis_center_offset_z = "mom_kin_4th_axis_center_offset(2)";

		public const string KEY_mom_kin_4th_axis_leader = "mom_kin_4th_axis_leader";

		public const string KEY_mom_kin_4th_axis_rotation = "mom_kin_4th_axis_rotation";

		public const string KEY_mom_kin_4th_axis_type = "mom_kin_4th_axis_type";

		public const string KEY_mom_kin_4th_axis_vector_x = "mom_kin_4th_axis_vector(0)";

		public const string KEY_mom_kin_4th_axis_vector_y = "mom_kin_4th_axis_vector(1)";

		public const string KEY_mom_kin_4th_axis_vector_z = "mom_kin_4th_axis_vector(2)";

		public const string KEY_mom_kin_5th_axis_center_offset_x = "mom_kin_5th_axis_center_offset(0)";

		public const string KEY_mom_kin_5th_axis_center_offset_y = "mom_kin_5th_axis_center_offset(1)";

		public const string KEY_mom_kin_5th_axis_center_offset_z = "mom_kin_5th_axis_center_offset(2)";

		public const string KEY_mom_kin_5th_axis_leader = "mom_kin_5th_axis_leader";

		public const string KEY_mom_kin_5th_axis_rotation = "mom_kin_5th_axis_rotation";

		public const string KEY_mom_kin_5th_axis_type = "mom_kin_5th_axis_type";

		public const string KEY_mom_kin_5th_axis_vector_x = "mom_kin_5th_axis_vector(0)";

		public const string KEY_mom_kin_5th_axis_vector_y = "mom_kin_5th_axis_vector(1)";

		public const string KEY_mom_kin_5th_axis_vector_z = "mom_kin_5th_axis_vector(2)";
	}
}
