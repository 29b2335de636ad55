// Stand-in for the host program's SDK: reads a small XML station file. Used by the host example and the tests, not by the add-in.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    // File format (lengths in metres, angles in degrees, frames as pos="x y z" rot="rx ry rz" with
    // rotation Rz*Ry*Rx): Station > Controller(name, system) > Task(name, activeTool, activeWorkObject)
    // > Robot(name, unit, pos, rot) > Joint(type Rotating|Prismatic, point, axis, lower, upper, home)
    // and Flange(pos, rot) given in the robot's base frame at the zero position; ToolData(name,
    // robotHold, pos, rot, mass, cog); WorkObject(name, robotHold, pos, rot, objectPos, objectRot);
    // Station > Part(name, pos, rot) > PolyLine(name, points="x y z, x y z, ...") for a body of one wire.
    // The system folder is relative to the file's folder, or starts with ~/ for the home folder.
    public static class StationLoader
    {
        // Loads the station, makes it Station.ActiveStation (and Project.ActiveProject) and returns it.
        public static Station Load(string path)
        {
            string fullPath = Path.GetFullPath(path);
            XElement root = XDocument.Load(fullPath).Root;
            Station station = new Station { Name = Attr(root, "name", Path.GetFileNameWithoutExtension(fullPath)) };
            Station.ActiveStation = station;
            foreach (XElement controllerElement in root.Elements("Controller"))
            {
                LoadController(station, controllerElement, Path.GetDirectoryName(fullPath));
            }
            foreach (XElement partElement in root.Elements("Part"))
            {
                station.GraphicComponents.Add(LoadPart(partElement));
            }
            station.IsDirty = false;
            return station;
        }

        private static void LoadController(Station station, XElement element, string baseFolder)
        {
            List<string> taskNames = new List<string>();
            foreach (XElement taskElement in element.Elements("Task"))
            {
                taskNames.Add(Attr(taskElement, "name", "T_ROB1"));
            }
            string name = Attr(element, "name", "Controller1");
            RsIrc5Controller controller = new RsIrc5Controller(name, ResolveFolder(Attr(element, "system", name), baseFolder), taskNames);
            station.Irc5Controllers.Add(controller);
            foreach (XElement taskElement in element.Elements("Task"))
            {
                RsTask task = controller.Tasks[Attr(taskElement, "name", "T_ROB1")];
                LoadTask(station, controller, task, taskElement);
                if (station.ActiveTask == null)
                {
                    station.ActiveTask = task;
                }
            }
        }

        private static void LoadTask(Station station, RsIrc5Controller controller, RsTask task, XElement element)
        {
            XElement robotElement = element.Element("Robot");
            if (robotElement != null)
            {
                Mechanism robot = LoadMechanism(robotElement);
                station.GraphicComponents.Add(robot);
                task.Mechanism = robot;
                int[] axes = new int[robot.GetJointTypes().Length];
                for (int i = 0; i < axes.Length; i++)
                {
                    axes[i] = i + 1;
                }
                controller.MechanicalUnits.Add(new RsMechanicalUnit(Attr(robotElement, "unit", "ROB_1"), robot, task, axes));
            }
            foreach (XElement toolElement in element.Elements("ToolData"))
            {
                RsToolData tool = new RsToolData { Name = Attr(toolElement, "name", "tool0") };
                tool.RobotHold = Attr(toolElement, "robotHold", "true") == "true";
                tool.Frame.Matrix = FrameOf(toolElement, "pos", "rot");
                tool.LoadData = new RsLoadData(Number(Attr(toolElement, "mass", "0.001")), VectorOf(Attr(toolElement, "cog", "0 0 0.001")), new Quaternion(1, 0, 0, 0), Vector3.ZeroVector);
                task.DataDeclarations.Add(tool);
            }
            foreach (XElement wobjElement in element.Elements("WorkObject"))
            {
                RsWorkObject wobj = new RsWorkObject { Name = Attr(wobjElement, "name", "wobj0") };
                wobj.RobotHold = Attr(wobjElement, "robotHold", "false") == "true";
                wobj.UserFrame.Matrix = FrameOf(wobjElement, "pos", "rot");
                wobj.ObjectFrame.Matrix = FrameOf(wobjElement, "objectPos", "objectRot");
                task.DataDeclarations.Add(wobj);
            }
            task.ActiveTool = task.DataDeclarations[Attr(element, "activeTool", "tool0")] as RsToolData;
            task.ActiveWorkObject = task.DataDeclarations[Attr(element, "activeWorkObject", "wobj0")] as RsWorkObject;
        }

        private static Mechanism LoadMechanism(XElement element)
        {
            List<JointDescription> joints = new List<JointDescription>();
            foreach (XElement jointElement in element.Elements("Joint"))
            {
                bool rotating = Attr(jointElement, "type", "Rotating") == "Rotating";
                double unit = rotating ? System.Math.PI / 180 : 1.0;
                joints.Add(new JointDescription
                {
                    Type = rotating ? JointType.Rotating : JointType.Prismatic,
                    AxisPoint = VectorOf(Attr(jointElement, "point", "0 0 0")),
                    AxisDirection = VectorOf(Attr(jointElement, "axis", "0 0 1")),
                    LowerLimit = Number(Attr(jointElement, "lower", "-180")) * unit,
                    UpperLimit = Number(Attr(jointElement, "upper", "180")) * unit,
                    Home = Number(Attr(jointElement, "home", "0")) * unit
                });
            }
            List<Matrix4> flanges = new List<Matrix4>();
            foreach (XElement flangeElement in element.Elements("Flange"))
            {
                flanges.Add(FrameOf(flangeElement, "pos", "rot"));
            }
            MechanismType type = (MechanismType)Enum.Parse(typeof(MechanismType), Attr(element, "type", "Robot"));
            Mechanism mechanism = new Mechanism(Attr(element, "name", "Robot"), type, joints.ToArray(), flanges.ToArray());
            mechanism.Transform.Matrix = FrameOf(element, "pos", "rot");
            mechanism.SetJointValues(mechanism.GetHomePosition(), false);
            return mechanism;
        }

        private static Part LoadPart(XElement element)
        {
            Part part = new Part { Name = Attr(element, "name", "Part") };
            part.Transform.Matrix = FrameOf(element, "pos", "rot");
            foreach (XElement lineElement in element.Elements("PolyLine"))
            {
                Body body = Body.CreatePolyLine(Attr(lineElement, "points", "").Split(',').Select(VectorOf).ToArray());
                body.Name = Attr(lineElement, "name", part.Name);
                part.Bodies.Add(body);
            }
            return part;
        }

        private static string ResolveFolder(string folder, string baseFolder)
        {
            if (folder.StartsWith("~/", StringComparison.Ordinal) || folder.StartsWith("~\\", StringComparison.Ordinal))
            {
                string home = System.Environment.GetEnvironmentVariable("HOME");
                if (string.IsNullOrEmpty(home))
                {
                    home = System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile);
                }
                folder = Path.Combine(home, folder.Substring(2));
            }
            return Path.GetFullPath(Path.Combine(baseFolder, folder));
        }

        private static Matrix4 FrameOf(XElement element, string posName, string rotName)
        {
            Vector3 rot = VectorOf(Attr(element, rotName, "0 0 0")) * (System.Math.PI / 180);
            return new Matrix4(VectorOf(Attr(element, posName, "0 0 0")), rot);
        }

        private static string Attr(XElement element, string name, string fallback)
        {
            XAttribute attribute = element.Attribute(name);
            return attribute != null ? attribute.Value : fallback;
        }

        private static Vector3 VectorOf(string text)
        {
            string[] parts = text.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            return new Vector3(Number(parts[0]), Number(parts[1]), Number(parts[2]));
        }

        private static double Number(string text)
        {
            return double.Parse(text, CultureInfo.InvariantCulture);
        }
    }
}
